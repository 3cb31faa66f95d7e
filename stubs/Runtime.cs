// Stand-in for the HMI runtime that loads the screen logic (no registry serves it): only the members
// that src/ScrLogoffTpl02.cs and example/ call, doing their work in memory.
using System;
using System.Collections.Generic;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;

namespace Kernel
{
    public class ScriptVar
    {
        private string m_sText;

        public static explicit operator ScriptVar(string text) { return new ScriptVar { m_sText = text }; }

        public static explicit operator string(ScriptVar value) { return value.m_sText; }

        public static ScriptVar operator +(ScriptVar a, ScriptVar b) { return (ScriptVar)(a.m_sText + b.m_sText); }

        public override string ToString() { return m_sText; }
    }
}

namespace Kernel.AppClient
{
    public static class RunServiceClientHelper
    {
        public static void RunServiceClient(string caller)
        {
            Console.WriteLine("Service client: " + caller);
        }
    }
}

namespace Kernel.Logic
{
    public interface ILogicalUnit { }

    public delegate void ScreenTagChangingHandler(string screenTag);

    public delegate void ScreenTagChangedHandler(string screenTag);

    public interface IDocumentLogic
    {
        Graphics.IGDocumentWrapper Document { set; }
        void Startup(ILogicalUnit sender);
        void OnOpenLogic(ILogicalUnit sender);
        void setScreenTag(string varName, ScriptTagWrapper tag);
        ScriptTagWrapper getScreenTag(string varName);
        object getScreenTagValue(string screenTagExpr);
        void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler);
        void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler);
        void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler);
        void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler);
    }
}

namespace Kernel.Tag
{
    public interface ITagProperty
    {
        ScriptVar ValueScript { get; }
    }

    public class TagProperty : ITagProperty
    {
        public string Value = "";

        public ScriptVar ValueScript { get { return (ScriptVar)Value; } }
    }

    public static class ViewerTagManager
    {
        // The runtime's tags by name; CURRENTUSER;0 is the system tag of the logged-on user.
        public static Dictionary<string, TagProperty> Tags = new Dictionary<string, TagProperty> { { "CURRENTUSER;0", new TagProperty() } };

        public static ITagProperty GetTagProperty(string name, bool flag)
        {
            return Tags[name];
        }
    }

    public class ScriptTagWrapper
    {
        public string _Name;
    }

    public static class ScreenTagItem
    {
        public static object NormalizeRuntimeCall(string name)
        {
            return ViewerTagManager.GetTagProperty(name, true).ValueScript;
        }
    }
}

namespace LanguageEditor
{
    public static class LanguageRuntime
    {
        // The current language's texts by key, filled by the runtime.
        public static Dictionary<string, string> Texts = new Dictionary<string, string>();

        public static string GetValue(string text)
        {
            return Texts.GetValueOrDefault(text, text);
        }
    }
}

namespace SVFunctionLibrary.Libs
{
    public static class SVApplications
    {
        public static void Output(string text)
        {
            Console.WriteLine(text);
        }
    }

    public static class SVSecurity
    {
        public static string CurrentUser() { return ViewerTagManager.Tags["CURRENTUSER;0"].Value; }

        public static void Logon(string user) { ViewerTagManager.Tags["CURRENTUSER;0"].Value = user; }

        public static void Logoff() { Logon(""); }
    }

    public static class SVGraphics
    {
        // The open screens by the name each was opened under.
        public static Dictionary<string, IDocumentLogic> OpenScreens = new Dictionary<string, IDocumentLogic>();

        public static void Close(string screen)
        {
            IDocumentLogic oLogic;
            if (OpenScreens.Remove(screen, out oLogic))
                ((IDisposable)oLogic).Dispose();
        }
    }
}

namespace Graphics
{
    public interface IGWindow
    {
        double Width { get; set; }
        double Height { get; set; }
        double Left { get; set; }
        double Top { get; set; }
        string Title { get; set; }
        void Maximize();
        void Minimize();
        void Restore();
        void Close();
        void Print(string title);
    }

    public interface IGDocumentWrapper
    {
        IGWindow getWindow();
        object getScriptGraphicObjectByName(string name);
    }

    public class GWindow : IGWindow
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        public string Title { get; set; }
        public string State = "Normal";
        public void Maximize() { State = "Maximized"; }
        public void Minimize() { State = "Minimized"; }
        public void Restore() { State = "Normal"; }
        public void Close() { State = "Closed"; }
        public void Print(string title) { Console.WriteLine("Print: " + title); }
    }

    // A screen: its window and its graphic objects by name.
    public class Screen : IGDocumentWrapper, ILogicalUnit
    {
        private GWindow m_oWindow = new GWindow();

        public Dictionary<string, GObject> Objects = new Dictionary<string, GObject>();

        public Screen(params string[] names)
        {
            foreach (string sName in names)
                Objects[sName] = new GObject();
        }

        public IGWindow getWindow() { return m_oWindow; }

        public object getScriptGraphicObjectByName(string name) { return Objects.GetValueOrDefault(name); }
    }
}

namespace Graphics.Objects
{
    public interface IAbstractGObject
    {
        void Dispose();
    }
}

namespace Graphics.Objects.ScriptObjects
{
    public interface IButton
    {
        string Text { get; set; }
    }

    public interface IBitmap { }

    public interface ILabel
    {
        string Text { get; set; }
    }

    // One plain graphic object stands for a button, a bitmap and a label.
    public class GObject : IAbstractGObject, IButton, IBitmap, ILabel
    {
        public string Text { get; set; }
        public bool Disposed;
        public void Dispose() { Disposed = true; }
    }
}

using System;
using System.Linq;
using LanguageEditor;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using Kernel.Logic;
using Kernel;
using Kernel.AppClient;
using Graphics.Objects;
using SVFunctionLibrary.Libs;
namespace SmartView.CustomLogic 
{
    /// <summary>
    /// Logic behind a logoff screen. The host passes the document through the Document setter,
    /// which caches the window and four named graphic objects. The open and button handlers then
    /// read the current user from the security service or the CURRENTUSER tag, and Dispose releases
    /// what the setter cached. Each Func method is paired with a GetTags method that has the same
    /// suffix.
    /// </summary>
    public class ScrLogoffTpl02 : IDocumentLogic, IDisposable 
    {
public void Startup(ILogicalUnit sender)
{
RunServiceClientHelper.RunServiceClient("Startup");

}


public object Func____1ebf677d_d4be_4b39_8293_183d391d90e8(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
// The text is looked up by key through LanguageRuntime rather than written here.
return LanguageRuntime.GetValue("Close");
}

public ITagProperty[] GetTags1ebf677d_d4be_4b39_8293_183d391d90e8()
{
return new ITagProperty [] {};
}

public ITagProperty[] GetScreenTags1ebf677d_d4be_4b39_8293_183d391d90e8()
{
return new ITagProperty [] {};
}

public void Button2_MouseUp(ILogicalUnit sender)
{
// Output runs before Logoff, so the line is written while the tag still holds the user being
// logged off.
SVApplications.Output((string)((ScriptVar)"Logoff: " + ViewerTagManager.GetTagProperty("CURRENTUSER;0", true).ValueScript));
SVSecurity.Logoff();
// The screen closes by its template path only after the Logoff call has returned.
SVGraphics.Close("ScrTemplates\\ScrLogoffTpl02");
}

public ITagProperty[] GetTags0c6c7ee1_d160_404c_b1f2_c0ed2852fbaf()
{
// The array has one slot per tag the expression depends on. If the lookup throws, the exception is
// swallowed and the caller gets a one-element array holding null.
ITagProperty[] dynamicTags = new ITagProperty[1];
try
{
dynamicTags[0] = ViewerTagManager.GetTagProperty("CURRENTUSER;0", true);
}
catch (System.Exception)
{
}
return dynamicTags;
}

public ITagProperty[] GetScreenTags0c6c7ee1_d160_404c_b1f2_c0ed2852fbaf()
{
return new ITagProperty [] {};
}

public object Func____d6fadc75_51ac_479c_82bd_e5abee49ccb1(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
return LanguageRuntime.GetValue("Logoff");
}

public ITagProperty[] GetTagsd6fadc75_51ac_479c_82bd_e5abee49ccb1()
{
return new ITagProperty [] {};
}

public ITagProperty[] GetScreenTagsd6fadc75_51ac_479c_82bd_e5abee49ccb1()
{
return new ITagProperty [] {};
}

public object Func____9636833f_9573_42a7_8772_42b98653c786(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
// Index 0 is the CURRENTUSER tag, as listed by the matching GetTags method, and an empty array
// would throw here. For example, with ValueScript "admin" the result is "Current user: admin".
return (ScriptVar)"Current user: " + Dynamic_Tag_Var_For_Script[0].ValueScript;
}

public ITagProperty[] GetTags9636833f_9573_42a7_8772_42b98653c786()
{
return new ITagProperty [] { ViewerTagManager.GetTagProperty("CURRENTUSER;0", true) };
}

public ITagProperty[] GetScreenTags9636833f_9573_42a7_8772_42b98653c786()
{
return new ITagProperty [] {};
}

public void OnOpenLogic (ILogicalUnit sender)
{
    // Label4 is null until the Document setter has run, so the setter must be called before this.
    Label4.Text = "Current user: " + SVSecurity.CurrentUser();
}
/// <summary>
/// This field is static, so every instance shares one window: the last Document set wins, and
/// Dispose on any instance clears it.
/// </summary>
private static IGWindow m_oWindow;

public IGDocumentWrapper Document 
{
    set 
    {
        m_oWindow = value.getWindow();
        // If the lookup returns an object of a different kind, the cast throws
        // InvalidCastException; a null result stays null.
        m_Button1 = (IButton)value.getScriptGraphicObjectByName("Button1");
        m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
        m_Button2 = (IButton)value.getScriptGraphicObjectByName("Button2");
        m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
    }
}
    
public void setScreenTag(string varName, ScriptTagWrapper tag)
{
}

public ScriptTagWrapper getScreenTag(string varName)
{
    return null;
}

public object getScreenTagValue(string screenTagExpr)
{
    try
    {
        string[] screenTagExprs = new string[] { screenTagExpr };

        if (screenTagExpr.Contains('.'))
        {
            screenTagExprs = screenTagExpr.Split('.');
        }

        // getScreenTag always returns null here, so reading _Name throws and the catch below
        // returns null. For example, "#T.Value" calls getScreenTag("T"), gets null and ends with
        // null.
        string _screenTagName = this.getScreenTag(screenTagExprs[0].Replace("#", ""))._Name.Split('/').Last();

        if (screenTagExprs.Length > 1) 
        {
            for (int i = 1; i < screenTagExprs.Length; i++)
            {
                _screenTagName += "." + screenTagExprs[i];
            }
        }

        return ScreenTagItem.NormalizeRuntimeCall(_screenTagName);
    }
    catch {}

    return null;
}

public event ScreenTagChangingHandler ScreenTagChanging;

public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)

{
    // Before re-registering, any entry with the same method and target is removed, so a handler is
    // never subscribed twice.
    if (ScreenTagChanging == null)

        ScreenTagChanging += handler;

   else 
   {
        this.UnregisterOnScreenTagChanging(handler);

        ScreenTagChanging += handler;
    }
}

public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
{
    if (ScreenTagChanging != null)

    {
        // GetInvocationList returns an array snapshot, so removing entries from the event inside
        // the loop does not disturb the iteration.
        foreach (Delegate d in ScreenTagChanging.GetInvocationList())
        {
            if (d.Method == handler.Method && d.Target == handler.Target)
            {
                ScreenTagChanging -= (ScreenTagChangingHandler) d;
            }
        }
    }
}

private void OnScreenTagChanging(string screenTag)
{

    // This null check avoids a NullReferenceException when there are no subscribers.
    if (ScreenTagChanging != null)
        ScreenTagChanging.Invoke(screenTag);
}

public event ScreenTagChangedHandler ScreenTagChanged;

public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
{
    if (ScreenTagChanged == null)
        ScreenTagChanged += handler;
    else
    {
        this.UnregisterOnScreenTagChanged(handler);
        ScreenTagChanged += handler;
    }
}

public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
{
    if (ScreenTagChanged != null)
    {
        foreach (Delegate d in ScreenTagChanged.GetInvocationList())
        {
            if (d.Method == handler.Method && d.Target == handler.Target)
            {
                ScreenTagChanged -= (ScreenTagChangedHandler) d;
            }
        }
    }
}

private void OnScreenTagChanged(string screenTag)

{
    if (ScreenTagChanged != null)
        ScreenTagChanged.Invoke(screenTag);
}

/// <summary>
/// These static members forward to the cached window. They throw NullReferenceException if called
/// before the Document setter or after Dispose.
/// </summary>
private static IGWindow Window
{
    get { return m_oWindow; }
}

private static double Width
{
    set { m_oWindow.Width = value; }

    get { return m_oWindow.Width; }
}

private static double Height
{
    set { m_oWindow.Height = value; }

    get { return m_oWindow.Height; }
}

private static double Left 
{
    set { m_oWindow.Left = value; }

    get { return m_oWindow.Left; }
}

private static double Top
{
    set { m_oWindow.Top = value; }

    get { return m_oWindow.Top; }
}

private static string Title
{
    set { m_oWindow.Title = value; }

    get { return m_oWindow.Title; }
}

private static void Maximize()
{
    m_oWindow.Maximize();
}

private static void Minimize()
{
    m_oWindow.Minimize();
}

private static void Restore()
{
    m_oWindow.Restore();
}

private static void Close()
{
    m_oWindow.Close();
}

private static void Print (string title)
{
    m_oWindow.Print(title);
}

private static bool IsRunningWeb = false;

private IButton m_Button1;

private IButton Button1 { get { return  m_Button1; }}

private IBitmap m_Image1;

private IBitmap Image1 { get { return  m_Image1; }}

private IButton m_Button2;

private IButton Button2 { get { return  m_Button2; }}

private ILabel m_Label4;

private ILabel Label4 { get { return  m_Label4; }}

public void Dispose()

{
    // Each object is disposed only if the setter found it. The window is then cleared for every
    // instance, because the field is static.
    if (Button1 != null)
        ((IAbstractGObject)Button1).Dispose();

    if (Image1 != null)
        ((IAbstractGObject)Image1).Dispose();

    if (Button2 != null)
        ((IAbstractGObject)Button2).Dispose();

    if (Label4 != null)
        ((IAbstractGObject)Label4).Dispose();

    m_oWindow = null;
}

    }
}

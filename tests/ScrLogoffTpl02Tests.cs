/*
 * Tests the logoff screen logic against the in-memory runtime. Each test opens the screen through
 * Open, calls one entry point, and checks the result in the user tag, the language texts, the
 * open-screen table, the console or the screen's objects. That runtime state is static and shared,
 * so tests undo their changes to it in finally blocks. Open logs a user on every time, so no test
 * depends on who was logged on before it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Graphics;
using Kernel.Tag;
using LanguageEditor;
using SVFunctionLibrary.Libs;
using SmartView.CustomLogic;
using Xunit;

// The runtime stand-in keeps its state in statics, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScrLogoffTpl02Tests
{
    private const string m_sName = "ScrTemplates\\ScrLogoffTpl02";

    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts with objects whose Text is
    /// null and Disposed is false.
    /// </summary>
    private Screen m_oScreen = new Screen("Button1", "Image1", "Button2", "Label4");

    /// <summary>
    /// Counts OnTag calls and starts at zero in each test for the same reason.
    /// </summary>
    private int m_nCalls;

    // Opens the screen as the runtime does, with the user logged on.
    private ScrLogoffTpl02 Open(string user, string name = m_sName)
    {
        SVSecurity.Logon(user);
        ScrLogoffTpl02 oLogic = new ScrLogoffTpl02();
        oLogic.Document = m_oScreen;
        // Keyed by name, so opening again under the same name replaces the earlier entry.
        SVGraphics.OpenScreens[name] = oLogic;
        return oLogic;
    }

    /// <summary>
    /// Restores the previous writer even when action throws, so a failing assertion cannot leave
    /// the console redirected.
    /// </summary>
    private static string Output(Action action)
    {
        TextWriter oOut = Console.Out;
        StringWriter oWriter = new StringWriter();
        Console.SetOut(oWriter);
        try { action(); } finally { Console.SetOut(oOut); }
        return oWriter.ToString();
    }

    private void OnTag(string screenTag) { m_nCalls++; }

    [Fact]
    public void StartupRunsTheServiceClient()
    {
        ScrLogoffTpl02 oLogic = Open("alice");
        // RunServiceClient prints the caller's name with WriteLine, so the expected text ends in
        // the platform newline.
        Assert.Equal("Service client: Startup" + Environment.NewLine, Output(() => oLogic.Startup(m_oScreen)));
    }

    [Fact]
    public void OpeningShowsTheCurrentUser()
    {
        Open("alice").OnOpenLogic(m_oScreen);
        Assert.Equal("Current user: alice", m_oScreen.Objects["Label4"].Text);
    }

    [Fact]
    public void CaptionsComeFromTheLanguageTexts()
    {
        ScrLogoffTpl02 oLogic = Open("bob");
        // These texts are static; the finally block clears every entry, so later tests see the
        // keys fall back to themselves.
        LanguageRuntime.Texts["Close"] = "Schliessen";
        LanguageRuntime.Texts["Logoff"] = "Abmelden";
        try
        {
            Assert.Equal("Schliessen", oLogic.Func____1ebf677d_d4be_4b39_8293_183d391d90e8(oLogic.GetTags1ebf677d_d4be_4b39_8293_183d391d90e8()));
            Assert.Equal("Abmelden", oLogic.Func____d6fadc75_51ac_479c_82bd_e5abee49ccb1(oLogic.GetTagsd6fadc75_51ac_479c_82bd_e5abee49ccb1()));
        }
        finally { LanguageRuntime.Texts.Clear(); }
    }

    [Fact]
    public void UserExpressionReadsTheUserTag()
    {
        ScrLogoffTpl02 oLogic = Open("bob");
        Assert.Equal("Current user: bob", oLogic.Func____9636833f_9573_42a7_8772_42b98653c786(oLogic.GetTags9636833f_9573_42a7_8772_42b98653c786()).ToString());
    }

    [Fact]
    public void LogoffEndsTheSessionAndClosesTheScreen()
    {
        ScrLogoffTpl02 oLogic = Open("alice");
        Assert.Equal("Logoff: alice" + Environment.NewLine, Output(() => oLogic.Button2_MouseUp(m_oScreen)));
        Assert.Equal("", SVSecurity.CurrentUser());
        Assert.False(SVGraphics.OpenScreens.ContainsKey(m_sName));
        Assert.All(m_oScreen.Objects.Values, o => Assert.True(o.Disposed));
    }

    [Fact]
    public void LogoffLeavesAScreenOpenedUnderAnotherName()
    {
        Open("alice", "ScrTemplates\\Other").Button2_MouseUp(m_oScreen);
        // Remove gives true only if logoff left the entry in place, and it also clears it from the
        // static table.
        Assert.True(SVGraphics.OpenScreens.Remove("ScrTemplates\\Other"));
        Assert.DoesNotContain(m_oScreen.Objects.Values, o => o.Disposed);
    }

    [Fact]
    public void DynamicTagsHoldTheUserTagOrNull()
    {
        ScrLogoffTpl02 oLogic = Open("alice");
        // Kept so the finally block can put the same object back.
        TagProperty oTag = ViewerTagManager.Tags["CURRENTUSER;0"];
        Assert.Same(oTag, oLogic.GetTags0c6c7ee1_d160_404c_b1f2_c0ed2852fbaf().Single());
        // With the entry gone, the dictionary indexer would throw KeyNotFoundException; the test
        // expects a single null entry instead.
        ViewerTagManager.Tags.Remove("CURRENTUSER;0");
        try { Assert.Null(oLogic.GetTags0c6c7ee1_d160_404c_b1f2_c0ed2852fbaf().Single()); }
        finally { ViewerTagManager.Tags["CURRENTUSER;0"] = oTag; }
    }

    [Fact]
    public void ScreenTagValueIsNullWithoutScreenTags()
    {
        ScrLogoffTpl02 oLogic = Open("alice");
        // No screen tags have been set, so both a plain name and a dotted path are expected to
        // give null.
        Assert.Null(oLogic.getScreenTagValue("#x"));
        Assert.Null(oLogic.getScreenTagValue("#x.y.z"));
    }

    [Theory]
    [InlineData("Changing")]
    [InlineData("Changed")]
    public void HandlersAreRegisteredOnce(string kind)
    {
        ScrLogoffTpl02 oLogic = Open("alice");
        Type oType = typeof(ScrLogoffTpl02);
        // Finds the delegate type by name in the logic's assembly, so the handler delegates must
        // live in that assembly.
        Type oHandlerType = oType.Assembly.GetType("Kernel.Logic.ScreenTag" + kind + "Handler");
        // Each call gets a separately created delegate for the same method and target.
        Action<string> Call = (method) => oType.GetMethod(method + "OnScreenTag" + kind).Invoke(oLogic, new object[] { Delegate.CreateDelegate(oHandlerType, this, "OnTag") });
        // The raise methods are private instance methods, so the binding flags are needed to find
        // them.
        Action Raise = () => oType.GetMethod("OnScreenTag" + kind, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oLogic, new object[] { "#x" });
        Call("Register");
        // The second delegate is a new object, but it equals the first because both have the same
        // method and target; one raise counting 1 means the duplicate was ignored.
        Call("Register");
        Raise();
        Assert.Equal(1, m_nCalls);
        // Removal uses yet another equal delegate, so the handler is expected to be found by
        // equality, not by reference.
        Call("Unregister");
        Raise();
        Assert.Equal(1, m_nCalls);
    }

    [Fact]
    public void DisposeBeforeDocumentThrowsNothing()
    {
        // Document is never set; disposing is still expected not to throw.
        new ScrLogoffTpl02().Dispose();
    }
}

// Does the runtime's part for the logoff screen: logs the user on, opens the screen, evaluates its
// expressions, prints its texts, then clicks Button2.
using System;
using System.Linq;
using Graphics;
using SVFunctionLibrary.Libs;
using SmartView.CustomLogic;

// Key in OpenScreens; the logoff tests expect Button2_MouseUp to close only a screen kept under
// exactly this name.
const string sName = "ScrTemplates\\ScrLogoffTpl02";
// With no argument nobody logs on, and the user tag keeps the empty string it starts with.
if (args.Length > 0)
    SVSecurity.Logon(args[0]);

Screen oScreen = new Screen("Button1", "Image1", "Button2", "Label4");
ScrLogoffTpl02 oLogic = new ScrLogoffTpl02();
oLogic.Document = oScreen;
SVGraphics.OpenScreens[sName] = oLogic;

oLogic.Startup(oScreen);
oLogic.OnOpenLogic(oScreen);

// Each expression is given its own GetTags result; LanguageRuntime.GetValue returns the key itself
// when no text is loaded.
oScreen.Objects["Button1"].Text = oLogic.Func____1ebf677d_d4be_4b39_8293_183d391d90e8(oLogic.GetTags1ebf677d_d4be_4b39_8293_183d391d90e8()).ToString();
oScreen.Objects["Button2"].Text = oLogic.Func____d6fadc75_51ac_479c_82bd_e5abee49ccb1(oLogic.GetTagsd6fadc75_51ac_479c_82bd_e5abee49ccb1()).ToString();
oScreen.Objects["Label4"].Text = oLogic.Func____9636833f_9573_42a7_8772_42b98653c786(oLogic.GetTags9636833f_9573_42a7_8772_42b98653c786()).ToString();
foreach (string sObject in new[] { "Button1", "Button2", "Label4" })
    Console.WriteLine(sObject + ": " + oScreen.Objects[sObject].Text);

// Comes after the texts are printed, since the tests expect it to clear the user and dispose every
// object.
oLogic.Button2_MouseUp(oScreen);
Console.WriteLine("Current user: " + SVSecurity.CurrentUser());
Console.WriteLine("Screen open: " + SVGraphics.OpenScreens.ContainsKey(sName));
Console.WriteLine("Objects disposed: " + oScreen.Objects.Values.All(o => o.Disposed));

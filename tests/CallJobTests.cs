/*
 * Exercises a signed-in client with its one telephony connector switched on, feeding calls through
 * a plain text file. The constructor empties that file and points STUBPHONE_CALLS at it. Ring
 * appends one call line and polls until a ToastNotification form shows the expected text. Texts,
 * Buttons, Press and Image all read the notification's first child control: its labels, the single
 * FlowLayoutPanel of buttons, and its PictureBox. Every test signs in, switches the connector on,
 * works on the notifications, and closes the form in a finally block so a failed assertion still
 * shuts the client down.
 */
using DesktopClient2021;
using DesktopClient2021.Models;
using Plugin;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A call on the StubPhone connector, its recognition notification, the
    /// notification actions and the plugin balloons, through SigninForm.
    /// </summary>
    public class CallJobTests
    {
        /// <summary>
        /// Static and shared by every test in the class; the same path goes into the environment
        /// variable and is appended to by Ring.
        /// </summary>
        private static readonly string mCalls = Path.Combine(Client.Folder, "calls.txt");

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with an empty calls file
        /// and no line left over from an earlier test.
        /// </summary>
        public CallJobTests()
        {
            File.WriteAllText(mCalls, "");
            Environment.SetEnvironmentVariable("STUBPHONE_CALLS", mCalls);
        }

        /// <summary>
        /// The caller owns the returned form and must hand it to Client.Close, as every test does
        /// in its finally block.
        /// </summary>
        private static SigninForm SignInWithConnector()
        {
            SigninForm vForm = Client.SignIn();
            Client.SwitchOn(vForm);
            return vForm;
        }

        /// <summary>
        /// Rings on StubPhone and returns the notification, once it shows the expected text.
        /// </summary>
        private static Form Ring(string aLine, string aExpected)
        {
            // One call per line, so the trailing newline matters. A line may carry more than one
            // number separated by spaces, as in the first test.
            File.AppendAllText(mCalls, aLine + "\n");
            Form vToast = null;
            // The lambda assigns vToast as a side effect, so the form that met the condition is
            // the one returned. The wait ends only when some label contains aExpected, not as soon
            // as any notification is open.
            Ui.WaitFor(() => (vToast = Client.OpenForm("ToastNotification")) != null && Texts(vToast).Any(t => t.Contains(aExpected)), "a notification with " + aExpected);
            return vToast;
        }

        /// <summary>
        /// Returns the label texts in control-collection order; the tests expect the header first
        /// and then the body, whose parts are joined by Environment.NewLine.
        /// </summary>
        private static string[] Texts(Form aToast)
        {
            return aToast.Controls[0].Controls.OfType<Label>().Select(l => l.Text).ToArray();
        }

        private static string[] Buttons(Form aToast)
        {
            // Single() throws unless the notification holds exactly one FlowLayoutPanel. A
            // notification with no buttons therefore fails here rather than returning an empty
            // array.
            return aToast.Controls[0].Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Select(b => b.Text).ToArray();
        }

        private static void Press(Form aToast, string aCaption)
        {
            // Single throws if no button or more than one button has this caption. DoEvents lets
            // the click's effects, such as a replacement notification or a clipboard change,
            // happen before the caller looks.
            aToast.Controls[0].Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == aCaption).PerformClick();
            Application.DoEvents();
        }

        private static string Image(Form aToast)
        {
            // Returns only the file name, for example "warning.png". It is null when there is no
            // PictureBox and throws if there is more than one.
            return aToast.Controls[0].Controls.OfType<PictureBox>().Select(p => Path.GetFileName(p.ImageLocation)).SingleOrDefault();
        }

        [Fact]
        public void AMatchingCallShowsItsLinesScriptsAndTheNextRecognition()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = SignInWithConnector();
                try
                {
                    // The line carries two numbers, and the body is expected to show the first,
                    // 0207654321, under the contact and company lines.
                    Form vToast = Ring("0207654321 0851234567", "Peter Jansen (P)");
                    Assert.Equal(new[] { "Incoming call", "Peter Jansen (P)" + Environment.NewLine + "Jansen Transport" + Environment.NewLine + "0207654321" }, Texts(vToast));
                    Assert.Equal(new[] { "Show contact", "Log call", "Copy number", "Next recognition" }, Buttons(vToast));

                    // This press replaces the notification for the same call, so it is fetched
                    // again. The new one has its own header and only two actions.
                    Press(vToast, "Next recognition");
                    vToast = Client.OpenForm("ToastNotification");
                    Assert.Equal(new[] { "Patient calling", "Peter Jansen" + Environment.NewLine + "Patient 1001" }, Texts(vToast));
                    Assert.Equal(new[] { "Open patient", "Copy number" }, Buttons(vToast));
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void AnUnknownNumberShowsThePlainNotification()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = SignInWithConnector();
                try
                {
                    // A number with no match gives only the header and the bare number, and "Copy
                    // number" is the sole action.
                    Form vToast = Ring("0401112223", "0401112223");
                    Assert.Equal(new[] { "Incoming call", "0401112223" }, Texts(vToast));
                    Assert.Equal(new[] { "Copy number" }, Buttons(vToast));
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void AScreenpopActionRunsTheScriptUnlessScriptsAreBlocked()
        {
            Ui.Run(() =>
            {
                // The script under "Log call" is expected to write this file. Deleting it first
                // keeps a result from an earlier run from satisfying the wait.
                string vWritten = Path.Combine(Client.Folder, "screenpop-calls.txt");
                File.Delete(vWritten);
                SigninForm vForm = SignInWithConnector();
                ComboBox vSecurity = Client.Find<ComboBox>(vForm.mConfigurationForm, "comboBoxSecurityLevel");
                try
                {
                    // The cast assumes the combo box items are in the same order as the
                    // ScriptSecurityEnum values.
                    vSecurity.SelectedIndex = (int)ScriptSecurityEnum.AllowAll;
                    Press(Ring("0301234567", "Anna de Vries (A)"), "Log call");
                    Ui.WaitFor(() => File.Exists(vWritten) && File.ReadAllText(vWritten).Contains("Anna de Vries 0301234567"), "the script's file");

                    vSecurity.SelectedIndex = (int)ScriptSecurityEnum.BlockAll;
                    File.Delete(vWritten);
                    // The same number and action as before, but with BlockAll a warning
                    // notification naming the blocked action appears instead.
                    Press(Ring("0301234567", "Anna de Vries (A)"), "Log call");
                    Form vWarning = Client.OpenForm("ToastNotification");
                    Assert.Equal(new[] { "Script blocked", "Scripts are not allowed on this computer: Log call" }, Texts(vWarning));
                    Assert.Equal("warning.png", Image(vWarning));
                    // Checked straight after the press, so this shows the script did not write the
                    // file while the warning was raised.
                    Assert.False(File.Exists(vWritten));
                }
                finally
                {
                    // The level is saved on the server, as ClientJobTests shows, so it is restored
                    // here to keep later tests from finding scripts blocked.
                    vSecurity.SelectedIndex = (int)ScriptSecurityEnum.AllowAll;
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void CopyNumberPutsTheNumberOnTheClipboard()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = SignInWithConnector();
                try
                {
                    // Seeding the clipboard with other text means the wait below cannot pass on a
                    // number left there by an earlier run.
                    Clipboard.SetText("nothing yet");
                    Press(Ring("0301234567", "Anna de Vries (A)"), "Copy number");
                    Ui.WaitFor(() => Clipboard.GetText() == "0301234567", "the number on the clipboard");
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void UpdateNotificationAfterSigninOpensTheUpdateLink()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = SignInWithConnector();
                // Switches the connector off, closes the client and signs in again. The update
                // notification is then read from the new sign-in.
                Client.OnOffButton(vForm.mConfigurationForm).PerformClick();
                Client.Close(vForm);
                vForm = Client.SignIn();
                try
                {
                    Form vToast = Client.OpenForm("ToastNotification");
                    // The running client reports 1.0.0 in the configuration window, so this notice
                    // advertises the newer 1.1.0.
                    Assert.Equal(new[] { "A newer version is available", "BravaLor Client version: 1.1.0" }, Texts(vToast));
                    Assert.Equal(new[] { "Update now", "Hide" }, Buttons(vToast));
                    Press(vToast, "Update now");
                    // Compares the opened link with the one carried by the sign-in result, not
                    // with a fixed address.
                    Ui.WaitFor(() => Client.OpenedLinks().Contains(vForm.mSigninResult.CurrentVersionUpdateLink), "the update link");
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void PluginBalloonsBecomeInfoAndWarningNotifications()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = SignInWithConnector();
                try
                {
                    Form vToast = null;
                    // The first notification after switching on is the connector's own balloon,
                    // and it carries the info icon.
                    Ui.WaitFor(() => (vToast = Client.OpenForm("ToastNotification")) != null && Texts(vToast).Contains("Connected to the stand-in telephony device"), "the connector's balloon");
                    Assert.Equal("info.png", Image(vToast));

                    // Raised directly on the form instead of through the connector. With Flags = 2
                    // the test expects warning.png, while the connector's balloon above got
                    // info.png.
                    vForm.PluginNotification(new PluginNotificationEventArgs() { Flags = 2, Header = "StubPhone", Body = "Line 2 is down" });
                    vToast = Client.OpenForm("ToastNotification");
                    Assert.Equal(new[] { "StubPhone", "Line 2 is down" }, Texts(vToast));
                    Assert.Equal("warning.png", Image(vToast));
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }
    }
}

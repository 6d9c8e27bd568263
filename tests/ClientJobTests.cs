/*
 * Covers start-up, sign-in, session storage and the configuration window. Each test drives
 * controls by their designer names through the Client helpers, then checks the visible state, the
 * registry under Client.RegistryKey, the settings stored on the server, the links the client
 * opened, or files on disk. Every form is closed in a finally block. The security combo box is put
 * back to AllowAll before closing because that level is saved on the server and would carry into
 * later tests.
 */
using DesktopClient2021;
using DesktopClient2021.Models;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Start, sign-in and the configuration window, through SigninForm.
    /// </summary>
    public class ClientJobTests
    {
        [Fact]
        public void StartShowsTheSigninWindowAndBringToFrontTheConfigurationWindow()
        {
            Ui.Run(() =>
            {
                // Client.Start returns the sign-in window still visible, before any credentials
                // are entered.
                SigninForm vForm = Client.Start();
                try
                {
                    Assert.True(vForm.Visible);
                    Assert.Equal("BravaLor", Client.Find<Label>(vForm, "labelProduct").Text);
                    Assert.Equal("Email", Client.Find<Label>(vForm, "labelUsername").Text);
                    Client.EnterAndSignIn(vForm, Client.Email, Client.Password);
                    // The configuration window is hidden first, so the "BringToFront" message,
                    // passed straight to the handler that pipe messages reach, must be what makes
                    // it visible again.
                    vForm.mConfigurationForm.Hide();
                    vForm.PipeMessageReceived("BringToFront");
                    Assert.True(vForm.mConfigurationForm.Visible);
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void SigninKeepsTheSessionEncryptedAndTheNextStartSignsInByItself()
        {
            Ui.Run(() =>
            {
                // After a sign-in the sign-in window is hidden and the configuration window takes
                // its place.
                SigninForm vForm = Client.SignIn();
                Assert.False(vForm.Visible);
                Assert.True(vForm.mConfigurationForm.Visible);
                string vStored = GeneralFunctions.RegistryReadString(Registry.CurrentUser, Client.RegistryKey, "SessionCookie");
                Assert.NotEqual("", vStored);
                // The stored value must not contain the plain session cookie, yet decrypting it
                // has to give the cookie back exactly.
                Assert.DoesNotContain(vForm.mSigninResult.SessionCookie, vStored);
                Assert.Equal(vForm.mSigninResult.SessionCookie, GeneralFunctions.RegistryValueDecrypt(vStored, ""));
                // Closed with false, unlike the other tests, because the next step needs the
                // stored session to still be there.
                Client.Close(vForm, false);

                // A fresh form is expected to sign in by itself from the stored cookie and stay
                // hidden, without any credentials being entered.
                SigninForm vNext = Client.Show(new SigninForm());
                try
                {
                    Assert.Equal(Client.Email, vNext.mSigninResult?.Email);
                    Assert.False(vNext.Visible);
                }
                finally
                {
                    Client.Close(vNext);
                }
            });
        }

        [Fact]
        public void ConfigurationWindowShowsItsPanelsUserLicenceAndIntegrations()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = Client.SignIn();
                try
                {
                    ConfigurationForm vConfig = vForm.mConfigurationForm;
                    // Each menu button shows its own panel. The test checks that the previously
                    // shown panel is hidden when another is selected.
                    Client.Click(vConfig, "buttonMenuMakingCalls");
                    Assert.True(Client.Find<Panel>(vConfig, "panelMakingCalls").Visible);
                    Assert.False(Client.Find<Panel>(vConfig, "panelGeneralInformation").Visible);
                    Client.Click(vConfig, "buttonMenuTelephonyConnectors");
                    Assert.True(Client.Find<Panel>(vConfig, "panelTelephonyConnectors").Visible);
                    Client.Click(vConfig, "buttonMenuGeneralInformation");
                    Assert.True(Client.Find<Panel>(vConfig, "panelGeneralInformation").Visible);
                    Assert.Equal("Chris Example", Client.Find<Label>(vConfig, "labelUsername").Text);
                    Assert.Equal(Client.Email, Client.Find<Label>(vConfig, "labelEmail").Text);
                    Assert.Equal("BravaLor Client version: 1.0.0", Client.Find<Label>(vConfig, "labelApplication").Text);
                    // The running version is 1.0.0 while the server offers a newer one; the update
                    // notification in CallJobTests shows 1.1.0.
                    Assert.Equal("A newer version is available", Client.Find<Label>(vConfig, "labelApplicationUpToDate").Text);
                    Assert.Equal("Licence: Evaluation", Client.Find<Label>(vConfig, "labelLicence").Text);
                    Assert.Equal("Click to call: not active", Client.Find<Label>(vConfig, "labelLicenceClickToDial").Text);
                    // Only the start of this text is fixed, so only the start is compared.
                    Assert.StartsWith("Customer Ltd has configured recognition from", Client.Find<Label>(vConfig, "labelIntegrations").Text);
                    Panel vIntegrations = Client.Find<Panel>(vConfig, "panelIntegrations");
                    Assert.NotNull(Client.FindByText<Label>(vIntegrations, "Patient File"));
                    Assert.NotNull(Client.FindByText<Button>(vIntegrations, "Show contact"));
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void UpdateNowOpensTheUpdateLink()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = Client.SignIn();
                try
                {
                    // The update link is compared with the one in the sign-in result, so no
                    // address is fixed in this test.
                    Client.Click(vForm.mConfigurationForm, "buttonUpdate");
                    Ui.WaitFor(() => Client.OpenedLinks().Contains(vForm.mSigninResult.CurrentVersionUpdateLink), "the update link");
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void VisitWebsiteOpensTheBrandingWebsite()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = Client.SignIn();
                try
                {
                    Client.Click(vForm.mConfigurationForm, "buttonOpenWebsite");
                    Ui.WaitFor(() => Client.OpenedLinks().Contains(BrandingRecord.ActiveSettings().WebsiteAddress), "the website");
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void ScriptButtonShowsTheScriptDetails()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = Client.SignIn();
                try
                {
                    // The button is found by its caption inside the integrations panel. DoEvents
                    // lets the ScriptDetails form open before OpenForm looks for it.
                    Client.FindByText<Button>(Client.Find<Panel>(vForm.mConfigurationForm, "panelIntegrations"), "Log call").PerformClick();
                    Application.DoEvents();
                    Form vDetails = Client.OpenForm("ScriptDetails");
                    Assert.Equal("Log call", vDetails.Text);
                    // On this platform the script's command is run through /bin/sh -c, and the
                    // details box shows that command line.
                    Assert.Contains("/bin/sh -c", vDetails.Controls.OfType<TextBox>().Single().Text);
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void ScriptSecurityLevelIsSavedOnTheServer()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = Client.SignIn();
                try
                {
                    Client.Find<ComboBox>(vForm.mConfigurationForm, "comboBoxSecurityLevel").SelectedIndex = (int)ScriptSecurityEnum.BlockAll;
                    // Read back from the server at once, with no wait, so the save must already
                    // have happened when the index was set.
                    Assert.Equal(ScriptSecurityEnum.BlockAll, Client.ServerUserSettings().ScriptSecurity);
                }
                finally
                {
                    // Put back to AllowAll so later tests that run scripts are not blocked.
                    Client.Find<ComboBox>(vForm.mConfigurationForm, "comboBoxSecurityLevel").SelectedIndex = (int)ScriptSecurityEnum.AllowAll;
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void StartWithWindowsWritesAndDeletesTheStartupShortcut()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = Client.SignIn();
                // The shortcut's Save writes plain name=value lines, which is why the file can be
                // read with ReadAllLines below.
                string vShortcut = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "BravaLor Client.lnk");
                try
                {
                    File.Delete(vShortcut);
                    Client.Click(vForm.mConfigurationForm, "buttonWindowsStartup");
                    // The TargetPath line must name the client assembly's own location.
                    Assert.Contains("TargetPath=" + typeof(SigninForm).Assembly.Location, File.ReadAllLines(vShortcut));
                    Assert.Equal("BravaLor Client is started automatically when you sign in to Windows", Client.Find<Label>(vForm.mConfigurationForm, "labelWindowsStartup").Text);
                    // The same button switches startup off again, and the shortcut file must be
                    // gone afterwards.
                    Client.Click(vForm.mConfigurationForm, "buttonWindowsStartup");
                    Assert.False(File.Exists(vShortcut));
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void RecognitionConfigurationToolIsInstalledFromTheProductLinkAndOpened()
        {
            Ui.Run(() =>
            {
                string vTool = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "BravaLor Recognition Configuration Tool", "BravaLor Recognition Configuration Tool.exe");
                string vMarker = Path.Combine(Client.Folder, "tool-opened.txt");
                // Both files are removed first, so the Open button starts hidden and the marker
                // can only come from this run.
                File.Delete(vTool);
                File.Delete(vMarker);
                SigninForm vForm = Client.SignIn();
                ConfigurationForm vConfig = vForm.mConfigurationForm;
                try
                {
                    Assert.False(Client.Find<Button>(vConfig, "buttonRecognitionConfigurationOpen").Visible);
                    Client.Click(vConfig, "buttonRecognitionConfigurationInstall");
                    // Install does not install anything itself; it only opens the download link.
                    Ui.WaitFor(() => Client.OpenedLinks().Contains("https://setup.telephony.example/download/setup/recognitionconfigurationtool"), "the tool's link");

                    Directory.CreateDirectory(Path.GetDirectoryName(vTool));
                    // A shell script that creates the marker file stands in the tool's place;
                    // chmod makes it executable so it can be started.
                    File.WriteAllText(vTool, "#!/bin/sh\ntouch \"" + vMarker + "\"\n");
                    System.Diagnostics.Process.Start("chmod", "+x \"" + vTool + "\"").WaitForExit();
                    // OnActivated is protected, so it is called through reflection. This lets the
                    // window react as if activated and notice the tool written above before Open
                    // is clicked.
                    typeof(Form).GetMethod("OnActivated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(vConfig, new object[] { EventArgs.Empty });
                    Client.Click(vConfig, "buttonRecognitionConfigurationOpen");
                    Ui.WaitFor(() => File.Exists(vMarker), "the tool to start");
                }
                finally
                {
                    // The tool file sits outside the test folder, so it is removed even when an
                    // assertion fails.
                    File.Delete(vTool);
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void SignOutStopsThePluginsUnregistersTheHotkeyAndClearsTheSession()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = Client.SignIn();
                try
                {
                    // A hotkey is set first so that sign-out has one to unregister.
                    Client.PressKey(Client.Find<TextBox>(vForm.mConfigurationForm, "textBoxHotkey"), Keys.Control | Keys.F9);
                    Assert.Equal(Keys.F9, vForm.mHotkeyManager.CurrentHotkey().VirtualKey);
                    Client.Click(vForm.mConfigurationForm, "buttonSignOut");
                    Assert.True(vForm.Visible);
                    Assert.False(vForm.mConfigurationForm.Visible);
                    // NotEmpty makes sure the DoesNotContain check below covers at least one
                    // plugin and cannot pass on an empty list.
                    Assert.NotEmpty(vForm.mPlugins);
                    Assert.DoesNotContain(vForm.mPlugins, p => p.DllLoaded());
                    Assert.Equal(Keys.None, vForm.mHotkeyManager.CurrentHotkey().VirtualKey);
                    // Sign-out leaves an empty string in the registry rather than the encrypted
                    // cookie.
                    Assert.Equal("", GeneralFunctions.RegistryReadString(Registry.CurrentUser, Client.RegistryKey, "SessionCookie"));
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }
    }
}

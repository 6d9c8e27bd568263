/*
 * Covers the single telephony connector: switching it on and off, its settings, its devices, the
 * hotkey, the URL protocols and dialling through pipe messages. Tests read the results back from
 * plugin properties, the settings stored on the server, the client log and the configuration
 * window. ToolTipText gets the private dialer-methods tooltip through reflection and splits its
 * text into lines. Environment variables and server-stored choices changed by a test are reset in
 * finally blocks or at the end of the test.
 */
using DesktopClient2021;
using DesktopClient2021.Models;
using Microsoft.Win32;
using Plugin;
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The StubPhone connector, its devices, the hotkey, the dialer methods and
    /// dialling, through SigninForm.
    /// </summary>
    public class ConnectorJobTests
    {
        [Fact]
        public void ConnectorIsListedAndSwitchedOnAndOff()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = Client.SignIn();
                try
                {
                    // The connector panel lists the connector by its name and its description
                    // text.
                    Client.Click(vForm.mConfigurationForm, "buttonMenuTelephonyConnectors");
                    Panel vPanel = Client.Find<Panel>(vForm.mConfigurationForm, "panelTelephonyConnectors");
                    Assert.NotNull(Client.FindByText<Label>(vPanel, "StubPhone"));
                    Assert.NotNull(Client.FindByText<Label>(vPanel, "Stand-in telephony device"));
                    // Single throws unless exactly one plugin is loaded.
                    ICTIPlugin vPlugin = vForm.mPlugins.Single();
                    // The enabled state is stored on the server, so an earlier test may have left
                    // it on. Switching it off first gives a known starting point.
                    if (vPlugin.Enabled)
                    {
                        Client.OnOffButton(vForm.mConfigurationForm).PerformClick();
                    }
                    Assert.False(vPlugin.Connected);

                    // One click switches the connector on, connects it and adds it to
                    // EnabledPlugins on the server.
                    Client.OnOffButton(vForm.mConfigurationForm).PerformClick();
                    Assert.True(vPlugin.Enabled && vPlugin.Connected);
                    Assert.Contains("StubPhone", Client.ServerUserSettings().EnabledPlugins);
                    Assert.True(Client.FindByText<Button>(vPanel, "Settings").Visible);

                    Client.OnOffButton(vForm.mConfigurationForm).PerformClick();
                    Assert.False(vPlugin.Enabled || vPlugin.Connected);
                    Assert.DoesNotContain("StubPhone", Client.ServerUserSettings().EnabledPlugins);
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void ConnectorSettingsAreSavedIntoTheUserSettings()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = Client.SignIn();
                try
                {
                    Client.SwitchOn(vForm);
                    // The settings are set directly on the plugin. The Settings button then saves
                    // them, and the value contains a space to show it survives the round trip.
                    vForm.mPlugins[0].UserSettings = new System.Collections.Generic.Dictionary<string, object>() { { "Line", "2 b" } };
                    Client.FindByText<Button>(Client.Find<Panel>(vForm.mConfigurationForm, "panelTelephonyConnectors"), "Settings").PerformClick();
                    // This check is polled because the save reaches the server later than the
                    // click.
                    Ui.WaitFor(() => Client.ServerUserSettings().PluginSettings.ContainsKey("StubPhone"), "the connector's settings on the server");
                    Assert.Equal("2 b", Client.ServerUserSettings().PluginSettings["StubPhone"]["Line"].ToString());
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void DevicesAreListedAndTheDefaultDeviceIsSavedAndDialledFrom()
        {
            Ui.Run(() =>
            {
                // Set before sign-in so the connector reports extensions 201 and 202. It is
                // cleared in the finally block.
                Environment.SetEnvironmentVariable("STUBPHONE_DEVICES", "201,202");
                SigninForm vForm = Client.SignIn();
                try
                {
                    Client.SwitchOn(vForm);
                    ComboBox vDevices = Client.Find<ComboBox>(vForm.mConfigurationForm, "comboBoxDefaultMakeCallDevice");
                    // Item 0 is the "first available" choice, followed by each device as "name
                    // (id)". Index 2 is therefore extension 202.
                    Assert.Equal(new[] { "Use the first available device", "StubPhone extension 201 (201)", "StubPhone extension 202 (202)" }, vDevices.Items.Cast<string>());
                    vDevices.SelectedIndex = 2;
                    Assert.Equal("202", Client.ServerUserSettings().DefaultDeviceId);
                    Assert.Equal("StubPhone", Client.ServerUserSettings().DefaultDevicePlugin);

                    // The %20 escapes are decoded, so "tel:030%20123%204567" is dialled as "030
                    // 123 4567" from default device 202.
                    vForm.PipeMessageReceived("tel:030%20123%204567");
                    Assert.Contains("Calling 030 123 4567 from StubPhone 202", Client.Log());
                    // Resets the saved default device so later tests dial from the first available
                    // device.
                    vDevices.SelectedIndex = 0;
                }
                finally
                {
                    Environment.SetEnvironmentVariable("STUBPHONE_DEVICES", null);
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void HotkeyIsSetAndClearedThroughHotkeyManager()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = Client.SignIn();
                try
                {
                    TextBox vHotkey = Client.Find<TextBox>(vForm.mConfigurationForm, "textBoxHotkey");
                    // Ctrl+F9 sets the virtual key F9, gives the button the caption "Ctrl + F9"
                    // and saves the Ctrl modifier on the server.
                    Client.PressKey(vHotkey, Keys.Control | Keys.F9);
                    Assert.Equal(Keys.F9, vForm.mHotkeyManager.CurrentHotkey().VirtualKey);
                    Assert.Equal("Ctrl + F9", Client.Find<Button>(vForm.mConfigurationForm, "buttonHotkey").Text);
                    Assert.True(Client.ServerUserSettings().Hotkey.ModifierCtrl);

                    // Delete clears the hotkey both in HotkeyManager and on the server.
                    Client.PressKey(vHotkey, Keys.Delete);
                    Assert.Equal(Keys.None, vForm.mHotkeyManager.CurrentHotkey().VirtualKey);
                    Assert.Equal(Keys.None, Client.ServerUserSettings().Hotkey.VirtualKey);
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void InstallRegistersTheUrlProtocolsAndTheyReadBackActive()
        {
            Ui.Run(() =>
            {
                foreach (DialerMethodUrlProtocolEnum vProtocol in Enum.GetValues(typeof(DialerMethodUrlProtocolEnum)))
                {
                    // With false as the second argument, a protocol key that is already absent
                    // raises no error.
                    Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Classes\" + vProtocol, false);
                }
                SigninForm vForm = Client.SignIn();
                try
                {
                    ConfigurationForm vConfig = vForm.mConfigurationForm;
                    Client.Click(vConfig, "buttonMenuMakingCalls");
                    Label vState = Client.Find<Label>(vConfig, "labelDialerMethods");
                    // Contains compares whole tooltip lines, so before installing one line must be
                    // exactly "tel".
                    Assert.Contains("tel", new ToolTipText(vConfig).Of(vState));

                    Client.Click(vConfig, "buttonDialerMethodsInstall");
                    Assert.True(DialerMethods.URLProtocolInstalled(DialerMethodUrlProtocolEnum.tel));
                    // After installing, tel must read as installed, and the tooltip lines become
                    // exactly these three in this order.
                    Assert.Equal(new[] { "AssistedTelephony", "DDE", "TSP" }, new ToolTipText(vConfig).Of(vState));
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }

        [Fact]
        public void ADialWithoutTheLicenceIsRefusedByTheConnector()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = Client.SignIn();
                try
                {
                    Client.SwitchOn(vForm);
                    // The licence shows click to call as not active, so the connector refuses the
                    // call and writes the refusal to the log.
                    vForm.PipeMessageReceived("callto://0301234567");
                    Assert.Contains("Click to dial is not licensed: call to 0301234567 refused", Client.Log());
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }
    }

    /// <summary>
    /// Reads the lines of the dialer methods tooltip of the configuration window.
    /// </summary>
    internal class ToolTipText
    {
        private readonly ToolTip mToolTip;

        public ToolTipText(ConfigurationForm aConfig)
        {
            // Reads the private field by name through reflection; if the field is renamed,
            // GetField returns null and this line throws.
            mToolTip = (ToolTip)typeof(ConfigurationForm).GetField("toolTipDialerMethods", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(aConfig);
        }

        public string[] Of(Control aControl)
        {
            // A control with no tooltip gives an empty array. Blank lines are dropped, so only
            // lines with text are returned.
            return (mToolTip.GetToolTip(aControl) ?? "").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}

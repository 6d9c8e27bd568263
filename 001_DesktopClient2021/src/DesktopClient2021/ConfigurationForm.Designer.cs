using DesktopClient2021.Models;
using Plugin;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DesktopClient2021
{
    public class ConfigurationForm : Form
    {
        /// <summary>
        /// Benodigde designervariabele.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Panel panelUserImage;
        private Panel panelMenu;
        private Label labelProduct;
        private Label labelUsername;
        private Label labelEmail;
        private Panel panelGeneralInformation;
        private Panel panelMakingCalls;
        private Panel panelTelephonyConnectors;
        private Button buttonMenuGeneralInformation;
        private Button buttonMenuTelephonyConnectors;
        private Button buttonMenuMakingCalls;
        private PictureBox pictureBoxApplication;
        private Label labelApplicationUpToDate;
        private Label labelApplication;
        private Label labelTabHeader;
        private Label labelLicenceRecognitionAndScreenpop;
        private Label labelLicenceClickToDial;
        private Label labelLicence;
        private PictureBox pictureBoxLicence;
        private Button buttonRecognitionConfigurationOpen;
        private Panel panelIntegrations;
        private Label labelIntegrations;
        private PictureBox pictureBoxIntegrations;
        private Label labelLanguage;
        private Label labelWindowsStartup;
        private Label labelSecurityLevel;
        private PictureBox pictureBoxLanguage;
        private PictureBox pictureBoxWindowsStartup;
        private PictureBox pictureBoxSecurityLevel;
        private ComboBox comboBoxLanguage;
        private Button buttonWindowsStartup;
        private ComboBox comboBoxSecurityLevel;
        private TextBox textBoxHotkey;
        private Label labelHotkey;
        private PictureBox pictureBoxHotkey;
        private ComboBox comboBoxDefaultMakeCallDevice;
        private Label labelDefaultMakeCallDevice;
        private PictureBox pictureBoxDefaultMakeCallDevice;
        private Button buttonHotkey;
        private Button buttonSignOut;
        private Button buttonUpdate;
        private Button buttonOpenWebsite;
        private Button buttonOpenManual;
        private Label labelDialerMethods;
        private PictureBox pictureBoxDialerMethods;
        private Button buttonDialerMethodsInstall;
        private Button buttonDialerMethodsClearUrlProtocols;
        private Button buttonChromeWhiteListing;
        private Label labelChromeWhiteListing;
        private PictureBox pictureBoxChromeWhiteListing;
        private ToolTip toolTipDialerMethods;
        private Button buttonRecognitionConfigurationInstall;
        private Label labelTest;

        /// <summary>
        /// Functie die de SetShieldToButton Aero native command implemnteert.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);
        private List<DeviceRecord> mDevices = new List<DeviceRecord>();
        private string mPdfLink = "";
        private string mWebsiteLink = "";

        public event EventHandler<DefaultDeviceEventArgs> OnGetDefaultDevice;

        public event EventHandler<DialerMethodsEventArgs> OnGetDialerMethods;

        public event EventHandler<HotkeyRecordEventArgs> OnGetHotkey;

        public event EventHandler<StringEventArgs> OnGetInstalledVersion;

        public event EventHandler<IntegerEventArgs> OnGetIntegrationCount;

        public event EventHandler<GetIntegrationRecordEventArgs> OnGetIntegrationRecord;

        public event EventHandler<IntegerEventArgs> OnGetLanguageId;

        public event EventHandler<IntegerEventArgs> OnGetPluginCount;

        public event EventHandler<IntegerStringEventArgs> OnGetPluginDescription;

        public event EventHandler<PluginGetDeviceCountEventArgs> OnGetPluginDeviceCount;

        public event EventHandler<PluginGetDeviceIdEventArgs> OnGetPluginDeviceId;

        public event EventHandler<PluginGetDeviceNameEventArgs> OnGetPluginDeviceName;

        public event EventHandler<IntegerBoolEventArgs> OnGetPluginEnabled;

        public event EventHandler<IntegerStringEventArgs> OnGetPluginIconPath;

        public event EventHandler<IntegerStringEventArgs> OnGetPluginName;

        public event EventHandler<IntegerBoolEventArgs> OnGetPluginRunningOK;

        public event EventHandler<BoolEventArgs> OnGetRecognitionConfigurationInstalled;

        public event EventHandler<ScriptSecurityEventArgs> OnGetScriptSecurity;

        public event EventHandler<SignedInResultRecordEventArgs> OnGetSigninResultRecord;

        public event EventHandler<BoolEventArgs> OnGetWindowsStartup;

        public event EventHandler<EventArgs> OnInstallDialerMethods;

        public event EventHandler<OpenScriptSecurityFormEventArgs> OnOpenScriptSecurityForm;

        public event EventHandler<EventArgs> OnRecognitionConfigurationInstall;

        public event EventHandler<EventArgs> OnRecognitionConfigurationOpen;

        public event EventHandler<DefaultDeviceEventArgs> OnSetDefaultDevice;

        public event EventHandler<HotkeyRecordEventArgs> OnSetHotkey;

        public event EventHandler<IntegerEventArgs> OnSetLanguageId;

        public event EventHandler<IntegerBoolEventArgs> OnSetPluginEnabled;

        public event EventHandler<IntegerEventArgs> OnSetPluginVisible;

        public event EventHandler<BoolEventArgs> OnSetRegistryConfigVisible;

        public event EventHandler<ScriptSecurityEventArgs> OnSetScriptSecurity;

        public event EventHandler<BoolEventArgs> OnSetSuspendHotkey;

        public event EventHandler<BoolEventArgs> OnSetWindowsStartup;

        /// <summary>
        /// Event handler for user wanting to sign out.
        /// </summary>
        public event EventHandler<EventArgs> OnSignOut;

        public event EventHandler<TranslateEventArgs> OnTranslate;

        /// <summary>
        /// Veronderstelt dat gebruiker wil updaten.
        /// </summary>
        public event EventHandler<EventArgs> OnUpdateApplication;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ConfigurationForm(BrandingRecord aBranding)
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location);
            mPdfLink = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar.ToString() + AppDomain.CurrentDomain.FriendlyName.Replace(".exe", ".pdf");
            mWebsiteLink = aBranding.WebsiteAddress;
            this.Text = aBranding.Application;
            buttonSignOut.Tag = new ButtonTag();
            buttonMenuGeneralInformation.Tag = new ButtonMenuTag() { LinkedPanel = panelGeneralInformation };
            buttonMenuMakingCalls.Tag = new ButtonMenuTag() { LinkedPanel = panelMakingCalls };
            buttonMenuTelephonyConnectors.Tag = new ButtonMenuTag() { LinkedPanel = panelTelephonyConnectors };
            panelMenu.BackColor = aBranding.ColorMain;
            panelUserImage.BackColor = aBranding.ColorMain;
            labelProduct.Text = (string.IsNullOrEmpty(aBranding.ProductHeaderShort)) ? (aBranding.ProductHeader) : (aBranding.ProductHeaderShort);
            pictureBoxApplication.Image = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location).ToBitmap();
            buttonWindowsStartup.Tag = new ButtonTag();
            textBoxHotkey.Text = "";
            textBoxHotkey.GotFocus += new EventHandler(textBoxHotkey_GotFocus);
            textBoxHotkey.LostFocus += new EventHandler(textBoxHotkey_LostFocus);
            buttonOpenManual.Tag = new ButtonTag();
            buttonOpenManual.Visible = File.Exists(mPdfLink);
            buttonOpenManual.Top = (string.IsNullOrEmpty(mWebsiteLink)) ? (buttonOpenWebsite.Top) : (buttonOpenManual.Top);
            buttonOpenWebsite.Tag = new ButtonTag();
            buttonOpenWebsite.Visible = !string.IsNullOrEmpty(mWebsiteLink);
            SetShieldToButton(buttonUpdate, true);
            SetShieldToButton(buttonRecognitionConfigurationInstall, true);
            SetShieldToButton(buttonDialerMethodsInstall, true);
            SetShieldToButton(buttonChromeWhiteListing, true);
        }

        /// <summary>
        /// Gebruikt het genoemde argument.
        /// </summary>
        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(aDisposing);
        }

        private void buttonDialerMethodsClearUrlProtocols_Click(object aSender, EventArgs aEventArgs)
        {
            RepaintDialerMethods();
        }

        private void buttonDialerMethodsInstall_Click(object aSender, EventArgs aEventArgs)
        {
            InstallDialerMethods();
            RepaintDialerMethods();
        }

        private void buttonHotkey_Click(object aSender, EventArgs aEventArgs)
        {
            buttonHotkey.Visible = false;
            textBoxHotkey.Visible = true;
            textBoxHotkey.Focus();
        }

        private void buttonIntegrationScript_Click(object aSender, EventArgs aEventArgs)
        {
            Button vSender = (Button)aSender;
            ButtonIntegrationScriptTag vTag = (ButtonIntegrationScriptTag)vSender.Tag;
            OpenScriptSecurityForm(vTag.IntegrationIndex, vTag.ScriptIndex);
        }

        private void buttonIntegrationScript_Paint(object sender, PaintEventArgs e)
        {
            Button vSender = (Button)sender;
            ButtonIntegrationScriptTag vTag = (ButtonIntegrationScriptTag)vSender.Tag;
            e.Graphics.FillRectangle(new SolidBrush(panelIntegrations.BackColor), e.ClipRectangle);
            Font vFont = vSender.Font;
            if (vTag.MouseOver || vTag.HasFocus) { vFont = new Font(vFont, FontStyle.Underline); }
            e.Graphics.DrawString(vSender.Text, vFont, new SolidBrush(Color.Navy), 1f, 1f);
            if (vFont != vSender.Font) { vFont.Dispose(); }
            using (Stream vStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DesktopClient2021.images.info 12x12.png"))
            using (Bitmap vBitmap = new Bitmap(vStream))
            {
                e.Graphics.DrawImage(vBitmap, vSender.Width - 13, ((vSender.Height - 12) / 2) + 1);
            }
        }

        private void buttonMenu_Click(object aSender, EventArgs aEventArgs)
        {
            Button vSender = (Button)aSender;
            ButtonMenuTag vTag = (ButtonMenuTag)vSender.Tag;
            labelTabHeader.Text = vSender.Text;
            panelGeneralInformation.Visible = (vTag.LinkedPanel == panelGeneralInformation);
            panelMakingCalls.Visible = (vTag.LinkedPanel == panelMakingCalls);
            panelTelephonyConnectors.Visible = (vTag.LinkedPanel == panelTelephonyConnectors);
            labelTabHeader.Invalidate();
            buttonMenuGeneralInformation.Invalidate();
            buttonMenuMakingCalls.Invalidate();
            buttonMenuTelephonyConnectors.Invalidate();
        }

        private void buttonMenu_Paint(object sender, PaintEventArgs e)
        {
            Button vSender = (Button)sender;
            ButtonMenuTag vTag = (ButtonMenuTag)vSender.Tag;
            e.Graphics.FillRectangle(new SolidBrush(panelMenu.BackColor), e.ClipRectangle);
            if ((vTag.MouseOver) || (vTag.HasFocus)) { e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(90, Color.Black)), e.ClipRectangle); }
            Font vFont = vSender.Font;
            if (vTag.LinkedPanel.Visible) { vFont = new Font(vFont, FontStyle.Bold); }
            e.Graphics.DrawString(vSender.Text, vFont, new SolidBrush(Color.White), 5f, 4f);
        }

        private void buttonPluginOnOff_Click(object aSender, EventArgs aEventArgs)
        {
            Button vSender = (Button)aSender;
            ButtonPluginTag vTag = (ButtonPluginTag)vSender.Tag;
            SetPluginEnabled(vTag.PluginId, !GetPluginEnabled(vTag.PluginId));
            RepaintPlugins();
        }

        private void buttonPluginOnOff_Paint(object sender, PaintEventArgs e)
        {
            Button vSender = (Button)sender;
            ButtonPluginTag vTag = (ButtonPluginTag)vSender.Tag;
            bool vEnabled = GetPluginEnabled(vTag.PluginId);
            bool vRunningOK = GetPluginRunningOK(vTag.PluginId);
            Color vBackColor = ((vEnabled)&&(vRunningOK))?(Color.DarkGreen):((vEnabled)?(Color.Orange):(Color.Silver));
            e.Graphics.FillRectangle(new SolidBrush(vBackColor), e.ClipRectangle);
            e.Graphics.DrawRectangle(new Pen(Color.White, 1f), e.ClipRectangle.X + 2, e.ClipRectangle.Y +2, e.ClipRectangle.Width - 5, e.ClipRectangle.Height - 5);
            e.Graphics.FillRectangle(new SolidBrush(Color.Black), (vEnabled)?(e.ClipRectangle.Width - 10):(e.ClipRectangle.X), e.ClipRectangle.Y, 10, e.ClipRectangle.Height);
            if (vTag.MouseOver) { e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(50, Color.Black)), e.ClipRectangle); }
            if (vTag.HasFocus) { e.Graphics.DrawRectangle(new Pen(Brushes.Black, 1f) { DashStyle = DashStyle.Dash }, e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle.Width - 1, e.ClipRectangle.Height - 1); }
        }

        private void buttonOpenManual_Click(object sender, EventArgs e)
        {
            if (File.Exists(mPdfLink)) { GeneralFunctions.OpenLink(mPdfLink); }
        }

        private void buttonOpenManual_Paint(object sender, PaintEventArgs e)
        {
            Button vSender = (Button)sender;
            ButtonTag vTag = (ButtonTag)vSender.Tag;
            e.Graphics.FillRectangle(new SolidBrush(panelMenu.BackColor), e.ClipRectangle);
            e.Graphics.DrawImage(vSender.Image, 0, 3, 16, 16);
            Font vFont = vSender.Font;
            if ((vTag.MouseOver) || (vTag.HasFocus)) { vFont = new Font(vFont, FontStyle.Underline); }
            e.Graphics.DrawString(vSender.Text, vFont, new SolidBrush(Color.White), 18, 3);
        }

        private void buttonOpenWebsite_Click(object sender, EventArgs e)
        {
            GeneralFunctions.OpenLink(mWebsiteLink);
        }

        private void buttonOpenWebsite_Paint(object sender, PaintEventArgs e)
        {
            Button vSender = (Button)sender;
            ButtonTag vTag = (ButtonTag)vSender.Tag;
            e.Graphics.FillRectangle(new SolidBrush(panelMenu.BackColor), e.ClipRectangle);
            e.Graphics.DrawImage(vSender.Image, 0, 3, 16, 16);
            Font vFont = vSender.Font;
            if ((vTag.MouseOver) || (vTag.HasFocus)) { vFont = new Font(vFont, FontStyle.Underline); }
            e.Graphics.DrawString(vSender.Text, vFont, new SolidBrush(Color.White), 18, 3);
        }

        private void buttonPluginVisible_Click(object aSender, EventArgs aEventArgs)
        {
            Button vSender = (Button)aSender;
            ButtonPluginTag vTag = (ButtonPluginTag)vSender.Tag;
            SetPluginVisible(vTag.PluginId);
            vSender.Invalidate();
        }

        private void buttonRecognitionConfigurationInstall_Click(object sender, EventArgs e)
        {
            OnRecognitionConfigurationInstall(this, new EventArgs());
        }

        private void buttonRecognitionConfigurationOpen_Click(object aSender, EventArgs aEventArgs)
        {
            OnRecognitionConfigurationOpen(this, new EventArgs());
        }

        private void buttonSignOut_Click(object aSender, EventArgs aEventArgs)
        {
            SignOut();
        }

        /// <summary>
        /// Wordt ingegeven als ButtonTag gefocust wordt.
        /// </summary>
        private void buttonTag_Enter(object aSender, EventArgs aEventArgs)
        {
            Button vSender = (Button)aSender;
            ButtonTag vTag = (ButtonTag)vSender.Tag;
            vTag.HasFocus = true;
            vSender.Invalidate();
        }

        /// <summary>
        /// Wordt ingegeven als ButtonTag defocust wordt.
        /// </summary>
        private void buttonTag_Leave(object aSender, EventArgs aEventArgs)
        {
            Button vSender = (Button)aSender;
            ButtonTag vTag = (ButtonTag)vSender.Tag;
            vTag.HasFocus = false;
            vSender.Invalidate();
        }

        /// <summary>
        /// Wordt ingegeven als ButtonTag wordt betreden.
        /// </summary>
        private void buttonTag_MouseEnter(object aSender, EventArgs aEventArgs)
        {
            Button vSender = (Button)aSender;
            ButtonTag vTag = (ButtonTag)vSender.Tag;
            vTag.MouseOver = true;
            vSender.Invalidate();
        }

        /// <summary>
        /// Wordt ingegeven als ButtonTag wordt verlaten.
        /// </summary>
        private void buttonTag_MouseLeave(object aSender, EventArgs aEventArgs)
        {
            Button vSender = (Button)aSender;
            ButtonTag vTag = (ButtonTag)vSender.Tag;
            vTag.MouseOver = false;
            vSender.Invalidate();
        }

        private void buttonTag_Paint(object sender, PaintEventArgs e)
        {
            Button vSender = (Button)sender;
            ButtonTag vTag = (ButtonTag)vSender.Tag;
            e.Graphics.FillRectangle(new SolidBrush(panelIntegrations.BackColor), e.ClipRectangle);
            Font vFont = vSender.Font;
            if (vTag.MouseOver || vTag.HasFocus) { vFont = new Font(vFont, FontStyle.Underline); }
            e.Graphics.DrawString(vSender.Text, vFont, new SolidBrush(Color.Navy), 1f, 1f);
        }

        private void buttonUpdate_Click(object aSender, EventArgs aEventArgs)
        {
            OnUpdateApplication(this, new EventArgs());
        }

        private void buttonWindowsStartup_Click(object aSender, EventArgs aEventArgs)
        {
            SetWindowsStartup(!GetWindowsStartup());
            RepaintRunOnWindowsStartup();
        }

        private void comboBoxLanguage_SelectedValueChanged(object aSender, EventArgs aEventArgs)
        {
            switch (comboBoxLanguage.SelectedIndex)
            {
                case 1:
                    SetLanguageId(19);
                    break;
                case 2:
                    SetLanguageId(12);
                    break;
                default:
                    SetLanguageId(9);
                    break;
            }
        }

        private void comboBoxDefaultMakeCallDevice_DrawItem(object sender, DrawItemEventArgs e)
        {
            if ((e.Index <= mDevices.Count) && (e.Index >= 0))
            {
                Color vBackColor = ((e.State.HasFlag(DrawItemState.Selected)) || (e.State.HasFlag(DrawItemState.HotLight))) ? (Color.FromKnownColor(KnownColor.Highlight)) : (Color.White);
                Brush vForeColor = ((e.State.HasFlag(DrawItemState.Selected)) || (e.State.HasFlag(DrawItemState.HotLight)))?(Brushes.White):(Brushes.Black);
                e.Graphics.FillRectangle(new SolidBrush(vBackColor), e.Bounds);
                if (e.Index == 0) { e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(), ((ComboBox)sender).Font, vForeColor, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height)); }
                else
                {
                    DeviceRecord vDevice = mDevices[e.Index - 1];
                    Image vPluginIcon = (string.IsNullOrEmpty(vDevice.PluginIcon)) ? (Image.FromFile("Plugin 32x32.png")) : (Image.FromFile(vDevice.PluginIcon));
                    e.Graphics.DrawImage(vPluginIcon, new RectangleF(e.Bounds.Left, e.Bounds.Top, 16, 16), new RectangleF(0, 0, vPluginIcon.Width, vPluginIcon.Height), GraphicsUnit.Pixel);
                    vPluginIcon.Dispose();
                    e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(), ((ComboBox)sender).Font, vForeColor, new RectangleF(e.Bounds.X + 18, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
            }
        }

        private void comboBoxDefaultMakeCallDevice_SelectedIndexChanged(object aSender, EventArgs aEventArgs)
        {
            if (((ComboBox)aSender).SelectedIndex == 0) { SetDefaultDevice(new DeviceRecord()); }
            else if ((((ComboBox)aSender).SelectedIndex > 0) && ((((ComboBox)aSender).SelectedIndex <= mDevices.Count)))
            {
                SetDefaultDevice(mDevices[((ComboBox)aSender).SelectedIndex - 1]);
            }
        }

        private void comboBoxSecurityLevel_SelectedValueChanged(object aSender, EventArgs aEventArgs)
        {
            SetScriptSecurity((ScriptSecurityEnum)((ComboBox)aSender).SelectedIndex);
        }

        /// <summary>
        /// Wordt ingegeven wanneer het configuratieformulier getoond wordt.
        /// </summary>
        private void ConfigurationForm_Shown(object aSender, EventArgs aEventArgs)
        {
            labelTabHeader.Text = (panelGeneralInformation.Visible) ? (buttonMenuGeneralInformation.Text) : ((panelMakingCalls.Visible) ? (buttonMenuMakingCalls.Text) : (buttonMenuTelephonyConnectors.Text));
        }

        private void ConfigurationForm_FormClosing(object aSender, FormClosingEventArgs aEventArgs)
        {
            if (aEventArgs.CloseReason == CloseReason.UserClosing)
            {
                aEventArgs.Cancel = true;
                this.Hide();
                SetRegistryConfigVisible(false);
            }
            else { aEventArgs.Cancel = false; }
        }

        private void textBoxHotkey_GotFocus(object aSender, EventArgs aEventArgs)
        {
            SetSuspendHotkey(true);
        }

        private void textBoxHotkey_LostFocus(object aSender, EventArgs aEventArgs)
        {
            textBoxHotkey.Visible = false;
            buttonHotkey.Visible = true;
            SetSuspendHotkey(false);
        }

        private void textBoxHotkey_KeyDown(object aSender, KeyEventArgs aEventArgs)
        {
            if ((aEventArgs.KeyCode == Keys.Delete) || (aEventArgs.KeyCode == Keys.Back))
            {
                HotkeyRecord vHotkeyRecord = new HotkeyRecord() { ModifierAlt = false, ModifierCtrl = false, ModifierShift = false, VirtualKey = Keys.None };
                SetHotkey(vHotkeyRecord);
                RepaintHotkey();
                textBoxHotkey.Visible = false;
                buttonHotkey.Visible = true;
            }
            else if ((aEventArgs.KeyCode == Keys.Escape) || (aEventArgs.KeyCode == Keys.Return))
            {
                RepaintHotkey();
                textBoxHotkey.Visible = false;
                buttonHotkey.Visible = true;
            }
            else if ((aEventArgs.KeyCode != Keys.Tab) && (aEventArgs.KeyCode != Keys.Space) && (aEventArgs.KeyCode != Keys.ControlKey) && (aEventArgs.KeyCode != Keys.Menu) && (aEventArgs.KeyCode != Keys.ShiftKey) && !((aEventArgs.KeyCode == Keys.C) && (aEventArgs.Control)))
            {
                HotkeyRecord vHotkeyRecord = new HotkeyRecord() { ModifierAlt = aEventArgs.Alt, ModifierCtrl = aEventArgs.Control, ModifierShift = aEventArgs.Shift, VirtualKey = aEventArgs.KeyCode };
                CorrectHotkeyModifiers(ref vHotkeyRecord);
                SetHotkey(vHotkeyRecord);
                RepaintHotkey();
                textBoxHotkey.Enabled = false;
                textBoxHotkey.Enabled = true;
            }
            aEventArgs.Handled = true;
        }

        private void textBoxHotkey_KeyPress(object aSender, KeyPressEventArgs aEventArgs)
        {
            aEventArgs.Handled = true;
        }

        /// <summary>
        /// Protected function CorrectHotkeyModifiers
        /// </summary>
        ///
        protected void CorrectHotkeyModifiers(ref HotkeyRecord aHotkeyRecord)
        {
            if (aHotkeyRecord.VirtualKey >= Keys.D0 && aHotkeyRecord.VirtualKey <= Keys.D9)
            {
                if (!aHotkeyRecord.ModifierAlt || !aHotkeyRecord.ModifierShift)
                {
                    aHotkeyRecord.ModifierCtrl = true;
                }
            }
            else if ((aHotkeyRecord.VirtualKey < Keys.F1 || aHotkeyRecord.VirtualKey > Keys.F24) && aHotkeyRecord.VirtualKey > Keys.Pause)
            {
                if ((!aHotkeyRecord.ModifierAlt || !aHotkeyRecord.ModifierShift) && (!aHotkeyRecord.ModifierCtrl || !aHotkeyRecord.ModifierShift))
                {
                    aHotkeyRecord.ModifierAlt = true;
                    aHotkeyRecord.ModifierCtrl = true;
                    aHotkeyRecord.ModifierShift = false;
                }
            }
        }

        /// <summary>
        /// Protected function GetDefaultDevice
        /// </summary>
        ///
        protected DeviceRecord GetDefaultDevice()
        {
            DefaultDeviceEventArgs vEvents = new DefaultDeviceEventArgs();
            OnGetDefaultDevice(this, vEvents);
            return new DeviceRecord() { DeviceId = vEvents.DeviceId, PluginName = vEvents.PluginName };
        }

        /// <summary>
        /// Protected function GetDialerMethods
        /// </summary>
        ///
        protected DialerMethodsStateRecord GetDialerMethods()
        {
            DialerMethodsEventArgs vEvents = new DialerMethodsEventArgs();
            vEvents.DialerMethodStates = new DialerMethodsStateRecord() { UrlProtocols = new Dictionary<DialerMethodUrlProtocolEnum, DialerMethodUrlProtocolStateEnum>(), UrlProtocolsWhitelisted = new Dictionary<DialerMethodUrlProtocolEnum, bool>() };
            OnGetDialerMethods(this, vEvents);
            return vEvents.DialerMethodStates;
        }

        /// <summary>
        /// Protected function GetHotkey
        /// </summary>
        ///
        protected HotkeyRecord GetHotkey()
        {
            HotkeyRecordEventArgs vEvents = new HotkeyRecordEventArgs();
            OnGetHotkey(this, vEvents);
            return vEvents.Value;
        }

        /// <summary>
        /// Protected function GetInstalledVersion
        /// </summary>
        ///
        protected string GetInstalledVersion()
        {
            StringEventArgs vEvents = new StringEventArgs();
            OnGetInstalledVersion(this, vEvents);
            return vEvents.Value;
        }

        /// <summary>
        /// Protected function GetIntegrationCount
        /// </summary>
        ///
        protected int GetIntegrationCount()
        {
            IntegerEventArgs vEvents = new IntegerEventArgs();
            OnGetIntegrationCount(this, vEvents);
            return vEvents.Value;
        }

        /// <summary>
        /// Protected function GetIntegrationRecord
        /// </summary>
        ///
        protected IntegrationRecord GetIntegrationRecord(int aIndex)
        {
            GetIntegrationRecordEventArgs vEvents = new GetIntegrationRecordEventArgs();
            vEvents.Index = aIndex;
            OnGetIntegrationRecord(this, vEvents);
            return vEvents.Integration;
        }

        /// <summary>
        /// Protected function GetLanguageId
        /// </summary>
        ///
        protected int GetLanguageId()
        {
            IntegerEventArgs vEvents = new IntegerEventArgs();
            OnGetLanguageId(this, vEvents);
            return vEvents.Value;
        }

        /// <summary>
        /// Protected function GetPluginCount
        /// </summary>
        ///
        protected int GetPluginCount()
        {
            IntegerEventArgs vEvents = new IntegerEventArgs();
            OnGetPluginCount(this, vEvents);
            return vEvents.Value;
        }

        /// <summary>
        /// Protected function GetPluginDescription
        /// </summary>
        ///
        protected string GetPluginDescription(int aPluginId)
        {
            IntegerStringEventArgs vEvents = new IntegerStringEventArgs();
            vEvents.Identifier = aPluginId;
            OnGetPluginDescription(this, vEvents);
            return vEvents.Value;
        }

        /// <summary>
        /// Protected function GetPluginDeviceCount
        /// </summary>
        ///
        protected int GetPluginDeviceCount(int aPluginId)
        {
            PluginGetDeviceCountEventArgs vEvents = new PluginGetDeviceCountEventArgs();
            vEvents.PluginId = aPluginId;
            OnGetPluginDeviceCount(this, vEvents);
            return vEvents.DeviceCount;
        }

        /// <summary>
        /// Protected function GetPluginDeviceId
        /// </summary>
        ///
        protected string GetPluginDeviceId(int aPluginId, int aDeviceIndex)
        {
            PluginGetDeviceIdEventArgs vEvents = new PluginGetDeviceIdEventArgs();
            vEvents.PluginId = aPluginId;
            vEvents.DeviceIndex = aDeviceIndex;
            OnGetPluginDeviceId(this, vEvents);
            return vEvents.DeviceId;
        }

        /// <summary>
        /// Protected function GetPluginDeviceName
        /// </summary>
        ///
        protected string GetPluginDeviceName(int aPluginId, string aDeviceId)
        {
            PluginGetDeviceNameEventArgs vEvents = new PluginGetDeviceNameEventArgs();
            vEvents.PluginId = aPluginId;
            vEvents.DeviceId = aDeviceId;
            OnGetPluginDeviceName(this, vEvents);
            return vEvents.DeviceName;
        }

        /// <summary>
        /// Protected logische functie GetPluginEnabled
        /// </summary>
        protected bool GetPluginEnabled(int aPluginId)
        {
            IntegerBoolEventArgs vEvents = new IntegerBoolEventArgs();
            vEvents.Identifier = aPluginId;
            OnGetPluginEnabled(this, vEvents);
            return vEvents.Value;
        }

        /// <summary>
        /// Protected function GetPluginIconPath
        /// </summary>
        ///
        protected string GetPluginIconPath(int aPluginId)
        {
            IntegerStringEventArgs vEvents = new IntegerStringEventArgs();
            vEvents.Identifier = aPluginId;
            OnGetPluginIconPath(this, vEvents);
            return vEvents.Value;
        }

        /// <summary>
        /// Protected function GetPluginName
        /// </summary>
        ///
        protected string GetPluginName(int aPluginId)
        {
            IntegerStringEventArgs vEvents = new IntegerStringEventArgs();
            vEvents.Identifier = aPluginId;
            OnGetPluginName(this, vEvents);
            return vEvents.Value;
        }

        /// <summary>
        /// Protected logische functie GetPluginRunningOK
        /// </summary>
        protected bool GetPluginRunningOK(int aPluginId)
        {
            IntegerBoolEventArgs vEvents = new IntegerBoolEventArgs();
            vEvents.Identifier = aPluginId;
            OnGetPluginRunningOK(this, vEvents);
            return vEvents.Value;
        }

        /// <summary>
        /// Protected logische functie GetRecognitionConfigurationInstalled
        /// </summary>
        protected bool GetRecognitionConfigurationInstalled()
        {
            BoolEventArgs vEvents = new BoolEventArgs();
            OnGetRecognitionConfigurationInstalled(this, vEvents);
            return vEvents.Value;
        }

        /// <summary>
        /// Protected function GetScriptSecurity
        /// </summary>
        ///
        protected ScriptSecurityEnum GetScriptSecurity()
        {
            ScriptSecurityEventArgs vEvents = new ScriptSecurityEventArgs();
            OnGetScriptSecurity(this, vEvents);
            return vEvents.ScriptSecurity;
        }

        /// <summary>
        /// Protected function InstallDialerMethods
        /// </summary>
        ///
        protected void InstallDialerMethods()
        {
            OnInstallDialerMethods(this, new EventArgs());
        }

        /// <summary>
        /// Protected function GetSigninResultRecord
        /// </summary>
        ///
        protected Gaara2.Models.ResponseApiToken GetSigninResultRecord()
        {
            SignedInResultRecordEventArgs vEvents = new SignedInResultRecordEventArgs();
            OnGetSigninResultRecord(this, vEvents);
            return vEvents.SigninResult;
        }

        /// <summary>
        /// Protected logische functie GetWindowsStartup
        /// </summary>
        protected bool GetWindowsStartup()
        {
            BoolEventArgs vEvents = new BoolEventArgs();
            OnGetWindowsStartup(this, vEvents);
            return vEvents.Value;
        }

        /// <summary>
        /// Protected function LanguageGeneralSettingsChanged
        /// </summary>
        ///
        protected void LanguageGeneralSettingsChanged()
        {
            Gaara2.Models.ResponseApiToken vSigninResult = GetSigninResultRecord();
            if (vSigninResult == null) { return; }
            string vInstalledVersion = GetInstalledVersion();
            if (string.IsNullOrEmpty(vInstalledVersion))
            {
                labelApplication.Text = Translate("<brandapplication> has not been properly installed on this computer");
                labelApplicationUpToDate.Text = Translate("You cannot update when running from a shared location");
                buttonUpdate.Visible = false;
            }
            else
            {
                labelApplication.Text = Translate("<brandapplication> version") + ": " + vInstalledVersion;
                if (vInstalledVersion == vSigninResult.CurrentVersion)
                {
                    labelApplicationUpToDate.Text = Translate("This application is up-to-date");
                    buttonUpdate.Visible = false;
                }
                else if (("," + vSigninResult.BetaVersions + ",").Contains("," + vInstalledVersion + ",") || (GeneralFunctions.VersionSeemsLikeBeta(vInstalledVersion, vSigninResult.CurrentVersion)))
                {
                    labelApplicationUpToDate.Text = Translate("This is a beta version");
                    buttonUpdate.Visible = false;
                }
                else
                {
                    labelApplicationUpToDate.Text = Translate("A newer version is available");
                    buttonUpdate.Visible = true;
                    buttonUpdate.Text = Translate("Update now");
                }
            }
            labelLicence.Text = Translate("Licence") + ": " + vSigninResult.LicenceName;
            labelLicenceClickToDial.Text = Translate("Click to call") + ": " + ((vSigninResult.ClickToDial) ? (Translate("active")) : (Translate("not active")));
            labelLicenceRecognitionAndScreenpop.Text = Translate("Recognition and scripts") + ": " + ((vSigninResult.RecognitionAndScreenpop) ? (Translate("active")) : (Translate("not active")));
            RepaintIntegrations();
            buttonRecognitionConfigurationInstall.Text = Translate("Open Recognition Configuration Tool") + " (" + Translate("auto-install") + ")";
            buttonRecognitionConfigurationOpen.Text = Translate("Open Recognition Configuration Tool");
            labelSecurityLevel.Text = Translate("Security level for your organization's scripts");
            comboBoxSecurityLevel.Items[0] = Translate(ScriptSecurityStrings.Caption(ScriptSecurityEnum.AllowAll));
            comboBoxSecurityLevel.Items[1] = Translate(ScriptSecurityStrings.Caption(ScriptSecurityEnum.AskForConfirmation));
            comboBoxSecurityLevel.Items[2] = Translate(ScriptSecurityStrings.Caption(ScriptSecurityEnum.BlockAll));
            RepaintRunOnWindowsStartup();
            switch (GetLanguageId())
            {
                case 12:
                    comboBoxLanguage.SelectedIndex = 2;
                    break;
                case 19:
                    comboBoxLanguage.SelectedIndex = 1;
                    break;
                default:
                    comboBoxLanguage.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Protected function LanguageMakingCallsChanged
        /// </summary>
        ///
        protected void LanguageMakingCallsChanged()
        {
            Gaara2.Models.ResponseApiToken vSigninResult = GetSigninResultRecord();
            labelHotkey.Text = Translate("Select a number in any application and press this hotkey to call");
            labelDefaultMakeCallDevice.Text = Translate("Always initiate calls from this device");
            RepaintDialerMethods();
        }

        /// <summary>
        /// Protected function OpenScriptSecurityForm
        /// </summary>
        ///
        protected void OpenScriptSecurityForm(int aIntegrationIndex, int aScriptIndex)
        {
            OnOpenScriptSecurityForm(this, new OpenScriptSecurityFormEventArgs { IntegrationIndex = aIntegrationIndex, ScriptIndex = aScriptIndex });
        }

        /// <summary>
        /// Protected function RepaintHotkey
        /// </summary>
        ///
        protected void RepaintHotkey()
        {
            HotkeyRecord vHotkey = GetHotkey();
            buttonHotkey.Text = ((vHotkey.ModifierAlt) ? ("Alt + ") : ("")) + ((vHotkey.ModifierCtrl) ? ("Ctrl + ") : ("")) + ((vHotkey.ModifierShift) ? ("Shift + ") : ("")) + vHotkey.VirtualKey.ToString();
        }

        /// <summary>
        /// Protected function RepaintPlugins
        /// </summary>
        ///
        protected void RepaintPlugins()
        {
            foreach (Control vControl in panelTelephonyConnectors.Controls.OfType<Control>().ToList()) { (vControl as PictureBox)?.Image?.Dispose(); vControl.Dispose(); }
            panelTelephonyConnectors.Controls.Clear();
            for (int vIndex = 0; vIndex < GetPluginCount(); vIndex++)
            {
                PictureBox vPictureBox = new PictureBox();
                vPictureBox.Parent = panelTelephonyConnectors;
                vPictureBox.Visible = true;
                vPictureBox.Location = new Point { X = 24, Y = vIndex * 50 };
                vPictureBox.Size = new Size { Width = 32, Height = 32 };
                vPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                string vIconPath = GetPluginIconPath(vIndex);
                if (string.IsNullOrEmpty(vIconPath)) { vPictureBox.Image = Image.FromFile("Plugin 32x32.png"); }
                else { vPictureBox.Image = Image.FromFile(vIconPath); }
                Label vLabel = new Label();
                vLabel.Parent = panelTelephonyConnectors;
                vLabel.Visible = true;
                vLabel.Location = new Point { X = 60, Y = vIndex * 50 };
                vLabel.Font = new Font(panelTelephonyConnectors.Font, FontStyle.Bold);
                vLabel.Text = GetPluginName(vIndex);
                vLabel.Height = 16;
                vLabel.Width = panelTelephonyConnectors.Width - 260;
                Label vDesc = new Label();
                vDesc.Parent = panelTelephonyConnectors;
                vDesc.Visible = true;
                vDesc.Location = new Point { X = 60, Y = vIndex * 50 + 16 };
                vDesc.Text = GetPluginDescription(vIndex);
                vDesc.Height = 16;
                vDesc.Width = panelTelephonyConnectors.Width - 260;
                Button vSettings = new Button();
                vSettings.Tag = new ButtonPluginTag { HasFocus = false, MouseOver = false, PluginId = vIndex };
                vSettings.Parent = panelTelephonyConnectors;
                vSettings.Visible = GetPluginEnabled(vIndex);
                vSettings.Location = new Point { X = panelTelephonyConnectors.Width - 180, Y = vIndex * 50 + 6 };
                vSettings.Text = Translate("Settings");
                vSettings.AutoSize = true;
                vSettings.ForeColor = Color.Navy;
                vSettings.FlatStyle = FlatStyle.Flat;
                vSettings.FlatAppearance.BorderSize = 0;
                vSettings.Click += new EventHandler(buttonPluginVisible_Click);
                vSettings.Paint += new PaintEventHandler(buttonTag_Paint);
                vSettings.Enter += new EventHandler(buttonTag_Enter);
                vSettings.Leave += new EventHandler(buttonTag_Leave);
                vSettings.MouseEnter += new EventHandler(buttonTag_MouseEnter);
                vSettings.MouseLeave += new EventHandler(buttonTag_MouseLeave);
                Button vOnOff = new Button();
                vOnOff.Tag = new ButtonPluginTag { HasFocus = false, MouseOver = false, PluginId = vIndex };
                vOnOff.Parent = panelTelephonyConnectors;
                vOnOff.Visible = true;
                vOnOff.Location = new Point { X = panelTelephonyConnectors.Width - 50, Y = vIndex * 50 + 11 };
                vOnOff.Text = "";
                vOnOff.Width = 32;
                vOnOff.Height = 18;
                vOnOff.Click += new EventHandler(buttonPluginOnOff_Click);
                vOnOff.Enter += new EventHandler(buttonTag_Enter);
                vOnOff.Leave += new EventHandler(buttonTag_Leave);
                vOnOff.MouseEnter += new EventHandler(buttonTag_MouseEnter);
                vOnOff.MouseLeave += new EventHandler(buttonTag_MouseLeave);
                vOnOff.Paint += new PaintEventHandler(buttonPluginOnOff_Paint);
            }
        }

        /// <summary>
        /// Protected function RepaintRunOnWindowsStartup
        /// </summary>
        protected void RepaintRunOnWindowsStartup()
        {
            if (GetWindowsStartup())
            {
                labelWindowsStartup.Text = Translate("<brandapplication> is started automatically when you sign in to Windows");
                buttonWindowsStartup.Text = Translate("Do not start automatically when I sign in to Windows");
            }
            else
            {
                labelWindowsStartup.Text = Translate("<brandapplication> is not started automatically when you sign in to Windows");
                buttonWindowsStartup.Text = Translate("Start automatically when I sign in to Windows");
            }
            SizeF vSize = TextRenderer.MeasureText(buttonWindowsStartup.Text, buttonWindowsStartup.Font);
            buttonWindowsStartup.Width = (int)Math.Ceiling(vSize.Width);
            buttonWindowsStartup.Height = (int)Math.Ceiling(vSize.Height) + 4;
        }

        /// <summary>
        /// Protected function SetDefaultDevice
        /// </summary>
        ///
        protected void SetDefaultDevice(DeviceRecord aDevice)
        {
            DefaultDeviceEventArgs vEvents = new DefaultDeviceEventArgs();
            vEvents.DeviceId = aDevice.DeviceId;
            vEvents.PluginName = aDevice.PluginName;
            OnSetDefaultDevice(this, vEvents);
        }

        /// <summary>
        /// Protected function SetHotkey
        /// </summary>
        protected void SetHotkey(HotkeyRecord aHotkey)
        {
            HotkeyRecordEventArgs vEvents = new HotkeyRecordEventArgs();
            vEvents.Value = aHotkey;
            OnSetHotkey(this, vEvents);
        }

        /// <summary>
        /// Protected function SetLanguageId
        /// </summary>
        ///
        protected void SetLanguageId(int aLanguageId)
        {
            IntegerEventArgs vEvents = new IntegerEventArgs();
            vEvents.Value = aLanguageId;
            OnSetLanguageId(this, vEvents);
        }

        /// <summary>
        /// Protected function SetPluginEnabled
        /// </summary>
        ///
        protected void SetPluginEnabled(int aPluginId, bool aFlag)
        {
            IntegerBoolEventArgs vEvents = new IntegerBoolEventArgs();
            vEvents.Identifier = aPluginId;
            vEvents.Value = aFlag;
            OnSetPluginEnabled(this, vEvents);
        }

        /// <summary>
        /// Protected function SetPluginVisible
        /// </summary>
        ///
        protected void SetPluginVisible(int aPluginId)
        {
            IntegerEventArgs vEvents = new IntegerEventArgs();
            vEvents.Value = aPluginId;
            OnSetPluginVisible(this, vEvents);
        }

        // <summary>
        // Protected function SetRegistryConfigVisible
        // </summary>
        protected void SetRegistryConfigVisible(bool aFlag)
        {
            BoolEventArgs vEvents = new BoolEventArgs();
            vEvents.Value = aFlag;
            OnSetRegistryConfigVisible(this, vEvents);
        }

        /// <summary>
        /// Protected function SetScriptSecurity
        /// </summary>
        ///
        protected void SetScriptSecurity(ScriptSecurityEnum aScriptSecurity)
        {
            ScriptSecurityEventArgs vEvents = new ScriptSecurityEventArgs();
            vEvents.ScriptSecurity = aScriptSecurity;
            OnSetScriptSecurity(this, vEvents);
        }

        protected static void SetShieldToButton(Button aButton, bool aFlag)
        {
            if (aFlag)
            {
                aButton.FlatStyle = FlatStyle.System;
                SendMessage(aButton.Handle, 0x1600 + 0x000C, 0, 1);
            }
            else
            {
                aButton.FlatStyle = FlatStyle.Standard;
                SendMessage(aButton.Handle, 0x1600 + 0x000C, 0, 0);
            }
        }

        /// <summary>
        /// Protected function SetSuspendHotkey
        /// </summary>
        ///
        protected void SetSuspendHotkey(bool aFlag)
        {
            BoolEventArgs vEvents = new BoolEventArgs();
            vEvents.Value = aFlag;
            OnSetSuspendHotkey(this, vEvents);
        }

        /// <summary>
        /// Protected function SetWindowsStartup
        /// </summary>
        protected void SetWindowsStartup(bool aFlag)
        {
            BoolEventArgs vEvents = new BoolEventArgs();
            vEvents.Value = aFlag;
            OnSetWindowsStartup(this, vEvents);
        }

        /// <summary>
        /// Protected function SignOut
        /// </summary>
        ///
        protected void SignOut()
        {
            OnSignOut(this, new EventArgs());
        }

        /// <summary>
        /// Protected function StructureGeneralSettings
        /// </summary>
        ///
        protected void StructureGeneralSettings()
        {
            int vTop = labelApplicationUpToDate.Top + labelApplicationUpToDate.Height + 22;
            string vInstalledVersion = GetInstalledVersion();
            if (!string.IsNullOrEmpty(vInstalledVersion))
            {
                Gaara2.Models.ResponseApiToken vSigninResult = GetSigninResultRecord();
                if ((vSigninResult != null) && (vInstalledVersion != vSigninResult.CurrentVersion) && (!("," + vSigninResult.BetaVersions + ",").Contains("," + vInstalledVersion + ",")) && (!GeneralFunctions.VersionSeemsLikeBeta(vInstalledVersion, vSigninResult.CurrentVersion)))
                {
                    vTop = buttonUpdate.Top + buttonUpdate.Height + 22;
                }
            }
            pictureBoxLicence.Top = vTop;
            labelLicence.Top = vTop;
            labelLicenceClickToDial.Top = vTop + 15;
            labelLicenceRecognitionAndScreenpop.Top = vTop + 30;
            vTop = labelLicenceRecognitionAndScreenpop.Top + labelLicenceRecognitionAndScreenpop.Height + 22;
            pictureBoxIntegrations.Top = vTop;
            labelIntegrations.Top = vTop;
            panelIntegrations.Top = vTop + 18;
            vTop = panelIntegrations.Top + panelIntegrations.Height + 2;
            if (GetSigninResultRecord().UserIsAdmin)
            {
                buttonRecognitionConfigurationOpen.Top = vTop;
                buttonRecognitionConfigurationInstall.Top = vTop;
                vTop = vTop + buttonRecognitionConfigurationOpen.Height + 2;
            }
            vTop += 12;
            pictureBoxSecurityLevel.Top = vTop;
            labelSecurityLevel.Top = vTop;
            comboBoxSecurityLevel.Top = labelSecurityLevel.Top + labelSecurityLevel.Height + 2;
            vTop = comboBoxSecurityLevel.Top + comboBoxSecurityLevel.Height + 12;
            pictureBoxWindowsStartup.Top = vTop;
            labelWindowsStartup.Top = vTop;
            buttonWindowsStartup.Top = labelWindowsStartup.Top + labelWindowsStartup.Height + 2;
            vTop = buttonWindowsStartup.Top + buttonWindowsStartup.Height + 12;
            pictureBoxLanguage.Top = vTop;
            labelLanguage.Top = vTop;
            comboBoxLanguage.Top = labelLanguage.Top + labelLanguage.Height + 2;
        }

        /// <summary>
        /// Protected function Translate
        /// </summary>
        ///
        protected string Translate(string aBase)
        {
            TranslateEventArgs vEvents = new TranslateEventArgs();
            vEvents.Base = aBase;
            OnTranslate(this, vEvents);
            return vEvents.Translation;
        }

        /// <summary>
        /// Public function CheckConfigToolState
        /// </summary>
        public void CheckConfigToolState()
        {
            if (GetSigninResultRecord().UserIsAdmin)
            {
                if (GetRecognitionConfigurationInstalled())
                {
                    buttonRecognitionConfigurationOpen.Visible = true;
                    buttonRecognitionConfigurationInstall.Visible = false;
                }
                else
                {
                    buttonRecognitionConfigurationOpen.Visible = false;
                    buttonRecognitionConfigurationInstall.Visible = true;
                }
            }
        }

        /// <summary>
        /// Public function LanguageChanged
        /// </summary>
        public void LanguageChanged()
        {
            buttonSignOut.Text = Translate("Sign out");
            SizeF vSize = TextRenderer.MeasureText(buttonSignOut.Text, buttonSignOut.Font);
            buttonSignOut.Width = (int)Math.Ceiling(vSize.Width);
            buttonSignOut.Height = (int)Math.Ceiling(vSize.Height) + 4;
            buttonSignOut.Left = labelEmail.Right - buttonSignOut.Width;
            buttonMenuGeneralInformation.Text = Translate("General information");
            buttonMenuMakingCalls.Text = Translate("Making calls");
            buttonMenuTelephonyConnectors.Text = Translate("Telephony connectors");
            labelTabHeader.Text = (panelGeneralInformation.Visible) ? (buttonMenuGeneralInformation.Text) : ((panelMakingCalls.Visible) ? (buttonMenuMakingCalls.Text) : (buttonMenuTelephonyConnectors.Text));
            buttonOpenManual.Text = Translate("Open manual");
            buttonOpenWebsite.Text = Translate("Visit website");
            buttonChromeWhiteListing.Text = Translate("Whitelist all URL dialer protocols for Chrome");
            LanguageGeneralSettingsChanged();
            LanguageMakingCallsChanged();
        }

        /// <summary>
        /// Public function PluginsChanged
        /// </summary>
        public void PluginsChanged()
        {
            RepaintDevices();
            RepaintPlugins();
        }

        /// <summary>
        /// Public function RepaintDevices
        /// </summary>
        public void RepaintDevices()
        {
            mDevices.Clear();
            for (int vPluginIndex = 0; vPluginIndex < GetPluginCount(); vPluginIndex++)
            {
                string vPluginName = GetPluginName(vPluginIndex);
                string vPluginIcon = GetPluginIconPath(vPluginIndex);
                for (int vDeviceIndex = 0; vDeviceIndex < GetPluginDeviceCount(vPluginIndex); vDeviceIndex++)
                {
                    string vDeviceId = GetPluginDeviceId(vPluginIndex, vDeviceIndex);
                    string vDeviceName = GetPluginDeviceName(vPluginIndex, vDeviceId);
                    mDevices.Add(new DeviceRecord() { DeviceId = vDeviceId, DeviceName = vDeviceName, PluginName = vPluginName, PluginIcon = vPluginIcon });
                }
            }
            DeviceRecord vDefaultDevice = GetDefaultDevice();
            comboBoxDefaultMakeCallDevice.Items.Clear();
            comboBoxDefaultMakeCallDevice.Items.Add("Use the first available device");
            int vSelectedIndex = 0;
            foreach (DeviceRecord vDevice in mDevices)
            {
                if (string.IsNullOrEmpty(vDevice.DeviceName)) { comboBoxDefaultMakeCallDevice.Items.Add(vDevice.DeviceId); }
                else { comboBoxDefaultMakeCallDevice.Items.Add(vDevice.DeviceName + " (" + vDevice.DeviceId + ")"); }
                if ((vDevice.DeviceId == vDefaultDevice.DeviceId) && (vDevice.PluginName == vDefaultDevice.PluginName)) { vSelectedIndex = comboBoxDefaultMakeCallDevice.Items.Count - 1; }
            }
            comboBoxDefaultMakeCallDevice.SelectedIndexChanged -= new EventHandler(comboBoxDefaultMakeCallDevice_SelectedIndexChanged);
            comboBoxDefaultMakeCallDevice.SelectedIndex = vSelectedIndex;
            comboBoxDefaultMakeCallDevice.SelectedIndexChanged += new EventHandler(comboBoxDefaultMakeCallDevice_SelectedIndexChanged);
        }

        /// <summary>
        /// Public function RepaintDialerMethods
        /// </summary>
        public void RepaintDialerMethods()
        {
            DialerMethodsStateRecord vDialerMethods = GetDialerMethods();
            List<string> vNotActive = new List<string>();
            List<string> vOtherApplication = new List<string>();
            List<string> vNotWhitelisted = new List<string>();
            foreach (DialerMethodUrlProtocolEnum vProtocol in Enum.GetValues(typeof(DialerMethodUrlProtocolEnum)))
            {
                switch (vDialerMethods.UrlProtocols[vProtocol])
                {
                    case DialerMethodUrlProtocolStateEnum.notactive:
                        vNotActive.Add(vProtocol.ToString());
                        break;
                    case DialerMethodUrlProtocolStateEnum.registedtoanotherapplication:
                        vOtherApplication.Add(vProtocol.ToString());
                        break;
                }
                if (!vDialerMethods.UrlProtocolsWhitelisted[vProtocol]) { vNotWhitelisted.Add(vProtocol.ToString()); }
            }
            if (!vDialerMethods.AssistedTelephony) { vNotActive.Add("AssistedTelephony"); }
            if (!vDialerMethods.DDE) { vNotActive.Add("DDE"); }
            if (!vDialerMethods.TSP) { vNotActive.Add("TSP"); }
            if (vNotActive.Count > 0)
            {
                labelDialerMethods.Text = Translate("Some dialer methods are not active");
                labelDialerMethods.Top = pictureBoxDialerMethods.Top;
                toolTipDialerMethods.SetToolTip(labelDialerMethods, string.Join(Environment.NewLine, vNotActive.ToArray()));
                buttonDialerMethodsInstall.Visible = true;
                buttonDialerMethodsClearUrlProtocols.Visible = false;
            }
            else if (vOtherApplication.Count > 0)
            {
                string vProtocols = vOtherApplication[0];
                if (vOtherApplication.Count > 1) { vProtocols = vOtherApplication[1] + " " + Translate("and") + " " + vProtocols; }
                for (int vIndex = 2; vIndex < vOtherApplication.Count; vIndex++)
                {
                    vProtocols = vOtherApplication[vIndex] + ", " + vProtocols;
                }
                labelDialerMethods.Text = vProtocols + " " + Translate("URL protocols are being handled by another application");
                labelDialerMethods.Top = pictureBoxDialerMethods.Top;
                toolTipDialerMethods.RemoveAll();
                buttonDialerMethodsInstall.Visible = false;
                buttonDialerMethodsClearUrlProtocols.Visible = true;
            }
            else
            {
                labelDialerMethods.Text = Translate("All available dialer methods are active");
                labelDialerMethods.Top = pictureBoxDialerMethods.Top + ((pictureBoxDialerMethods.Height - labelDialerMethods.Height) / 2);
                toolTipDialerMethods.RemoveAll();
                buttonDialerMethodsInstall.Visible = false;
                buttonDialerMethodsClearUrlProtocols.Visible = false;
            }
            if (vNotWhitelisted.Count > 0)
            {
                labelChromeWhiteListing.Text = Translate("Chrome may ask for confirmation when using URL dialer protocols");
                buttonChromeWhiteListing.Visible = true;
                labelChromeWhiteListing.Top = pictureBoxChromeWhiteListing.Top;
            }
            else
            {
                labelChromeWhiteListing.Text = Translate("All URL dialer protocols have been whitelisted in Chrome");
                buttonChromeWhiteListing.Visible = false;
                labelChromeWhiteListing.Top = pictureBoxChromeWhiteListing.Top + ((pictureBoxChromeWhiteListing.Height - labelChromeWhiteListing.Height) / 2);
            }
        }

        /// <summary>
        /// Public function RepaintIntegrations
        /// </summary>
        public void RepaintIntegrations()
        {
            foreach (Control vControl in panelIntegrations.Controls.OfType<Control>().ToList()) { vControl.Dispose(); }
            panelIntegrations.Controls.Clear();
            panelIntegrations.Height = 0;
            bool vHasRecognition = false;
            bool vHasScripts = false;
            for (int vIntegrationIndex = 0; vIntegrationIndex < GetIntegrationCount(); vIntegrationIndex++)
            {
                IntegrationRecord vIntegration = GetIntegrationRecord(vIntegrationIndex);
                if ((vIntegration != null) && (!string.IsNullOrEmpty(vIntegration.ApplicationName)))
                {
                    vHasRecognition = true;
                    Panel vLine = new Panel();
                    vLine.Parent = panelIntegrations;
                    vLine.Visible = true;
                    vLine.Location = new Point { X = 0, Y = panelIntegrations.Height - 1 };
                    vLine.Width = 350;
                    vLine.Height = 1;
                    vLine.BackColor = Color.Silver;
                    Label vLabel = new Label();
                    vLabel.Parent = panelIntegrations;
                    vLabel.Visible = true;
                    vLabel.Location = new Point { X = 0, Y = panelIntegrations.Height + 1 };
                    vLabel.Font = panelIntegrations.Font;
                    vLabel.Text = vIntegration.ApplicationName;
                    vLabel.AutoSize = true;
                    int vLeft = vLabel.Width + 8;
                    for (int vScriptIndex = 0; vScriptIndex < vIntegration.Scripts.Count; vScriptIndex++)
                    {
                        Button vScript = new Button();
                        vScript.Tag = new ButtonIntegrationScriptTag { HasFocus = false, MouseOver = false, IntegrationIndex = vIntegrationIndex, ScriptIndex = vScriptIndex };
                        vScript.Parent = panelIntegrations;
                        vScript.Visible = true;
                        vScript.Location = new Point { X = vLeft, Y = panelIntegrations.Height - 1 };
                        vScript.Text = vIntegration.Scripts[vScriptIndex].Name;
                        vScript.Font = panelIntegrations.Font;
                        SizeF vSize = TextRenderer.MeasureText(vScript.Text, vScript.Font);
                        vScript.Height = (int)Math.Ceiling(vSize.Height) + 4;
                        vScript.Width = (int)Math.Ceiling(vSize.Width) + 14;
                        vScript.Click += new EventHandler(buttonIntegrationScript_Click);
                        vScript.Paint += new PaintEventHandler(buttonIntegrationScript_Paint);
                        vScript.Enter += new EventHandler(buttonTag_Enter);
                        vScript.Leave += new EventHandler(buttonTag_Leave);
                        vScript.MouseEnter += new EventHandler(buttonTag_MouseEnter);
                        vScript.MouseLeave += new EventHandler(buttonTag_MouseLeave);
                        vLeft = vLeft + vScript.Width + 8;
                    }
                    panelIntegrations.Height = vLabel.Top + vLabel.Height + 5;
                }
            }
            for (int vIntegrationIndex = 0; vIntegrationIndex < GetIntegrationCount(); vIntegrationIndex++)
            {
                IntegrationRecord vIntegration = GetIntegrationRecord(vIntegrationIndex);
                if ((vIntegration != null) && (string.IsNullOrEmpty(vIntegration.ApplicationName)))
                {
                    for (int vScriptIndex = 0; vScriptIndex < vIntegration.Scripts.Count; vScriptIndex++)
                    {
                        vHasScripts = true;
                        Panel vLine = new Panel();
                        vLine.Parent = panelIntegrations;
                        vLine.Visible = true;
                        vLine.Location = new Point { X = 0, Y = panelIntegrations.Height - 1 };
                        vLine.Width = panelIntegrations.Width;
                        vLine.Height = 1;
                        vLine.BackColor = Color.Silver;
                        Button vScript = new Button();
                        vScript.Tag = new ButtonIntegrationScriptTag { HasFocus = false, MouseOver = false, IntegrationIndex = vIntegrationIndex, ScriptIndex = vScriptIndex };
                        vScript.Parent = panelIntegrations;
                        vScript.Visible = true;
                        vScript.Location = new Point { X = 0, Y = panelIntegrations.Height - 1 };
                        vScript.Text = vIntegration.Scripts[vScriptIndex].Name;
                        vScript.Font = panelIntegrations.Font;
                        SizeF vSize = TextRenderer.MeasureText(vScript.Text, vScript.Font);
                        vScript.Height = (int)Math.Ceiling(vSize.Height) + 4;
                        vScript.Width = (int)Math.Ceiling(vSize.Width) + 14;
                        vScript.Click += new EventHandler(buttonIntegrationScript_Click);
                        vScript.Paint += new PaintEventHandler(buttonIntegrationScript_Paint);
                        vScript.Enter += new EventHandler(buttonTag_Enter);
                        vScript.Leave += new EventHandler(buttonTag_Leave);
                        vScript.MouseEnter += new EventHandler(buttonTag_MouseEnter);
                        vScript.MouseLeave += new EventHandler(buttonTag_MouseLeave);
                        panelIntegrations.Height = vScript.Top + vScript.Height + 1;
                    }
                }
            }
            string vTenantName = GetSigninResultRecord().TenantName;
            labelIntegrations.Text = ((vHasRecognition) && (vHasScripts)) ? (vTenantName + " " + Translate("has configured recognition and callfield scripts from") + ": ") : ((vHasRecognition) ? (vTenantName + " " + Translate("has configured recognition from") + ": ") : ((vHasScripts) ? (vTenantName + " " + Translate("has configured the following callfield scripts") + ": ") : (Translate("Caller recognition has not yet been configured for") + " " + vTenantName)));
        }

        /// <summary>
        /// Public function SetTest
        /// </summary>
        public void SetTest(string aText)
        {
            if (this.InvokeRequired) { this.Invoke(new Action<string>(SetTest), new object[] { aText }); }
            else { labelTest.Text = aText; }
        }

        /// <summary>
        /// Public function SignedIn
        /// </summary>
        public void SignedIn()
        {
            Gaara2.Models.ResponseApiToken vSigninResult = GetSigninResultRecord();
            if (vSigninResult == null) { return; }
            labelUsername.Text = vSigninResult.UserName;
            labelEmail.Text = vSigninResult.Email;
            RepaintIntegrations();
            if (GetSigninResultRecord().UserIsAdmin)
            {
                if (GetRecognitionConfigurationInstalled())
                {
                    buttonRecognitionConfigurationOpen.Visible = true;
                    buttonRecognitionConfigurationInstall.Visible = false;
                }
                else
                {
                    buttonRecognitionConfigurationOpen.Visible = false;
                    buttonRecognitionConfigurationInstall.Visible = true;
                }
            }
            else
            {
                buttonRecognitionConfigurationOpen.Visible = false;
                buttonRecognitionConfigurationInstall.Visible = false;
            }
            int vLanguageId = GetLanguageId();
            comboBoxLanguage.SelectedValueChanged -= new EventHandler(comboBoxLanguage_SelectedValueChanged);
            switch (vLanguageId)
            {
                case 19:
                    comboBoxLanguage.SelectedIndex = 1;
                    break;
                case 12:
                    comboBoxLanguage.SelectedIndex = 2;
                    break;
                default:
                    comboBoxLanguage.SelectedIndex = 0;
                    break;
            }
            comboBoxLanguage.SelectedValueChanged += new EventHandler(comboBoxLanguage_SelectedValueChanged);
            RepaintRunOnWindowsStartup();
            RepaintPlugins();
            StructureGeneralSettings();
            RepaintHotkey();
            RepaintDevices();
            comboBoxSecurityLevel.SelectedValueChanged -= new EventHandler(comboBoxSecurityLevel_SelectedValueChanged);
            comboBoxSecurityLevel.SelectedIndex = (int)GetScriptSecurity();
            comboBoxSecurityLevel.SelectedValueChanged += new EventHandler(comboBoxSecurityLevel_SelectedValueChanged);
            LanguageChanged();
            RepaintDialerMethods();
        }

        /// <summary>
        /// Public function SignedOut
        /// </summary>
        public void SignedOut()
        {
        }

        /// <summary>
        /// Vereist door Windows Form Designer-ondersteuning
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
            this.panelUserImage = new System.Windows.Forms.Panel();
            this.panelMenu = new System.Windows.Forms.Panel();
            this.buttonOpenWebsite = new System.Windows.Forms.Button();
            this.buttonOpenManual = new System.Windows.Forms.Button();
            this.buttonMenuTelephonyConnectors = new System.Windows.Forms.Button();
            this.buttonMenuMakingCalls = new System.Windows.Forms.Button();
            this.buttonMenuGeneralInformation = new System.Windows.Forms.Button();
            this.labelProduct = new System.Windows.Forms.Label();
            this.labelUsername = new System.Windows.Forms.Label();
            this.labelEmail = new System.Windows.Forms.Label();
            this.panelGeneralInformation = new System.Windows.Forms.Panel();
            this.labelTest = new System.Windows.Forms.Label();
            this.buttonRecognitionConfigurationInstall = new System.Windows.Forms.Button();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.comboBoxLanguage = new System.Windows.Forms.ComboBox();
            this.buttonWindowsStartup = new System.Windows.Forms.Button();
            this.comboBoxSecurityLevel = new System.Windows.Forms.ComboBox();
            this.labelLanguage = new System.Windows.Forms.Label();
            this.labelWindowsStartup = new System.Windows.Forms.Label();
            this.labelSecurityLevel = new System.Windows.Forms.Label();
            this.pictureBoxLanguage = new System.Windows.Forms.PictureBox();
            this.pictureBoxWindowsStartup = new System.Windows.Forms.PictureBox();
            this.pictureBoxSecurityLevel = new System.Windows.Forms.PictureBox();
            this.buttonRecognitionConfigurationOpen = new System.Windows.Forms.Button();
            this.panelIntegrations = new System.Windows.Forms.Panel();
            this.labelIntegrations = new System.Windows.Forms.Label();
            this.pictureBoxIntegrations = new System.Windows.Forms.PictureBox();
            this.labelLicenceRecognitionAndScreenpop = new System.Windows.Forms.Label();
            this.labelLicenceClickToDial = new System.Windows.Forms.Label();
            this.labelLicence = new System.Windows.Forms.Label();
            this.pictureBoxLicence = new System.Windows.Forms.PictureBox();
            this.labelApplicationUpToDate = new System.Windows.Forms.Label();
            this.labelApplication = new System.Windows.Forms.Label();
            this.pictureBoxApplication = new System.Windows.Forms.PictureBox();
            this.panelMakingCalls = new System.Windows.Forms.Panel();
            this.buttonChromeWhiteListing = new System.Windows.Forms.Button();
            this.labelChromeWhiteListing = new System.Windows.Forms.Label();
            this.pictureBoxChromeWhiteListing = new System.Windows.Forms.PictureBox();
            this.buttonDialerMethodsInstall = new System.Windows.Forms.Button();
            this.labelDialerMethods = new System.Windows.Forms.Label();
            this.pictureBoxDialerMethods = new System.Windows.Forms.PictureBox();
            this.buttonHotkey = new System.Windows.Forms.Button();
            this.comboBoxDefaultMakeCallDevice = new System.Windows.Forms.ComboBox();
            this.labelDefaultMakeCallDevice = new System.Windows.Forms.Label();
            this.pictureBoxDefaultMakeCallDevice = new System.Windows.Forms.PictureBox();
            this.textBoxHotkey = new System.Windows.Forms.TextBox();
            this.labelHotkey = new System.Windows.Forms.Label();
            this.pictureBoxHotkey = new System.Windows.Forms.PictureBox();
            this.buttonDialerMethodsClearUrlProtocols = new System.Windows.Forms.Button();
            this.panelTelephonyConnectors = new System.Windows.Forms.Panel();
            this.labelTabHeader = new System.Windows.Forms.Label();
            this.buttonSignOut = new System.Windows.Forms.Button();
            this.toolTipDialerMethods = new System.Windows.Forms.ToolTip(this.components);
            this.panelMenu.SuspendLayout();
            this.panelGeneralInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLanguage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWindowsStartup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSecurityLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIntegrations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLicence)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxApplication)).BeginInit();
            this.panelMakingCalls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxChromeWhiteListing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDialerMethods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDefaultMakeCallDevice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHotkey)).BeginInit();
            this.SuspendLayout();
            // 
            // panelUserImage
            // 
            this.panelUserImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelUserImage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.panelUserImage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelUserImage.BackgroundImage")));
            this.panelUserImage.Location = new System.Drawing.Point(786, 0);
            this.panelUserImage.Name = "panelUserImage";
            this.panelUserImage.Size = new System.Drawing.Size(60, 64);
            this.panelUserImage.TabIndex = 0;
            // 
            // panelMenu
            // 
            this.panelMenu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelMenu.BackColor = System.Drawing.Color.Fuchsia;
            this.panelMenu.Controls.Add(this.buttonOpenWebsite);
            this.panelMenu.Controls.Add(this.buttonOpenManual);
            this.panelMenu.Controls.Add(this.buttonMenuTelephonyConnectors);
            this.panelMenu.Controls.Add(this.buttonMenuMakingCalls);
            this.panelMenu.Controls.Add(this.buttonMenuGeneralInformation);
            this.panelMenu.Controls.Add(this.labelProduct);
            this.panelMenu.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelMenu.Location = new System.Drawing.Point(0, 0);
            this.panelMenu.Name = "panelMenu";
            this.panelMenu.Size = new System.Drawing.Size(185, 550);
            this.panelMenu.TabIndex = 0;
            this.panelMenu.TabStop = true;
            // 
            // buttonOpenWebsite
            // 
            this.buttonOpenWebsite.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonOpenWebsite.Image = ((System.Drawing.Image)(resources.GetObject("buttonOpenWebsite.Image")));
            this.buttonOpenWebsite.Location = new System.Drawing.Point(8, 525);
            this.buttonOpenWebsite.Name = "buttonOpenWebsite";
            this.buttonOpenWebsite.Size = new System.Drawing.Size(118, 22);
            this.buttonOpenWebsite.TabIndex = 4;
            this.buttonOpenWebsite.Text = "Open website";
            this.buttonOpenWebsite.UseVisualStyleBackColor = true;
            this.buttonOpenWebsite.Click += new System.EventHandler(this.buttonOpenWebsite_Click);
            this.buttonOpenWebsite.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonOpenWebsite_Paint);
            this.buttonOpenWebsite.Enter += new System.EventHandler(this.buttonTag_Enter);
            this.buttonOpenWebsite.Leave += new System.EventHandler(this.buttonTag_Leave);
            this.buttonOpenWebsite.MouseEnter += new System.EventHandler(this.buttonTag_MouseEnter);
            this.buttonOpenWebsite.MouseLeave += new System.EventHandler(this.buttonTag_MouseLeave);
            // 
            // buttonOpenManual
            // 
            this.buttonOpenManual.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonOpenManual.Image = ((System.Drawing.Image)(resources.GetObject("buttonOpenManual.Image")));
            this.buttonOpenManual.Location = new System.Drawing.Point(8, 502);
            this.buttonOpenManual.Name = "buttonOpenManual";
            this.buttonOpenManual.Size = new System.Drawing.Size(118, 22);
            this.buttonOpenManual.TabIndex = 3;
            this.buttonOpenManual.Text = "Open manual";
            this.buttonOpenManual.UseVisualStyleBackColor = true;
            this.buttonOpenManual.Click += new System.EventHandler(this.buttonOpenManual_Click);
            this.buttonOpenManual.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonOpenManual_Paint);
            this.buttonOpenManual.Enter += new System.EventHandler(this.buttonTag_Enter);
            this.buttonOpenManual.Leave += new System.EventHandler(this.buttonTag_Leave);
            this.buttonOpenManual.MouseEnter += new System.EventHandler(this.buttonTag_MouseEnter);
            this.buttonOpenManual.MouseLeave += new System.EventHandler(this.buttonTag_MouseLeave);
            // 
            // buttonMenuTelephonyConnectors
            // 
            this.buttonMenuTelephonyConnectors.Location = new System.Drawing.Point(0, 122);
            this.buttonMenuTelephonyConnectors.Name = "buttonMenuTelephonyConnectors";
            this.buttonMenuTelephonyConnectors.Size = new System.Drawing.Size(185, 26);
            this.buttonMenuTelephonyConnectors.TabIndex = 2;
            this.buttonMenuTelephonyConnectors.Text = "Telephony connectors";
            this.buttonMenuTelephonyConnectors.UseVisualStyleBackColor = true;
            this.buttonMenuTelephonyConnectors.Click += new System.EventHandler(this.buttonMenu_Click);
            this.buttonMenuTelephonyConnectors.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonMenu_Paint);
            this.buttonMenuTelephonyConnectors.Enter += new System.EventHandler(this.buttonTag_Enter);
            this.buttonMenuTelephonyConnectors.Leave += new System.EventHandler(this.buttonTag_Leave);
            this.buttonMenuTelephonyConnectors.MouseEnter += new System.EventHandler(this.buttonTag_MouseEnter);
            this.buttonMenuTelephonyConnectors.MouseLeave += new System.EventHandler(this.buttonTag_MouseLeave);
            // 
            // buttonMenuMakingCalls
            // 
            this.buttonMenuMakingCalls.Location = new System.Drawing.Point(0, 96);
            this.buttonMenuMakingCalls.Name = "buttonMenuMakingCalls";
            this.buttonMenuMakingCalls.Size = new System.Drawing.Size(185, 26);
            this.buttonMenuMakingCalls.TabIndex = 1;
            this.buttonMenuMakingCalls.Text = "Making calls";
            this.buttonMenuMakingCalls.UseVisualStyleBackColor = true;
            this.buttonMenuMakingCalls.Click += new System.EventHandler(this.buttonMenu_Click);
            this.buttonMenuMakingCalls.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonMenu_Paint);
            this.buttonMenuMakingCalls.Enter += new System.EventHandler(this.buttonTag_Enter);
            this.buttonMenuMakingCalls.Leave += new System.EventHandler(this.buttonTag_Leave);
            this.buttonMenuMakingCalls.MouseEnter += new System.EventHandler(this.buttonTag_MouseEnter);
            this.buttonMenuMakingCalls.MouseLeave += new System.EventHandler(this.buttonTag_MouseLeave);
            // 
            // buttonMenuGeneralInformation
            // 
            this.buttonMenuGeneralInformation.Location = new System.Drawing.Point(0, 70);
            this.buttonMenuGeneralInformation.Name = "buttonMenuGeneralInformation";
            this.buttonMenuGeneralInformation.Size = new System.Drawing.Size(185, 26);
            this.buttonMenuGeneralInformation.TabIndex = 0;
            this.buttonMenuGeneralInformation.Text = "General information";
            this.buttonMenuGeneralInformation.UseVisualStyleBackColor = true;
            this.buttonMenuGeneralInformation.Click += new System.EventHandler(this.buttonMenu_Click);
            this.buttonMenuGeneralInformation.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonMenu_Paint);
            this.buttonMenuGeneralInformation.Enter += new System.EventHandler(this.buttonTag_Enter);
            this.buttonMenuGeneralInformation.Leave += new System.EventHandler(this.buttonTag_Leave);
            this.buttonMenuGeneralInformation.MouseEnter += new System.EventHandler(this.buttonTag_MouseEnter);
            this.buttonMenuGeneralInformation.MouseLeave += new System.EventHandler(this.buttonTag_MouseLeave);
            // 
            // labelProduct
            // 
            this.labelProduct.AutoSize = true;
            this.labelProduct.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProduct.ForeColor = System.Drawing.Color.White;
            this.labelProduct.Location = new System.Drawing.Point(3, 22);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.Size = new System.Drawing.Size(88, 30);
            this.labelProduct.TabIndex = 0;
            this.labelProduct.Text = "Product";
            // 
            // labelUsername
            // 
            this.labelUsername.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelUsername.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUsername.Location = new System.Drawing.Point(431, 2);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(349, 20);
            this.labelUsername.TabIndex = 2;
            this.labelUsername.Text = "Username";
            this.labelUsername.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelEmail
            // 
            this.labelEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelEmail.Location = new System.Drawing.Point(428, 22);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.Size = new System.Drawing.Size(352, 16);
            this.labelEmail.TabIndex = 3;
            this.labelEmail.Text = "Email";
            this.labelEmail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelGeneralInformation
            // 
            this.panelGeneralInformation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelGeneralInformation.BackColor = System.Drawing.Color.White;
            this.panelGeneralInformation.Controls.Add(this.labelTest);
            this.panelGeneralInformation.Controls.Add(this.buttonRecognitionConfigurationInstall);
            this.panelGeneralInformation.Controls.Add(this.buttonUpdate);
            this.panelGeneralInformation.Controls.Add(this.comboBoxLanguage);
            this.panelGeneralInformation.Controls.Add(this.buttonWindowsStartup);
            this.panelGeneralInformation.Controls.Add(this.comboBoxSecurityLevel);
            this.panelGeneralInformation.Controls.Add(this.labelLanguage);
            this.panelGeneralInformation.Controls.Add(this.labelWindowsStartup);
            this.panelGeneralInformation.Controls.Add(this.labelSecurityLevel);
            this.panelGeneralInformation.Controls.Add(this.pictureBoxLanguage);
            this.panelGeneralInformation.Controls.Add(this.pictureBoxWindowsStartup);
            this.panelGeneralInformation.Controls.Add(this.pictureBoxSecurityLevel);
            this.panelGeneralInformation.Controls.Add(this.buttonRecognitionConfigurationOpen);
            this.panelGeneralInformation.Controls.Add(this.panelIntegrations);
            this.panelGeneralInformation.Controls.Add(this.labelIntegrations);
            this.panelGeneralInformation.Controls.Add(this.pictureBoxIntegrations);
            this.panelGeneralInformation.Controls.Add(this.labelLicenceRecognitionAndScreenpop);
            this.panelGeneralInformation.Controls.Add(this.labelLicenceClickToDial);
            this.panelGeneralInformation.Controls.Add(this.labelLicence);
            this.panelGeneralInformation.Controls.Add(this.pictureBoxLicence);
            this.panelGeneralInformation.Controls.Add(this.labelApplicationUpToDate);
            this.panelGeneralInformation.Controls.Add(this.labelApplication);
            this.panelGeneralInformation.Controls.Add(this.pictureBoxApplication);
            this.panelGeneralInformation.Location = new System.Drawing.Point(185, 70);
            this.panelGeneralInformation.Name = "panelGeneralInformation";
            this.panelGeneralInformation.Size = new System.Drawing.Size(661, 480);
            this.panelGeneralInformation.TabIndex = 4;
            // 
            // labelTest
            // 
            this.labelTest.AutoSize = true;
            this.labelTest.Location = new System.Drawing.Point(62, 421);
            this.labelTest.Name = "labelTest";
            this.labelTest.Size = new System.Drawing.Size(0, 15);
            this.labelTest.TabIndex = 22;
            // 
            // buttonRecognitionConfigurationInstall
            // 
            this.buttonRecognitionConfigurationInstall.Location = new System.Drawing.Point(65, 203);
            this.buttonRecognitionConfigurationInstall.Name = "buttonRecognitionConfigurationInstall";
            this.buttonRecognitionConfigurationInstall.Size = new System.Drawing.Size(295, 23);
            this.buttonRecognitionConfigurationInstall.TabIndex = 21;
            this.buttonRecognitionConfigurationInstall.Text = "Install Recognition Configuration Tool";
            this.buttonRecognitionConfigurationInstall.UseVisualStyleBackColor = true;
            this.buttonRecognitionConfigurationInstall.Click += new System.EventHandler(this.buttonRecognitionConfigurationInstall_Click);
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Location = new System.Drawing.Point(78, 33);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(134, 23);
            this.buttonUpdate.TabIndex = 0;
            this.buttonUpdate.Text = "Update now";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Visible = false;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // comboBoxLanguage
            // 
            this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLanguage.FormattingEnabled = true;
            this.comboBoxLanguage.Items.AddRange(new object[] {
            "English",
            "Nederlands",
            "Francais"});
            this.comboBoxLanguage.Location = new System.Drawing.Point(65, 381);
            this.comboBoxLanguage.Name = "comboBoxLanguage";
            this.comboBoxLanguage.Size = new System.Drawing.Size(110, 23);
            this.comboBoxLanguage.TabIndex = 19;
            this.comboBoxLanguage.SelectedValueChanged += new System.EventHandler(this.comboBoxLanguage_SelectedValueChanged);
            // 
            // buttonWindowsStartup
            // 
            this.buttonWindowsStartup.Location = new System.Drawing.Point(65, 324);
            this.buttonWindowsStartup.Name = "buttonWindowsStartup";
            this.buttonWindowsStartup.Size = new System.Drawing.Size(350, 23);
            this.buttonWindowsStartup.TabIndex = 18;
            this.buttonWindowsStartup.Text = "Do not start automatically when I sign in to Windows";
            this.buttonWindowsStartup.UseVisualStyleBackColor = true;
            this.buttonWindowsStartup.Click += new System.EventHandler(this.buttonWindowsStartup_Click);
            this.buttonWindowsStartup.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonTag_Paint);
            this.buttonWindowsStartup.Enter += new System.EventHandler(this.buttonTag_Enter);
            this.buttonWindowsStartup.Leave += new System.EventHandler(this.buttonTag_Leave);
            this.buttonWindowsStartup.MouseEnter += new System.EventHandler(this.buttonTag_MouseEnter);
            this.buttonWindowsStartup.MouseLeave += new System.EventHandler(this.buttonTag_MouseLeave);
            // 
            // comboBoxSecurityLevel
            // 
            this.comboBoxSecurityLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSecurityLevel.FormattingEnabled = true;
            this.comboBoxSecurityLevel.Items.AddRange(new object[] {
            "Allow scripts",
            "Ask for confirmation for new or changed scripts",
            "Never allow scripts"});
            this.comboBoxSecurityLevel.Location = new System.Drawing.Point(65, 267);
            this.comboBoxSecurityLevel.Name = "comboBoxSecurityLevel";
            this.comboBoxSecurityLevel.Size = new System.Drawing.Size(350, 23);
            this.comboBoxSecurityLevel.TabIndex = 17;
            this.comboBoxSecurityLevel.SelectedValueChanged += new System.EventHandler(this.comboBoxSecurityLevel_SelectedValueChanged);
            // 
            // labelLanguage
            // 
            this.labelLanguage.AutoSize = true;
            this.labelLanguage.Location = new System.Drawing.Point(62, 363);
            this.labelLanguage.Name = "labelLanguage";
            this.labelLanguage.Size = new System.Drawing.Size(59, 15);
            this.labelLanguage.TabIndex = 16;
            this.labelLanguage.Text = "Language";
            // 
            // labelWindowsStartup
            // 
            this.labelWindowsStartup.AutoSize = true;
            this.labelWindowsStartup.Location = new System.Drawing.Point(62, 306);
            this.labelWindowsStartup.Name = "labelWindowsStartup";
            this.labelWindowsStartup.Size = new System.Drawing.Size(374, 15);
            this.labelWindowsStartup.TabIndex = 15;
            this.labelWindowsStartup.Text = "BravaLor Client is started automatically when you sign in to Windows";
            // 
            // labelSecurityLevel
            // 
            this.labelSecurityLevel.AutoSize = true;
            this.labelSecurityLevel.Location = new System.Drawing.Point(62, 249);
            this.labelSecurityLevel.Name = "labelSecurityLevel";
            this.labelSecurityLevel.Size = new System.Drawing.Size(235, 15);
            this.labelSecurityLevel.TabIndex = 14;
            this.labelSecurityLevel.Text = "Security level for your organization\'s scripts";
            // 
            // pictureBoxLanguage
            // 
            this.pictureBoxLanguage.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxLanguage.Image")));
            this.pictureBoxLanguage.Location = new System.Drawing.Point(24, 363);
            this.pictureBoxLanguage.Name = "pictureBoxLanguage";
            this.pictureBoxLanguage.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxLanguage.TabIndex = 13;
            this.pictureBoxLanguage.TabStop = false;
            // 
            // pictureBoxWindowsStartup
            // 
            this.pictureBoxWindowsStartup.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxWindowsStartup.Image")));
            this.pictureBoxWindowsStartup.Location = new System.Drawing.Point(24, 306);
            this.pictureBoxWindowsStartup.Name = "pictureBoxWindowsStartup";
            this.pictureBoxWindowsStartup.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxWindowsStartup.TabIndex = 12;
            this.pictureBoxWindowsStartup.TabStop = false;
            // 
            // pictureBoxSecurityLevel
            // 
            this.pictureBoxSecurityLevel.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxSecurityLevel.Image")));
            this.pictureBoxSecurityLevel.Location = new System.Drawing.Point(24, 249);
            this.pictureBoxSecurityLevel.Name = "pictureBoxSecurityLevel";
            this.pictureBoxSecurityLevel.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxSecurityLevel.TabIndex = 11;
            this.pictureBoxSecurityLevel.TabStop = false;
            // 
            // buttonRecognitionConfigurationOpen
            // 
            this.buttonRecognitionConfigurationOpen.Location = new System.Drawing.Point(65, 203);
            this.buttonRecognitionConfigurationOpen.Name = "buttonRecognitionConfigurationOpen";
            this.buttonRecognitionConfigurationOpen.Size = new System.Drawing.Size(350, 23);
            this.buttonRecognitionConfigurationOpen.TabIndex = 10;
            this.buttonRecognitionConfigurationOpen.Text = "Open Recognition Configuration Tool";
            this.buttonRecognitionConfigurationOpen.UseVisualStyleBackColor = true;
            this.buttonRecognitionConfigurationOpen.Click += new System.EventHandler(this.buttonRecognitionConfigurationOpen_Click);
            // 
            // panelIntegrations
            // 
            this.panelIntegrations.Location = new System.Drawing.Point(65, 131);
            this.panelIntegrations.Name = "panelIntegrations";
            this.panelIntegrations.Size = new System.Drawing.Size(350, 66);
            this.panelIntegrations.TabIndex = 9;
            // 
            // labelIntegrations
            // 
            this.labelIntegrations.AutoSize = true;
            this.labelIntegrations.Location = new System.Drawing.Point(62, 113);
            this.labelIntegrations.Name = "labelIntegrations";
            this.labelIntegrations.Size = new System.Drawing.Size(278, 15);
            this.labelIntegrations.TabIndex = 8;
            this.labelIntegrations.Text = "Your organization has configured recognition from:";
            // 
            // pictureBoxIntegrations
            // 
            this.pictureBoxIntegrations.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxIntegrations.Image")));
            this.pictureBoxIntegrations.Location = new System.Drawing.Point(24, 113);
            this.pictureBoxIntegrations.Name = "pictureBoxIntegrations";
            this.pictureBoxIntegrations.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxIntegrations.TabIndex = 7;
            this.pictureBoxIntegrations.TabStop = false;
            // 
            // labelLicenceRecognitionAndScreenpop
            // 
            this.labelLicenceRecognitionAndScreenpop.AutoSize = true;
            this.labelLicenceRecognitionAndScreenpop.Location = new System.Drawing.Point(75, 82);
            this.labelLicenceRecognitionAndScreenpop.Name = "labelLicenceRecognitionAndScreenpop";
            this.labelLicenceRecognitionAndScreenpop.Size = new System.Drawing.Size(189, 15);
            this.labelLicenceRecognitionAndScreenpop.TabIndex = 6;
            this.labelLicenceRecognitionAndScreenpop.Text = "Recognition and scripts: not active";
            // 
            // labelLicenceClickToDial
            // 
            this.labelLicenceClickToDial.AutoSize = true;
            this.labelLicenceClickToDial.Location = new System.Drawing.Point(75, 67);
            this.labelLicenceClickToDial.Name = "labelLicenceClickToDial";
            this.labelLicenceClickToDial.Size = new System.Drawing.Size(126, 15);
            this.labelLicenceClickToDial.TabIndex = 5;
            this.labelLicenceClickToDial.Text = "Click to call: not active";
            // 
            // labelLicence
            // 
            this.labelLicence.AutoSize = true;
            this.labelLicence.Location = new System.Drawing.Point(62, 52);
            this.labelLicence.Name = "labelLicence";
            this.labelLicence.Size = new System.Drawing.Size(58, 15);
            this.labelLicence.TabIndex = 4;
            this.labelLicence.Text = "Licence: -";
            // 
            // pictureBoxLicence
            // 
            this.pictureBoxLicence.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxLicence.Image")));
            this.pictureBoxLicence.Location = new System.Drawing.Point(24, 52);
            this.pictureBoxLicence.Name = "pictureBoxLicence";
            this.pictureBoxLicence.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxLicence.TabIndex = 3;
            this.pictureBoxLicence.TabStop = false;
            // 
            // labelApplicationUpToDate
            // 
            this.labelApplicationUpToDate.AutoSize = true;
            this.labelApplicationUpToDate.Location = new System.Drawing.Point(75, 15);
            this.labelApplicationUpToDate.Name = "labelApplicationUpToDate";
            this.labelApplicationUpToDate.Size = new System.Drawing.Size(162, 15);
            this.labelApplicationUpToDate.TabIndex = 2;
            this.labelApplicationUpToDate.Text = "This application is up-to-date";
            // 
            // labelApplication
            // 
            this.labelApplication.AutoSize = true;
            this.labelApplication.Location = new System.Drawing.Point(62, 0);
            this.labelApplication.Name = "labelApplication";
            this.labelApplication.Size = new System.Drawing.Size(132, 15);
            this.labelApplication.TabIndex = 1;
            this.labelApplication.Text = "Client version unknown";
            // 
            // pictureBoxApplication
            // 
            this.pictureBoxApplication.Location = new System.Drawing.Point(24, 0);
            this.pictureBoxApplication.Name = "pictureBoxApplication";
            this.pictureBoxApplication.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxApplication.TabIndex = 0;
            this.pictureBoxApplication.TabStop = false;
            // 
            // panelMakingCalls
            // 
            this.panelMakingCalls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMakingCalls.BackColor = System.Drawing.Color.White;
            this.panelMakingCalls.Controls.Add(this.buttonChromeWhiteListing);
            this.panelMakingCalls.Controls.Add(this.labelChromeWhiteListing);
            this.panelMakingCalls.Controls.Add(this.pictureBoxChromeWhiteListing);
            this.panelMakingCalls.Controls.Add(this.buttonDialerMethodsInstall);
            this.panelMakingCalls.Controls.Add(this.labelDialerMethods);
            this.panelMakingCalls.Controls.Add(this.pictureBoxDialerMethods);
            this.panelMakingCalls.Controls.Add(this.buttonHotkey);
            this.panelMakingCalls.Controls.Add(this.comboBoxDefaultMakeCallDevice);
            this.panelMakingCalls.Controls.Add(this.labelDefaultMakeCallDevice);
            this.panelMakingCalls.Controls.Add(this.pictureBoxDefaultMakeCallDevice);
            this.panelMakingCalls.Controls.Add(this.textBoxHotkey);
            this.panelMakingCalls.Controls.Add(this.labelHotkey);
            this.panelMakingCalls.Controls.Add(this.pictureBoxHotkey);
            this.panelMakingCalls.Controls.Add(this.buttonDialerMethodsClearUrlProtocols);
            this.panelMakingCalls.Location = new System.Drawing.Point(185, 70);
            this.panelMakingCalls.Name = "panelMakingCalls";
            this.panelMakingCalls.Size = new System.Drawing.Size(661, 480);
            this.panelMakingCalls.TabIndex = 5;
            this.panelMakingCalls.Visible = false;
            // 
            // buttonChromeWhiteListing
            // 
            this.buttonChromeWhiteListing.Location = new System.Drawing.Point(65, 203);
            this.buttonChromeWhiteListing.Name = "buttonChromeWhiteListing";
            this.buttonChromeWhiteListing.Size = new System.Drawing.Size(308, 23);
            this.buttonChromeWhiteListing.TabIndex = 15;
            this.buttonChromeWhiteListing.Text = "Whitelist all URL dialer protocols in Chrome";
            this.buttonChromeWhiteListing.UseVisualStyleBackColor = true;
            // 
            // labelChromeWhiteListing
            // 
            this.labelChromeWhiteListing.AutoSize = true;
            this.labelChromeWhiteListing.Location = new System.Drawing.Point(62, 185);
            this.labelChromeWhiteListing.Name = "labelChromeWhiteListing";
            this.labelChromeWhiteListing.Size = new System.Drawing.Size(406, 15);
            this.labelChromeWhiteListing.TabIndex = 14;
            this.labelChromeWhiteListing.Text = "Chrome may show confirmation messages when using URL dialer protocols";
            // 
            // pictureBoxChromeWhiteListing
            // 
            this.pictureBoxChromeWhiteListing.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxChromeWhiteListing.Image")));
            this.pictureBoxChromeWhiteListing.Location = new System.Drawing.Point(24, 185);
            this.pictureBoxChromeWhiteListing.Name = "pictureBoxChromeWhiteListing";
            this.pictureBoxChromeWhiteListing.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxChromeWhiteListing.TabIndex = 13;
            this.pictureBoxChromeWhiteListing.TabStop = false;
            // 
            // buttonDialerMethodsInstall
            // 
            this.buttonDialerMethodsInstall.Location = new System.Drawing.Point(65, 140);
            this.buttonDialerMethodsInstall.Name = "buttonDialerMethodsInstall";
            this.buttonDialerMethodsInstall.Size = new System.Drawing.Size(178, 23);
            this.buttonDialerMethodsInstall.TabIndex = 11;
            this.buttonDialerMethodsInstall.Text = "Install dialer methods";
            this.buttonDialerMethodsInstall.UseVisualStyleBackColor = true;
            this.buttonDialerMethodsInstall.Click += new System.EventHandler(this.buttonDialerMethodsInstall_Click);
            // 
            // labelDialerMethods
            // 
            this.labelDialerMethods.AutoSize = true;
            this.labelDialerMethods.Location = new System.Drawing.Point(62, 122);
            this.labelDialerMethods.Name = "labelDialerMethods";
            this.labelDialerMethods.Size = new System.Drawing.Size(251, 15);
            this.labelDialerMethods.TabIndex = 10;
            this.labelDialerMethods.Text = "Several dialer methods have not been installed";
            // 
            // pictureBoxDialerMethods
            // 
            this.pictureBoxDialerMethods.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxDialerMethods.Image")));
            this.pictureBoxDialerMethods.Location = new System.Drawing.Point(24, 122);
            this.pictureBoxDialerMethods.Name = "pictureBoxDialerMethods";
            this.pictureBoxDialerMethods.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxDialerMethods.TabIndex = 9;
            this.pictureBoxDialerMethods.TabStop = false;
            // 
            // buttonHotkey
            // 
            this.buttonHotkey.Location = new System.Drawing.Point(65, 18);
            this.buttonHotkey.Name = "buttonHotkey";
            this.buttonHotkey.Size = new System.Drawing.Size(232, 23);
            this.buttonHotkey.TabIndex = 7;
            this.buttonHotkey.Text = "Pause";
            this.buttonHotkey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonHotkey.UseVisualStyleBackColor = true;
            this.buttonHotkey.Click += new System.EventHandler(this.buttonHotkey_Click);
            // 
            // comboBoxDefaultMakeCallDevice
            // 
            this.comboBoxDefaultMakeCallDevice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxDefaultMakeCallDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDefaultMakeCallDevice.FormattingEnabled = true;
            this.comboBoxDefaultMakeCallDevice.Location = new System.Drawing.Point(65, 78);
            this.comboBoxDefaultMakeCallDevice.Name = "comboBoxDefaultMakeCallDevice";
            this.comboBoxDefaultMakeCallDevice.Size = new System.Drawing.Size(232, 24);
            this.comboBoxDefaultMakeCallDevice.TabIndex = 8;
            this.comboBoxDefaultMakeCallDevice.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxDefaultMakeCallDevice_DrawItem);
            this.comboBoxDefaultMakeCallDevice.SelectedIndexChanged += new System.EventHandler(this.comboBoxDefaultMakeCallDevice_SelectedIndexChanged);
            // 
            // labelDefaultMakeCallDevice
            // 
            this.labelDefaultMakeCallDevice.AutoSize = true;
            this.labelDefaultMakeCallDevice.Location = new System.Drawing.Point(62, 60);
            this.labelDefaultMakeCallDevice.Name = "labelDefaultMakeCallDevice";
            this.labelDefaultMakeCallDevice.Size = new System.Drawing.Size(197, 15);
            this.labelDefaultMakeCallDevice.TabIndex = 5;
            this.labelDefaultMakeCallDevice.Text = "Always initiate calls from this device";
            // 
            // pictureBoxDefaultMakeCallDevice
            // 
            this.pictureBoxDefaultMakeCallDevice.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxDefaultMakeCallDevice.Image")));
            this.pictureBoxDefaultMakeCallDevice.Location = new System.Drawing.Point(24, 60);
            this.pictureBoxDefaultMakeCallDevice.Name = "pictureBoxDefaultMakeCallDevice";
            this.pictureBoxDefaultMakeCallDevice.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxDefaultMakeCallDevice.TabIndex = 4;
            this.pictureBoxDefaultMakeCallDevice.TabStop = false;
            // 
            // textBoxHotkey
            // 
            this.textBoxHotkey.Location = new System.Drawing.Point(65, 18);
            this.textBoxHotkey.Name = "textBoxHotkey";
            this.textBoxHotkey.Size = new System.Drawing.Size(232, 23);
            this.textBoxHotkey.TabIndex = 3;
            this.textBoxHotkey.Text = "PAUSE";
            this.textBoxHotkey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxHotkey_KeyDown);
            this.textBoxHotkey.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxHotkey_KeyPress);
            // 
            // labelHotkey
            // 
            this.labelHotkey.AutoSize = true;
            this.labelHotkey.Location = new System.Drawing.Point(62, 0);
            this.labelHotkey.Name = "labelHotkey";
            this.labelHotkey.Size = new System.Drawing.Size(338, 15);
            this.labelHotkey.TabIndex = 2;
            this.labelHotkey.Text = "Select a number in any application and press this hotkey to call";
            // 
            // pictureBoxHotkey
            // 
            this.pictureBoxHotkey.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxHotkey.Image")));
            this.pictureBoxHotkey.Location = new System.Drawing.Point(24, 0);
            this.pictureBoxHotkey.Name = "pictureBoxHotkey";
            this.pictureBoxHotkey.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxHotkey.TabIndex = 1;
            this.pictureBoxHotkey.TabStop = false;
            // 
            // buttonDialerMethodsClearUrlProtocols
            // 
            this.buttonDialerMethodsClearUrlProtocols.Location = new System.Drawing.Point(65, 140);
            this.buttonDialerMethodsClearUrlProtocols.Name = "buttonDialerMethodsClearUrlProtocols";
            this.buttonDialerMethodsClearUrlProtocols.Size = new System.Drawing.Size(358, 23);
            this.buttonDialerMethodsClearUrlProtocols.TabIndex = 12;
            this.buttonDialerMethodsClearUrlProtocols.Text = "Clear your preferences for these protocols";
            this.buttonDialerMethodsClearUrlProtocols.UseVisualStyleBackColor = true;
            this.buttonDialerMethodsClearUrlProtocols.Click += new System.EventHandler(this.buttonDialerMethodsClearUrlProtocols_Click);
            // 
            // panelTelephonyConnectors
            // 
            this.panelTelephonyConnectors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTelephonyConnectors.BackColor = System.Drawing.Color.White;
            this.panelTelephonyConnectors.Location = new System.Drawing.Point(185, 70);
            this.panelTelephonyConnectors.Name = "panelTelephonyConnectors";
            this.panelTelephonyConnectors.Size = new System.Drawing.Size(661, 480);
            this.panelTelephonyConnectors.TabIndex = 5;
            this.panelTelephonyConnectors.Visible = false;
            // 
            // labelTabHeader
            // 
            this.labelTabHeader.AutoSize = true;
            this.labelTabHeader.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTabHeader.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.labelTabHeader.Location = new System.Drawing.Point(191, 22);
            this.labelTabHeader.Name = "labelTabHeader";
            this.labelTabHeader.Size = new System.Drawing.Size(206, 30);
            this.labelTabHeader.TabIndex = 6;
            this.labelTabHeader.Text = "General information";
            // 
            // buttonSignOut
            // 
            this.buttonSignOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSignOut.Location = new System.Drawing.Point(720, 41);
            this.buttonSignOut.Name = "buttonSignOut";
            this.buttonSignOut.Size = new System.Drawing.Size(60, 22);
            this.buttonSignOut.TabIndex = 3;
            this.buttonSignOut.Text = "Sign out";
            this.buttonSignOut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonSignOut.UseVisualStyleBackColor = true;
            this.buttonSignOut.Click += new System.EventHandler(this.buttonSignOut_Click);
            this.buttonSignOut.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonTag_Paint);
            this.buttonSignOut.Enter += new System.EventHandler(this.buttonTag_Enter);
            this.buttonSignOut.Leave += new System.EventHandler(this.buttonTag_Leave);
            this.buttonSignOut.MouseEnter += new System.EventHandler(this.buttonTag_MouseEnter);
            this.buttonSignOut.MouseLeave += new System.EventHandler(this.buttonTag_MouseLeave);
            // 
            // ConfigurationForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(846, 551);
            this.Controls.Add(this.buttonSignOut);
            this.Controls.Add(this.labelTabHeader);
            this.Controls.Add(this.labelEmail);
            this.Controls.Add(this.labelUsername);
            this.Controls.Add(this.panelMenu);
            this.Controls.Add(this.panelUserImage);
            this.Controls.Add(this.panelGeneralInformation);
            this.Controls.Add(this.panelMakingCalls);
            this.Controls.Add(this.panelTelephonyConnectors);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ConfigurationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ConfigurationForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigurationForm_FormClosing);
            this.Shown += new System.EventHandler(this.ConfigurationForm_Shown);
            this.panelMenu.ResumeLayout(false);
            this.panelMenu.PerformLayout();
            this.panelGeneralInformation.ResumeLayout(false);
            this.panelGeneralInformation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLanguage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWindowsStartup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSecurityLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIntegrations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLicence)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxApplication)).EndInit();
            this.panelMakingCalls.ResumeLayout(false);
            this.panelMakingCalls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxChromeWhiteListing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDialerMethods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDefaultMakeCallDevice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHotkey)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

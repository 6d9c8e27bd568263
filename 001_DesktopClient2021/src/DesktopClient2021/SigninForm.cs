/*
 * Signs the user in against the API, either with the typed name and password sent as Basic
 * authorization or with a session cookie kept encrypted in the current user's registry key. After
 * a successful sign-in the form hides itself and connects the telephony plugins, hotkey, named
 * pipe, notifier, screenpop runner and configuration window. Events from plugins, the pipe and the
 * notifier are passed through BeginInvoke, so their handlers run on this form's thread. There,
 * incoming calls are looked up, shown as notifications with one action per script, and have their
 * auto-executing scripts run. The form keeps the shared state every handler reads: the sign-in
 * result, user settings, plugin list, integrations and the current call's matches and index.
 * SignedIn must run before calls, screenpops or configuration events, because they use the token,
 * notifier and configuration window it creates.
 */
using DesktopClient2021.Models;
using Gaara2.Models;
using LookupOwinModels;
using Microsoft.Win32;
using Newtonsoft.Json;
using Plugin;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DesktopClient2021
{
    /// <summary>
    /// The sign-in window and the start of the program. After sign-in it hides and joins the
    /// plugins, the hotkey, the pipe, the notifier and the configuration window.
    /// </summary>
    public class SigninForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Panel panelHeader;
        private Label labelProduct;
        private Label labelUsername;
        private TextBox textBoxUsername;
        private Label labelPassword;
        private TextBox textBoxPassword;
        private Button buttonSignin;
        private Label labelError;

        /// <summary>
        /// Read once; it decides the registry key, log path, translator, window texts and which
        /// plugins may load.
        /// </summary>
        private readonly BrandingRecord mBranding = BrandingRecord.ActiveSettings();
        private readonly Translator mTranslator;
        /// <summary>
        /// Read from the exe's own configuration file while the form is built, and a missing ApiUrl
        /// entry throws at that point. Endpoint names such as GetApiToken are appended directly, so
        /// the value needs its trailing slash.
        /// </summary>
        private readonly string mApiUrl = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location).AppSettings.Settings["ApiUrl"].Value;
        /// <summary>
        /// Relative to HKEY_CURRENT_USER; it holds LanguageId, SessionCookie and ConfigVisible.
        /// </summary>
        private readonly string mRegistryKey;
        /// <summary>
        /// Lives in the user's roaming application data folder, in a subfolder named after the
        /// application.
        /// </summary>
        private readonly string mLogFile;
        /// <summary>
        /// Lets only one Log call append to the file at a time, so lines from concurrent callers
        /// don't interleave.
        /// </summary>
        private readonly object mLogLock = new object();

        /// <summary>
        /// Null until a sign-in succeeds and again after SignOut; handlers test it to tell whether
        /// the user is signed in.
        /// </summary>
        internal ResponseApiToken mSigninResult = null;
        internal readonly UserSettings mUserSettings = new UserSettings();
        /// <summary>
        /// The position in this list is the plugin identifier used by the configuration window's
        /// events.
        /// </summary>
        internal readonly List<ICTIPlugin> mPlugins = new List<ICTIPlugin>();
        /// <summary>
        /// Replaced as a whole by SetIntegrations and read by index from the configuration window.
        /// </summary>
        internal List<IntegrationRecord> mIntegrations = new List<IntegrationRecord>();
        internal HotkeyManager mHotkeyManager = null;
        internal Notifier mNotifier = null;
        internal ConfigurationForm mConfigurationForm = null;
        internal ScreenpopExecuter mScreenpopExecuter = null;
        private NamedPipeServer mNamedPipeServer = null;
        /// <summary>
        /// State of the call being shown: its lookup matches, the index of the match on screen, its
        /// number and the icon of the plugin that reported it.
        /// </summary>
        private List<ResponseLookupItem> mCallMatches = new List<ResponseLookupItem>();
        private int mCallMatchIndex = 0;
        private string mCallNumber = "";
        private string mCallIconPath = "";

        /// <summary>
        /// Constructor.
        /// </summary>
        public SigninForm()
        {
            // Must come first because the lines below set properties on the controls it creates.
            InitializeComponent();
            mRegistryKey = @"Software\" + mBranding.Product + @"\" + mBranding.Application;
            mLogFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), mBranding.Application, mBranding.Application + ".log");
            mTranslator = new Translator(mBranding.Product, mBranding.ProductHeader, mBranding.Application, mBranding.UsernameIdentifier);
            // A stored LanguageId that is missing or not a number leaves the translator's own
            // default language.
            if (int.TryParse(RegistryRead("LanguageId"), out int vLanguageId))
            {
                mTranslator.LanguageId = vLanguageId;
            }
            this.Text = mBranding.Application;
            panelHeader.BackColor = mBranding.ColorMain;
            labelProduct.Text = mBranding.ProductHeader;
            LanguageChanged();
        }

        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(aDisposing);
        }

        private void buttonSignin_Click(object aSender, EventArgs aEventArgs)
        {
            // Example: user ann with password pw gives "Basic " followed by the base64 of the
            // UTF-8 text "ann:pw".
            string vAuthorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(textBoxUsername.Text + ":" + textBoxPassword.Text));
            SignIn(new CommandGetApiToken(), vAuthorization);
        }

        /// <summary>
        /// A session kept from an earlier sign-in signs in by itself.
        /// </summary>
        private void SigninForm_Shown(object aSender, EventArgs aEventArgs)
        {
            // The kept value is decrypted with the same empty second argument used when SignedIn
            // wrote it. An empty result means there is no kept session, and the window waits for
            // input.
            string vSessionCookie = GeneralFunctions.RegistryValueDecrypt(RegistryRead("SessionCookie"), "");
            if (!string.IsNullOrEmpty(vSessionCookie))
            {
                // A null authorization makes ApiPost send no Authorization header, so the cookie
                // alone identifies the user.
                SignIn(new CommandGetApiToken() { SessionCookie = vSessionCookie }, null);
            }
        }

        protected string Translate(string aBase)
        {
            return mTranslator.Translate(aBase);
        }

        protected void LanguageChanged()
        {
            labelUsername.Text = Translate(mBranding.UsernameIdentifier);
            labelPassword.Text = Translate("Password");
            buttonSignin.Text = Translate("Sign in");
        }

        protected string RegistryRead(string aIdentifier)
        {
            return GeneralFunctions.RegistryReadString(Registry.CurrentUser, mRegistryKey, aIdentifier);
        }

        protected void RegistryWrite(string aIdentifier, string aValue)
        {
            // CreateSubKey opens the key or creates it when absent, so the first write on a new
            // machine works.
            using (RegistryKey vKey = Registry.CurrentUser.CreateSubKey(mRegistryKey))
            {
                vKey.SetValue(aIdentifier, aValue);
            }
        }

        /// <summary>
        /// Appends one line (time, level, source, message) to the log file.
        /// </summary>
        protected void Log(string aLevel, string aSource, string aMessage)
        {
            // The folder creation and the append both happen under the lock. Any exception is
            // swallowed, so a failed log write never reaches the caller.
            try
            {
                lock (mLogLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(mLogFile));
                    File.AppendAllText(mLogFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}\t{aLevel}\t{aSource}\t{aMessage}{Environment.NewLine}");
                }
            }
            catch
            {
            }
        }

        private void Component_OnLog(object aSender, LogEventArgs aEventArgs)
        {
            // The source column is the class name of the component that raised the event.
            Log(aEventArgs.LogLevel.ToString(), aSender.GetType().Name, aEventArgs.Message);
        }

        private void Plugin_OnLog(object aSender, PluginLogEventArgs aEventArgs)
        {
            // The source column is the plugin's own name, so lines from different plugins can be
            // told apart.
            Log(aEventArgs.LogLevel.ToString(), ((ICTIPlugin)aSender).Name, aEventArgs.Message);
        }

        /// <summary>
        /// Posts a JSON body to the API and returns the answer as text. HTTP errors throw.
        /// </summary>
        protected string ApiPost(string aUrl, object aBody, string aAuthorization)
        {
            // UploadString posts by default; a non-success status throws WebException, which each
            // caller catches itself.
            using (WebClient vClient = new WebClient())
            {
                vClient.Encoding = Encoding.UTF8;
                vClient.Headers[HttpRequestHeader.ContentType] = "application/json";
                if (!string.IsNullOrEmpty(aAuthorization))
                {
                    vClient.Headers[HttpRequestHeader.Authorization] = aAuthorization;
                }
                return vClient.UploadString(aUrl, JsonConvert.SerializeObject(aBody));
            }
        }

        protected string InstalledVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
        }

        /// <summary>
        /// Signs in with the Basic authorization of the sign-in window, or with the kept session
        /// alone. A refusal is shown in the sign-in window.
        /// </summary>
        protected void SignIn(CommandGetApiToken aCommand, string aAuthorization)
        {
            // These fields are filled the same way for the password and the cookie sign-in.
            aCommand.ApplicationType = "Client";
            aCommand.SigninMethod = mBranding.SigninMethod;
            aCommand.ProductName = mBranding.Product;
            aCommand.ComputerDescription = Environment.MachineName;
            aCommand.Info = mBranding.Application + " v" + InstalledVersion();
            ResponseApiToken vResult;
            try
            {
                // Network, HTTP and JSON errors become a result that carries only the message, so
                // they are shown the same way as a refusal from the server.
                vResult = JsonConvert.DeserializeObject<ResponseApiToken>(ApiPost(mApiUrl + "GetApiToken", aCommand, aAuthorization));
            }
            catch (Exception e)
            {
                vResult = new ResponseApiToken() { Exception = e.Message };
            }
            if (!string.IsNullOrEmpty(vResult.Exception))
            {
                Log("Warning", "SigninForm", "Sign-in refused: " + vResult.Exception);
                // The message goes through Translate before display, so known server messages
                // appear in the chosen language.
                labelError.Text = Translate(vResult.Exception);
                Show();
                return;
            }
            labelError.Text = "";
            // The password is cleared so that it does not stay in the hidden window after a
            // successful sign-in.
            textBoxPassword.Text = "";
            Hide();
            SignedIn(vResult);
        }

        protected void SignedIn(ResponseApiToken aSigninResult)
        {
            // Stored first because LoadPlugins, LookupIntegrations and the update check below read
            // its token, host, licences and versions.
            mSigninResult = aSigninResult;
            // The new cookie replaces the kept one, so the next start signs in by itself through
            // SigninForm_Shown.
            RegistryWrite("SessionCookie", GeneralFunctions.RegistryValueEncrypt(aSigninResult.SessionCookie, ""));
            mUserSettings.FromJson(aSigninResult.UserSettings);
            Log("Info", "SigninForm", "Signed in as " + aSigninResult.Email);
            LoadPlugins();
            // Each component is created only on the first sign-in and reused after a sign-out and
            // a new sign-in, so its handlers are attached once. The hotkey is still registered at
            // every sign-in, because SignOut unregisters it.
            if (mHotkeyManager == null)
            {
                mHotkeyManager = new HotkeyManager();
                mHotkeyManager.OnLog += Component_OnLog;
                mHotkeyManager.OnHotkeyPressed += (aSender, aEventArgs) => Log("Info", "HotkeyManager", "Hotkey pressed");
                mHotkeyManager.OnPerformMakeCall += (aSender, aEventArgs) => MakeCall(aEventArgs.Value.Trim());
            }
            if (!mHotkeyManager.Register(mUserSettings.Hotkey))
            {
                Log("Warning", "SigninForm", "Unable to register the hotkey");
            }
            if (mNamedPipeServer == null)
            {
                // Adding the Windows user name gives each user on the computer a pipe of their
                // own.
                mNamedPipeServer = new NamedPipeServer("PipeNameKeyLinkMakeCall20130128" + Environment.UserName);
                mNamedPipeServer.OnLog += Component_OnLog;
                // Posted to this form's thread so that PipeMessageReceived can show windows and
                // NotificationActivated can use the clipboard, which needs the UI thread.
                mNamedPipeServer.OnMessageReceived += (aSender, aEventArgs) => BeginInvoke(new Action<string>(PipeMessageReceived), aEventArgs.Value);
                mNamedPipeServer.Start();
            }
            if (mNotifier == null)
            {
                mNotifier = new Notifier(mBranding.Application);
                mNotifier.OnLog += Component_OnLog;
                mNotifier.OnNotificationActivated += (aSender, aEventArgs) => BeginInvoke(new Action<string>(NotificationActivated), aEventArgs.Value);
                mNotifier.OnNotificationDismissed += (aSender, aEventArgs) => Log("Info", "Notifier", "Notification dismissed: " + aEventArgs.Value);
                mNotifier.OnNotificationFailed += (aSender, aEventArgs) => Log("Error", "Notifier", "Notification failed: " + aEventArgs.Value);
                // Created together with the notifier because it needs the notifier to report
                // blocked scripts.
                mScreenpopExecuter = new ScreenpopExecuter(mUserSettings, mNotifier, mTranslator);
                mScreenpopExecuter.OnLog += (aSender, aEventArgs) => Log("Info", "ScreenpopExecuter", aEventArgs.Message);
            }
            // Fills mIntegrations before the configuration window is created or told about the
            // sign-in, so it can read them.
            LookupIntegrations();
            if (mConfigurationForm == null)
            {
                mConfigurationForm = new ConfigurationForm(BrandingRecord.ActiveSettings());
                JoinConfigurationForm(mConfigurationForm);
            }
            mConfigurationForm.SignedIn();
            // The window is shown unless the registry holds exactly "False", the text of
            // false.ToString(); a missing value shows it.
            if (RegistryRead("ConfigVisible") != false.ToString())
            {
                mConfigurationForm.Show();
            }
            string vInstalledVersion = InstalledVersion();
            // The update notice appears only when the installed version differs from
            // CurrentVersion, is not in the comma-separated BetaVersions and is not judged a beta.
            // Wrapping both sides in commas matches whole items: with BetaVersions "2.1.4,2.2.0",
            // ",2.1.4,2.2.0," contains ",2.1.4," but not ",2.1,".
            if ((vInstalledVersion != aSigninResult.CurrentVersion) && (!("," + aSigninResult.BetaVersions + ",").Contains("," + vInstalledVersion + ",")) && (!GeneralFunctions.VersionSeemsLikeBeta(vInstalledVersion, aSigninResult.CurrentVersion)))
            {
                mNotifier.ShowStandardInfoNotification(Translate("A newer version is available"), Translate("<brandapplication> version") + ": " + aSigninResult.CurrentVersion, new List<NotifierActionRecord>()
                {
                    MakeAction(Translate("Update now"), ActionRecord.UpdateType, ""),
                    MakeAction(Translate("Hide"), ActionRecord.UpdateHideType, ""),
                });
            }
        }

        protected static NotifierActionRecord MakeAction(string aCaption, string aType, string aParam)
        {
            // The action type and parameter travel base64-encoded in the notification, and
            // NotificationActivated reads them back with ActionRecord.FromBase64.
            return new NotifierActionRecord() { Caption = aCaption, ActionBase64 = new ActionRecord() { Type = aType, Param = aParam }.ToBase64() };
        }

        /// <summary>
        /// Looks the call up, refreshes the integrations from the answer, shows the first match and
        /// runs its scripts that execute by themselves.
        /// </summary>
        internal void NewCall(ICTIPlugin aPlugin, PluginCallFieldsRecord aCall)
        {
            Log("Info", aPlugin.Name, "Call " + aCall.LookupNumber + " on " + aCall.DeviceNumber);
            mCallNumber = aCall.LookupNumber;
            mCallIconPath = aPlugin.IconPath;
            // Reset before the lookup, so a failed lookup shows the plain number and not the
            // previous call's matches.
            mCallMatches = new List<ResponseLookupItem>();
            mCallMatchIndex = 0;
            try
            {
                mCallMatches = LookupNumber(aCall).Matches;
                // Repainted after the lookup because LookupNumber has just replaced mIntegrations
                // from the answer.
                mConfigurationForm.RepaintIntegrations();
            }
            catch (Exception e)
            {
                Log("Error", "SigninForm", "Unable to look up " + aCall.LookupNumber + ": " + e.Message);
            }
            // Shown even when the lookup failed, then with the number and the copy action only.
            ShowCallNotification();
            if (mCallMatches.Count > 0)
            {
                // Only the first match's scripts marked AutoExecute run here, and each still
                // passes the security check in ScreenpopExecuter.
                foreach (ResponseLookupNumberItemScript vScript in mCallMatches[0].Scripts.Where(s => s.AutoExecute))
                {
                    mScreenpopExecuter.Execute(vScript.ScreenpopUrl);
                }
            }
        }

        /// <summary>
        /// The current match's lines with one action per script, or the number alone.
        /// </summary>
        protected void ShowCallNotification()
        {
            // By default the lines are the translated heading and the number; a match with
            // Notification lines replaces both.
            List<string> vLines = new List<string>() { Translate("Incoming call"), mCallNumber };
            List<NotifierActionRecord> vActions = new List<NotifierActionRecord>();
            // The bound check covers both an empty match list and an index that has moved past the
            // end.
            if (mCallMatchIndex < mCallMatches.Count)
            {
                ResponseLookupItem vMatch = mCallMatches[mCallMatchIndex];
                if (vMatch.Notification != null)
                {
                    vLines = new List<string>(vMatch.Notification);
                }
                foreach (ResponseLookupNumberItemScript vScript in vMatch.Scripts)
                {
                    vActions.Add(MakeAction(vScript.Name, ActionRecord.ScreenpopType, vScript.ScreenpopUrl));
                }
            }
            vActions.Add(MakeAction(Translate("Copy number"), ActionRecord.CopyNumberType, mCallNumber));
            // Next recognition is offered only while another match follows: with 3 matches it
            // appears at index 0 and 1 but not at 2.
            if (mCallMatchIndex + 1 < mCallMatches.Count)
            {
                vActions.Add(MakeAction(Translate("Next recognition"), ActionRecord.NextRecognitionType, ""));
            }
            mNotifier.ShowCallNotification(mCallIconPath, vLines, vActions);
        }

        internal void NotificationActivated(string aArguments)
        {
            ActionRecord vAction;
            try
            {
                // Arguments that do not decode to an action are logged and ignored; a decoded type
                // that no branch below handles does nothing.
                vAction = ActionRecord.FromBase64(aArguments);
            }
            catch (Exception e)
            {
                Log("Error", "Notifier", "Unknown notification action: " + e.Message);
                return;
            }
            Log("Info", "Notifier", "Notification action " + vAction.Type);
            if (vAction.Type == ActionRecord.ScreenpopType)
            {
                mScreenpopExecuter.Execute(vAction.Param);
            }
            else if (vAction.Type == ActionRecord.CopyNumberType)
            {
                Clipboard.SetText(vAction.Param);
            }
            else if (vAction.Type == ActionRecord.NextRecognitionType)
            {
                // Moves on to the next match and rebuilds the notification, which offered this
                // action only while a next match existed.
                mCallMatchIndex++;
                ShowCallNotification();
            }
            else if (vAction.Type == ActionRecord.UpdateType)
            {
                // Uses the update link from the sign-in result, so it needs a current sign-in.
                OpenLink(mSigninResult.CurrentVersionUpdateLink);
            }
            else if (vAction.Type == ActionRecord.UpdateHideType)
            {
                mNotifier.ClearNotification();
            }
        }

        private void PerformScreenpop()
        {
            // Picks the first script marked Primary in the match currently shown, so after Next
            // recognition it follows the displayed match.
            ResponseLookupNumberItemScript vScript = (mCallMatchIndex < mCallMatches.Count) ? mCallMatches[mCallMatchIndex].Scripts.FirstOrDefault(s => s.Primary) : null;
            if (vScript == null)
            {
                Log("Info", "SigninForm", "No primary script to run for " + mCallNumber);
                return;
            }
            mScreenpopExecuter.Execute(vScript.ScreenpopUrl);
        }

        /// <summary>
        /// The plugin's balloon flags are the Shell balloon values: 1 info, 2 warning, 3 error.
        /// </summary>
        internal void PluginNotification(PluginNotificationEventArgs aNotification)
        {
            // Any flag other than 2 or 3, including 0 and 1, shows an info notification.
            switch (aNotification.Flags)
            {
                case 2:
                    mNotifier.ShowStandardWarningNotification(aNotification.Header, aNotification.Body);
                    break;
                case 3:
                    mNotifier.ShowStandardErrorNotification(aNotification.Header, aNotification.Body);
                    break;
                default:
                    mNotifier.ShowStandardInfoNotification(aNotification.Header, aNotification.Body);
                    break;
            }
        }

        /// <summary>
        /// Every plugin library in plugins/ beside the exe that loads and is allowed by the branding.
        /// The plugins stopped at a sign-out stay listed until then.
        /// </summary>
        protected void LoadPlugins()
        {
            // The list is cleared and rebuilt at each sign-in. Files are taken in name order, so
            // the same folder contents give the same plugin indexes.
            mPlugins.Clear();
            string vFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "plugins");
            if (Directory.Exists(vFolder))
            {
                foreach (string vFile in Directory.GetFiles(vFolder, "*.dll").OrderBy(f => f))
                {
                    // mPlugins.Count is the index this plugin will get if it is added, because
                    // only plugins that load and are allowed are added.
                    CTIPluginLegacy vPlugin = new CTIPluginLegacy(vFile, mPlugins.Count, mTranslator.LanguageId, mBranding.SigninMethod);
                    if (!vPlugin.DllLoaded())
                    {
                        Log("Warning", "SigninForm", "Unable to load plugin " + vFile);
                        continue;
                    }
                    // An empty allowed list lets every plugin through; otherwise a plugin whose
                    // name is not listed is stopped and left out.
                    if ((mBranding.CTIPluginsAllowed.Count > 0) && (!mBranding.CTIPluginsAllowed.Contains(vPlugin.Name)))
                    {
                        vPlugin.Stop();
                        continue;
                    }
                    vPlugin.OnLog += Plugin_OnLog;
                    // Every plugin event is passed through BeginInvoke. Each lambda captures this
                    // iteration's vPlugin, so NewCall and PluginUserSettingsChanged receive the
                    // plugin that raised the event.
                    vPlugin.OnNewCall += (aSender, aEventArgs) => BeginInvoke(new Action(() => NewCall(vPlugin, aEventArgs.CallFieldsRecord)));
                    vPlugin.OnPerformScreenpop += (aSender, aEventArgs) => BeginInvoke(new Action(PerformScreenpop));
                    vPlugin.OnShowNotification += (aSender, aEventArgs) => BeginInvoke(new Action(() => PluginNotification(aEventArgs)));
                    vPlugin.OnStateChanged += (aSender, aEventArgs) => BeginInvoke(new Action(() => mConfigurationForm?.PluginsChanged()));
                    vPlugin.OnUserSettingsChanged += (aSender, aEventArgs) => BeginInvoke(new Action(() => PluginUserSettingsChanged(vPlugin)));
                    mPlugins.Add(vPlugin);
                    // Token, API settings and licences come from the current sign-in result and
                    // are set after the handlers are attached.
                    vPlugin.SecurityToken = mSigninResult.SecurityToken;
                    vPlugin.PortalSettings = mSigninResult.ApiSettings;
                    vPlugin.SetLicences(mSigninResult.ClickToDial, mSigninResult.RecognitionAndScreenpop);
                    if (mUserSettings.PluginSettings.ContainsKey(vPlugin.Name))
                    {
                        // Saved settings are handed back to the plugin by name; a plugin without
                        // saved settings keeps its own.
                        vPlugin.UserSettings = mUserSettings.PluginSettings[vPlugin.Name];
                    }
                    // A plugin is enabled when the user enabled it or when the branding always
                    // enables it.
                    vPlugin.Enabled = mUserSettings.EnabledPlugins.Contains(vPlugin.Name) || mBranding.CTIPluginsEnabledAlways.Contains(vPlugin.Name);
                }
            }
        }

        private void PluginUserSettingsChanged(ICTIPlugin aPlugin)
        {
            // Replaces the plugin's entry by name and then sends the whole settings object to the
            // server.
            mUserSettings.PluginSettings[aPlugin.Name] = aPlugin.UserSettings;
            SaveUserSettings();
        }

        protected void SaveUserSettings()
        {
            try
            {
                // The whole settings object is sent each time. A failure is only logged, so the
                // local change stays in effect for this session.
                ApiPost(mApiUrl + "SetUserSettings", new CommandSetUserSettings() { Settings = mUserSettings.ToJson() }, "Bearer " + mSigninResult.SecurityToken);
            }
            catch (Exception e)
            {
                Log("Error", "SigninForm", "Unable to save the user settings: " + e.Message);
            }
        }

        /// <summary>
        /// Looks the call up at the lookup host and keeps the integrations of the answer.
        /// </summary>
        protected ResponseLookupNumber LookupNumber(PluginCallFieldsRecord aCall)
        {
            // Posts to the Host returned at sign-in, not to ApiUrl, with the token as Bearer.
            // Every answer also replaces mIntegrations through SetIntegrations.
            ResponseLookupNumber vResponse = JsonConvert.DeserializeObject<ResponseLookupNumber>(ApiPost(mSigninResult.Host + "LookupNumber", aCall, "Bearer " + mSigninResult.SecurityToken));
            SetIntegrations(vResponse.Integrations);
            return vResponse;
        }

        /// <summary>
        /// Asks the lookup host with an empty number, which answers with the integrations alone.
        /// </summary>
        protected void LookupIntegrations()
        {
            try
            {
                // Errors are logged here, while NewCall calls LookupNumber inside its own catch.
                LookupNumber(new PluginCallFieldsRecord() { LookupNumber = "" });
            }
            catch (Exception e)
            {
                Log("Error", "SigninForm", "Unable to fetch the integrations: " + e.Message);
            }
        }

        /// <summary>
        /// Maps the lookup integrations, with the settings of each script, onto the members of the
        /// same name.
        /// </summary>
        protected void SetIntegrations(List<ResponseLookupNumberIntegration> aIntegrations)
        {
            // A null list leaves the previous integrations in place.
            if (aIntegrations == null)
            {
                return;
            }
            List<IntegrationRecord> vIntegrations = new List<IntegrationRecord>();
            foreach (ResponseLookupNumberIntegration vIntegration in aIntegrations)
            {
                // Round-trips each integration through JSON, so IntegrationRecord receives every
                // field whose name matches.
                IntegrationRecord vRecord = JsonConvert.DeserializeObject<IntegrationRecord>(JsonConvert.SerializeObject(vIntegration));
                for (int vIndex = 0; vIndex < vRecord.Scripts.Count; vIndex++)
                {
                    // Each script's Settings object is then written over the script record at the
                    // same index, so its fields land directly on the script. The loop relies on
                    // both Scripts lists having the same count and order, as they do when both
                    // come from the same JSON.
                    JsonConvert.PopulateObject(JsonConvert.SerializeObject(vIntegration.Scripts[vIndex].Settings), vRecord.Scripts[vIndex]);
                }
                vIntegrations.Add(vRecord);
            }
            // Assigned only at the end, so an exception part way leaves the old list untouched.
            mIntegrations = vIntegrations;
        }

        /// <summary>
        /// BringToFront shows the configuration window; any other message is a link to dial.
        /// </summary>
        internal void PipeMessageReceived(string aMessage)
        {
            if (aMessage == "BringToFront")
            {
                // Before a sign-in has completed, the sign-in window is brought forward instead.
                if (mConfigurationForm != null && mSigninResult != null)
                {
                    // Recorded in the registry, so the configuration window also opens at the next
                    // sign-in.
                    RegistryWrite("ConfigVisible", true.ToString());
                    mConfigurationForm.Show();
                    mConfigurationForm.BringToFront();
                }
                else
                {
                    Show();
                    BringToFront();
                }
            }
            else
            {
                MakeCall(Regex.Replace(Uri.UnescapeDataString(aMessage), "^[A-Za-z][A-Za-z0-9+.-]*:(//)?", ""));
            }
        }

        /// <summary>
        /// Dials on the default device's plugin, else on the first device of the first enabled plugin.
        /// </summary>
        protected void MakeCall(string aNumber)
        {
            // Example: when DefaultDevicePlugin names a disabled plugin, the first enabled plugin
            // with at least one device is used, with its device 0.
            ICTIPlugin vPlugin = mPlugins.FirstOrDefault(p => p.Enabled && p.Name == mUserSettings.DefaultDevicePlugin);
            string vDeviceId = mUserSettings.DefaultDeviceId;
            if (vPlugin == null)
            {
                vPlugin = mPlugins.FirstOrDefault(p => p.Enabled && p.DeviceCount > 0);
                // vDeviceId is null when no plugin qualifies, and the check below returns before
                // it is used.
                vDeviceId = vPlugin?.DeviceId(0);
            }
            if (vPlugin == null)
            {
                Log("Warning", "SigninForm", "No telephony connector to call " + aNumber);
                return;
            }
            Log("Info", "SigninForm", "Calling " + aNumber + " from " + vPlugin.Name + " " + vDeviceId);
            vPlugin.MakeCall(aNumber, vDeviceId);
        }

        protected void OpenLink(string aLink)
        {
            Log("Info", "SigninForm", "Opening " + aLink);
            GeneralFunctions.OpenLink(aLink);
        }

        protected string StartupShortcutPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), mBranding.Application + ".lnk");
        }

        protected string RecognitionConfigurationToolPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), mBranding.ApplicationRecognitionConfigurationTool, mBranding.ApplicationRecognitionConfigurationTool + ".exe");
        }

        protected void SignOut()
        {
            // Plugins are stopped but stay in mPlugins until LoadPlugins clears the list at the
            // next sign-in.
            foreach (ICTIPlugin vPlugin in mPlugins)
            {
                vPlugin.Stop();
            }
            mHotkeyManager.Unregister();
            using (RegistryKey vKey = Registry.CurrentUser.CreateSubKey(mRegistryKey))
            {
                // Passing false means no error when the value is already absent, so the next start
                // waits for a manual sign-in.
                vKey.DeleteValue("SessionCookie", false);
            }
            // Clearing the result makes a BringToFront message from the pipe show this window, and
            // makes the configuration window's Activated handler skip its check.
            mSigninResult = null;
            mConfigurationForm.Hide();
            mConfigurationForm.SignedOut();
            Log("Info", "SigninForm", "Signed out");
            Show();
        }

        /// <summary>
        /// Answers every event of the configuration window.
        /// </summary>
        protected void JoinConfigurationForm(ConfigurationForm aForm)
        {
            // Get events are answered by filling in their event arguments. Set events change the
            // state held here, and some of them save the user settings to the server. Plugin
            // events carry indexes into mPlugins.
            aForm.Activated += (s, e) => { if (mSigninResult != null) { aForm.CheckConfigToolState(); } };
            aForm.OnGetDefaultDevice += (s, e) => { e.PluginName = mUserSettings.DefaultDevicePlugin; e.DeviceId = mUserSettings.DefaultDeviceId; };
            aForm.OnSetDefaultDevice += (s, e) => { mUserSettings.DefaultDevicePlugin = e.PluginName; mUserSettings.DefaultDeviceId = e.DeviceId; SaveUserSettings(); };
            aForm.OnGetDialerMethods += ConfigurationForm_OnGetDialerMethods;
            aForm.OnInstallDialerMethods += ConfigurationForm_OnInstallDialerMethods;
            aForm.OnGetHotkey += (s, e) => e.Value = mUserSettings.Hotkey;
            aForm.OnSetHotkey += ConfigurationForm_OnSetHotkey;
            aForm.OnSetSuspendHotkey += (s, e) => mHotkeyManager.Suspend(e.Value);
            aForm.OnGetInstalledVersion += (s, e) => e.Value = InstalledVersion();
            aForm.OnGetIntegrationCount += (s, e) => e.Value = mIntegrations.Count;
            // The index is used as given and refers to mIntegrations as last replaced by a lookup.
            aForm.OnGetIntegrationRecord += (s, e) => e.Integration = mIntegrations[e.Index];
            aForm.OnGetLanguageId += (s, e) => e.Value = mTranslator.LanguageId;
            aForm.OnSetLanguageId += ConfigurationForm_OnSetLanguageId;
            aForm.OnGetPluginCount += (s, e) => e.Value = mPlugins.Count;
            aForm.OnGetPluginName += (s, e) => e.Value = mPlugins[e.Identifier].Name;
            aForm.OnGetPluginDescription += (s, e) => e.Value = mPlugins[e.Identifier].Description;
            aForm.OnGetPluginIconPath += (s, e) => e.Value = mPlugins[e.Identifier].IconPath;
            aForm.OnGetPluginEnabled += (s, e) => e.Value = mPlugins[e.Identifier].Enabled;
            aForm.OnGetPluginRunningOK += (s, e) => e.Value = mPlugins[e.Identifier].Connected;
            aForm.OnGetPluginDeviceCount += (s, e) => e.DeviceCount = mPlugins[e.PluginId].DeviceCount;
            aForm.OnGetPluginDeviceId += (s, e) => e.DeviceId = mPlugins[e.PluginId].DeviceId(e.DeviceIndex);
            aForm.OnGetPluginDeviceName += (s, e) => e.DeviceName = mPlugins[e.PluginId].NumberName(e.DeviceId);
            aForm.OnSetPluginEnabled += ConfigurationForm_OnSetPluginEnabled;
            aForm.OnSetPluginVisible += (s, e) => mPlugins[e.Value].ShowConfiguration();
            aForm.OnGetRecognitionConfigurationInstalled += (s, e) => e.Value = File.Exists(RecognitionConfigurationToolPath());
            aForm.OnRecognitionConfigurationOpen += (s, e) => Process.Start(RecognitionConfigurationToolPath());
            aForm.OnRecognitionConfigurationInstall += ConfigurationForm_OnRecognitionConfigurationInstall;
            aForm.OnGetScriptSecurity += (s, e) => e.ScriptSecurity = mUserSettings.ScriptSecurity;
            aForm.OnSetScriptSecurity += (s, e) => { mUserSettings.ScriptSecurity = e.ScriptSecurity; SaveUserSettings(); };
            aForm.OnGetSigninResultRecord += (s, e) => e.SigninResult = mSigninResult;
            aForm.OnGetWindowsStartup += (s, e) => e.Value = File.Exists(StartupShortcutPath());
            aForm.OnSetWindowsStartup += ConfigurationForm_OnSetWindowsStartup;
            aForm.OnSetRegistryConfigVisible += (s, e) => RegistryWrite("ConfigVisible", e.Value.ToString());
            aForm.OnSignOut += (s, e) => SignOut();
            aForm.OnTranslate += (s, e) => e.Translation = Translate(e.Base);
            aForm.OnUpdateApplication += (s, e) => OpenLink(mSigninResult.CurrentVersionUpdateLink);
            aForm.OnOpenScriptSecurityForm += ConfigurationForm_OnOpenScriptSecurityForm;
        }

        /// <summary>
        /// For each URL protocol, registration to another application wins over installed, which
        /// wins over not active. A protocol counts as whitelisted when the list holds either the
        /// protocol name followed by ":*" or by ":".
        /// </summary>
        private void ConfigurationForm_OnGetDialerMethods(object aSender, DialerMethodsEventArgs aEventArgs)
        {
            List<string> vWhitelisted = DialerMethods.URLProtocolsWhiteListedInChromeLC();
            foreach (DialerMethodUrlProtocolEnum vProtocol in Enum.GetValues(typeof(DialerMethodUrlProtocolEnum)))
            {
                aEventArgs.DialerMethodStates.UrlProtocols[vProtocol] = DialerMethods.URLProtocolRegisteredToAnotherApplication(vProtocol) ? DialerMethodUrlProtocolStateEnum.registedtoanotherapplication : (DialerMethods.URLProtocolInstalled(vProtocol) ? DialerMethodUrlProtocolStateEnum.ok : DialerMethodUrlProtocolStateEnum.notactive);
                aEventArgs.DialerMethodStates.UrlProtocolsWhitelisted[vProtocol] = vWhitelisted.Contains(vProtocol + ":*") || vWhitelisted.Contains(vProtocol + ":");
            }
            aEventArgs.DialerMethodStates.AssistedTelephony = DialerMethods.AssistedTelephonyInstalled();
            aEventArgs.DialerMethodStates.DDE = DialerMethods.DDEInstalled();
            aEventArgs.DialerMethodStates.TSP = DialerMethods.TSPInstalled();
        }

        private void ConfigurationForm_OnInstallDialerMethods(object aSender, EventArgs aEventArgs)
        {
            string vError = "";
            // The error text comes back through the ref argument and is both logged and shown.
            if (!DialerMethods.InstallAllURLProtocols(ref vError))
            {
                Log("Error", "DialerMethods", vError);
                MessageBox.Show(vError, mBranding.Application, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ConfigurationForm_OnSetHotkey(object aSender, HotkeyRecordEventArgs aEventArgs)
        {
            // The new key is registered first, and only on success is it copied into the settings
            // and saved. On failure the previous key is registered again, so the user keeps a
            // working hotkey.
            if (mHotkeyManager.Register(aEventArgs.Value))
            {
                mUserSettings.Hotkey.ModifierAlt = aEventArgs.Value.ModifierAlt;
                mUserSettings.Hotkey.ModifierCtrl = aEventArgs.Value.ModifierCtrl;
                mUserSettings.Hotkey.ModifierShift = aEventArgs.Value.ModifierShift;
                mUserSettings.Hotkey.VirtualKey = aEventArgs.Value.VirtualKey;
                SaveUserSettings();
            }
            else
            {
                mHotkeyManager.Register(mUserSettings.Hotkey);
                MessageBox.Show(Translate("Unable to register this hotkey, it may be in use by another application"), mBranding.Application, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void ConfigurationForm_OnSetLanguageId(object aSender, IntegerEventArgs aEventArgs)
        {
            // The language goes to the translator, every plugin and the registry, and then both
            // windows relabel themselves.
            mTranslator.LanguageId = aEventArgs.Value;
            foreach (ICTIPlugin vPlugin in mPlugins)
            {
                vPlugin.SetLanguageId(aEventArgs.Value);
            }
            RegistryWrite("LanguageId", aEventArgs.Value.ToString());
            mConfigurationForm.LanguageChanged();
            LanguageChanged();
        }

        private void ConfigurationForm_OnSetPluginEnabled(object aSender, IntegerBoolEventArgs aEventArgs)
        {
            ICTIPlugin vPlugin = mPlugins[aEventArgs.Identifier];
            // The name list changed below is what LoadPlugins reads to enable plugins at the next
            // sign-in.
            vPlugin.Enabled = aEventArgs.Value;
            if (aEventArgs.Value)
            {
                mUserSettings.EnabledPlugins.Add(vPlugin.Name);
            }
            else
            {
                mUserSettings.EnabledPlugins.Remove(vPlugin.Name);
            }
            SaveUserSettings();
            mConfigurationForm.PluginsChanged();
        }

        private void ConfigurationForm_OnRecognitionConfigurationInstall(object aSender, EventArgs aEventArgs)
        {
            try
            {
                using (WebClient vClient = new WebClient())
                {
                    // Asks ApiUrl for the product record of the configuration tool and opens its
                    // update link rather than installing anything itself.
                    GaaraProductRecord vProduct = JsonConvert.DeserializeObject<GaaraProductRecord>(vClient.DownloadString(mApiUrl + "GetProduct?application=recognitionconfigurationtool"));
                    OpenLink(vProduct.CurrentVersionUpdateLink);
                }
            }
            catch (Exception e)
            {
                Log("Error", "SigninForm", "Unable to install the Recognition Configuration Tool: " + e.Message);
            }
        }

        private void ConfigurationForm_OnSetWindowsStartup(object aSender, BoolEventArgs aEventArgs)
        {
            if (aEventArgs.Value)
            {
                // Creates a shortcut to this exe in the user's Startup folder through the Windows
                // Script Host COM object. Switching this off deletes the same file, and
                // File.Delete does nothing when the file is absent.
                IWshRuntimeLibrary.IWshShortcut vShortcut = (IWshRuntimeLibrary.IWshShortcut)new IWshRuntimeLibrary.WshShell().CreateShortcut(StartupShortcutPath());
                vShortcut.TargetPath = Assembly.GetExecutingAssembly().Location;
                vShortcut.WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                vShortcut.Description = mBranding.Application;
                vShortcut.Save();
            }
            else
            {
                File.Delete(StartupShortcutPath());
            }
        }

        /// <summary>
        /// Shows what the script does in a small window.
        /// </summary>
        private void ConfigurationForm_OnOpenScriptSecurityForm(object aSender, OpenScriptSecurityFormEventArgs aEventArgs)
        {
            // Both indexes from the event are used directly into mIntegrations and its Scripts.
            IntegrationScriptRecord vScript = mIntegrations[aEventArgs.IntegrationIndex].Scripts[aEventArgs.ScriptIndex];
            List<string> vLines = new List<string>() { Translate("Name") + ": " + vScript.Name, Translate("Type") + ": " + vScript.Type, Translate("Runs automatically") + ": " + (vScript.AutoExecute ? Translate("yes") : Translate("no")) };
            if (!string.IsNullOrEmpty(vScript.WebPage)) { vLines.Add(Translate("Web page") + ": " + vScript.WebPage); }
            if (!string.IsNullOrEmpty(vScript.ApplicationExePath)) { vLines.Add(Translate("Application") + ": " + vScript.ApplicationExePath + " " + vScript.ApplicationArguments); }
            if (!string.IsNullOrEmpty(vScript.CSDFileName)) { vLines.Add("CSD: " + vScript.CSDFileName); }
            if (vScript.KeyStrokes.Count > 0) { vLines.Add(Translate("Keystrokes") + ": " + vScript.KeyStrokes.Count); }
            // The window is not modal; it is owned by the configuration window and shows read-only
            // text.
            Form vForm = new Form() { Name = "ScriptDetails", Text = vScript.Name, Size = new Size(420, 200), StartPosition = FormStartPosition.CenterParent, FormBorderStyle = FormBorderStyle.FixedToolWindow };
            vForm.Controls.Add(new TextBox() { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, Text = string.Join(Environment.NewLine, vLines) });
            vForm.Show(mConfigurationForm);
        }

        /// <summary>
        /// Builds the controls only; their texts and the header colour are set afterwards by the
        /// constructor and LanguageChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelHeader = new System.Windows.Forms.Panel();
            this.labelProduct = new System.Windows.Forms.Label();
            this.labelUsername = new System.Windows.Forms.Label();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.buttonSignin = new System.Windows.Forms.Button();
            this.labelError = new System.Windows.Forms.Label();
            this.panelHeader.SuspendLayout();
            this.SuspendLayout();
            //
            // panelHeader
            //
            this.panelHeader.Controls.Add(this.labelProduct);
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(360, 64);
            //
            // labelProduct
            //
            this.labelProduct.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProduct.ForeColor = System.Drawing.Color.White;
            this.labelProduct.Location = new System.Drawing.Point(16, 14);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.Size = new System.Drawing.Size(328, 36);
            //
            // labelUsername
            //
            this.labelUsername.Location = new System.Drawing.Point(24, 84);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(312, 18);
            //
            // textBoxUsername
            //
            this.textBoxUsername.Location = new System.Drawing.Point(24, 104);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(312, 23);
            this.textBoxUsername.TabIndex = 0;
            //
            // labelPassword
            //
            this.labelPassword.Location = new System.Drawing.Point(24, 136);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(312, 18);
            //
            // textBoxPassword
            //
            this.textBoxPassword.Location = new System.Drawing.Point(24, 156);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(312, 23);
            this.textBoxPassword.TabIndex = 1;
            this.textBoxPassword.UseSystemPasswordChar = true;
            //
            // buttonSignin
            //
            this.buttonSignin.Location = new System.Drawing.Point(236, 192);
            this.buttonSignin.Name = "buttonSignin";
            this.buttonSignin.Size = new System.Drawing.Size(100, 28);
            this.buttonSignin.TabIndex = 2;
            this.buttonSignin.UseVisualStyleBackColor = true;
            this.buttonSignin.Click += new System.EventHandler(this.buttonSignin_Click);
            //
            // labelError
            //
            this.labelError.ForeColor = System.Drawing.Color.DarkRed;
            this.labelError.Location = new System.Drawing.Point(24, 228);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(312, 40);
            //
            // SigninForm
            //
            this.AcceptButton = this.buttonSignin;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(360, 280);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.labelUsername);
            this.Controls.Add(this.textBoxUsername);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.buttonSignin);
            this.Controls.Add(this.labelError);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "SigninForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Shown += new System.EventHandler(this.SigninForm_Shown);
            this.panelHeader.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

using System;
using System.Collections.Generic;

namespace Plugin
{
    /// <summary>
    /// Contract between the host and a telephony add-in. The host starts and stops the add-in and
    /// pushes settings and licences into it. Results come back through the events.
    /// </summary>
    public interface ICTIPlugin
    {
        void Start(String aFilePath, Int32 aLanguageId, String aSigninMethod);
        void Stop();

        bool DllLoaded();
        void MakeCall(String aNumber, String aDeviceId);
        void SetClientInfo(String aIdentifier, String aValue);
        void SetLanguageId(Int32 aLanguageId);
        /// <summary>
        /// Click-to-dial and screenpop are licensed separately, so each flag can be granted or
        /// withheld on its own.
        /// </summary>
        void SetLicences(Boolean aClickToDial, Boolean aScreenpop);
        void SignIn(String aUsername, String aPassword);
        void ShowConfiguration();
        void UpdateSettings(Boolean aEnabled, Boolean aClickToDialLicence, Boolean aScreenpopLicence, Dictionary<String, Object> aUserSettings, String aPortalSettings);
        Dictionary<String, Object> ClientSettings { set; }
        Boolean Connected { get; }
        String Description { get; }
        Int32 DeviceCount { get; }
        /// <summary>
        /// Expected range for aIndex is 0 to DeviceCount - 1.
        /// </summary>
        String DeviceId(Int32 aIndex);
        Boolean Enabled { get; set; }
        String FilePath { get; }
        String IconPath { get; }
        String Name { get; }
        String NumberName(String aNumber);
        String PortalSettings { set; }
        String SecurityToken { set; }
        Dictionary<String, Object> UserSettings { get; set; }

        event EventHandler<PluginLogEventArgs> OnLog;
        event EventHandler<PluginCallFieldsRecordEventArgs> OnNewCall;
        event EventHandler<EventArgs> OnPerformScreenpop;
        event EventHandler<PluginNotificationEventArgs> OnShowNotification;
        event EventHandler<EventArgs> OnStateChanged;
        event EventHandler<EventArgs> OnUserSettingsChanged;
    }

    /// <summary>
    /// Declared order runs from most to least severe, so the underlying values rise as detail
    /// increases (Error is 0, Trace is 3).
    /// </summary>
    public enum PluginLogLevelEnum
    {
        Error,
        Warning,
        Info,
        Trace
    }
}

/*
 * Declares the contract between a host and a CTI plugin, plus the event-argument types the plugin
 * uses to report back. The host drives the plugin through methods and settable properties, and the
 * plugin answers through six events: log messages, new-call records, screenpop requests,
 * notifications, state changes and user-settings changes.
 */
using System;
using System.Collections.Generic;

namespace Plugin
{
    public interface ICTIPlugin
    {
        void Start(String aFilePath, Int32 aLanguageId, String aSigninMethod);
        void Stop();

        bool DllLoaded();
        void MakeCall(String aNumber, String aDeviceId);
        void SetClientInfo(String aIdentifier, String aValue);
        void SetLanguageId(Int32 aLanguageId);
        void SetLicences(Boolean aClickToDial, Boolean aScreenpop);
        void SignIn(String aUsername, String aPassword);
        void ShowConfiguration();
        void UpdateSettings(Boolean aEnabled, Boolean aClickToDialLicence, Boolean aScreenpopLicence, Dictionary<String, Object> aUserSettings, String aPortalSettings);
        /// <summary>
        /// ClientSettings, PortalSettings and SecurityToken have only setters, so a host can push
        /// these values but cannot read them back through this interface.
        /// </summary>
        Dictionary<String, Object> ClientSettings { set; }
        Boolean Connected { get; }
        String Description { get; }
        Int32 DeviceCount { get; }
        /// <summary>
        /// DeviceCount and DeviceId are paired, with DeviceId looked up by index; the interface
        /// itself states no valid index range.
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
        /// <summary>
        /// OnPerformScreenpop, OnStateChanged and OnUserSettingsChanged carry plain EventArgs with
        /// no data, so a listener has to read the plugin's properties to learn what changed.
        /// </summary>
        event EventHandler<EventArgs> OnPerformScreenpop;
        event EventHandler<PluginNotificationEventArgs> OnShowNotification;
        event EventHandler<EventArgs> OnStateChanged;
        event EventHandler<EventArgs> OnUserSettingsChanged;
    }

    /// <summary>
    /// The values take the default numbering in declaration order: Error is 0 and Forced is 4.
    /// </summary>
    public enum PluginLogLevelEnum
    {
        Error,
        Warning,
        Info,
        Trace,
        Forced
    }

    public class PluginLogEventArgs : EventArgs
    {
        public string Message { get; set; }
        public PluginLogLevelEnum LogLevel { get; set; }
    }

    /// <summary>
    /// The fields of one call as the plugin reports them.
    /// </summary>
    public class PluginCallFieldsRecord
    {
        public string LookupNumber { get; set; }
        public string CallerNumber { get; set; }
        public string CallerName { get; set; }
        public string DeviceNumber { get; set; }
        public string DeviceName { get; set; }
        public string DdiNumber { get; set; }
        public string DdiName { get; set; }
        /// <summary>
        /// StartTime is the only non-string field; if it is never set it keeps default(DateTime).
        /// </summary>
        public DateTime StartTime { get; set; }
        public string CallRecordingId { get; set; }
    }

    public class PluginCallFieldsRecordEventArgs : EventArgs
    {
        public PluginCallFieldsRecord CallFieldsRecord { get; set; }
    }

    public class PluginNotificationEventArgs : EventArgs
    {
        public string Body { get; set; }
        public string Header { get; set; }
        /// <summary>
        /// The bits of Flags are given no meaning here.
        /// </summary>
        public uint Flags { get; set; }
    }
}

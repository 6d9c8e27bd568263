/*
 * Loads a native plugin library from a file path, looks up its exported functions by name and
 * exposes them through the ICTIPlugin interface. The constructor loads the module, resolves every
 * export into a pointer field and checks that a required subset is present. It then starts the
 * plugin and hands it managed callbacks; if the check or any step fails, the module is unloaded
 * and DllLoaded reports false. Each outgoing call goes through a private wrapper that turns a
 * stored pointer into a delegate and does nothing, or returns an empty or zero result, when that
 * pointer is Zero. Calls from the library arrive through the callbacks, which fetch the details
 * with further export calls and raise the matching .NET events, until Stop unregisters them, stops
 * the plugin and frees the module.
 */
using DesktopClient2021;
using Plugin;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace DesktopClient2021
{
    /// <summary>
    /// An instance is usable only if the constructor left the module loaded. The constructor
    /// swallows every exception instead of throwing, so callers learn of a failed load only through
    /// DllLoaded.
    /// </summary>
    public class CTIPluginLegacy : ICTIPlugin
    {

        /// <summary>
        /// Set by DllProcPluginStart once PluginStart has returned and cleared by
        /// DllProcPluginStop. DllUnload reads it to decide whether the plugin still has to be
        /// stopped before the module is freed.
        /// </summary>
        private bool mPluginStarted = false;


        /// <summary>
        /// Sent to the library's SetId export once, during construction.
        /// </summary>
        private int mId;
        private string mFilePath;
        /// <summary>
        /// Derived from the plugin path in the constructor and left empty when no such file exists.
        /// </summary>
        private string mIconPath;
        /// <summary>
        /// Kept so SetLanguageId can update it; DllProcSetLanguageId always sends this field rather
        /// than taking an argument.
        /// </summary>
        private int mLanguageId;
        /// <summary>
        /// A module handle, with IntPtr.Zero meaning "not loaded". DllLoaded and DllUnload
        /// both depend on Zero being the only "not loaded" value.
        /// </summary>
        private IntPtr mDllHandle;

        /// <summary>
        /// Entry points resolved by GetProcAddress in the constructor, one per export of the same
        /// name. Zero means the export is absent or the module was unloaded. Every DllProc wrapper
        /// checks for Zero before calling, so an absent optional export silently does nothing.
        /// </summary>
        private IntPtr mDllProc_GetBalloonBody;
        private IntPtr mDllProc_GetBalloonFlags;
        private IntPtr mDllProc_GetBalloonHeader;
        private IntPtr mDllProc_GetCallInfoCallRecordingId;
        private IntPtr mDllProc_GetCallInfoCli;
        private IntPtr mDllProc_GetCallInfoDdi;
        private IntPtr mDllProc_GetCallInfoDevice;
        private IntPtr mDllProc_GetCallInfoLookupNumber;
        private IntPtr mDllProc_GetCurrentLogLine;
        private IntPtr mDllProc_GetConnectionState;
        private IntPtr mDllProc_GetDescription;
        private IntPtr mDllProc_GetDeviceCount;
        private IntPtr mDllProc_GetDeviceId;
        private IntPtr mDllProc_GetMajorVersion;
        private IntPtr mDllProc_GetMinorVersion;
        private IntPtr mDllProc_GetName;
        private IntPtr mDllProc_GetNumberName;
        private IntPtr mDllProc_GetUserSettings;
        private IntPtr mDllProc_MakeCall;
        private IntPtr mDllProc_PluginActivate;
        private IntPtr mDllProc_PluginStart;
        private IntPtr mDllProc_PluginStop;
        private IntPtr mDllProc_RegisterCallInfoChangedCallback;
        private IntPtr mDllProc_RegisterNewLogLineCallback;
        private IntPtr mDllProc_RegisterPerformScreenpopCallback;
        private IntPtr mDllProc_RegisterShowBalloonCallback;
        private IntPtr mDllProc_RegisterStateChangedCallback;
        private IntPtr mDllProc_RegisterUserSettingsChangedCallback;
        private IntPtr mDllProc_SetClientInfo;
        private IntPtr mDllProc_SetClientSettings;
        private IntPtr mDllProc_SetCustomSettings;
        private IntPtr mDllProc_SetId;
        private IntPtr mDllProc_SetLanguageId;
        private IntPtr mDllProc_SetLicences;
        private IntPtr mDllProc_SetProduct;
        private IntPtr mDllProc_SetSecurityToken;
        private IntPtr mDllProc_SetUserSettings;
        private IntPtr mDllProc_ShowConfiguration;
        private IntPtr mDllProc_SignIn;
        private IntPtr mDllProc_UpdateSettings;

        /// <summary>
        /// Each holds the delegate last passed to the matching Register export. The library keeps
        /// only a function pointer, which does not keep the managed delegate reachable; without
        /// these references the garbage collector could collect the delegate while the library can
        /// still call it. Registering null in Stop clears them.
        /// </summary>
        private DllProcDelegate_NoArguments mCallbackCallInfoChanged;
        private DllProcDelegate_NoArguments mCallbackNewLogLine;
        private DllProcDelegate_NoArguments mCallbackPerformScreenpop;
        private DllProcDelegate_NoArguments mCallbackShowBalloon;
        private DllProcDelegate_NoArguments mCallbackStateChanged;
        private DllProcDelegate_NoArguments mCallbackUserSettingsChanged;

        /// <summary>
        /// Returns Zero on failure. The constructor treats Zero as "no plugin" and leaves every
        /// pointer Zero.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpLibFileName);

        /// <summary>
        /// Returns Zero when the named export does not exist. Export names are passed as ANSI
        /// strings, the only form GetProcAddress accepts.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        /// <summary>
        /// DllUnload does not check the bool result; the handle is cleared whether or not freeing
        /// succeeds.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr hModule);


        /// <summary>
        /// Starts false and changes only through SetEnabled, so it holds the last value requested,
        /// whether or not a module was loaded to receive it.
        /// </summary>
        private bool mEnabled = false;
        /// <summary>
        /// Reading returns the cached flag, not a value queried from the library. Writing goes
        /// through SetEnabled, which calls PluginActivate only when the value changes.
        /// </summary>
        public bool Enabled
        {
            get { return mEnabled; }
            set { SetEnabled(value); }
        }

        public string FilePath
        {
            get { return mFilePath; }
        }

        public string IconPath
        {
            get { return mIconPath; }
        }

        /// <summary>
        /// Queried from the library on every read; empty when the module is not loaded.
        /// </summary>
        public string Name
        {
            get { return DllProcGetName(); }
        }

        /// <summary>
        /// Write-only. The value goes straight to the optional SetCustomSettings export and is
        /// dropped when that export is absent.
        /// </summary>
        public string PortalSettings
        {
            set { DllProcSetCustomSettings(value); }
        }

        /// <summary>
        /// Write-only. The token goes to the optional SetSecurityToken export and is not stored in
        /// this object.
        /// </summary>
        public string SecurityToken
        {
            set { DllProcSetSecurityToken(value); }
        }

        /// <summary>
        /// Raised by Log, with level Forced, for each non-empty line the library reports through
        /// its log callback.
        /// </summary>
        public event EventHandler<PluginLogEventArgs> OnLog = null;
        /// <summary>
        /// Raised from Callback_CallInfoChanged with the call details read back from the library at
        /// that moment.
        /// </summary>
        public event EventHandler<PluginCallFieldsRecordEventArgs> OnNewCall = null;
        public event EventHandler<EventArgs> OnPerformScreenpop = null;
        /// <summary>
        /// Raised from Callback_ShowBalloon with the header, body and flags fetched from the
        /// library.
        /// </summary>
        public event EventHandler<PluginNotificationEventArgs> OnShowNotification = null;
        /// <summary>
        /// Every event here is raised synchronously on the thread the library uses to invoke the
        /// registered callback, so handlers run on that thread and not necessarily on the UI
        /// thread.
        /// </summary>
        public event EventHandler<EventArgs> OnStateChanged = null;
        public event EventHandler<EventArgs> OnUserSettingsChanged = null;

        /// <summary>
        /// Tears down in a fixed order: stop the plugin if it was started, clear every export
        /// pointer, then free the module. It is called from Stop and from both failure paths of the
        /// constructor. A second call finds mPluginStarted false and the handle Zero, so it does
        /// nothing more.
        /// </summary>
        protected void DllUnload()
        {
            // The plugin is stopped while its code is still mapped and its PluginStop pointer is
            // still set. Calling PluginStop after FreeLibrary would run unloaded code.
            if (mPluginStarted)
            {
                DllProcPluginStop();
                mPluginStarted = false;
            }

            // The pointers are zeroed before FreeLibrary. Any wrapper called afterwards then takes
            // its Zero branch instead of calling into an unmapped address.
            mDllProc_GetBalloonBody = IntPtr.Zero;
            mDllProc_GetBalloonFlags = IntPtr.Zero;
            mDllProc_GetBalloonHeader = IntPtr.Zero;
            mDllProc_GetCallInfoCallRecordingId = IntPtr.Zero;
            mDllProc_GetCallInfoCli = IntPtr.Zero;
            mDllProc_GetCallInfoDdi = IntPtr.Zero;
            mDllProc_GetCallInfoDevice = IntPtr.Zero;
            mDllProc_GetCallInfoLookupNumber = IntPtr.Zero;
            mDllProc_GetCurrentLogLine = IntPtr.Zero;
            mDllProc_GetConnectionState = IntPtr.Zero;
            mDllProc_GetDescription = IntPtr.Zero;
            mDllProc_GetDeviceCount = IntPtr.Zero;
            mDllProc_GetDeviceId = IntPtr.Zero;
            mDllProc_GetMajorVersion = IntPtr.Zero;
            mDllProc_GetMinorVersion = IntPtr.Zero;
            mDllProc_GetName = IntPtr.Zero;
            mDllProc_GetNumberName = IntPtr.Zero;
            mDllProc_GetUserSettings = IntPtr.Zero;
            mDllProc_MakeCall = IntPtr.Zero;
            mDllProc_PluginActivate = IntPtr.Zero;
            mDllProc_PluginStart = IntPtr.Zero;
            mDllProc_PluginStop = IntPtr.Zero;
            mDllProc_RegisterCallInfoChangedCallback = IntPtr.Zero;
            mDllProc_RegisterNewLogLineCallback = IntPtr.Zero;
            mDllProc_RegisterPerformScreenpopCallback = IntPtr.Zero;
            mDllProc_RegisterShowBalloonCallback = IntPtr.Zero;
            mDllProc_RegisterStateChangedCallback = IntPtr.Zero;
            mDllProc_RegisterUserSettingsChangedCallback = IntPtr.Zero;
            mDllProc_SetClientInfo = IntPtr.Zero;
            mDllProc_SetClientSettings = IntPtr.Zero;
            mDllProc_SetCustomSettings = IntPtr.Zero;
            mDllProc_SetId = IntPtr.Zero;
            mDllProc_SetLanguageId = IntPtr.Zero;
            mDllProc_SetLicences = IntPtr.Zero;
            mDllProc_SetProduct = IntPtr.Zero;
            mDllProc_SetSecurityToken = IntPtr.Zero;
            mDllProc_SetUserSettings = IntPtr.Zero;
            mDllProc_ShowConfiguration = IntPtr.Zero;
            mDllProc_SignIn = IntPtr.Zero;
            mDllProc_UpdateSettings = IntPtr.Zero;

            if (mDllHandle != IntPtr.Zero)
            {
                // FreeLibrary reports failure through its return value. The catch covers only an
                // exception from the interop call itself, and teardown continues either way.
                try
                {
                    FreeLibrary(mDllHandle);
                }
                catch
                {
                    // Ignore
                }

                // Cleared even if freeing failed, so DllLoaded turns false and a second DllUnload
                // skips FreeLibrary.
                mDllHandle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Shared pattern for exports that fill a buffer the caller supplies. It allocates
        /// unmanaged memory, lets the library write a null-terminated string into it, copies the
        /// string out, then frees the memory. A Zero pointer yields an empty string, never null.
        /// </summary>
        protected string DllProcGetString(IntPtr aDllProc)
        {
            if (aDllProc != IntPtr.Zero)
            {
                DllProcDelegate_GetString _DllProcGetString = (DllProcDelegate_GetString)Marshal.GetDelegateForFunctionPointer(aDllProc, typeof(DllProcDelegate_GetString));

                // The byte count is 1000 times the pointer size, for example 8000 bytes in a
                // 64-bit process, while the library is told 1000.
                IntPtr _Buffer = Marshal.AllocHGlobal(1000 * Marshal.SizeOf(typeof(IntPtr)));

                _DllProcGetString(_Buffer, 1000);

                // PtrToStringAuto reads up to the first null character. On Windows it reads
                // UTF-16, matching the Unicode charset declared on the delegates.
                string _result = Marshal.PtrToStringAuto(_Buffer);

                // PtrToStringAuto has already copied the text into a managed string, so the buffer
                // can be released before returning.
                Marshal.FreeHGlobal(_Buffer);

                return _result;
            }
            else
            {
                return "";
            }
        }

        private string DllProcGetBalloonBody()
        {
            return DllProcGetString(mDllProc_GetBalloonBody);
        }

        /// <summary>
        /// Returns 0 when the optional GetBalloonFlags export is absent.
        /// </summary>
        private uint DllProcGetBalloonFlags()
        {
            if (mDllProc_GetBalloonFlags != IntPtr.Zero)
            {
                DllProcDelegate_UIntResult _DllProcGetBalloonFlags = (DllProcDelegate_UIntResult)Marshal.GetDelegateForFunctionPointer(mDllProc_GetBalloonFlags, typeof(DllProcDelegate_UIntResult));

                return _DllProcGetBalloonFlags();
            }
            else
            {
                return 0;
            }
        }

        private string DllProcGetBalloonHeader()
        {
            return DllProcGetString(mDllProc_GetBalloonHeader);
        }

        private string DllProcGetCallInfoCallRecordingId()
        {
            if (mDllProc_GetCallInfoCallRecordingId != IntPtr.Zero)
            {
                return DllProcGetString(mDllProc_GetCallInfoCallRecordingId);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Invoked by the library when call details change. It reads the lookup number, caller,
        /// device, DDI and recording id through separate exports. It then resolves names for the
        /// caller, device and DDI numbers through GetNumberName. Fields whose optional export is
        /// absent arrive as empty strings.
        /// </summary>
        protected void Callback_CallInfoChanged()
        {
            String _LookupNumber = DllProcGetCallInfoLookupNumber();
            String _Cli = DllProcGetCallInfoCli();
            String _Device = DllProcGetCallInfoDevice();
            String _Ddi = DllProcGetCallInfoDdi();
            // These five reads run even when nothing handles OnNewCall; only the three name
            // lookups inside the event arguments are skipped in that case.
            String _CallRecordingId = DllProcGetCallInfoCallRecordingId();

            if (OnNewCall != null)
            {
                // StartTime is the local clock when this callback runs, not a time supplied by the
                // library. Each name is one more export call with a number just read; for example,
                // a Cli of "0123" is passed to GetNumberName to fill CallerName.
                OnNewCall(this, new PluginCallFieldsRecordEventArgs
                {
                    CallFieldsRecord = new PluginCallFieldsRecord
                    {
                        LookupNumber = _LookupNumber,
                        CallerNumber = _Cli,
                        CallerName = DllProcGetNumberName(_Cli),
                        DeviceNumber = _Device,
                        DeviceName = DllProcGetNumberName(_Device),
                        DdiNumber = _Ddi,
                        DdiName = DllProcGetNumberName(_Ddi),
                        StartTime = DateTime.Now,
                        CallRecordingId = _CallRecordingId,
                    }
                });
            }
        }

        private string DllProcGetCallInfoCli()
        {
            return DllProcGetString(mDllProc_GetCallInfoCli);
        }

        private string DllProcGetCallInfoDdi()
        {
            return DllProcGetString(mDllProc_GetCallInfoDdi);
        }

        private string DllProcGetCallInfoDevice()
        {
            return DllProcGetString(mDllProc_GetCallInfoDevice);
        }

        private string DllProcGetCallInfoLookupNumber()
        {
            return DllProcGetString(mDllProc_GetCallInfoLookupNumber);
        }

        private uint DllProcGetConnectionState()
        {
            if (mDllProc_GetConnectionState != IntPtr.Zero)
            {
                DllProcDelegate_UIntResult _DllProcGetConnectionState = (DllProcDelegate_UIntResult)Marshal.GetDelegateForFunctionPointer(mDllProc_GetConnectionState, typeof(DllProcDelegate_UIntResult));

                return _DllProcGetConnectionState();
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Carries no state. A handler that needs the new state reads it separately, for example
        /// through Connected.
        /// </summary>
        protected void Callback_StateChanged()
        {            
            if (OnStateChanged != null)
            {
                OnStateChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Forwards the library's notice with empty arguments; the new values can be read through
        /// UserSettings.
        /// </summary>
        protected void Callback_UserSettingsChanged()
        {
            if (OnUserSettingsChanged != null)
            {
                OnUserSettingsChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// The same buffer pattern as DllProcGetString, written out inline. It returns empty when
        /// the optional GetCurrentLogLine export is absent.
        /// </summary>
        private string DllProcGetCurrentLogLine()
        {
            if (mDllProc_GetCurrentLogLine != IntPtr.Zero)
            {
                DllProcDelegate_GetString _DllProcGetCurrentLogLine = (DllProcDelegate_GetString)Marshal.GetDelegateForFunctionPointer(mDllProc_GetCurrentLogLine, typeof(DllProcDelegate_GetString));

                IntPtr _Buffer = Marshal.AllocHGlobal(1000 * Marshal.SizeOf(typeof(IntPtr)));

                _DllProcGetCurrentLogLine(_Buffer, 1000);

                string _result = Marshal.PtrToStringAuto(_Buffer);

                Marshal.FreeHGlobal(_Buffer);

                return _result;
            }
            else
            {
                return "";
            }
         }

        /// <summary>
        /// Pulls the current line from the library after being told that one exists. Empty results
        /// are dropped, which also covers an absent GetCurrentLogLine export.
        /// </summary>
        protected void Callback_NewLogLine()
        {
            string _CurrentLogLine = DllProcGetCurrentLogLine();

            if (!string.IsNullOrEmpty(_CurrentLogLine))
            {
                Log(_CurrentLogLine);
            }
        }

        /// <summary>
        /// Forwards the library's request with no payload.
        /// </summary>
        protected void Callback_PerformScreenpop()
        {
            if (OnPerformScreenpop != null)
            {
                OnPerformScreenpop(this, new EventArgs());
            }
        }

        /// <summary>
        /// Body, header and flags are fetched before the handler check, so all three exports run on
        /// every balloon notice. An absent optional export gives an empty string or 0 flags.
        /// </summary>
        protected void Callback_ShowBalloon()
        {
            String _Body = DllProcGetBalloonBody();
            String _Header = DllProcGetBalloonHeader();
            uint _Flags = DllProcGetBalloonFlags();

            if (OnShowNotification != null)
            {
                OnShowNotification(this, new PluginNotificationEventArgs
                {
                    Body = _Body,
                    Header = _Header,
                    Flags = _Flags,
                });
            }
        }

        /// <summary>
        /// The export is required, so this returns empty only after the module has been unloaded.
        /// </summary>
        private string DllProcGetDescription()
        {
            if (mDllProc_GetDescription != IntPtr.Zero)
            {
                DllProcDelegate_GetString _DllProcGetDescription = (DllProcDelegate_GetString)Marshal.GetDelegateForFunctionPointer(mDllProc_GetDescription, typeof(DllProcDelegate_GetString));

                IntPtr _Buffer = Marshal.AllocHGlobal(1000 * Marshal.SizeOf(typeof(IntPtr)));

                _DllProcGetDescription(_Buffer, 1000);

                string _result = Marshal.PtrToStringAuto(_Buffer);

                Marshal.FreeHGlobal(_Buffer);

                return _result;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns 0 when the module is not loaded, so a loop from 0 to DeviceCount runs no
        /// iterations.
        /// </summary>
        private int DllProcGetDeviceCount()
        {
            if (mDllProc_GetDeviceCount != IntPtr.Zero)
            {
                DllProcDelegate_IntResult _DllProcGetDeviceCount = (DllProcDelegate_IntResult)Marshal.GetDelegateForFunctionPointer(mDllProc_GetDeviceCount, typeof(DllProcDelegate_IntResult));

                return _DllProcGetDeviceCount();
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// The index is passed through unchanged; no range check against DeviceCount is made here.
        /// </summary>
        private string DllProcGetDeviceId(int aIndex)
        {
            if (mDllProc_GetDeviceId != IntPtr.Zero)
            {
                DllProcDelegate_IntToString _DllProcGetDeviceId = (DllProcDelegate_IntToString)Marshal.GetDelegateForFunctionPointer(mDllProc_GetDeviceId, typeof(DllProcDelegate_IntToString));

                IntPtr _Buffer = Marshal.AllocHGlobal(1000 * Marshal.SizeOf(typeof(IntPtr)));

                _DllProcGetDeviceId(_Buffer, 1000, aIndex);

                string _result = Marshal.PtrToStringAuto(_Buffer);

                Marshal.FreeHGlobal(_Buffer);

                return _result;
            }
            else
            {
                return "";
            }
        }

        private uint DllProcGetMajorVersion()
        {
            if (mDllProc_GetMajorVersion != IntPtr.Zero)
            {
                DllProcDelegate_UIntResult _DllProcGetMajorVersion = (DllProcDelegate_UIntResult)Marshal.GetDelegateForFunctionPointer(mDllProc_GetMajorVersion, typeof(DllProcDelegate_UIntResult));

                return _DllProcGetMajorVersion();
            }
            else
            {
                return 0;
            }
        }

        private uint DllProcGetMinorVersion()
        {
            if (mDllProc_GetMinorVersion != IntPtr.Zero)
            {
                DllProcDelegate_UIntResult _DllProcGetMinorVersion = (DllProcDelegate_UIntResult)Marshal.GetDelegateForFunctionPointer(mDllProc_GetMinorVersion, typeof(DllProcDelegate_UIntResult));

                return _DllProcGetMinorVersion();
            }
            else
            {
                return 0;
            }
        }

        private string DllProcGetName()
        {
            return DllProcGetString(mDllProc_GetName);
        }

        /// <summary>
        /// Sends the number as a UTF-16 string and reads the name from the buffer the library
        /// fills. Returns empty when the module is not loaded.
        /// </summary>
        private string DllProcGetNumberName(String aNumber)
        {
            if (mDllProc_GetNumberName != IntPtr.Zero)
            {
                DllProcDelegate_StringToString _DllProcGetNumberName = (DllProcDelegate_StringToString)Marshal.GetDelegateForFunctionPointer(mDllProc_GetNumberName, typeof(DllProcDelegate_StringToString));

                IntPtr _Buffer = Marshal.AllocHGlobal(1000 * Marshal.SizeOf(typeof(IntPtr)));

                _DllProcGetNumberName(_Buffer, 1000, aNumber);

                string _result = Marshal.PtrToStringAuto(_Buffer);

                Marshal.FreeHGlobal(_Buffer);

                return _result;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Uses a buffer ten times larger than the other string getters, with 10000 as the size
        /// told to the library. The whole settings list comes back in it as one string.
        /// </summary>
        private string DllProcGetUserSettings()
        {
            if (mDllProc_GetUserSettings != IntPtr.Zero)
            {
                DllProcDelegate_GetString _DllProcGetUserSettings = (DllProcDelegate_GetString)Marshal.GetDelegateForFunctionPointer(mDllProc_GetUserSettings, typeof(DllProcDelegate_GetString));

                IntPtr _Buffer = Marshal.AllocHGlobal(10000 * Marshal.SizeOf(typeof(IntPtr)));

                _DllProcGetUserSettings(_Buffer, 10000);

                string _result = Marshal.PtrToStringAuto(_Buffer);

                Marshal.FreeHGlobal(_Buffer);

                return _result;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Strings are marshaled as UTF-16 and stay valid only for the duration of the call. The
        /// library has to copy them if it keeps them.
        /// </summary>
        private void DllProcMakeCall(String aNumber, String aDeviceId)
        {
            if (mDllProc_MakeCall != IntPtr.Zero)
            {
                DllProcDelegate_TwoString _DllProcMakeCall = (DllProcDelegate_TwoString)Marshal.GetDelegateForFunctionPointer(mDllProc_MakeCall, typeof(DllProcDelegate_TwoString));

                _DllProcMakeCall(aNumber, aDeviceId);
            }
        }

        /// <summary>
        /// Every line is raised with level Forced, whatever its content.
        /// </summary>
        protected void Log(String aMessage)
        {
            if (OnLog != null)
            {
                OnLog(this, new PluginLogEventArgs { LogLevel = PluginLogLevelEnum.Forced, Message = aMessage });
            }
        }

        protected void PluginLog(String aMessage)
        {
        }

        /// <summary>
        /// Flattens the dictionary into a TStringList keyed by setting name and sends its
        /// CommaText. Each value is converted with ToString, so a null value throws
        /// NullReferenceException before anything is sent.
        /// </summary>
        protected void SetClientSettings(Dictionary<string, object> aClientSettings)
        {
            StringList.TStringList _IndexedClientSettings = new StringList.TStringList();

            foreach (KeyValuePair<string, object> _ClientSetting in aClientSettings)
            {
                _IndexedClientSettings.SetValue(_ClientSetting.Key, _ClientSetting.Value.ToString());
            }

            DllProcSetClientSettings(_IndexedClientSettings.CommaText);
        }

        /// <summary>
        /// The flag is sent as a single byte.
        /// </summary>
        private void DllProcPluginActivate(bool aFlag)
        {
            if (mDllProc_PluginActivate != IntPtr.Zero)
            {
                DllProcDelegate_Bool _DllProcActivate = (DllProcDelegate_Bool)Marshal.GetDelegateForFunctionPointer(mDllProc_PluginActivate, typeof(DllProcDelegate_Bool));

                _DllProcActivate(aFlag);
            }
        }

        /// <summary>
        /// Only a change is forwarded. Because mEnabled starts false, setting false first sends
        /// nothing, while setting true and then false sends true and then false. The field changes
        /// even when no module is loaded, and in that case nothing is sent.
        /// </summary>
        protected void SetEnabled(Boolean aFlag)
        {
            if (mEnabled != aFlag)
            {
                mEnabled = aFlag;
                DllProcPluginActivate(mEnabled);
            }
        }

        /// <summary>
        /// Parses the library's settings string back into a TStringList and copies each name and
        /// value into a new dictionary. Assigning through the indexer means a name that appears
        /// twice keeps its last value instead of throwing.
        /// </summary>
        protected Dictionary<String, Object> GetUserSettings()
        {
            Dictionary<String, Object> _Result = new Dictionary<String, Object>();

            StringList.TStringList _IndexedUserSettings = new StringList.TStringList();

            _IndexedUserSettings.CommaText = DllProcGetUserSettings();

            for (int i = 0; i < _IndexedUserSettings.Count; i++)
            {
                _Result[_IndexedUserSettings.GetName(i)] = _IndexedUserSettings.ValueFromIndex(i);
            }

            return _Result;
        }

        /// <summary>
        /// The converse of GetUserSettings. Only each value's ToString text is sent, so object
        /// types are not kept across a round trip, and a null value throws.
        /// </summary>
        protected void SetUserSettings(Dictionary<String, Object> aUserSettings)
        {
            StringList.TStringList _IndexedClientSettings = new StringList.TStringList();

            foreach (KeyValuePair<string, object> _UserSetting in aUserSettings)
            {
                _IndexedClientSettings.SetValue(_UserSetting.Key, _UserSetting.Value.ToString());
            }

            DllProcSetUserSettings(_IndexedClientSettings.CommaText);
        }
                        
        /// <summary>
        /// mPluginStarted is set only after PluginStart returns. If PluginStart throws, the flag
        /// stays false and the constructor's catch unloads without calling PluginStop.
        /// </summary>
        private void DllProcPluginStart()
        {
            if (mDllProc_PluginStart != IntPtr.Zero)
            {
                DllProcDelegate_NoArguments _DllProcStart = (DllProcDelegate_NoArguments)Marshal.GetDelegateForFunctionPointer(mDllProc_PluginStart, typeof(DllProcDelegate_NoArguments));

                _DllProcStart();

                mPluginStarted = true;
            }
        }

        /// <summary>
        /// Clearing the flag here keeps DllUnload from calling PluginStop a second time after Stop.
        /// </summary>
        private void DllProcPluginStop()
        {
            if (mDllProc_PluginStop != IntPtr.Zero)
            {
                DllProcDelegate_NoArguments _DllProcStop = (DllProcDelegate_NoArguments)Marshal.GetDelegateForFunctionPointer(mDllProc_PluginStop, typeof(DllProcDelegate_NoArguments));

                _DllProcStop();

                mPluginStarted = false;
            }
        }

        /// <summary>
        /// Stores the delegate before registering, so it is already referenced when the library
        /// receives its pointer. Passing null clears the field and registers a null function
        /// pointer. When the export is absent, nothing is stored or sent.
        /// </summary>
        private void DllProcRegisterCallInfoChangedCallback(DllProcDelegate_NoArguments aCallback)
        {
            if (mDllProc_RegisterCallInfoChangedCallback != IntPtr.Zero)
            {
                mCallbackCallInfoChanged = aCallback;

                DllProcDelegate_CallbackProcedure _DllProcRegisterCallInfoChangedCallback = (DllProcDelegate_CallbackProcedure)Marshal.GetDelegateForFunctionPointer(mDllProc_RegisterCallInfoChangedCallback, typeof(DllProcDelegate_CallbackProcedure));

                _DllProcRegisterCallInfoChangedCallback(aCallback);
            }
        }

        /// <summary>
        /// Same pattern as the call-info registration; this export is optional, so without it no
        /// log lines are ever reported.
        /// </summary>
        private void DllProcRegisterNewLogLineCallback(DllProcDelegate_NoArguments aCallback)
        {
            if (mDllProc_RegisterNewLogLineCallback != IntPtr.Zero)
            {
                mCallbackNewLogLine = aCallback;

                DllProcDelegate_CallbackProcedure _DllProcRegisterNewLogLineCallback = (DllProcDelegate_CallbackProcedure)Marshal.GetDelegateForFunctionPointer(mDllProc_RegisterNewLogLineCallback, typeof(DllProcDelegate_CallbackProcedure));

                _DllProcRegisterNewLogLineCallback(aCallback);
            }
        }

        private void DllProcRegisterPerformScreenpopCallback(DllProcDelegate_NoArguments aCallback)
        {
            if (mDllProc_RegisterPerformScreenpopCallback != IntPtr.Zero)
            {
                mCallbackPerformScreenpop = aCallback;

                DllProcDelegate_CallbackProcedure _DllProcRegisterPerformScreenpopCallback = (DllProcDelegate_CallbackProcedure)Marshal.GetDelegateForFunctionPointer(mDllProc_RegisterPerformScreenpopCallback, typeof(DllProcDelegate_CallbackProcedure));

                _DllProcRegisterPerformScreenpopCallback(aCallback);
            }
        }

        private void DllProcRegisterShowBalloonCallback(DllProcDelegate_NoArguments aCallback)
        {
            if (mDllProc_RegisterShowBalloonCallback != IntPtr.Zero)
            {
                mCallbackShowBalloon = aCallback;

                DllProcDelegate_CallbackProcedure _DllProcRegisterShowBalloonCallback = (DllProcDelegate_CallbackProcedure)Marshal.GetDelegateForFunctionPointer(mDllProc_RegisterShowBalloonCallback, typeof(DllProcDelegate_CallbackProcedure));

                _DllProcRegisterShowBalloonCallback(aCallback);
            }
        }

        private void DllProcRegisterStateChangedCallback(DllProcDelegate_NoArguments aCallback)
        {
            if (mDllProc_RegisterStateChangedCallback != IntPtr.Zero)
            {
                mCallbackStateChanged = aCallback;

                DllProcDelegate_CallbackProcedure _DllProcRegisterStateChangedCallback = (DllProcDelegate_CallbackProcedure)Marshal.GetDelegateForFunctionPointer(mDllProc_RegisterStateChangedCallback, typeof(DllProcDelegate_CallbackProcedure));

                _DllProcRegisterStateChangedCallback(aCallback);
            }
        }

        private void DllProcRegisterUserSettingsChangedCallback(DllProcDelegate_NoArguments aCallback)
        {
            if (mDllProc_RegisterUserSettingsChangedCallback != IntPtr.Zero)
            {
                mCallbackUserSettingsChanged = aCallback;

                DllProcDelegate_CallbackProcedure _DllProcRegisterUserSettingsChangedCallback = (DllProcDelegate_CallbackProcedure)Marshal.GetDelegateForFunctionPointer(mDllProc_RegisterUserSettingsChangedCallback, typeof(DllProcDelegate_CallbackProcedure));

                _DllProcRegisterUserSettingsChangedCallback(aCallback);
            }
        }        

        /// <summary>
        /// Optional export; both strings are sent as UTF-16.
        /// </summary>
        private void DllProcSetClientInfo(String aIdentifier, String aValue)
        {
            if (mDllProc_SetClientInfo != IntPtr.Zero)
            {
                DllProcDelegate_TwoString _DllProcSetClientInfo = (DllProcDelegate_TwoString)Marshal.GetDelegateForFunctionPointer(mDllProc_SetClientInfo, typeof(DllProcDelegate_TwoString));

                _DllProcSetClientInfo(aIdentifier, aValue);
            }
        }

        private void DllProcSetClientSettings(String aClientSettings)
        {
            if (mDllProc_SetClientSettings != IntPtr.Zero)
            {
                DllProcDelegate_String _DllProcSetClientSettings = (DllProcDelegate_String)Marshal.GetDelegateForFunctionPointer(mDllProc_SetClientSettings, typeof(DllProcDelegate_String));

                _DllProcSetClientSettings(aClientSettings);
            }
        }

        private void DllProcSetCustomSettings(String aCustomSettings)
        {
            if (mDllProc_SetCustomSettings != IntPtr.Zero)
            {
                DllProcDelegate_String _DllProcSetCustomSettings = (DllProcDelegate_String)Marshal.GetDelegateForFunctionPointer(mDllProc_SetCustomSettings, typeof(DllProcDelegate_String));

                _DllProcSetCustomSettings(aCustomSettings);
            }
        }

        /// <summary>
        /// Sends the stored mId rather than an argument.
        /// </summary>
        private void DllProcSetId() 
        {
            if (mDllProc_SetId != IntPtr.Zero)
            {
                DllProcDelegate_Int _DllProcSetId = (DllProcDelegate_Int)Marshal.GetDelegateForFunctionPointer(mDllProc_SetId, typeof(DllProcDelegate_Int));

                _DllProcSetId(mId);
            }
        }

        /// <summary>
        /// The value comes from the constructor's aSigninMethod and is sent to the optional
        /// SetProduct export.
        /// </summary>
        private void DllProcSetProduct(String aSigninMethod)
        {
            if (mDllProc_SetProduct != IntPtr.Zero)
            {
                DllProcDelegate_String _DllProcSetProduct = (DllProcDelegate_String)Marshal.GetDelegateForFunctionPointer(mDllProc_SetProduct, typeof(DllProcDelegate_String));

                _DllProcSetProduct(aSigninMethod);
            }
        }

        private void DllProcSetLanguageId()
        {
            if (mDllProc_SetLanguageId != IntPtr.Zero)
            {
                DllProcDelegate_Int _DllProcSetLanguageId = (DllProcDelegate_Int)Marshal.GetDelegateForFunctionPointer(mDllProc_SetLanguageId, typeof(DllProcDelegate_Int));

                _DllProcSetLanguageId(mLanguageId);
            }
        }

        /// <summary>
        /// Both licence flags are sent as single bytes in one call.
        /// </summary>
        private void DllProcSetLicences(bool aClickToDial, bool aScreenpop)
        {
            if (mDllProc_SetLicences != IntPtr.Zero)
            {
                DllProcDelegate_TwoBool _DllProcSetLicences = (DllProcDelegate_TwoBool)Marshal.GetDelegateForFunctionPointer(mDllProc_SetLicences, typeof(DllProcDelegate_TwoBool));

                _DllProcSetLicences(aClickToDial, aScreenpop);
            }
        }

        private void DllProcSetSecurityToken(String aSecurityToken)
        {
            if (mDllProc_SetSecurityToken != IntPtr.Zero)
            {
                DllProcDelegate_String _DllProcSetSecurityToken = (DllProcDelegate_String)Marshal.GetDelegateForFunctionPointer(mDllProc_SetSecurityToken, typeof(DllProcDelegate_String));

                _DllProcSetSecurityToken(aSecurityToken);
            }
        }

        private void DllProcSetUserSettings(String aUserSettings)
        {
            if (mDllProc_SetUserSettings != IntPtr.Zero)
            {
                DllProcDelegate_String _DllProcSetUserSettings = (DllProcDelegate_String)Marshal.GetDelegateForFunctionPointer(mDllProc_SetUserSettings, typeof(DllProcDelegate_String));

                _DllProcSetUserSettings(aUserSettings);
            }
        }
        
        private void DllProcShowConfiguration()
        {
            if (mDllProc_ShowConfiguration != IntPtr.Zero)
            {
                DllProcDelegate_NoArguments _DllProcShowConfiguration = (DllProcDelegate_NoArguments)Marshal.GetDelegateForFunctionPointer(mDllProc_ShowConfiguration, typeof(DllProcDelegate_NoArguments));

                _DllProcShowConfiguration();
            }
        }

        /// <summary>
        /// The credentials are passed straight through as UTF-16 strings and are not kept in this
        /// object.
        /// </summary>
        private void DllProcSignIn(String aUsername, String aPassword)
        {
            if (mDllProc_SignIn != IntPtr.Zero)
            {
                DllProcDelegate_TwoString _DllProcSignIn = (DllProcDelegate_TwoString)Marshal.GetDelegateForFunctionPointer(mDllProc_SignIn, typeof(DllProcDelegate_TwoString));

                _DllProcSignIn(aUsername, aPassword);
            }
        }

        /// <summary>
        /// Sends the three flags as bytes and the two settings strings in one call; the export is
        /// optional.
        /// </summary>
        private void DllProcUpdateSettings(Boolean aEnabled, Boolean aClickToDialLicence, Boolean aScreenpopLicence, String aUserSettings, String aPortalSettings)
        {
            if (mDllProc_UpdateSettings != IntPtr.Zero)
            {
                DllProcDelegate_ThreeBoolTwoString _DllProcUpdateSettings = (DllProcDelegate_ThreeBoolTwoString)Marshal.GetDelegateForFunctionPointer(mDllProc_UpdateSettings, typeof(DllProcDelegate_ThreeBoolTwoString));

                _DllProcUpdateSettings(aEnabled, aClickToDialLicence, aScreenpopLicence, aUserSettings, aPortalSettings);
            }
        }

        /// <summary>
        /// Never throws: any exception during setup is caught and turned into DllUnload, so a
        /// failure shows only as DllLoaded returning false.
        /// </summary>
        public CTIPluginLegacy(string aFilePath, int aId, int aLanguageId, string aSigninMethod)
        {
            try
            {
                mFilePath = aFilePath;

                mId = aId;

                mLanguageId = aLanguageId;

                // Every ".dll" in the path is replaced, case-sensitively; for example,
                // C:\Plugins\Dialer.dll gives C:\Plugins\Dialer.png. A null path throws here and
                // ends in the catch.
                mIconPath = mFilePath.Replace(".dll", ".png");

                if (!File.Exists(mIconPath))
                {
                    mIconPath = "";
                }

                // LoadLibrary also runs the module's initialisation code. When it fails, the
                // handle stays Zero, every pointer stays Zero and no cleanup is needed.
                mDllHandle = LoadLibrary(mFilePath);

                if (mDllHandle != IntPtr.Zero)
                {
                    // Every export is looked up, required or not; an absent one simply leaves its
                    // field Zero.
                    mDllProc_GetBalloonBody = GetProcAddress(mDllHandle, "GetBalloonBody");
                    mDllProc_GetBalloonFlags = GetProcAddress(mDllHandle, "GetBalloonFlags");
                    mDllProc_GetBalloonHeader = GetProcAddress(mDllHandle, "GetBalloonHeader");
                    mDllProc_GetCallInfoCallRecordingId = GetProcAddress(mDllHandle, "GetCallInfoCallRecordingId");
                    mDllProc_GetCallInfoCli = GetProcAddress(mDllHandle, "GetCallInfoCli");
                    mDllProc_GetCallInfoDdi = GetProcAddress(mDllHandle, "GetCallInfoDdi");
                    mDllProc_GetCallInfoDevice = GetProcAddress(mDllHandle, "GetCallInfoDevice");
                    mDllProc_GetCallInfoLookupNumber = GetProcAddress(mDllHandle, "GetCallInfoLookupNumber");
                    mDllProc_GetCurrentLogLine = GetProcAddress(mDllHandle, "GetCurrentLogLine");
                    mDllProc_GetConnectionState = GetProcAddress(mDllHandle, "GetConnectionState");
                    mDllProc_GetDescription = GetProcAddress(mDllHandle, "GetDescription");
                    mDllProc_GetDeviceCount = GetProcAddress(mDllHandle, "GetDeviceCount");
                    mDllProc_GetDeviceId = GetProcAddress(mDllHandle, "GetDeviceId");
                    mDllProc_GetMajorVersion = GetProcAddress(mDllHandle, "GetMajorVersion");
                    mDllProc_GetMinorVersion = GetProcAddress(mDllHandle, "GetMinorVersion");
                    mDllProc_GetName = GetProcAddress(mDllHandle, "GetName");
                    mDllProc_GetNumberName = GetProcAddress(mDllHandle, "GetNumberName");
                    mDllProc_GetUserSettings = GetProcAddress(mDllHandle, "GetUserSettings");
                    mDllProc_MakeCall = GetProcAddress(mDllHandle, "MakeCall");
                    mDllProc_PluginActivate = GetProcAddress(mDllHandle, "PluginActivate");
                    mDllProc_PluginStart = GetProcAddress(mDllHandle, "PluginStart");
                    mDllProc_PluginStop = GetProcAddress(mDllHandle, "PluginStop");
                    mDllProc_RegisterCallInfoChangedCallback = GetProcAddress(mDllHandle, "RegisterCallInfoChangedCallback");
                    mDllProc_RegisterNewLogLineCallback = GetProcAddress(mDllHandle, "RegisterNewLogLineCallback");
                    mDllProc_RegisterPerformScreenpopCallback = GetProcAddress(mDllHandle, "RegisterPerformScreenpopCallback");
                    mDllProc_RegisterShowBalloonCallback = GetProcAddress(mDllHandle, "RegisterShowBalloonCallback");
                    mDllProc_RegisterStateChangedCallback = GetProcAddress(mDllHandle, "RegisterStateChangedCallback");
                    mDllProc_RegisterUserSettingsChangedCallback = GetProcAddress(mDllHandle, "RegisterUserSettingsChangedCallback");
                    mDllProc_SetClientInfo = GetProcAddress(mDllHandle, "SetClientInfo");
                    mDllProc_SetClientSettings = GetProcAddress(mDllHandle, "SetClientSettings");
                    mDllProc_SetCustomSettings = GetProcAddress(mDllHandle, "SetCustomSettings");
                    mDllProc_SetId = GetProcAddress(mDllHandle, "SetId");
                    mDllProc_SetLanguageId = GetProcAddress(mDllHandle, "SetLanguageId");
                    mDllProc_SetLicences = GetProcAddress(mDllHandle, "SetLicences");
                    mDllProc_SetProduct = GetProcAddress(mDllHandle, "SetProduct");
                    mDllProc_SetSecurityToken = GetProcAddress(mDllHandle, "SetSecurityToken");
                    mDllProc_SetUserSettings = GetProcAddress(mDllHandle, "SetUserSettings");
                    mDllProc_ShowConfiguration = GetProcAddress(mDllHandle, "ShowConfiguration");
                    mDllProc_SignIn = GetProcAddress(mDllHandle, "SignIn");
                    mDllProc_UpdateSettings = GetProcAddress(mDllHandle, "UpdateSettings");

                    // These 21 exports must all exist, while the other 19 are optional and their
                    // wrappers do nothing without them. If any required one is absent, the module
                    // is unloaded before PluginStart is ever called.
                    if (
                        mDllProc_GetCallInfoCli != IntPtr.Zero &&
                        mDllProc_GetCallInfoDevice != IntPtr.Zero &&
                        mDllProc_GetConnectionState != IntPtr.Zero &&
                        mDllProc_GetDescription != IntPtr.Zero &&
                        mDllProc_GetDeviceCount != IntPtr.Zero &&
                        mDllProc_GetDeviceId != IntPtr.Zero &&
                        mDllProc_GetMajorVersion != IntPtr.Zero &&
                        mDllProc_GetMinorVersion != IntPtr.Zero &&
                        mDllProc_GetName != IntPtr.Zero &&
                        mDllProc_GetNumberName != IntPtr.Zero &&
                        mDllProc_GetUserSettings != IntPtr.Zero &&
                        mDllProc_MakeCall != IntPtr.Zero &&
                        mDllProc_PluginActivate != IntPtr.Zero &&
                        mDllProc_PluginStart != IntPtr.Zero &&
                        mDllProc_PluginStop != IntPtr.Zero &&
                        mDllProc_RegisterCallInfoChangedCallback != IntPtr.Zero &&
                        mDllProc_RegisterStateChangedCallback != IntPtr.Zero &&
                        mDllProc_SetId != IntPtr.Zero &&
                        mDllProc_SetLanguageId != IntPtr.Zero &&
                        mDllProc_ShowConfiguration != IntPtr.Zero &&
                        mDllProc_SetUserSettings != IntPtr.Zero)
                    {
                        // PluginStart comes first, then identity and language, then the callbacks,
                        // then SetProduct. If a later step throws, mPluginStarted is already true,
                        // so the catch's DllUnload calls PluginStop before freeing.
                        DllProcPluginStart();
                        DllProcSetId();
                        DllProcSetLanguageId();
                        DllProcRegisterCallInfoChangedCallback(Callback_CallInfoChanged);
                        DllProcRegisterNewLogLineCallback(Callback_NewLogLine);
                        DllProcRegisterPerformScreenpopCallback(Callback_PerformScreenpop);
                        DllProcRegisterShowBalloonCallback(Callback_ShowBalloon);
                        DllProcRegisterStateChangedCallback(Callback_StateChanged);
                        DllProcRegisterUserSettingsChangedCallback(Callback_UserSettingsChanged);
                        DllProcSetProduct(aSigninMethod);
                    }
                    else
                    {
                        // Nothing has been started yet, so this only clears the pointers and frees
                        // the module.
                        DllUnload();
                    }
                }
            }
            catch
            {
                DllUnload();
            }
        }

        public void Start(string aFilePath, int aLanguageId, string aSigninMethod)
        {
            // Ignore
        }

        /// <summary>
        /// Callbacks are unregistered first, so the library cannot call into managed code while
        /// stopping or after the module is gone. PluginStop then clears mPluginStarted, so
        /// DllUnload frees the module without stopping it again. On an instance that is not loaded,
        /// Stop does nothing.
        /// </summary>
        public void Stop()
        {
            if (DllLoaded())
            {
                DllProcRegisterCallInfoChangedCallback(null);
                DllProcRegisterNewLogLineCallback(null);
                DllProcRegisterPerformScreenpopCallback(null);
                DllProcRegisterShowBalloonCallback(null);
                DllProcRegisterStateChangedCallback(null);
                DllProcRegisterUserSettingsChangedCallback(null);

                DllProcPluginStop();

                DllUnload();
            }
        }

        public bool DllLoaded()
        {
            return mDllHandle != IntPtr.Zero;
        }

        /// <summary>
        /// Does nothing when the module is not loaded, because the wrapper finds a Zero pointer.
        /// </summary>
        public void MakeCall(String aNumber, String aDeviceId)
        {
            DllProcMakeCall(aNumber, aDeviceId);
        }

        public void SetClientInfo(String aIdentifier, String aValue)
        {
            DllProcSetClientInfo(aIdentifier, aValue);
        }
           
        public void SetLicences(bool aClickToDial, bool aScreenpop)
        {
            DllProcSetLicences(aClickToDial, aScreenpop);
        }

        /// <summary>
        /// The new id is stored even when no module is loaded, but it is sent only when one is.
        /// </summary>
        public void SetLanguageId(int aLanguageId)
        {
            mLanguageId = aLanguageId;

            DllProcSetLanguageId();
        }

        public void ShowConfiguration()
        {
            DllProcShowConfiguration();
        }

        public void SignIn(String aUsername, String aPassword)
        {
            DllProcSignIn(aUsername, aPassword);
        }

        /// <summary>
        /// Builds the user-settings string the same way as SetUserSettings, with ToString for each
        /// value. The portal settings string is passed unchanged.
        /// </summary>
        public void UpdateSettings(bool aEnabled, bool aClickToDialLicence, bool aScreenpopLicence, Dictionary<string,object> aUserSettings, String aPortalSettings)
        {
            StringList.TStringList _IndexedUserSettings = new StringList.TStringList();

            foreach (KeyValuePair<string, object> _UserSetting in aUserSettings)
            {
                _IndexedUserSettings.SetValue(_UserSetting.Key, _UserSetting.Value.ToString());
            }

            DllProcUpdateSettings(aEnabled, aClickToDialLicence, aScreenpopLicence, _IndexedUserSettings.CommaText, aPortalSettings);
        }

        /// <summary>
        /// Write-only; the dictionary is flattened as described on SetClientSettings.
        /// </summary>
        public Dictionary<string, object> ClientSettings
        {
            set
            {
                SetClientSettings(value);
            }
        }

        public string DeviceId(int aIndex)
        {
            return DllProcGetDeviceId(aIndex);
        }

        public bool Connected
        {
            // State 0 is connected. The wrapper also returns 0 when the library is not loaded, so
            // that is checked first.
            get { return DllLoaded() && DllProcGetConnectionState() == 0; }
        }

        public string Description
        {
            get { return DllProcGetDescription(); }
        }

        public int DeviceCount
        {
            get { return DllProcGetDeviceCount(); }
        }

        public String NumberName(String aNumber)
        {
            return DllProcGetNumberName(aNumber);
        }

        /// <summary>
        /// Each read calls the library and builds a new dictionary, so changes made to a returned
        /// dictionary are not sent back. The property has to be assigned to send them.
        /// </summary>
        public Dictionary<string, object> UserSettings
        {
            get
            {
                return GetUserSettings();
            }
            set
            {
                SetUserSettings(value);
            }
        }

        /// <summary>
        /// Every delegate uses StdCall and Unicode: string parameters go as null-terminated UTF-16.
        /// Bool parameters are forced to one byte with U1, where the default would be a four-byte
        /// Win32 BOOL.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate void DllProcDelegate_Bool([MarshalAs(UnmanagedType.U1)] bool aFlag);

        /// <summary>
        /// The callback parameter is marshaled as a native function pointer for the delegate. That
        /// is why the delegate must stay referenced in a field for as long as it is registered.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate void DllProcDelegate_CallbackProcedure(DllProcDelegate_NoArguments aCallback);

        /// <summary>
        /// The library writes into aBuffer, which the caller allocates and frees; aSize is the
        /// count the caller chose to pass.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate void DllProcDelegate_GetString(IntPtr aBuffer, int aSize);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate void DllProcDelegate_Int([MarshalAs(UnmanagedType.I4)] int aValue);

        /// <summary>
        /// Signed result, used for the device count; the version, flag and state getters use the
        /// unsigned form below.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate int DllProcDelegate_IntResult();

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate void DllProcDelegate_IntToString(IntPtr aBuffer, int aSize, int aValue);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate void DllProcDelegate_NoArguments();

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate void DllProcDelegate_String(string aValue);

        /// <summary>
        /// Buffer and size as in the GetString form, plus an input string for which the result is
        /// looked up.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate void DllProcDelegate_StringToString(IntPtr aBuffer, int aSize, string aValue);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate void DllProcDelegate_ThreeBoolTwoString([MarshalAs(UnmanagedType.U1)] bool aFlag1, [MarshalAs(UnmanagedType.U1)] bool aFlag2, [MarshalAs(UnmanagedType.U1)] bool aFlag3, string aValue1, string aValue2);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate void DllProcDelegate_TwoBool([MarshalAs(UnmanagedType.U1)] bool aFlag1, [MarshalAs(UnmanagedType.U1)] bool aFlag2);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate void DllProcDelegate_TwoString(string aValue1, string aValue2);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate uint DllProcDelegate_UIntResult();
    }
}

/*
 * Detects and sets up the ways this client can place calls on Windows: URL scheme handlers that
 * launch makecall.exe, a TAPI handoff entry for assistedtelephony.exe, a DDE server command, and a
 * telephony service provider. InstallAllURLProtocols writes per-user registry keys for every
 * DialerMethodUrlProtocolEnum value. URLProtocolInstalled reads back a subset of those same keys,
 * so the strings written and the strings compared must stay in step. Nothing is cached, and each
 * call reads the file system and registry afresh. The bool checks swallow exceptions and report
 * false, while InstallAllURLProtocols reports failure through aError.
 */
using JulMar.Atapi;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using DesktopClient2021.Models;
using System.Linq;

namespace DesktopClient2021
{
    public class DialerMethods
    {
        /// <summary>
        /// Executable names looked for in three places: assistedtelephony in the 32-bit system
        /// folder, the DDE dialer under the Windows folder's SysNative path, and makecall in this
        /// assembly's own folder.
        /// </summary>
        const string cAssistedTelephonyFilename = "assistedtelephony.exe";
        const string cDDEFilename = "ddedialer.exe";
        const string cMakeCallFilename = "makecall.exe";

        /// <summary>
        /// Provider file names. TSPInstalled picks one by OS bitness, checks that the file exists,
        /// and compares it with the provider names that TapiManager reports.
        /// </summary>
        const string cTSP32bitFilename = "TapiDialerTSPx32.tsp";
        const string cTSP64bitFilename = "TapiDialerTSPx64.tsp";

        /// <summary>
        /// TAPI call used by AssistedTelephonyInstalled to give an executable handoff priority for
        /// a request mode.
        /// </summary>
        [DllImport("TAPI32.dll", CharSet = CharSet.Auto)]
        static extern int lineSetAppPriority(
            [MarshalAs(UnmanagedType.LPStr)] string lpszAppFilename,
            int dwMediaMode,
            IntPtr lpExtensionID,
            int dwRequestMode,
            [MarshalAs(UnmanagedType.LPStr)] string lpszExtensionName,
            int dwPriority);

        /// <summary>
        /// Writes each name/value pair as a string value under HKCU\aKeyIdentifier, opening the key
        /// writable or creating it when absent. An empty name sets the key's default value, and an
        /// existing value with the same name is overwritten. With aForce64bit the 64-bit registry
        /// view is opened explicitly; otherwise Registry.CurrentUser's default view is used. An
        /// exception from opening or writing propagates to the caller.
        /// </summary>
        protected static void RegistryWriteCurrentUser(string aKeyIdentifier, Dictionary<string, string> aValues, bool aForce64bit = false)
        {
            var rk = aForce64bit ? RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64) : Registry.CurrentUser;

            using (RegistryKey key = rk.OpenSubKey(aKeyIdentifier, true) ?? rk.CreateSubKey(aKeyIdentifier, true))
            {
                foreach (var item in aValues)
                    key.SetValue(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Registers every DialerMethodUrlProtocolEnum member, lowercased, as a URL scheme whose
        /// open command runs makecall.exe from this assembly's folder, plus a
        /// MakeCall.&lt;scheme&gt; ProgID for each. It then registers MakeCall under
        /// RegisteredApplications, with a Capabilities key whose UrlAssociations map each scheme to
        /// that ProgID. Example: a member named Tel would give HKCU\SOFTWARE\Classes\tel with the
        /// command "&lt;dir&gt;\makecall.exe" /number=%1. Returns true on success. On failure it
        /// sets aError and returns false, and keys already written stay in place.
        /// </summary>
        public static bool InstallAllURLProtocols(ref string aError)
        {
            // Directory of the running assembly with any trailing separator removed, so the
            // separator is added exactly once below.
            var lDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd(Path.DirectorySeparatorChar);

            var lMakeCallFilenameWithPath = lDir + Path.DirectorySeparatorChar + cMakeCallFilename;

            // Nothing is written when makecall.exe is missing, because every command and icon
            // value points at it.
            if (System.IO.File.Exists(lMakeCallFilenameWithPath))
            {
                try
                {
                    foreach (var x in Enum.GetValues(typeof(DialerMethodUrlProtocolEnum)))
                    {
                        // The lowercased member name serves both as the scheme key name and inside
                        // the descriptive values. The "URL Protocol" value written next is what
                        // marks the key as a URL scheme handler to the shell.
                        var lUrlProtocol = x.ToString().ToLower();

                        // https://github.com/dotnet/corefx/blob/master/src/Microsoft.Win32.Registry/src/Microsoft/Win32/Registry.cs
                        RegistryWriteCurrentUser(@"SOFTWARE\Classes\" + lUrlProtocol, new Dictionary<string, string>()
                        {
                            { @"", "URL:" + lUrlProtocol + " Protocol" },
                            { @"URL Protocol", "URL:" + lUrlProtocol + " Protocol" },
                        });

                        // The key is reopened to store EditFlags as a binary value, because
                        // RegistryWriteCurrentUser only writes strings. This relies on the key
                        // having just been created by the call above.
                        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Classes\" + lUrlProtocol, true))
                        {
                            List<byte> RawBytes = new List<byte>() { 0x02 };
                            key.SetValue("EditFlags", RawBytes.ToArray(), RegistryValueKind.Binary);
                        }

                        // Icon resource index 0 of makecall.exe. The path is quoted so folders
                        // containing spaces still resolve.
                        RegistryWriteCurrentUser(@"SOFTWARE\Classes\" + lUrlProtocol + @"\DefaultIcon", new Dictionary<string, string>()
                        {
                            { @"", "\"" + lMakeCallFilenameWithPath + "\",0" },
                        });

                        RegistryWriteCurrentUser(@"SOFTWARE\Classes\" + lUrlProtocol + @"\shell", new Dictionary<string, string>()
                        {
                            { @"", @"open" },
                        });

                        // The shell substitutes the opened URL for %1, so makecall.exe receives
                        // the whole URL as its /number argument. URLProtocolInstalled compares
                        // against this exact string, so any change here must be mirrored there.
                        RegistryWriteCurrentUser(@"SOFTWARE\Classes\" + lUrlProtocol + @"\shell\open\command", new Dictionary<string, string>()
                        {
                            { @"", "\"" + lMakeCallFilenameWithPath + "\" /number=%1" },
                        });

                        // Writes an empty default value for the ddeexec key under the open verb.
                        RegistryWriteCurrentUser(@"SOFTWARE\Classes\" + lUrlProtocol + @"\shell\open\ddeexec", new Dictionary<string, string>()
                        {
                            { @"", "" },
                        });

                        // https://docs.microsoft.com/en-us/previous-versions/windows/it-pro/windows-7/dd834897%28v%3dws.10%29
                        // https://msdn.microsoft.com/en-us/library/dd562355.aspx

                        RegistryWriteCurrentUser(@"SOFTWARE\Classes\MakeCall." + lUrlProtocol, new Dictionary<string, string>()
                        {
                            { @"", "URL:" + lUrlProtocol + " Protocol" },
                            { @"FriendlyTypeName", "MakeCall " + lUrlProtocol + " Protocol"}
                        });

                        // https://msdn.microsoft.com/en-us/library/dd562364.aspx

                        RegistryWriteCurrentUser(@"SOFTWARE\Classes\MakeCall." + lUrlProtocol + @"\Application", new Dictionary<string, string>()
                        {
                            { @"ApplicationCompany", @"BravaLor" },
                            { @"ApplicationDescription", @"Dial from any application" },
                            { @"ApplicationName", @"MakeCall" },
                            { @"ApplicationIcon", "\"" + lMakeCallFilenameWithPath + "\",0" },
                        });

                        // ProgID referenced from UrlAssociations below. Its icon and command point
                        // at the same executable as the scheme key.
                        RegistryWriteCurrentUser(@"SOFTWARE\Classes\MakeCall." + lUrlProtocol + @"\DefaultIcon", new Dictionary<string, string>()
                        {
                            { @"", "\"" + lMakeCallFilenameWithPath + "\",0" },
                        });

                        // Unlike the scheme key's command, this one passes the URL without the
                        // /number= prefix.
                        RegistryWriteCurrentUser(@"SOFTWARE\Classes\MakeCall." + lUrlProtocol + @"\shell\open\command", new Dictionary<string, string>()
                        {
                            { @"", "\"" + lMakeCallFilenameWithPath + "\" %1" },
                        });

                    }

                    // https://docs.microsoft.com/en-us/previous-versions/windows/it-pro/windows-7/dd834896(v%3dws.10)
                    // https://docs.microsoft.com/en-us/windows/win32/shell/default-programs-ris

                    RegistryWriteCurrentUser(@"SOFTWARE\RegisteredApplications", new Dictionary<string, string>()
                    {
                        { @"MakeCall", @"SOFTWARE\MakeCall\Capabilities" },
                    });

                    // Capabilities in the default registry view. The same values are written again
                    // in the 64-bit view below.
                    RegistryWriteCurrentUser(@"SOFTWARE\MakeCall\Capabilities", new Dictionary<string, string>()
                    {
                        { @"ApplicationDescription", @"Dial from any application" },
                        { @"ApplicationName", @"MakeCall" },
                    });

                    // Each iteration adds one value to the same UrlAssociations key, so after the
                    // loop it holds one entry per enum member.
                    foreach (var x in Enum.GetValues(typeof(DialerMethodUrlProtocolEnum)))
                    {
                        var lUrlProtocol = x.ToString().ToLower();

                        RegistryWriteCurrentUser(@"SOFTWARE\MakeCall\Capabilities\UrlAssociations", new Dictionary<string, string>()
                        {
                            { lUrlProtocol.ToLower(), "MakeCall." + lUrlProtocol },
                        });
                    }

                    // Force64bit
                    RegistryWriteCurrentUser(@"SOFTWARE\MakeCall\Capabilities", new Dictionary<string, string>()
                    {
                        { @"ApplicationDescription", @"Dial from any application" },
                        { @"ApplicationName", @"MakeCall" },
                    }, true);

                    // Force64bit
                    foreach (var x in Enum.GetValues(typeof(DialerMethodUrlProtocolEnum)))
                    {
                        // Same associations written in the 64-bit view, which is the view
                        // URLProtocolInstalled reads them from.
                        var lUrlProtocol = x.ToString().ToLower();

                        RegistryWriteCurrentUser(@"SOFTWARE\MakeCall\Capabilities\UrlAssociations", new Dictionary<string, string>()
                        {
                            { lUrlProtocol.ToLower(), "MakeCall." + lUrlProtocol },
                        }, true);
                    }

                    return true;
                }
                catch (Exception Ex)
                {
                    // Only the exception message is kept. Keys written before the failure are not
                    // rolled back.
                    aError = "Unable to install URL dialer protocols. Error=" + Ex.Message;
                    return false;
                }
            }
            else
            {
                // The message includes the full path that was looked for.
                aError = "Unable to install URL dialer protocols. " + lMakeCallFilenameWithPath + " does not exist";
                return false;
            }
        }

        /// <summary>
        /// Returns true when assistedtelephony.exe exists in the 32-bit system folder and the HKCU
        /// HandoffPriorities value RequestMakeCall names it. If the entry is missing or names
        /// something else, the method asks TAPI to give that executable top priority for request
        /// mode 1 and then reads the key again. Calling it can therefore change the registry as a
        /// side effect.
        /// </summary>
        public static bool AssistedTelephonyInstalled()
        {
            try
            {
                var lDirSystemsX86 = Environment.GetFolderPath(Environment.SpecialFolder.SystemX86).TrimEnd(Path.DirectorySeparatorChar);

                var lFilenameWithPath = lDirSystemsX86 + Path.DirectorySeparatorChar + cAssistedTelephonyFilename;

                if (System.IO.File.Exists(lFilenameWithPath))
                {
                    var lRegistryEntryValid = false;

                    // https://docs.microsoft.com/en-us/windows/win32/api/tapi/nf-tapi-linegetappprioritya#remarks
                    using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Telephony\HandoffPriorities", false))
                    {
                        if (rk != null)
                        {
                            if (rk.GetValueNames().Contains("RequestMakeCall"))
                            {
                                // Case-insensitive substring test, so a value that lists other
                                // executables as well still counts. A value that is not a string
                                // throws from the cast and ends in the outer catch, which returns
                                // false.
                                lRegistryEntryValid = ((string)rk.GetValue("RequestMakeCall")).ToLower().IndexOf(cAssistedTelephonyFilename) > -1;
                            }
                        }
                    }

                    if (!lRegistryEntryValid)
                    {
                        // https://www.codeproject.com/Articles/7944/Setting-the-default-TAPI-application

                        try
                        {
                            // Any exception from this call or from the re-read is swallowed, and
                            // the result stays false.
                            lineSetAppPriority(Encoding.Default.GetString(Encoding.Unicode.GetBytes(cAssistedTelephonyFilename)), 0, IntPtr.Zero, 1, null, 1);

                            // Re-reads the key with the same test as above, to see whether the
                            // priority call took effect.
                            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Telephony\HandoffPriorities", false))
                            {
                                if (rk != null)
                                {
                                    if (rk.GetValueNames().Contains("RequestMakeCall"))
                                    {
                                        lRegistryEntryValid = ((string)rk.GetValue("RequestMakeCall")).ToLower().IndexOf(cAssistedTelephonyFilename) > -1;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    return lRegistryEntryValid;
                }
            }
            catch
            {
            }

            // Reached when the executable is missing or when an exception escaped the checks.
            return false;
        }

        /// <summary>
        /// Returns true only when ddedialer.exe exists under the Windows folder's SysNative path
        /// and the default value of a fixed ProgID's shell\open\command key under HKEY_CLASSES_ROOT
        /// equals "ddedialer.exe Dialer" exactly, with case counting.
        /// </summary>
        public static bool DDEInstalled()
        {
            try
            {
                var lDirWindows = Environment.GetFolderPath(Environment.SpecialFolder.Windows).TrimEnd(Path.DirectorySeparatorChar);

                var lFilenameWithPath = lDirWindows + Path.DirectorySeparatorChar + @"SysNative\" + cDDEFilename;

                if (System.IO.File.Exists(lFilenameWithPath))
                {
                    using (RegistryKey rk = Registry.ClassesRoot.OpenSubKey(@"BravaLorDdeServer\shell\open\command", false))
                    {
                        return rk != null ? (string)rk.GetValue("") == cDDEFilename + " Dialer" : false;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns true when the provider file for this OS bitness exists under SysNative and an
        /// initialized TapiManager lists a provider whose Name equals that file name exactly.
        /// Example: on 64-bit Windows both checks use TapiDialerTSPx64.tsp. The using block
        /// disposes the manager on every path, including the early return from inside the loop.
        /// </summary>
        public static bool TSPInstalled()
        {
            try
            {
                var lTSPFilename = Environment.Is64BitOperatingSystem ? cTSP64bitFilename : cTSP32bitFilename;

                var lDirWindows = Environment.GetFolderPath(Environment.SpecialFolder.Windows).TrimEnd(Path.DirectorySeparatorChar);

                var lFilenameWithPath = lDirWindows + Path.DirectorySeparatorChar + @"SysNative\" + lTSPFilename;

                if (System.IO.File.Exists(lFilenameWithPath))
                {
                    using (TapiManager lManager = new TapiManager("BravaLor Client"))
                    {
                        lManager.Initialize();

                        foreach (TapiProvider p in lManager.Providers)
                        {
                            if (p.Name == lTSPFilename)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Checks three things in order and stops at the first that fails. First, the scheme's open
        /// command in HKCU Classes must equal the string InstallAllURLProtocols writes. Second,
        /// RegisteredApplications must map MakeCall to its Capabilities path. Third, the 64-bit
        /// view's UrlAssociations value for the protocol must equal makecall.&lt;protocol&gt;,
        /// ignoring case. A missing makecall.exe, any missing key, or any exception gives false.
        /// </summary>
        public static bool URLProtocolInstalled(DialerMethodUrlProtocolEnum aUrlProtocol)
        {
            try
            {
                var lDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd(Path.DirectorySeparatorChar);

                var lMakeCallFilenameWithPath = lDir + Path.DirectorySeparatorChar + cMakeCallFilename;

                if (System.IO.File.Exists(lMakeCallFilenameWithPath))
                {
                    // https://github.com/dotnet/corefx/blob/master/src/Microsoft.Win32.Registry/src/Microsoft/Win32/Registry.cs

                    var lValidCommandAssociation = false;

                    // The enum name is used as it stands. Registry key names match regardless of
                    // case, so the lowercased keys written at install are still found.
                    using (RegistryKey rkDev = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Classes\" + aUrlProtocol.ToString() + @"\shell\open\command", false))
                    {
                        lValidCommandAssociation = rkDev != null ? (string)rkDev.GetValue("") == "\"" + lMakeCallFilenameWithPath + "\" /number=%1" : false;
                    }

                    var lValidCapability = false;

                    if (lValidCommandAssociation)
                    {
                        // https://docs.microsoft.com/en-us/previous-versions/windows/it-pro/windows-7/dd834896(v%3dws.10)

                        using (RegistryKey rkCapability = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\RegisteredApplications", false))
                        {
                            // Requires both the MakeCall value to exist and to hold exactly the
                            // Capabilities path written by InstallAllURLProtocols.
                            lValidCapability = rkCapability != null && rkCapability.GetValueNames().Contains("MakeCall") ? (string)rkCapability.GetValue("MakeCall") == @"SOFTWARE\MakeCall\Capabilities" : false;
                        }
                    }

                    if (lValidCapability)
                    {
                        using (RegistryKey rkBase = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
                        {
                            using (RegistryKey rkApplication = rkBase.OpenSubKey(@"SOFTWARE\MakeCall\Capabilities\UrlAssociations", false))
                            {
                                 // Example: for a protocol named tel, a stored value of
                                 // MakeCall.tel lowercases to makecall.tel and matches.
                                 return rkApplication != null && rkApplication.GetValueNames().Contains(aUrlProtocol.ToString()) ? ((string)rkApplication.GetValue(aUrlProtocol.ToString())).ToLower() == @"makecall." + aUrlProtocol.ToString().ToLower() : false;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the per-user UserChoice key for the scheme has a non-empty ProgId
        /// that differs from MakeCall.&lt;protocol&gt;, compared case-insensitively. A missing key,
        /// a missing value, an empty ProgId, or any exception all give false.
        /// </summary>
        public static bool URLProtocolRegisteredToAnotherApplication(DialerMethodUrlProtocolEnum aUrlProtocol)
        {
            try
            {
                using (RegistryKey rkDev = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\Shell\Associations\UrlAssociations\" + aUrlProtocol.ToString() + @"\UserChoice", false))
                {
                    if (rkDev != null)
                    {
                        if (rkDev.GetValueNames().Contains("ProgId"))
                        {
                            var lProgIdValue = (string)rkDev.GetValue("ProgId");

                            // Example: a ProgId of MakeCall.Tel for protocol Tel gives false,
                            // while any other program's ProgId gives true.
                            return !String.IsNullOrEmpty(lProgIdValue) && (lProgIdValue.ToLower() != "makecall." + aUrlProtocol.ToString().ToLower());
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns the lowercased data of every value under the machine-wide browser policy key
        /// URLAllowlist, in the order GetValueNames returns them. Returns an empty list when the
        /// key is absent. This method has no try/catch, so an access error or a value that is not a
        /// string propagates to the caller.
        /// </summary>
        public static List<String> URLProtocolsWhiteListedInChromeLC()
        {
            List<String> lURLProtocols = new List<String>();

            using (RegistryKey rkDev = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Policies\Google\Chrome\URLAllowlist", false))
            {
                if (rkDev != null)
                {
                    var lValueNames = rkDev.GetValueNames();

                    foreach (var r in lValueNames)
                    {
                        lURLProtocols.Add(((string)rkDev.GetValue(r)).ToLower());
                    }
                }
            }

            return lURLProtocols;
        }
    }
}

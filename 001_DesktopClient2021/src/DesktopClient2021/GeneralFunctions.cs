/*
 * Small static helpers for the client. They read a string registry value with an empty-string
 * fallback, and protect and unprotect strings with Windows DPAPI for the current user so they can
 * be stored as Base64 text. They also open links and compare dotted version numbers.
 * RegistryValueEncrypt and RegistryValueDecrypt are inverses, so they must keep the same text
 * encoding, entropy bytes and protection scope.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace DesktopClient2021
{
    /// <summary>
    /// General functions
    /// </summary>
    public class GeneralFunctions
    {
        /// <summary>
        /// Opens the subkey read-only. Returns "" when the subkey or the value is missing. A value
        /// that is not a string throws from the cast rather than returning "".
        /// </summary>
        public static string RegistryReadString(RegistryKey aBaseKey, string aKey, string aIdentifier)
        {
            using (RegistryKey rk = aBaseKey.OpenSubKey(aKey))
            {
                if (rk != null && rk.GetValueNames().Contains(aIdentifier))
                {
                    return (string)rk.GetValue(aIdentifier);
                }
            }

            return "";
        }

        /// <summary>
        /// Reverses RegistryValueEncrypt by Base64 decoding, unprotecting in the current-user
        /// scope, then decoding UTF-16. Bad Base64, data protected under another user, or any other
        /// failure returns aDefault.
        /// </summary>
        public static string RegistryValueDecrypt(string aEncryptedString, string aDefault)
        {
            try
            {
                var lOptionalEntropyKey = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                var lProtectedStringBytes = Convert.FromBase64String(aEncryptedString);

                var lDecryptedBytes = ProtectedData.Unprotect(lProtectedStringBytes, lOptionalEntropyKey, DataProtectionScope.CurrentUser);

                // The trailing '\0' added by RegistryValueEncrypt is dropped.
                return Encoding.Unicode.GetString(lDecryptedBytes).TrimEnd('\0');
            }
            catch
            {
                return aDefault;
            }
        }

        public static string RegistryValueEncrypt(string aUnencryptedString, string aDefault)
        {
            try
            {
                var lOptionalEntropyKey = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                // UTF-16 bytes with a terminating NUL appended. For example, "ab" becomes 6 bytes.
                var lBytesToEncrypt = Encoding.Unicode.GetBytes(aUnencryptedString + (char)0);

                var lEncryptedBytes = ProtectedData.Protect(lBytesToEncrypt, lOptionalEntropyKey, DataProtectionScope.CurrentUser);

                // Base64 makes the protected bytes storable as plain text.
                return Convert.ToBase64String(lEncryptedBytes);
            }
            catch
            {
                return aDefault;
            }
        }

        /// <summary>
        /// Opens a link in the default browser. Mono here cannot open a link through the shell, so
        /// then it is handed to xdg-open.
        /// </summary>
        public static void OpenLink(string aLink)
        {
            try
            {
                System.Diagnostics.Process.Start(aLink);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                System.Diagnostics.Process.Start("xdg-open", "\"" + aLink + "\"");
            }
        }

        /// <summary>
        /// True when both versions have exactly three parts, the first two match as strings, and
        /// the installed third part is numerically greater. Example: 2.1.7 against 2.1.5 gives
        /// true, and 2.2.0 against 2.1.5 gives false. A third part that is not numeric, or a null
        /// argument, gives false.
        /// </summary>
        public static bool VersionSeemsLikeBeta(string aInstalledVersion, string aMostRecentVersion)
        {
            try
            {
                var lInstalledVersionParts = aInstalledVersion.Split('.');
                var lMostRecentVersionParts = aMostRecentVersion.Split('.');

                return lInstalledVersionParts.Length == 3
                    && lMostRecentVersionParts.Length == 3
                    && lInstalledVersionParts[0] == lMostRecentVersionParts[0]
                    && lInstalledVersionParts[1] == lMostRecentVersionParts[1]
                    && int.Parse(lInstalledVersionParts[2]) > int.Parse(lMostRecentVersionParts[2]);
            }
            catch
            {
            }

            return false;
        }
    }
}

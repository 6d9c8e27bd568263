/*
 * Turns a screenpop link into a ScriptRecord and runs that script only as far as the user's script
 * security setting allows. Execute first decodes the link. It then applies the security setting:
 * it blocks the script and shows a warning notification, or it asks with a Yes/No box. Last, it
 * dispatches on the script type to open a web page, start a program, or check for a running
 * program and start it on request. Every outcome and every caught failure is reported through the
 * OnLog event, and no exception is thrown, so the caller learns nothing from a return value.
 */
using DesktopClient2021.Models;
using LookupOwinModels;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DesktopClient2021
{
    /// <summary>
    /// Runs a script of a lookup match, carried as "screenpop://" followed by the base64 of its
    /// ScriptRecord, as far as the user's script security allows.
    /// </summary>
    public class ScreenpopExecuter
    {
        /// <summary>
        /// Each link must start with this text; Decode cuts off exactly its length and reads the
        /// rest as base64.
        /// </summary>
        private const string cScreenpopPrefix = "screenpop://";

        private readonly UserSettings mUserSettings;
        private readonly Notifier mNotifier;
        private readonly Translator mTranslator;

        /// <summary>
        /// Raised once for each outcome of Execute; with no subscriber the messages are simply
        /// dropped.
        /// </summary>
        public event EventHandler<ScreenpopExecuterLogEventArgs> OnLog;

        public ScreenpopExecuter(UserSettings aUserSettings, Notifier aNotifier, Translator aTranslator)
        {
            mUserSettings = aUserSettings;
            mNotifier = aNotifier;
            mTranslator = aTranslator;
        }

        protected void Log(string aMessage)
        {
            OnLog?.Invoke(this, new ScreenpopExecuterLogEventArgs() { Message = aMessage });
        }

        /// <summary>
        /// Three steps can fail here: a missing prefix throws FormatException, bad base64 throws
        /// from Convert, and bad JSON throws from the deserializer. Execute catches all three the
        /// same way. Example: the prefix followed by the base64 of {"Name":"A"} gives a record
        /// whose Name is A.
        /// </summary>
        private static ScriptRecord Decode(string aScreenpopUrl)
        {
            if (aScreenpopUrl == null || !aScreenpopUrl.StartsWith(cScreenpopPrefix))
            {
                throw new FormatException("Not a screenpop link: " + aScreenpopUrl);
            }
            return JsonConvert.DeserializeObject<ScriptRecord>(Encoding.UTF8.GetString(Convert.FromBase64String(aScreenpopUrl.Substring(cScreenpopPrefix.Length))));
        }

        public void Execute(string aScreenpopUrl)
        {
            ScriptRecord lScript;
            try
            {
                lScript = Decode(aScreenpopUrl);
            }
            catch (Exception e)
            {
                Log("Unable to read the script: " + e.Message);
                return;
            }

            // Only BlockAll and AskForConfirmation are handled, so any other setting falls through
            // to the try block and runs the script without asking.
            switch (mUserSettings.ScriptSecurity)
            {
                case ScriptSecurityEnum.BlockAll:
                    Log($"Script {lScript.Name} not run: scripts are blocked");
                    mNotifier.ShowStandardWarningNotification(mTranslator.Translate("Script blocked"), mTranslator.Translate("Scripts are not allowed on this computer") + ": " + lScript.Name);
                    return;
                case ScriptSecurityEnum.AskForConfirmation:
                    // Any answer other than Yes stops the script before it runs, and the refusal
                    // is logged.
                    if (MessageBox.Show(mTranslator.Translate("Do you want to run this script?") + Environment.NewLine + lScript.Name, mTranslator.Translate("Script"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        Log($"Script {lScript.Name} not run: not confirmed");
                        return;
                    }
                    break;
            }

            try
            {
                switch (lScript.ScriptType)
                {
                    case "OpenWebPage":
                        // Links to this one host run only when the hash check on the full link
                        // passes; links to other hosts open without a check. new Uri throws on a
                        // relative or malformed address, and the outer catch logs that.
                        if (new Uri(lScript.WebPage).Host == "script.telephony.example" && !WebpageHash.CheckHashForWebScript(lScript.WebPage))
                        {
                            Log($"Script {lScript.Name} not run: the link does not carry a valid hash");
                            return;
                        }
                        Log($"Script {lScript.Name}: opening {lScript.WebPage}");
                        GeneralFunctions.OpenLink(lScript.WebPage);
                        break;
                    case "OpenApplication":
                        Log($"Script {lScript.Name}: starting {lScript.ApplicationExePath} {lScript.ApplicationArguments}");
                        Process.Start(lScript.ApplicationExePath, lScript.ApplicationArguments);
                        break;
                    case "FindApplication":
                        // Running processes are matched by the exe name without its folder or
                        // extension. For example, C:\Tools\crm.exe looks for processes named crm,
                        // so any program of that name counts as running.
                        if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(lScript.ApplicationExePath)).Length > 0)
                        {
                            Log($"Script {lScript.Name}: {lScript.ApplicationExePath} is running");
                        }
                        else if (lScript.ApplicationStartWhenNotActive)
                        {
                            Log($"Script {lScript.Name}: starting {lScript.ApplicationExePath}");
                            Process.Start(lScript.ApplicationExePath);
                        }
                        break;
                    default:
                        Log($"Script {lScript.Name} not run: {lScript.ScriptType} scripts are not run by this client");
                        break;
                }
                // This check runs after whichever type branch was taken, including the default
                // one. The keystrokes are only counted and reported, never sent.
                if (lScript.Keystrokes.Count > 0)
                {
                    Log($"Script {lScript.Name}: its {lScript.Keystrokes.Count} keystrokes are not run by this client");
                }
            }
            catch (Exception e)
            {
                // A failure to parse the link or to start the process ends here as a log line, so
                // the caller continues as if the script had run.
                Log($"Script {lScript.Name} failed: {e.Message}");
            }
        }
    }
}

/*
 * Ui runs every test body on one background STA thread that owns a Windows Forms message loop. It
 * rethrows on the calling thread any failure from the body or from Application.ThreadException.
 * Client prepares the process once: it sets the working folder, puts a shell script named xdg-open
 * first on PATH that appends each opened link to a file, and starts a local server on port 5080
 * through mono when nothing answers there. It then drives SigninForm by control names. Test
 * parallelization is off for the assembly because all tests share that thread, the registry key
 * and the server.
 */
using DesktopClient2021;
using Microsoft.Win32;
using Plugin;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the test bodies on one thread with a message loop, as the program runs its windows.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Control created on the loop thread; Invoke on it marshals test bodies onto that thread.
        /// </summary>
        private static readonly Control mInvoker;
        /// <summary>
        /// First exception raised in a UI event handler during the current Run. Each Run clears it
        /// before starting.
        /// </summary>
        private static Exception mUnhandled;

        static Ui()
        {
            Control vInvoker = null;
            var vReady = new ManualResetEvent(false);
            // The static constructor blocks on vReady until the thread has created the control's
            // handle, because Invoke needs a handle to post to.
            var vThread = new Thread(() =>
            {
                Application.ThreadException += (s, e) => mUnhandled = mUnhandled ?? e.Exception;
                vInvoker = new Control();
                vInvoker.CreateControl();
                vReady.Set();
                Application.Run();
            }) { IsBackground = true };
            // Windows Forms expects an STA UI thread. IsBackground keeps the endless
            // Application.Run from holding the test process open.
            vThread.SetApartmentState(ApartmentState.STA);
            vThread.Start();
            vReady.WaitOne();
            mInvoker = vInvoker;
        }

        public static void Run(Action aAction)
        {
            Exception vError = null;
            // Invoke blocks until the body has finished on the loop thread. An exception from the
            // body takes precedence over one caught by ThreadException. Capture and Throw keep the
            // original stack trace for the test report.
            mInvoker.Invoke(new Action(() =>
            {
                mUnhandled = null;
                try { aAction(); } catch (Exception e) { vError = e; }
                vError = vError ?? mUnhandled;
            }));
            if (vError != null)
            {
                ExceptionDispatchInfo.Capture(vError).Throw();
            }
        }

        /// <summary>
        /// Pumps the messages until the condition holds, and fails after ten seconds.
        /// </summary>
        public static void WaitFor(Func<bool> aCondition, string aWhat)
        {
            var vWatch = Stopwatch.StartNew();
            // Meant for code inside Ui.Run, since DoEvents pumps the calling thread's queue. The
            // 20 ms sleep keeps the loop from spinning.
            while (!aCondition())
            {
                Assert.True(vWatch.ElapsedMilliseconds < 10000, "Timed out waiting for " + aWhat);
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// Starts the client's sign-in window as the program does, against the API stand-in, and
    /// records the links the client opens through a stand-in xdg-open on PATH.
    /// </summary>
    public static class Client
    {
        /// <summary>
        /// Credentials that SignIn asserts a successful sign-in with and that ServerUserSettings
        /// sends.
        /// </summary>
        public const string Email = "user@customer.example";
        public const string Password = "Welcome01";
        /// <summary>
        /// Key under HKEY_CURRENT_USER that Start deletes to erase kept sessions and choices.
        /// </summary>
        public const string RegistryKey = @"Software\BravaLor\BravaLor Client";
        public static readonly string Folder = Path.GetDirectoryName(typeof(SigninForm).Assembly.Location);
        /// <summary>
        /// File the xdg-open script appends to; OpenedLinks reads it back one link per line.
        /// </summary>
        public static readonly string Opened = Path.Combine(Folder, "opened-links.txt");
        public static readonly string LogFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BravaLor Client", "BravaLor Client.log");

        static Client()
        {
            Environment.CurrentDirectory = Folder;
            string vBin = Path.Combine(Folder, "test-bin");
            Directory.CreateDirectory(vBin);
            // The script echoes its first argument into Opened. chmod makes it runnable, and
            // putting its folder first on PATH makes it found before any other xdg-open.
            File.WriteAllText(Path.Combine(vBin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> \"" + Opened + "\"\n");
            Process.Start("chmod", "+x \"" + Path.Combine(vBin, "xdg-open") + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", vBin + ":" + Environment.GetEnvironmentVariable("PATH"));
            // A server only starts when none answers, so one already running is reused. The search
            // walks up parent folders until one contains a folder named stubs.
            if (!ApiAnswers())
            {
                string vRoot = Folder;
                while (!Directory.Exists(Path.Combine(vRoot, "stubs")))
                {
                    vRoot = Path.GetDirectoryName(vRoot);
                }
                Process vServer = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(vRoot, "stubs/Server/bin/Debug/net48/Server.exe") + "\" 5080") { UseShellExecute = false });
                // The server is killed when the test domain unloads. The loop waits up to 20
                // seconds for an answer and then continues without raising an error.
                AppDomain.CurrentDomain.DomainUnload += (s, e) => vServer.Kill();
                var vWatch = Stopwatch.StartNew();
                while (!ApiAnswers() && vWatch.ElapsedMilliseconds < 20000)
                {
                    Thread.Sleep(200);
                }
            }
        }

        private static bool ApiAnswers()
        {
            // Any exception, including an error status that WebClient raises as WebException,
            // counts as not answering.
            try
            {
                using (var vClient = new WebClient())
                {
                    vClient.DownloadString("http://127.0.0.1:5080/api/GetProduct?application=recognitionconfigurationtool");
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        public static T Find<T>(Control aParent, string aName) where T : Control
        {
            // Searches nested controls too. Single throws when no control or more than one
            // matches, so a renamed or duplicated control fails the test at once.
            return (T)aParent.Controls.Find(aName, true).Single();
        }

        public static T FindByText<T>(Control aParent, string aText) where T : Control
        {
            // Unlike Find, looks only at the direct children of aParent.
            return aParent.Controls.OfType<T>().Single(c => c.Text == aText);
        }

        public static Form OpenForm(string aName)
        {
            // Last visible open form with that name, or null when none is open.
            return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Name == aName && f.Visible);
        }

        /// <summary>
        /// A first start: no kept session, no kept choices.
        /// </summary>
        public static SigninForm Start()
        {
            // The false argument means a missing key raises no error.
            Registry.CurrentUser.DeleteSubKeyTree(RegistryKey, false);
            return Show(new SigninForm());
        }

        public static SigninForm Show(SigninForm aForm)
        {
            aForm.Show();
            // DoEvents handles the messages that showing the form posted before the test reads its
            // controls.
            Application.DoEvents();
            return aForm;
        }

        public static void EnterAndSignIn(SigninForm aForm, string aEmail, string aPassword)
        {
            Find<TextBox>(aForm, "textBoxUsername").Text = aEmail;
            Find<TextBox>(aForm, "textBoxPassword").Text = aPassword;
            // PerformClick runs the Click handler at once; DoEvents then handles whatever that
            // handler posted.
            Find<Button>(aForm, "buttonSignin").PerformClick();
            Application.DoEvents();
        }

        public static SigninForm SignIn()
        {
            SigninForm vForm = Start();
            EnterAndSignIn(vForm, Email, Password);
            Assert.NotNull(vForm.mSigninResult);
            return vForm;
        }

        public static void Click(Control aParent, string aName)
        {
            Find<Button>(aParent, aName).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Signs out through the configuration window, or else only stops what the sign-in started,
        /// so that a kept session stays for the next start. Then closes every window.
        /// </summary>
        public static void Close(SigninForm aForm, bool aSignOut = true)
        {
            // The configuration window is shown first because PerformClick only clicks a button
            // that can be selected, which needs it visible.
            if (aForm.mSigninResult != null && aSignOut)
            {
                aForm.mConfigurationForm.Show();
                Click(aForm.mConfigurationForm, "buttonSignOut");
            }
            // Plugins are stopped and the hotkey unregistered even without sign-out, so nothing
            // started by this form keeps running into the next test.
            foreach (ICTIPlugin vPlugin in aForm.mPlugins)
            {
                vPlugin.Stop();
            }
            if (aForm.mHotkeyManager != null)
            {
                aForm.mHotkeyManager.Unregister();
                GC.SuppressFinalize(aForm.mHotkeyManager);
                aForm.mHotkeyManager.Dispose();
            }
            // ToList copies the matches first, because closing a form changes
            // Application.OpenForms during the loop.
            foreach (Form vForm in Application.OpenForms.Cast<Form>().Where(f => f.Name == "ToastNotification" || f.Name == "ScriptDetails").ToList())
            {
                vForm.Close();
            }
            aForm.mConfigurationForm?.Dispose();
            aForm.Dispose();
            Application.DoEvents();
        }

        public static Button OnOffButton(ConfigurationForm aConfig)
        {
            // The on/off button is the one in the connectors panel that carries a ButtonPluginTag
            // and has no text.
            return Find<Panel>(aConfig, "panelTelephonyConnectors").Controls.OfType<Button>().Single(b => b.Tag is ButtonPluginTag && b.Text == "");
        }

        /// <summary>
        /// Switches the StubPhone connector on through the Telephony connectors panel.
        /// </summary>
        public static void SwitchOn(SigninForm aForm)
        {
            Click(aForm.mConfigurationForm, "buttonMenuTelephonyConnectors");
            // The button is clicked only when the first plugin is off, so calling SwitchOn again
            // leaves an enabled plugin as it is.
            if (!aForm.mPlugins[0].Enabled)
            {
                OnOffButton(aForm.mConfigurationForm).PerformClick();
            }
        }

        /// <summary>
        /// A key pressed in a control, as its KeyDown handler receives it.
        /// </summary>
        public static void PressKey(Control aControl, Keys aKeyData)
        {
            // OnKeyDown is protected, so reflection calls it. This raises KeyDown without a real
            // key message, so no KeyPress or KeyUp follows.
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(aControl, new object[] { new KeyEventArgs(aKeyData) });
            Application.DoEvents();
        }

        /// <summary>
        /// The user settings the API stand-in keeps, as the next sign-in gets them.
        /// </summary>
        public static UserSettings ServerUserSettings()
        {
            using (var vClient = new WebClient())
            {
                // Basic authentication with the test credentials. The token answer carries the
                // user settings as a JSON string, which the client's own FromJson parses.
                vClient.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Email + ":" + Password));
                var vAnswer = Newtonsoft.Json.JsonConvert.DeserializeObject<Gaara2.Models.ResponseApiToken>(vClient.UploadString("http://127.0.0.1:5080/api/GetApiToken", "{}"));
                var vSettings = new UserSettings();
                vSettings.FromJson(vAnswer.UserSettings);
                return vSettings;
            }
        }

        public static string[] OpenedLinks()
        {
            // An empty array when no link has been opened yet.
            return File.Exists(Opened) ? File.ReadAllLines(Opened) : new string[0];
        }

        public static string Log()
        {
            // An empty string when the client has not written a log yet.
            return File.Exists(LogFile) ? File.ReadAllText(LogFile) : "";
        }
    }
}

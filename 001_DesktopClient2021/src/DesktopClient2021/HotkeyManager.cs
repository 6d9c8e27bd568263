/*
 * Turns a global hotkey into a call request by way of a hidden form that receives the Win32
 * messages. Register binds one key combination to the form's window under a single fixed id, and
 * WndProc reacts to the hotkey by waiting for Alt to be released and then sending a synthetic
 * Ctrl+C to the focused application. It also records that clipboard text is awaited. The form is a
 * clipboard format listener, so the resulting clipboard update comes back through WndProc. Text
 * read from the clipboard within ten seconds is raised through OnPerformMakeCall. mSuspended lets
 * callers mute the hotkey without unregistering it.
 */
using DesktopClient2021.Models;

using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DesktopClient2021
{
    public class HotkeyManager:Form
    {
        /// <summary>
        /// When true, hotkey messages are swallowed without copying or raising events.
        /// </summary>
        private bool mSuspended = false;
        /// <summary>
        /// Set when a hotkey press has just sent Ctrl+C; only then is the next clipboard update
        /// treated as the copied number.
        /// </summary>
        private bool mClipboardWaitingForText = false;
        /// <summary>
        /// Environment.TickCount when the copy was requested; paired with mClipboardWaitingForText
        /// to bound the wait to 10000 ms.
        /// </summary>
        private int mClipboardWaitingStartTick = 0;

        /// <summary>
        /// The only hotkey id this form uses, so at most one combination is registered at a time.
        /// </summary>
        private const int cHotkeyId = 0x4500;

        /// <summary>
        /// Mirrors what is currently registered; VirtualKey == Keys.None means nothing is
        /// registered.
        /// </summary>
        private HotkeyRecord mCurrentHotkey;

        private System.ComponentModel.IContainer components = null;

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        [DllImport("user32.dll")]
        public static extern short GetAsyncKeyState(System.Windows.Forms.Keys vKey);

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, uint dwExtraInfo);

        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern IntPtr AddClipboardFormatListener(IntPtr hWndNewViewer);

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

        public event EventHandler<EventArgs> OnHotkeyPressed;
        public event EventHandler<LogEventArgs> OnLog;
        public event EventHandler<StringEventArgs> OnPerformMakeCall;

        public HotkeyManager()
        {
            InitializeComponent();
            // Reading Handle creates the window if needed, so clipboard update messages are
            // delivered to this form from the start.
            AddClipboardFormatListener(Handle);

            mCurrentHotkey = new HotkeyRecord();
            mCurrentHotkey.Clear();
        }

        /// <summary>
        /// Releases the registration when the object is finalized.
        /// </summary>
        ~HotkeyManager()
        {
            Unregister();
        }

        /// <summary>
        /// Returns the live record rather than a copy, so later Register or Unregister calls change
        /// what the caller holds.
        /// </summary>
        public HotkeyRecord CurrentHotkey()
        {
            return mCurrentHotkey;
        }

        protected void FireHotkeyPressedEvent()
        {
            OnHotkeyPressed(this, new EventArgs());
        }

        protected void FireLogEvent(LogLevelEnum aLogLevel, string aMessage)
        {
            OnLog(this, new LogEventArgs() { Message = aMessage, LogLevel = aLogLevel });
        }

        protected void FirePerformMakeCallEvent(string aNumber)
        {
            OnPerformMakeCall(this, new StringEventArgs() { Value = aNumber });
        }

        /// <summary>
        /// Builds the RegisterHotKey modifier mask (Alt = 1, Ctrl = 2, Shift = 4); for example
        /// Ctrl+Shift gives 2 + 4 = 6.
        /// </summary>
        protected int MakeModifiers(bool aModifierCtrl, bool aModifierAlt, bool aModifierShift)
        {
            int lResult = 0;

            if (aModifierAlt)
                lResult += 1;
            if (aModifierCtrl)
                lResult += 2;
            if (aModifierShift)
                lResult += 4;

            return lResult;
        }

        /// <summary>
        /// Synthesizes Ctrl+C in the foreground window after Alt is released, so the keystroke does
        /// not arrive as Ctrl+Alt+C.
        /// </summary>
        protected void PressCtrlC()
        {
            int lCounter = 0;
            // A negative GetAsyncKeyState result means the high bit is set, that is, Alt
            // (Keys.Menu) is currently held.
            bool lIsKeyDown = (HotkeyManager.GetAsyncKeyState(Keys.Menu) < -1);

            while (lIsKeyDown)
            {
                lCounter += 1;
                System.Threading.Thread.Sleep(100);
                // Fifty polls at 100 ms each give up after about 5 seconds, and no copy is
                // attempted in that case.
                if (lCounter == 50)
                {
                    FireLogEvent(LogLevelEnum.Warning, "GetAsyncKeyState Alt is still down after 5 seconds");
                    MessageBox.Show("Unable to copy a number to the clipboard while the Alt key is down");
                    return;
                }
                else
                {
                    lIsKeyDown = (HotkeyManager.GetAsyncKeyState(Keys.Menu) < -1);
                }
            }

            // Virtual key 17 is Ctrl and 67 is C. Flags 0 and 2 mean key down and key up, so the
            // order is Ctrl down, C down, C up, Ctrl up, with short pauses between steps.
            keybd_event(17, 0, 0, 0);
            System.Threading.Thread.Sleep(100);

            keybd_event(67, 0, 0, 0);
            System.Threading.Thread.Sleep(100);
            keybd_event(67, 0, 2, 0);
            System.Threading.Thread.Sleep(100);

            keybd_event(17, 0, 2, 0);
        }
        /// <summary>
        /// Drops any earlier registration first. A key of Keys.None counts as success with nothing
        /// registered, and a failed RegisterHotKey returns false and leaves mCurrentHotkey cleared.
        /// </summary>
        public bool Register(HotkeyRecord aHotkey)
        {
            Unregister();
            if (aHotkey.VirtualKey != System.Windows.Forms.Keys.None)
            {
                if (RegisterHotKey(this.Handle, cHotkeyId, MakeModifiers(aHotkey.ModifierCtrl, aHotkey.ModifierAlt, aHotkey.ModifierShift), (int)aHotkey.VirtualKey))
                {
                    // The fields are copied into the existing record, so callers holding the
                    // record from CurrentHotkey() see the new values.
                    mCurrentHotkey.ModifierCtrl = aHotkey.ModifierCtrl;
                    mCurrentHotkey.ModifierAlt = aHotkey.ModifierAlt;
                    mCurrentHotkey.ModifierShift = aHotkey.ModifierShift;
                    mCurrentHotkey.VirtualKey = aHotkey.VirtualKey;
                    return true;
                }
                else
                    return false;
            }
            else
                return true;
        }

        public void Suspend(bool aFlag)
        {
            mSuspended = aFlag;
        }

        public void Unregister()
        {
            // Does nothing if nothing is registered, so it can be called repeatedly, as Register
            // and the finalizer do.
            if (mCurrentHotkey.VirtualKey != System.Windows.Forms.Keys.None)
            {
                UnregisterHotKey(this.Handle, cHotkeyId);

                mCurrentHotkey.ModifierCtrl = false;
                mCurrentHotkey.ModifierAlt = false;
                mCurrentHotkey.ModifierShift = false;
                mCurrentHotkey.VirtualKey = System.Windows.Forms.Keys.None;
            }
        }

        protected override void WndProc(ref Message aMessage)
        {
            // 786 is WM_HOTKEY (0x0312). It is handled here and never passed to the base class,
            // even while suspended.
            if (aMessage.Msg == 786)
            {
                if (!mSuspended)
                {
                    FireLogEvent(LogLevelEnum.Info, "WM_HOTKEYPRESSED message received. Ticks=" + Environment.TickCount);
                    FireHotkeyPressedEvent();

                    mClipboardWaitingForText = true;
                    mClipboardWaitingStartTick = Environment.TickCount;
                    // The copied text arrives later as a clipboard update message, which the
                    // branch below handles.
                    PressCtrlC(); // this starts the process to get text on the clipboard
                                  // the handler for this is further below in WM_CLIPBOARDUPDATE
                }
            }
            else if (aMessage.Msg == 797)
            {
                // Accepts the update only within 10000 ms of the hotkey. For example, a start at
                // 50000 with an update at 58000 passes (50000 > 48000), but an update at 61000
                // fails (50000 > 51000 is false) and the wait is cancelled.
                if (mClipboardWaitingForText && mClipboardWaitingStartTick > Environment.TickCount - 10000)
                {
                    FireLogEvent(LogLevelEnum.Info, "WM_CLIPBOARDUPDATE message received. Ticks=" + Environment.TickCount);
                    // The flag is cleared before reading, so only the first qualifying update per
                    // hotkey press is used.
                    mClipboardWaitingForText = false;
                    mClipboardWaitingStartTick = 0;

                    IDataObject lDataObject;
                    string lStringToSend = null;
                    string lWarningText = "";

                    lDataObject = Clipboard.GetDataObject();
                    if (lDataObject.GetDataPresent(DataFormats.Rtf))
                    {
                        lStringToSend = (string)lDataObject.GetData(DataFormats.Text, true);
                    }


                    // Whichever of HTML, plain text or Unicode text is present, the value is
                    // requested as DataFormats.Text with conversion allowed.
                    if (lDataObject.GetDataPresent(DataFormats.Html))
                    {
                        lStringToSend = (string)lDataObject.GetData(DataFormats.Text, true);
                    }
                    else if (lDataObject.GetDataPresent(DataFormats.Text))
                    {
                        lStringToSend = (string)lDataObject.GetData(DataFormats.Text, true);
                    }
                    else if (lDataObject.GetDataPresent(DataFormats.UnicodeText))
                    {
                        lStringToSend = (string)lDataObject.GetData(DataFormats.Text, true);
                    }
                    else
                    {
                        lWarningText = "Unknown clipboard format";
                    }

                    // Non-empty text becomes a call request. The message box appears only when no
                    // known format matched, and empty text is otherwise ignored silently.
                    if (!String.IsNullOrEmpty(lStringToSend))
                    {
                        FirePerformMakeCallEvent(lStringToSend);
                    }
                    else if (!String.IsNullOrEmpty(lWarningText))
                    {
                        MessageBox.Show(lWarningText);
                    }
                }
                else
                {
                    // An update that is unexpected or too late resets the wait state, so a stale
                    // flag cannot capture a later copy.
                    mClipboardWaitingForText = false;
                    mClipboardWaitingStartTick = 0;
                }
            }
            else
            {
                base.WndProc(ref aMessage);
            }

        }

        /// <summary>
        /// Disposes designer components, then lets the base form release its window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup for a form that has no taskbar entry or icon, since it exists only to own
        /// a window handle.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // HotkeyManager
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(361, 125);
            this.Name = "HotkeyManager";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "HotkeyManager";
            this.ResumeLayout(false);

        }

    }
}

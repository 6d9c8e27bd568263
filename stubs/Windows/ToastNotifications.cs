// Stand-in for the Windows notification centre (Windows.UI.Notifications, Windows.Data.Xml.Dom and
// Windows.Foundation), which Mono does not have. Only the members Notifier uses: a toast is shown as a
// small topmost window with its <text> lines, its <image> and one button per <action>.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}

namespace Windows.Data.Xml.Dom
{
    public class XmlDocument
    {
        internal readonly System.Xml.XmlDocument Document = new System.Xml.XmlDocument();

        // Throws System.Xml.XmlException on invalid XML, as the Windows class throws on it.
        public void LoadXml(string xml)
        {
            Document.LoadXml(xml);
        }
    }
}

namespace Windows.UI.Notifications
{
    using Windows.Data.Xml.Dom;
    using Windows.Foundation;

    public enum ToastDismissalReason
    {
        UserCanceled,
        ApplicationHidden,
        TimedOut
    }

    public class ToastActivatedEventArgs
    {
        public string Arguments { get; internal set; }
    }

    public class ToastDismissedEventArgs
    {
        public ToastDismissalReason Reason { get; internal set; }
    }

    public class ToastFailedEventArgs
    {
        public Exception ErrorCode { get; internal set; }
    }

    public class ToastNotification
    {
        internal readonly XmlDocument Content;
        internal Form Window;
        internal bool Closing;

        public ToastNotification(XmlDocument content)
        {
            Content = content;
        }

        public event TypedEventHandler<ToastNotification, object> Activated;
        public event TypedEventHandler<ToastNotification, ToastDismissedEventArgs> Dismissed;
        public event TypedEventHandler<ToastNotification, ToastFailedEventArgs> Failed;

        internal void RaiseActivated(string arguments)
        {
            Activated?.Invoke(this, new ToastActivatedEventArgs { Arguments = arguments });
        }

        internal void RaiseDismissed(ToastDismissalReason reason)
        {
            Dismissed?.Invoke(this, new ToastDismissedEventArgs { Reason = reason });
        }

        internal void RaiseFailed(Exception error)
        {
            Failed?.Invoke(this, new ToastFailedEventArgs { ErrorCode = error });
        }
    }

    public static class ToastNotificationManager
    {
        public static ToastNotifier CreateToastNotifier(string applicationId)
        {
            return new ToastNotifier(applicationId);
        }
    }

    public class ToastNotifier
    {
        private readonly string mApplicationId;

        internal ToastNotifier(string applicationId)
        {
            mApplicationId = applicationId;
        }

        public void Show(ToastNotification notification)
        {
            Form window;
            try
            {
                window = MakeWindow(notification);
            }
            catch (Exception e)
            {
                notification.RaiseFailed(e);
                return;
            }
            notification.Window = window;
            window.FormClosed += (sender, args) =>
            {
                if (!notification.Closing)
                {
                    notification.Closing = true;
                    notification.RaiseDismissed(ToastDismissalReason.UserCanceled);
                }
            };
            // Windows dismisses a toast that times out with the reason TimedOut; this stub never
            // raises TimedOut, and the window stays open until it is closed.
            window.Show();
        }

        public void Hide(ToastNotification notification)
        {
            if (notification.Window != null && !notification.Closing)
            {
                notification.Closing = true;
                notification.Window.Close();
                notification.RaiseDismissed(ToastDismissalReason.ApplicationHidden);
            }
        }

        private Form MakeWindow(ToastNotification notification)
        {
            var toast = notification.Content.Document.DocumentElement;
            if (toast == null || toast.Name != "toast")
            {
                throw new ArgumentException("The notification has no <toast> element");
            }

            var window = new Form
            {
                Name = "ToastNotification",
                Text = mApplicationId,
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                TopMost = true,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.Manual,
                Size = new Size(360, 200),
                BackColor = Color.White,
            };
            var area = Screen.PrimaryScreen.WorkingArea;
            window.Location = new Point(area.Right - window.Width - 8, area.Bottom - window.Height - 8);

            var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            window.Controls.Add(layout);

            foreach (System.Xml.XmlNode text in toast.SelectNodes("visual/binding/text"))
            {
                layout.Controls.Add(new Label { Text = text.InnerText, AutoSize = true, MaximumSize = new Size(330, 0) });
            }

            foreach (System.Xml.XmlElement image in toast.SelectNodes("visual/binding/image"))
            {
                layout.Controls.Add(new PictureBox { Name = "image", WaitOnLoad = true, ImageLocation = image.GetAttribute("src"), Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.Zoom });
            }

            var buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.LeftToRight, MaximumSize = new Size(330, 0) };
            foreach (System.Xml.XmlElement action in toast.SelectNodes("actions/action"))
            {
                var button = new Button { Text = action.GetAttribute("content"), Tag = action.GetAttribute("arguments"), AutoSize = true };
                // Only the action buttons raise Activated in this stub; Windows also raises it,
                // with the toast's launch argument, when the body of the toast is clicked.
                button.Click += (sender, args) =>
                {
                    notification.Closing = true;
                    window.Close();
                    notification.RaiseActivated((string)((Button)sender).Tag);
                };
                buttons.Controls.Add(button);
            }
            layout.Controls.Add(buttons);

            return window;
        }
    }
}

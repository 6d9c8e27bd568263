using DesktopClient2021.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Data.Xml.Dom;
using Windows.Foundation;
using Windows.UI.Notifications;

namespace DesktopClient2021
{
    /// <summary>
    /// Wraps a Windows toast notifier for one app user model id and keeps the last shown toast so
    /// that it can be hidden or, for calls, repeated.
    /// </summary>
    public class Notifier
    {
        private readonly string mAppUserModelId;
        private readonly Windows.UI.Notifications.ToastNotifier mNotifier = null;

        //last notification
        private ToastNotification mLastNotification = null;

        //last notification if its a call notification
        private string mLastCallNotificationXml = null;

        //create notifier
        public Notifier(string aAppUserModelId)
        {
            mAppUserModelId = aAppUserModelId;
            // The id must match the one registered for the application, otherwise Windows does not
            // show the toasts.
            mNotifier = ToastNotificationManager.CreateToastNotifier(mAppUserModelId);
        }

        //clear information about call notification - only a call notification can be repeated
        public void ClearNotification()
        {
            // After this, neither hiding the current toast nor repeating is possible until a new
            // toast is shown.
            mLastNotification = null;
            mLastCallNotificationXml = null;
        }

        //repeat notification
        public void RepeatNotification()
        {
            if (mLastCallNotificationXml != null)
            {
                // The stored XML is shown again as a new toast with new handlers; the older one is
                // hidden first.
                ShowNotification(mLastCallNotificationXml, true);
            }
        }

        //hide the last notification
        protected void HideLastNotification()
        {
            if (mLastNotification != null)
            {
                try
                {
                    if (mNotifier != null)
                    {
                        mNotifier.Hide(mLastNotification);
                    }
                }
                catch (Exception e)
                {
                    //log message
                    Log(LogLevelEnum.Error, $"Error hiding previous Toast. E={e.Message}");
                }
            }
        }

        //action definitions
        protected string MakeNotificationActionsXml(List<NotifierActionRecord> aActions)
        {
            // An empty list or null still produces an empty <actions></actions> element, which is
            // valid toast XML.
            string result = "<actions>";

            //prepare actions if any - this adds a button to the notification - data is then passed with new command "action"
            if (aActions != null)
            {
                foreach (NotifierActionRecord currRec in aActions)
                {
                    // The caption is escaped; ActionBase64 holds only base64 characters.
                    result += $"<action activationType=\"foreground\" content=\"{System.Security.SecurityElement.Escape(currRec.Caption)}\" arguments=\"{currRec.ActionBase64}\"/>";
                }
            }

            result += "</actions>";

            return result;
        }

        //make notification xml with info
        protected string MakeNotificationXml(string aIconPath, string aHeader, string aBody, List<NotifierActionRecord> aActions)
        {
            // Only '&' and '<' are escaped; '&' must go first, otherwise the '&' of "&lt;" would
            // be escaped again into "&amp;lt;".
            aHeader = aHeader.Replace("&", "&amp;");
            aHeader = aHeader.Replace("<", "&lt;");
            aBody = aBody.Replace("&", "&amp;");
            aBody = aBody.Replace("<", "&lt;");

            //format notification
            string r;

            // ToastGeneric shows the first text as the title and the second as the body.
            r = "<toast><visual><binding template=\"ToastGeneric\">" +
                     $"<text>{aHeader}</text>" +
                     $"<text>{aBody}</text>" +
                     (File.Exists(aIconPath) ? $"<image placement=\"appLogoOverride\" src=\"{System.Security.SecurityElement.Escape(aIconPath)}\"/>" : "") +
                      "</binding></visual>" +
                      MakeNotificationActionsXml(aActions) +
                      "</toast>";

            return r;
        }

        //toast notification activated
        protected void ToastActivated(object aToastArgs)
        {
            //clicked notification
            if (aToastArgs is Windows.UI.Notifications.ToastActivatedEventArgs)
            {
                Windows.UI.Notifications.ToastActivatedEventArgs args = (Windows.UI.Notifications.ToastActivatedEventArgs)aToastArgs;

                //event about activation
                OnNotificationActivated.Invoke(this, new StringEventArgs() { Value = args.Arguments });
            }
        }

        //toast notification dismissed
        protected void ToastDismissed(object aToastArgs)
        {
            if (aToastArgs is Windows.UI.Notifications.ToastDismissedEventArgs)
            {
                Windows.UI.Notifications.ToastDismissedEventArgs args = (Windows.UI.Notifications.ToastDismissedEventArgs)aToastArgs;

                //notification dismissed - send event with reason
                switch (args.Reason)
                {
                    case ToastDismissalReason.ApplicationHidden:
                        // Hiding a toast through HideLastNotification also ends up here, with the
                        // reason ApplicationHidden.
                        OnNotificationDismissed.Invoke(this, new StringEventArgs() { Value = "Application hidden" });
                        break;
                    case ToastDismissalReason.TimedOut:
                        OnNotificationDismissed.Invoke(this, new StringEventArgs() { Value = "Timed out" });
                        break;
                    case ToastDismissalReason.UserCanceled:
                        OnNotificationDismissed.Invoke(this, new StringEventArgs() { Value = "User canceled" });
                        break;
                    default:
                        OnNotificationDismissed.Invoke(this, new StringEventArgs() { Value = "Unknown reason" });
                        break;
                };
            }
        }

        //toast notification failed
        protected void ToastFailed(object aToastArgs)
        {
            if (aToastArgs is Windows.UI.Notifications.ToastFailedEventArgs)
            {
                Windows.UI.Notifications.ToastFailedEventArgs args = (Windows.UI.Notifications.ToastFailedEventArgs)aToastArgs;

                //event about fail
                OnNotificationFailed.Invoke(this, new StringEventArgs() { Value = args.ErrorCode.Message });
            }
        }

        //show notification
        protected void ShowNotification(string aNotificationXML, bool aCallNotification)
        {
            Windows.Data.Xml.Dom.XmlDocument document = new Windows.Data.Xml.Dom.XmlDocument();

            try
            {
                document.LoadXml(aNotificationXML);
            }
            catch (Exception e)
            {
                //log something to logger - this means the xml is wrong
                Log(LogLevelEnum.Error, $"Error creating XmlDocument. Most likely, the xml is invalid. E={e.Message}");
                // Nothing is hidden or stored when the XML is invalid.
                return;
            }

            // The previous toast is hidden only after the new XML has loaded, so invalid XML
            // leaves the old toast on screen.
            HideLastNotification();

            try
            {
                //create notification
                mLastNotification = new ToastNotification(document);

                //set callbacks
                mLastNotification.Activated += (ToastNotification sender, object args) =>
                {
                    //an action was taken - either button was pressed or the toast was clicked (one can distinguish by analyzing arguments)
                    ToastActivated(args);
                };

                mLastNotification.Dismissed += (ToastNotification sender, ToastDismissedEventArgs args) =>
                {
                    //dismissed
                    ToastDismissed(args);
                };

                mLastNotification.Failed += (ToastNotification sender, ToastFailedEventArgs args) =>
                {
                    //fail
                    ToastFailed(args);
                };

                //call notification -> set for repeat option
                if (aCallNotification)
                {
                    // Only call toasts are remembered for repeat; a later error, info or warning
                    // toast replaces mLastNotification but leaves this XML, so RepeatNotification
                    // still shows the last call.
                    mLastCallNotificationXml = aNotificationXML;
                }

                //show notification
                try
                {
                    // The toast object is stored before Show, so a failure in Show still leaves it
                    // as the last notification.
                    if (mNotifier != null)
                    {
                        mNotifier.Show(mLastNotification);
                    }
                }
                catch (Exception e)
                {
                    //log message
                    Log(LogLevelEnum.Error, $"Error showing Toast. E={e.Message}");
                }
            }
            catch (Exception e)
            {
                //log something to logger - this means the notification was not created because of error
                Log(LogLevelEnum.Error, $"Error creating Toast. E={e.Message}");
            }
        }

        //log message
        protected void Log(LogLevelEnum aLogLevel, string aMessage)
        {
            // Throws NullReferenceException if no handler is attached to OnLog; the other events
            // are raised the same way.
            OnLog.Invoke(this, new LogEventArgs() { LogLevel = aLogLevel, Message = aMessage });
        }

        //events

        //event about notification activation
        public event EventHandler<StringEventArgs> OnNotificationActivated;

        //event about notification dismissal - form args: reason
        public event EventHandler<StringEventArgs> OnNotificationDismissed;

        //event about notification failure - form args: error message
        public event EventHandler<StringEventArgs> OnNotificationFailed;

        //log event
        public event EventHandler<LogEventArgs> OnLog;

        //public functions

        //show incoming call notification - header with inbound or outbound call and body with remote number
        public void ShowCallNotification(string aIconPath, List<string> aLines, List<NotifierActionRecord> aActions)
        {
            // Needs at least a header and a body; with more than two lines, all lines after the
            // first are joined by newlines into the body, e.g. ["In", "123", "Bob"] gives header
            // "In" and body "123\r\nBob".
            if (aLines.Count<2)
            {
                //exception - must have two lines to show
                Log(LogLevelEnum.Error, $"Unable to show toast. Notification needs a header and a body");
                return;
            }

            string first = aLines[0];
            // The caller's list is modified: the first entry is removed, so the same list passed
            // again loses another line.
            aLines.RemoveAt(0);
            string rest = String.Join(Environment.NewLine, aLines);

            //format valid notification
            string notificationText = MakeNotificationXml(aIconPath, first, rest, aActions);

            //show notification
            ShowNotification(notificationText, true);
        }

        //show predefined notification
        public void ShowStandardErrorNotification(string aHeader, string aBody, List<NotifierActionRecord> aActions=null)
        {
            String location = Assembly.GetExecutingAssembly().Location;
            // The trailing separator is trimmed so that adding one back gives exactly one, e.g.
            // "C:\App" plus "\error.png".
            String folder = Path.GetDirectoryName(location).TrimEnd(Path.DirectorySeparatorChar);

            //format valid notification
            string notificationText = MakeNotificationXml($"{folder}{Path.DirectorySeparatorChar}error.png", aHeader, aBody, aActions);

            //show notification
            ShowNotification(notificationText, false);
        }

        public void ShowStandardInfoNotification(string aHeader, string aBody, List<NotifierActionRecord> aActions = null)
        {
            String location = Assembly.GetExecutingAssembly().Location;
            String folder = Path.GetDirectoryName(location).TrimEnd(Path.DirectorySeparatorChar);

            //format valid notification
            string notificationText = MakeNotificationXml($"{folder}{Path.DirectorySeparatorChar}info.png", aHeader, aBody, aActions);

            //show notification
            ShowNotification(notificationText, false);
        }

        public void ShowStandardWarningNotification(string aHeader, string aBody, List<NotifierActionRecord> aActions = null)
        {
            String location = Assembly.GetExecutingAssembly().Location;
            String folder = Path.GetDirectoryName(location).TrimEnd(Path.DirectorySeparatorChar);

            //format valid notification
            string notificationText = MakeNotificationXml($"{folder}{Path.DirectorySeparatorChar}warning.png", aHeader, aBody, aActions);

            //show notification
            ShowNotification(notificationText, false);
        }
    }
}

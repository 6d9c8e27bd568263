using System;

namespace DesktopClient2021
{
    // selection of notification action
    public class NotifierActionRecord 
    {
        // action button que
        public string ActionBase64 { get; set; }

        // action button caption
        public string Caption { get; set; }
    }

    // screenpop executer log event
    public class ScreenpopExecuterLogEventArgs : EventArgs
    {
        // message
        public string Message { get; set; }
    }
}

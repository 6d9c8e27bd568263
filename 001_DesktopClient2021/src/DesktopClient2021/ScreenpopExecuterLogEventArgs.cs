using System;

namespace DesktopClient2021
{
    // selection of notification action
    public partial class NotifierActionRecord 
    {
    }

    // screenpop executer log event
    public class ScreenpopExecuterLogEventArgs : EventArgs
    {
        // message
        public string Message { get; set; }
    }
}

/*
 * Pairs a display caption with an action held as Base64 text.
 */
namespace DesktopClient2021
{
    public partial class NotifierActionRecord
    {
        public string Caption { get; set; }
        public string ActionBase64 { get; set; }
    }
}

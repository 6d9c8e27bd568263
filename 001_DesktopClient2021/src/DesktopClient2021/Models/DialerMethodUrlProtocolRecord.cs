/*
 * Declares the URL protocols a dialer can use and the three states a protocol's registration can
 * report.
 */
using Newtonsoft.Json;

namespace DesktopClient2021.Models
{
    public enum DialerMethodUrlProtocolEnum
    {
        callto,
        tel,
        lync,
        skype,
        dial,
        phone,
        ucdial,
        sip
    }

    public enum DialerMethodUrlProtocolStateEnum
    {
        ok,
        registedtoanotherapplication,
        notactive
    }
}

/*
 * Four log levels, declared from Error first to Trace last.
 */
using Newtonsoft.Json;

namespace DesktopClient2021.Models
{
    public enum LogLevelEnum
    {
        Error,
        Warning,
        Info,
        Trace
    }
}

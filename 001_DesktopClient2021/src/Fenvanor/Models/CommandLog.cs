/*
 * Holds one log entry made of a timestamp, a type tag and a message text, and Example fills one in
 * and returns it as indented Newtonsoft JSON.
 */
using System;
using Newtonsoft.Json;

namespace Fenvanor.Models
{
    public class CommandLog
    {
        public DateTime ClientTime { get; set; } = DateTime.MinValue;
        public string MessageType { get; set; } = "";
        public string Message { get; set; } = "";

        public static string Example()
        {
            CommandLog commandLog = new CommandLog();
            // DateTime.Now has local kind, so the serialized time carries the machine's UTC
            // offset.
            commandLog.ClientTime = DateTime.Now;
            commandLog.MessageType = "[CLIENT]";
            commandLog.Message = "This statement is false";
            return JsonConvert.SerializeObject(commandLog, Formatting.Indented);
        }
    }
}

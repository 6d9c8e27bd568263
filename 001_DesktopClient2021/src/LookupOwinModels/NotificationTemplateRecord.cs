/*
 * Models a notification as a header line plus a list of body lines. A three-int constructor fills
 * in a sample, and Example serializes that sample as indented JSON.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LookupOwinModels
{
    [Serializable()]
    public class NotificationTemplateRecord
    {
        public string Header { get; set; } = "";
        public List<String> Body { get; set; } = new List<String>();

        public NotificationTemplateRecord()
        {
            Body = new List<String>();
            Header = "";
        }

        public NotificationTemplateRecord(int i1, int i2, int i3)
        {
            Body = new List<String>();
            // The $(...) and #(...) markers are stored as literal text; nothing in this class
            // expands them.
            Body.Add("Name: $(Name)");
            Body.Add("Phone: #(Caller number)");
            Header = "Incoming call";
        }

        public static NotificationTemplateRecord ExampleObject()
        {
            return new NotificationTemplateRecord(0, 0, 0);
        }

        public static string Example()
        {
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }
    }
}

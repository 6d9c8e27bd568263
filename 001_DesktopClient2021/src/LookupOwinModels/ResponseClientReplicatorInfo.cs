/*
 * Groups three lists into one serializable object: names, call-field script names and full
 * integration records. The parameterless constructor leaves all three empty but non-null. The
 * three-int constructor puts one sample entry in each, and Example serializes that sample as
 * indented JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LookupOwinModels
{
    [Serializable()]
    public class ResponseClientReplicatorInfo
    {
        /// <summary>
        /// The three lists are independent; nothing here keeps ReplicatorNames matched to
        /// Integrations by index or by count.
        /// </summary>
        public List<string> ReplicatorNames { get; set; } = new List<string>();
        public List<string> CallFieldScriptNames { get; set; } = new List<string>();
        public List<ReplicatorInfoRecord> Integrations { get; set; } = new List<ReplicatorInfoRecord>();

        public ResponseClientReplicatorInfo()
        {
            ReplicatorNames = new List<string>();
            CallFieldScriptNames = new List<string>();
            Integrations = new List<ReplicatorInfoRecord>();
        }

        public ResponseClientReplicatorInfo(int i1, int i2, int i3)
        {
            ReplicatorNames = new List<string>();
            ReplicatorNames.Add("Salesforce");
            CallFieldScriptNames = new List<string>();
            CallFieldScriptNames.Add("Add contact");
            Integrations = new List<ReplicatorInfoRecord>();
            // Reuses ReplicatorInfoRecord's sample constructor, so Example's output embeds that
            // whole nested sample.
            Integrations.Add(new ReplicatorInfoRecord(0, 0, 0));
        }

        public static ResponseClientReplicatorInfo ExampleObject()
        {
            return new ResponseClientReplicatorInfo(0, 0, 0);
        }

        public static string Example()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(ExampleObject(), Newtonsoft.Json.Formatting.Indented);
        }
    }
}

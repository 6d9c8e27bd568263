/*
 * Describes one script attached to an integration in a lookup result: a name, a type, nested
 * settings, an auto-execute flag and an optional last-modified time. Example serializes the
 * three-int sample as indented JSON.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace LookupOwinModels
{
    [Serializable()]
    public class ResponseLookupNumberIntegrationScript
    {
        public string Name { get; set; } = "";
        public string Type { get; set; } = "";
        public ResponseLookupNumberScriptSettings Settings { get; set; } = new ResponseLookupNumberScriptSettings();

        public bool AutoExecute { get; set; } = false;

        /// <summary>
        /// Dropped from JSON only when null. Both constructors assign a string, so the key is
        /// written unless a caller sets it to null; from the parameterless constructor it appears
        /// as "".
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string LastModified { get; set; } = null;

        public ResponseLookupNumberIntegrationScript()
        {
            Name = "";
            Type = "";
            Settings = new ResponseLookupNumberScriptSettings();
            AutoExecute = false;
            LastModified = "";
        }

        public ResponseLookupNumberIntegrationScript(int i1, int i2, int i3)
        {
            Name = "Show contact";
            Type = "Open webpage";
            // The nested settings come from ResponseLookupNumberScriptSettings' own three-int
            // constructor, so Example's output nests that sample.
            Settings = new ResponseLookupNumberScriptSettings(1, 1, 1);
            AutoExecute = false;
            LastModified = "2021-05-28T09:41:15Z";
        }

        public static ResponseLookupNumberIntegrationScript ExampleObject()
        {
            return new ResponseLookupNumberIntegrationScript(0, 0, 0);
        }

        public static string Example()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }
    }
}

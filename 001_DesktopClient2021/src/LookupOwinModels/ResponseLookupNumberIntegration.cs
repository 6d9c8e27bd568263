/*
 * Describes one integration's part in a number-lookup result: identifiers, its scripts, import
 * details and two field-name strings. Most properties are skipped in JSON when null. The
 * parameterless constructor nulls ApplicationName, LastImport and RecordsImported, so its JSON
 * lacks those keys. The three-int constructor fills in a sample, and Example serializes it as
 * indented JSON.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace LookupOwinModels
{
    [Serializable()]
    public class ResponseLookupNumberIntegration
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string IntegrationGuid { get; set; } = "";
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ApplicationName { get; set; } = "";
        public List<ResponseLookupNumberIntegrationScript> Scripts { get; set; } = new List<ResponseLookupNumberIntegrationScript>();
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string LastImport { get; set; } = null;
        /// <summary>
        /// DefaultValue("") changes Newtonsoft output only when DefaultValueHandling is set. Here
        /// only NullValueHandling applies, so an empty string is still written and only null is
        /// dropped.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue("")]
        public string NameField { get; set; } = "";
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue("")]
        public string OrganizationField { get; set; } = "";
        /// <summary>
        /// DebuggerBrowsable Never hides this backing field in the debugger, so only
        /// RecordsImported shows there. default(int?) is null, so the count is left out of the JSON
        /// until it is assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? recordsImported = default(int?);
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? RecordsImported { get { return recordsImported; } set { recordsImported = value; } }

        public ResponseLookupNumberIntegration()
        {
            IntegrationGuid = "";
            // Null here, not "", so a record built this way has no ApplicationName key in its
            // JSON.
            ApplicationName = null;
            Scripts = new List<ResponseLookupNumberIntegrationScript>();
            LastImport = null;
            RecordsImported = default(int?);
        }

        /// <summary>
        /// NameField and OrganizationField are not set here, so the sample serializes them as empty
        /// strings.
        /// </summary>
        public ResponseLookupNumberIntegration(int i1, int i2, int i3)
        {
            IntegrationGuid = "Integration_00000000-0000-0000-0000-000000000000";
            ApplicationName = "Zoho";
            Scripts = new List<ResponseLookupNumberIntegrationScript>() { new ResponseLookupNumberIntegrationScript(1, 1, 1) };
            LastImport = "2021-05-28T09:41:15Z";
            RecordsImported = 12447;
        }

        public static ResponseLookupNumberIntegration ExampleObject()
        {
            return new ResponseLookupNumberIntegration(0, 0, 0);
        }

        public static string Example()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }

    }
}

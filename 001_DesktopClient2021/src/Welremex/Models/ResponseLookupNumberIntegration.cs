using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin;

namespace Welremex.Models
{
    ///<summary>
    /// Info about integrations currently installed
    ///</summary>
    public class ResponseLookupNumberIntegration
    {

        ///<summary>
        /// Info about integrations currently installed

        /// IntegrationGuid is of string type. The identifier for the integration.
        ///</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string IntegrationGuid {get;set;} = "";

        ///<summary>
        /// Info about integrations currently installed

        /// ApplicationName is of string type. The app/datasource that is used.
        ///</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ApplicationName {get;set;} = "";

        ///<summary>
        /// Info about integrations currently installed

        /// Scripts is of ResponseLookupNumberIntegrationScript List type. Info about integrations currently installed
        ///</summary>
        public List<ResponseLookupNumberIntegrationScript> Scripts {get;set;} = new List<ResponseLookupNumberIntegrationScript>();

        ///<summary>
        /// Info about integrations currently installed

        /// LastImport is of string type. String containing the datetime in UTC when the last successfull import was executed in this format (YYYY-MM-DDTHH:MM:SSZ). Can be null when the integration has not been imported yet.
        ///</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string LastImport {get;set;} = null;

        ///<summary>
        /// Info about integrations currently installed

        /// RecordsImported is of int type. The current number of records that are imported.
        ///</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? RecordsImported { get; set; } = null;
            

        ///<summary>
        /// Info about integrations currently installed

        /// Example object for ResponseLookupNumberIntegration.
        ///</summary>
        public static ResponseLookupNumberIntegration ExampleObject()
        {
            // IntegrationGuid is not set here, so it serializes as an empty string. Null-ignore
            // removes only nulls, not empty strings, so the property still appears in the output.
            return new ResponseLookupNumberIntegration
            {
                ApplicationName = "Zoho",
                Scripts = new List<ResponseLookupNumberIntegrationScript>{
                    ResponseLookupNumberIntegrationScript.ExampleObject()
                },
                LastImport = "2021-05-28T09:41:15Z",
                RecordsImported = 12447
            };
        }

        ///<summary>
        /// Info about integrations currently installed
        
        /// The following function serializes and return a ResponseLookupNumberIntegration given only an example. 
        ///</summary>
        public static string Example()
        {
            // LastImport and RecordsImported are omitted while they are null. Scripts is always
            // written.
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }

        /// <summary>
        /// LastImport and RecordsImported start as null, so a new instance carries no import
        /// details until they are assigned.
        /// </summary>
        public ResponseLookupNumberIntegration()
        {
            
        }
    }
}

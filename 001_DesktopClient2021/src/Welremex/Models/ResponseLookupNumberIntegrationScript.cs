using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin;

namespace Welremex.Models
{
    ///<summary>
    /// Represents a script on a call item.
    ///</summary>
    public class ResponseLookupNumberIntegrationScript
    {

        ///<summary>
        /// Represents a script on a call item.

        /// Name is of string type. The name of the script
        ///</summary>
        public string Name {get;set;} = "";

        ///<summary>
        /// Represents a script on a call item.

        /// Type is of string type. The type of script to execute
        ///</summary>
        public string Type {get;set;} = "";

        ///<summary>
        /// Represents a script on a call item.

        /// Settings is of ResponseLookupNumberScriptSettings type. The settings of the script
        ///</summary>
        public ResponseLookupNumberScriptSettings Settings {get;set;} = new ResponseLookupNumberScriptSettings();

        ///<summary>
        /// Represents a script on a call item.

        /// AutoExecute is of bool type. True|False whether the script should be ran when a call arrives. only executed when there is a single match.
        ///</summary>
        public bool AutoExecute {get;set;} = false;

        ///<summary>
        /// Represents a script on a call item.

        /// LastModified is of string type. String containing the datetime in UTC when the script was created or last modified in this format YYYY-MM-DDTHH:MM:SSZ,
        ///</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string LastModified {get;set;} = null;

        ///<summary>
        /// Represents a script on a call item.

        /// Example object for ResponseLookupNumberIntegrationScript.
        ///</summary>
        public static ResponseLookupNumberIntegrationScript ExampleObject()
        {
            // Settings fills only WebPage, which suits the Open webpage type. Every other settings
            // field stays null and is dropped from the JSON.
            return new ResponseLookupNumberIntegrationScript
            {
                Name = "Show contact",
                Type = "Open webpage",
                Settings = new ResponseLookupNumberScriptSettings{
                    WebPage = "https://www.zoho.com/contact?id=1052"
                },
                AutoExecute = false,
                LastModified = "2021-05-28T09:41:15Z"
            };
        }

        ///<summary>
        /// Represents a script on a call item.
        
        /// The following function serializes and return a ResponseLookupNumberIntegrationScript given only an example. 
        ///</summary>
        public static string Example()
        {
            // LastModified is left out of the output when it is null. The other properties are
            // always written.
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }

        /// <summary>
        /// Settings starts as an empty settings object, which serializes as {} because all of its
        /// fields are null.
        /// </summary>
        public ResponseLookupNumberIntegrationScript()
        {
            
        }
    }
}

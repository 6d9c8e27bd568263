using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin;

namespace Welremex.Models
{
    /// <summary>
    /// Every property is nullable and ignores nulls, so the JSON carries only the settings that the
    /// script type uses. The same class is shared by integration scripts and by match scripts.
    /// </summary>
    public class ResponseLookupNumberScriptSettings
    {

        ///<summary>
        /// Represents a script on a call item.

        /// CSDFileName is of string type. 
        ///</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CSDFileName {get;set;} = null;

        ///<summary>
        /// Represents a script on a call item.

        /// CSDParams is of string, string Dictionary type. Dictionary containing csd params, {<parameter name>}={<parameter value>}.
        ///</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> CSDParams {get;set;} = null;

        ///<summary>
        /// Represents a script on a call item.

        /// ApplicationCaption is of string type. 
        ///</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ApplicationCaption {get;set;} = null;

        ///<summary>
        /// Represents a script on a call item.

        /// ApplicationExePath is of string type. 
        ///</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ApplicationExePath {get;set;} = null;

        ///<summary>
        /// Represents a script on a call item.

        /// ApplicationStartWhenNotActive is of bool type. 
        ///</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? ApplicationStartWhenNotActive { get; set; } = null;

        ///<summary>
        /// Represents a script on a call item.

        /// ApplicationArguments is of string type. 
        ///</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ApplicationArguments {get;set;} = null;

        ///<summary>
        /// Represents a script on a call item.

        /// WebPage is of string type. 
        ///</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string WebPage {get;set;} = null;

        ///<summary>
        /// Represents a script on a call item.

        /// KeyStrokes is of ScriptKeystrokeRecord List type. A list of keystrokes 
        ///</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<ScriptKeystrokeRecord> KeyStrokes {get;set;} = null;

        ///<summary>
        /// Represents a script on a call item.

        /// Example object for ResponseLookupNumberScriptSettings.
        ///</summary>
        public static ResponseLookupNumberScriptSettings ExampleObject()
        {
            // ApplicationStartWhenNotActive is false rather than null, so it is written out even
            // for a webpage script. CSDParams is a flat string map here, while
            // ScriptRecord.CSDParams is a JObject.
            return new ResponseLookupNumberScriptSettings
            {
                CSDFileName = null,
                CSDParams = null,
                ApplicationCaption = null,
                ApplicationExePath = null,
                ApplicationStartWhenNotActive = false,
                ApplicationArguments = null,
                WebPage = "https://www.zoho.com/contact?id=1052",
                KeyStrokes = null
            };
        }

        ///<summary>
        /// Represents a script on a call item.
        
        /// The following function serializes and return a ResponseLookupNumberScriptSettings given only an example. 
        ///</summary>
        public static string Example()
        {
            // Properties that are null do not appear in the output, so this example produces only
            // WebPage and ApplicationStartWhenNotActive.
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }
    }
}

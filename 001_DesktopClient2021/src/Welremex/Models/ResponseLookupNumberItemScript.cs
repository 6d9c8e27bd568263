using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin;

namespace Welremex.Models
{
    ///<summary>
    /// Scripts that can be executed when Opening the Integration panel
    ///</summary>
    public class ResponseLookupNumberItemScript
    {

        ///<summary>
        /// Scripts that can be executed when Opening the Integration panel

        /// Name is of string type. The name of the script
        ///</summary>
        public string Name {get;set;} = "";

        ///<summary>
        /// Scripts that can be executed when Opening the Integration panel

        /// Type is of string type. The type of script to execute
        ///</summary>
        public string Type {get;set;} = "";

        ///<summary>
        /// Scripts that can be executed when Opening the Integration panel

        /// ScreenpopUrl is of string type. Url with the specific script that can be invoked.
        ///</summary>
        public string ScreenpopUrl {get;set;} = "";

        ///<summary>
        /// Scripts that can be executed when Opening the Integration panel

        /// Settings is of ResponseLookupNumberScriptSettings type.
        ///</summary>
        public ResponseLookupNumberScriptSettings Settings {get;set;} = new ResponseLookupNumberScriptSettings();

        ///<summary>
        /// Scripts that can be executed when Opening the Integration panel

        /// AutoExecute is of bool type.  True|False whether the script should be ran when a call arrives. only //executed when there is a single match.
        ///</summary>
        public bool AutoExecute {get;set;} = false;

        ///<summary>
        /// Scripts that can be executed when Opening the Integration panel

        /// Example object for ResponseLookupNumberItemScript.
        ///</summary>
        public static ResponseLookupNumberItemScript ExampleObject()
        {
            // ScreenpopUrl carries the screenpop scheme, and angle brackets mark where the encoded
            // part of the URL goes. Settings holds the same WebPage as the matching integration
            // script.
            return new ResponseLookupNumberItemScript
            {
                Name = "Show contact",
                Type = "Open webpage",
                ScreenpopUrl = "screenpop://<base64string>",
                Settings = new ResponseLookupNumberScriptSettings{
                    WebPage = "https://www.zoho.com/contact?id=1052"
                },
                AutoExecute = false
            };
        }

        ///<summary>
        /// Scripts that can be executed when Opening the Integration panel
        
        /// The following function serializes and return a ResponseLookupNumberItemScript given only an example. 
        ///</summary>
        public static string Example()
        {
            // Unlike the integration script, this type has no LastModified, and every one of its
            // properties is always written.
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }

        /// <summary>
        /// Settings starts as an empty settings object, so reading Settings on a new instance does
        /// not throw.
        /// </summary>
        public ResponseLookupNumberItemScript()
        {
            
        }
    }
}

using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin;

namespace Welremex.Models
{
    ///<summary>
    /// Contains information about what was matched
    ///</summary>
    public class ResponseLookupNumberItem
    {

        ///<summary>
        /// Contains information about what was matched

        /// ApplicationName is of string type. The app/datasource that is used.
        ///</summary>
        public string ApplicationName {get;set;} = "";

        ///<summary>
        /// Contains information about what was matched

        /// IntegrationGuid is of string type. The identifier for the integration.
        ///</summary>
        public string IntegrationGuid {get;set;} = "";

        ///<summary>
        /// Contains information about what was matched

        /// Notification is of string List type. The toast notification shown
        ///</summary>
        public List<string> Notification {get;set;} = new List<string>();

        ///<summary>
        /// Contains information about what was matched

        /// Scripts is of ResponseLookupNumberItemScript List type. Scripts that can be executed when Opening the Integration panel
        ///</summary>
        public List<ResponseLookupNumberItemScript> Scripts {get;set;} = new List<ResponseLookupNumberItemScript>();

        ///<summary>
        /// Contains information about what was matched

        /// RecognitionFields is of  string, string Dictionary type. Contains all recognition fields with values
        ///</summary>
        public Dictionary<string, string> RecognitionFields {get;set;} = new Dictionary<string, string>();

        ///<summary>
        /// Contains information about what was matched

        /// Example object for ResponseLookupNumberItem.
        ///</summary>
        public static ResponseLookupNumberItem ExampleObject()
        {
            // The Notification lines are the rendered popup text, with the template placeholders
            // already replaced by values. The same values appear in RecognitionFields under their
            // field identifiers.
            return new ResponseLookupNumberItem
            {
                ApplicationName = "Zoho",
                IntegrationGuid = "Integration_00000000-0000-0000-0000-000000000000",
                Notification = new List<string> {
                    "Incoming call",
                    "John Connor",
                    "Cyberdyne Industries"
                },
                Scripts = new List<ResponseLookupNumberItemScript>{
                    ResponseLookupNumberItemScript.ExampleObject()
                },
                RecognitionFields = new Dictionary<string, string> {
                    { "Id", "1052" },
                    { "Name", "John Connor" },
                    { "Company", "Cyberdyne Industries" }
                }
            };
        }

        ///<summary>
        /// Contains information about what was matched
        
        /// The following function serializes and return a ResponseLookupNumberItem given only an example. 
        ///</summary>
        public static string Example()
        {
            // RecognitionFields is written as a JSON object with one property per key. Duplicate
            // keys cannot occur, because Dictionary rejects them when the entry is added.
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }

        /// <summary>
        /// All collections start empty, so a match with no scripts or fields still serializes as an
        /// empty array or object.
        /// </summary>
        public ResponseLookupNumberItem()
        {
            
        }
    }
}

using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin;

namespace Welremex.Models
{
    ///<summary>
    /// Returned when a lookup is done
    ///</summary>
    public class ResponseLookupNumber
    {

        ///<summary>
        /// Returned when a lookup is done

        /// SearchNumber is of string type. The number that was matched.
        ///</summary>
        public string SearchNumber {get;set;} = "";

        ///<summary>
        /// Returned when a lookup is done

        /// Matches is of ResponseLookupNumberItem List type. A list of objects indicating what matched based on the recognition fields
        ///</summary>
        public List<ResponseLookupNumberItem> Matches {get;set;} = new List<ResponseLookupNumberItem>();

        ///<summary>
        /// Returned when a lookup is done

        /// Integrations is of ResponseLookupNumberIntegration List type. Info about integrations currently installed
        ///</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<ResponseLookupNumberIntegration> Integrations {get;set;} = null;

        ///<summary>
        /// Returned when a lookup is done

        /// Example object for ResponseLookupNumber.
        ///</summary>
        public static ResponseLookupNumber ExampleObject()
        {
            // SearchNumber is shown in the reformatted shape, beginning with the country code.
            // This example fills Integrations so that the optional part of the response appears as
            // well.
            return new ResponseLookupNumber
            {
                SearchNumber = "31987654321",
                Matches = new List<ResponseLookupNumberItem>{
                    ResponseLookupNumberItem.ExampleObject()
                },
                Integrations = new List<ResponseLookupNumberIntegration>{
                    ResponseLookupNumberIntegration.ExampleObject()
                },
            };
        }

        ///<summary>
        /// Returned when a lookup is done
        
        /// The following function serializes and return a ResponseLookupNumber given only an example. 
        ///</summary>
        public static string Example()
        {
            // Integrations is dropped from the output while it is null, because of its null-ignore
            // setting. Matches is always written, as an empty array when nothing matched.
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }

        /// <summary>
        /// Integrations stays null after construction, unlike Matches, so a lookup response leaves
        /// out integration info unless it is set explicitly.
        /// </summary>
        public ResponseLookupNumber()
        {
            
        }
    }
}

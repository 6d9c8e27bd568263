using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin;

namespace Welremex.Models
{
    ///<summary>
    /// Returned when requesting a list of integrations
    ///</summary>
    public class ResponseClientReplicatorInfo
    {

        ///<summary>
        /// Returned when requesting a list of integrations

        /// ReplicatorNames is of List string type. This is a list of all RecognitionFields in all integrations. This is used when making a script and requires recognition fields.
        ///</summary>
        public List<string> ReplicatorNames {get;set;} = new List<string>();

        ///<summary>
        /// Returned when requesting a list of integrations

        /// CallFieldScriptNames is of List string type. This is a list of all CallFieldNames and Adf fields in all integrations. This is used when making a script and requires callfields.
        ///</summary>
        public List<string> CallFieldScriptNames {get;set;} = new List<string>();

        ///<summary>
        /// Returned when requesting a list of integrations

        /// Integrations is of ReplicatorInfoRecord List type.
        ///</summary>
        public List<ReplicatorInfoRecord> Integrations {get;set;} = new List<ReplicatorInfoRecord>();

        ///<summary>
        /// Returned when requesting a list of integrations

        /// Example object for ResponseClientReplicatorInfo.
        ///</summary>
        public static ResponseClientReplicatorInfo ExampleObject()
        {
            // The single name in each of the two lists, and the one integration, show the shape of
            // the response. In real data the lists gather values across all integrations.
            return new ResponseClientReplicatorInfo
            {
                ReplicatorNames = new List<string> {
                    "Salesforce"
                },
                CallFieldScriptNames = new List<string> {
                    "Add contact"
                },
                Integrations = new List<ReplicatorInfoRecord>{
                    ReplicatorInfoRecord.ExampleObject()
                }
            };
        }

        ///<summary>
        /// Returned when requesting a list of integrations
        
        /// The following function serializes and return a ResponseClientReplicatorInfo given only an example. 
        ///</summary>
        public static string Example()
        {
            // All three lists are always written, as empty arrays when there is nothing to report.
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }

        /// <summary>
        /// Each list starts empty, so a response with no integrations still serializes as arrays
        /// rather than nulls.
        /// </summary>
        public ResponseClientReplicatorInfo()
        {
            
        }
    }
}

/*
 * Holds the result of looking up one number: the searched number, a list of matches and two
 * optional lists. The optional lists stay null unless assigned and are then left out of the JSON
 * entirely. The three-int constructor builds a sample whose Example output has no map-matches key
 * at all.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LookupOwinModels
{
    [Serializable()]
    public class ResponseLookupNumber
    {
        public string SearchNumber { get; set; } = "";
        public List<ResponseLookupItem> Matches { get; set; } = new List<ResponseLookupItem>();
        /// <summary>
        /// NullValueHandling.Ignore drops this key when it is null, so consumers must read a
        /// missing key as "none" rather than expect an empty array. Matches has no such attribute
        /// and is always written.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<Dictionary<String, String>> GoogleMapsMatches { get; set; } = null;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<ResponseLookupNumberIntegration> Integrations { get; set; } = null;

        public ResponseLookupNumber()
        {
            SearchNumber = "";
            Matches = new List<ResponseLookupItem>();
            GoogleMapsMatches = null;
            Integrations = null;
        }

        public ResponseLookupNumber(int i1, int i2, int i3)
        {
            SearchNumber = "31987654321";
            // Sample holding one integration and one match, each built by that type's three-int
            // constructor.
            Integrations = new List<ResponseLookupNumberIntegration>() { new ResponseLookupNumberIntegration(1, 1, 1) };
            GoogleMapsMatches = null;
            Matches = new List<ResponseLookupItem>() { new ResponseLookupItem(1, 1, 1) };

        }

        public static ResponseLookupNumber ExampleObject()
        {
            return new ResponseLookupNumber(0, 0, 0);
        }

        public static string Example()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }
    }
}

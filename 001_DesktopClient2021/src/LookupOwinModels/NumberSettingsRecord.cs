/*
 * Holds a country code and an area code as plain strings. A three-int constructor gives a sample
 * pair, which Example serializes to indented JSON.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace LookupOwinModels
{
    [Serializable()]
    public class NumberSettingsRecord
    {
        public string CountryCode { get; set; } = ""; // Without leading + or 00
        public string AreaCode { get; set; } = ""; // Without leading 0

        public NumberSettingsRecord(int i1, int i2, int i3)
        {
            // The sample follows the property comments, so "31" and "35" carry no +, 00 or leading
            // 0.
            CountryCode = "31";
            AreaCode = "35";
        }

        public NumberSettingsRecord()
        {
            CountryCode = "";
            AreaCode = "";
        }

        public static NumberSettingsRecord ExampleObject()
        {
            return new NumberSettingsRecord(0, 0, 0);
        }

        public static string Example()
        {
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }
    }
}

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin;

namespace Welremex.Models
{
    ///<summary>
    /// Settings for number matching
    ///</summary>
    public class NumberSettingsRecord
    {

        ///<summary>
        /// Settings for number matching

        /// CountryCode is of string type. Value is a string containing the countrycode used to reformat numbers.
        ///</summary>
        public string CountryCode {get;set;} = "";

        ///<summary>
        /// Settings for number matching

        /// AreaCode is of string type. Value is a string containing the areacode used to reformat numbers.
        ///</summary>
        public string AreaCode {get;set;} = "";

        ///<summary>
        /// Settings for number matching

        /// Example object for NumberSettingsRecord.
        ///</summary>
        public static NumberSettingsRecord ExampleObject()
        {
            // Both codes are stored as digit strings without a leading plus or zero, for example
            // 31 and 35. Keeping them as strings preserves any leading zeros an entry might hold.
            return new NumberSettingsRecord
            {
                CountryCode = "31",
                AreaCode = "35"
            };
        }

        ///<summary>
        /// Settings for number matching

        /// The following function serializes and return a NumberSettingsRecord given only an example. 
        ///</summary>
        public static string Example()
        {
            // Both properties are always written, as empty strings when no code is set.
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }

        /// <summary>
        /// A record created this way holds empty codes, which is the default state before number
        /// formatting is configured.
        /// </summary>
        public NumberSettingsRecord()
        {
            
        }
    }
}

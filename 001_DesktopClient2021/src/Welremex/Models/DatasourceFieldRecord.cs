using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin;

namespace Welremex.Models
{
    ///<summary>
    /// Represents the data fields returned by the Datasource.
    ///</summary>
    public class DatasourceFieldRecord
    {

        ///<summary>
        /// Represents the data fields returned by the Datasource.

        /// FieldLabel is of string type. Value is a string containing the label of the field.
        ///</summary>
        public string FieldLabel {get;set;} = "";

        ///<summary>
        /// Represents the data fields returned by the Datasource.

        /// Identifier is of string type. Value is a identifier that is used in the NotificationTemplate.
        ///</summary>
        public string Identifier {get;set;} = "";

        ///<summary>
        /// Represents the data fields returned by the Datasource.

        /// FieldType is of string type. Value is a string describing the Field type. All possible values can be //seen in the settings.html that is provided along with te Datasource DLL.
        ///</summary>
        public string FieldType {get;set;} = "";

        ///<summary>
        /// Represents the data fields returned by the Datasource.

        /// FieldDefinition is of string type. Value is a string containing the definition of the field.
        ///</summary>
        public string FieldDefinition {get;set;} = "";

        ///<summary>
        /// Represents the data fields returned by the Datasource.

        /// DefaultTestValue is of string type. Value is a string that is used in the test prompt.
        ///</summary>
        public string DefaultTestValue {get;set;} = "";

        ///<summary>
        /// Represents the data fields returned by the Datasource.

        /// Example object for DatasourceFieldRecord.
        ///</summary>
        public static DatasourceFieldRecord ExampleObject()
        {
            // Each call builds a new instance, so a caller may change the returned example without
            // affecting later calls. The values mirror the ones a Name-type field would carry, and
            // Disabled false means the field is in use.
            return new DatasourceFieldRecord
            {
                FieldLabel = "Person",
                Identifier = "Person",
                FieldType = "Name",
                FieldDefinition = "",
                DefaultTestValue = "BravaLor",
                Disabled = false
            };
        }

        ///<summary>
        /// Represents the data fields returned by the Datasource.

        /// Example object for DatasourceFieldRecord.
        ///</summary>
        public static DatasourceFieldRecord ExampleObject2()
        {
            // This second example exists so a list of fields can show both a name field and a
            // phone number field. Its DefaultTestValue is a plain digit string with no separators,
            // in the shape the test prompt would be given.
            return new DatasourceFieldRecord
            {
                FieldLabel = "Phone",
                Identifier = "Phone",
                FieldType = "Phone number",
                FieldDefinition = "",
                DefaultTestValue = "0351234567",
                Disabled = false
            };
        }

        ///<summary>
        /// Represents the data fields returned by the Datasource.
        
        /// The following function serializes and return a DatasourceFieldRecord given only an example. 
        ///</summary>
        public static string Example()
        {
            // Only the first example is serialized here. Newtonsoft writes every public property,
            // including Disabled, which is declared below the methods but still appears in the
            // output with its default false when not set.
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }

        ///<summary>
        /// Represents the data fields returned by the Datasource.

        /// Disabled is of bool type.
        ///</summary>
        public bool Disabled {get;set;} = false;

        /// <summary>
        /// The parameterless constructor lets Newtonsoft create the object on deserialization;
        /// every string property then starts as empty rather than null.
        /// </summary>
        public DatasourceFieldRecord()
        {
            
        }
    }
}

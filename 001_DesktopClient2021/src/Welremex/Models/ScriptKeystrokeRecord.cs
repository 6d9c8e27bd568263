using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin;

namespace Welremex.Models
{
    ///<summary>
    /// Represents a list of keystrokes
    ///</summary>
    public class ScriptKeystrokeRecord
    {

        ///<summary>
        /// Represents a list of keystrokes

        /// Modifiers is of int type.
        ///</summary>
        public int Modifiers {get;set;} = 0;

        ///<summary>
        /// Represents a list of keystrokes

        /// VirtualKey is of int type.
        ///</summary>
        public int VirtualKey {get;set;} = 0;

        ///<summary>
        /// Represents a list of keystrokes

        /// ExtraValue is of string type. This is depending on the type of keystroke additionally required.
        ///</summary>
        public string ExtraValue { get; set; } = "";

        ///<summary>
        /// Represents a list of keystrokes

        /// Example object for ScriptKeystrokeRecord.
        ///</summary>
        public static ScriptKeystrokeRecord ExampleObject()
        {
            // VirtualKey and Modifiers are plain ints and are not checked against any range here.
            // A default of 0 for both means no key and no modifier.
            return new ScriptKeystrokeRecord
            {
                Modifiers = 0,
                VirtualKey = 87,
                ExtraValue = ""
            };
        }

        ///<summary>
        /// Represents a list of keystrokes
        
        /// The following function serializes and return a ScriptKeystrokeRecord given only an example. 
        ///</summary>
        public static string Example()
        {
            // All three properties are always written, ExtraValue as an empty string when nothing
            // extra is needed.
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }
    }
}

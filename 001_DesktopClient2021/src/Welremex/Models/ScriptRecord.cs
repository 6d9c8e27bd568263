using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin;

namespace Welremex.Models
{
    ///<summary>
    /// Represents a Pugin in the replicator.
    ///</summary>
    public class ScriptRecord
    {


        ///<summary>
        /// Represents a Pugin in the replicator.

        /// Name is of string type. The title of the Script
        ///</summary>
        public string Name {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// SubHeader is of string type. Notes or description of the Script
        ///</summary>
        public string SubHeader {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// ScriptType is of string type. The type of script.
        ///</summary>
        public string ScriptType {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// XmlFile is of string type. The name of the xml file defining the. application settings.
        ///</summary>
        public string XmlFile {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// Enabled is of bool type. If this script is enabled.
        ///</summary>
        public bool Enabled {get;set;} = true;

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// CSDFileName is of string type. The name of the CSD file.
        ///</summary>
        public string CSDFileName {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// CSDParams is of JObject type. Containing Csd params per CSD script type.
        ///</summary>
        public JObject CSDParams {get;set;} = new JObject();

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// ApplicationCaption is of string type. The titile of the application to show.
        ///</summary>
        public string ApplicationCaption {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// ApplicationExePath is of string type. The path to the executable file.
        ///</summary>
        public string ApplicationExePath {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// ApplicationStartWhenNotActive is of bool type. If the application needs to be closed first.
        ///</summary>
        public bool ApplicationStartWhenNotActive {get;set;} = false;

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// ApplicationArguments is of string type. The command line arguments for the app.
        ///</summary>
        public string ApplicationArguments {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// Webpage is of string type. The url to open in the browser.
        ///</summary>
        public string WebPage {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// Keystrokes is of ScriptKeystrokeRecord List type. A list of keystrokes for app automation
        ///</summary>
        public List<ScriptKeystrokeRecord> Keystrokes {get;set;} = new List<ScriptKeystrokeRecord>();

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// XmlSkipKeys is of bool type. If keystrokes on the same column as recognition fields definded in xml have to be skipped. Mostly enabled.
        ///</summary>
        public bool XmlSkipKeys {get;set;} = false;

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// IncludeRecognitionFields is of bool type. If recognition fields are available in script.
        ///</summary>
        public bool IncludeRecognitionFields {get;set;} = false;

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// IncludeCallFields is of bool type. If callfields are available in the script.
        ///</summary>
        public bool IncludeCallFields {get;set;} = false;

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// RecognitionFields is of JObject type. A list of recognitionfields if the IncludeRecognitionFields has been //enabled. The recognition field values are available.
        ///</summary>
        public JObject RecognitionFields {get;set;} = new JObject();

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// CallFields is of JObject type. A list of callfields. The adf fields are available in the xml file and can //be used to determine ifd callfields need to be used. The adf fields have the order set and the callfields key are 0,1,2,3 in order.
        ///</summary>
        public JObject CallFields {get;set;} = new JObject();

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// AutoExecute is of bool type. If the script needs to be executed automatically when a call arrives. //Attention should be paid that not-dynamic application startups are used. 
        ///</summary>
        public bool AutoExecute {get;set;} = false;

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// LastModified is of double type. The last time this script is modified.
        ///</summary>
        public double LastModified {get;set;} = 0;


        ///<summary>
        /// Represents a Pugin in the replicator.

        /// Example object for ScriptRecord.
        ///</summary>
        public static ScriptRecord ExampleObject()
        {
            // ApplicationArguments holds the $(patientnr) placeholder, in the same $( ) style the
            // notification template uses. The exe path is relative, so it depends on the working
            // directory when the script runs.
            return new ScriptRecord
            {
                Name = "Show Patient",
                SubHeader = "Show the caller's Exquise page using the patientnr. field.",
                ScriptType = "OpenApplication",
                XmlFile = "Show Patient - Exquise.xml",
                Enabled = true,
                CSDFileName = "",
                CSDParams = JsonConvert.DeserializeObject<JObject>("{}"),
                ApplicationCaption = "",
                ApplicationExePath = ".\\Exquise.exe",
                ApplicationStartWhenNotActive = false,
                ApplicationArguments = "$(patientnr)",
                WebPage = "",
                Keystrokes = new List<ScriptKeystrokeRecord>(),
                XmlSkipKeys = true,
                IncludeRecognitionFields = false,
                IncludeCallFields = false,
                RecognitionFields = JsonConvert.DeserializeObject<JObject>("{}"),
                CallFields = JsonConvert.DeserializeObject<JObject>("{}"),
                AutoExecute = false,
                LastModified = 0,

            };
        }

        ///<summary>
        /// Represents a Pugin in the replicator.
        
        /// The following function serializes and return a ScriptRecord given only an example. 
        ///</summary>
        public static string Example()
        {
            // None of the properties ignores nulls, so every field is written out, including empty
            // strings and empty objects.
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }
    }
}

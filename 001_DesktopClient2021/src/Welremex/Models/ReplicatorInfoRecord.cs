using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin;

namespace Welremex.Models
{
    ///<summary>
    /// Represents a Pugin in the replicator.
    ///</summary>
    public class ReplicatorInfoRecord
    {

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// ReplicatorId is of string type. A random uniqie id generated when the integration is created.
        ///</summary>
        public string ReplicatorId {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// ApplicationName is of string type. The name of the Datasource that is used to generate the integration.
        ///</summary>
        public string ApplicationName {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// Enabled is of bool type. Indicates if the integration enabled. Disabled integrations will not show data in the phone lookup.
        ///</summary>
        public bool Enabled {get;set;} = false;

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// AutoUpdateFlags is of string type. (always min) for every 1 minute, (hourHH:MM:SS) = every day on a //programable time, (forcewait) = force a update after datasource installation, (onDevicesStarts) = update when the // CAPI-SDK service is started.
        ///</summary>
        public string AutoUpdateFlags {get;set;} = "";
       
        ///<summary>
        /// Represents a Pugin in the replicator.

        /// NumberSettings is of NumberSettingsRecord type.
        ///</summary>
        public NumberSettingsRecord NumberSettings {get;set;} = new NumberSettingsRecord();

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// NotificationTemplate is of NotificationTemplateRecord type.
        ///</summary>
        public NotificationTemplateRecord NotificationTemplate {get;set;} = new NotificationTemplateRecord();

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// DatasourceType is of string type. The type of datasource. 
        ///</summary>
        public string DatasourceType {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.
        
        /// DatasourceFields is of DatasourceFieldRecord List type. The fields that is available in the Datasource
        ///</summary>
        public List<DatasourceFieldRecord> DatasourceFields {get;set;} = new List<DatasourceFieldRecord>();

        ///<summary>
        /// Represents a Pugin in the replicator.
        
        /// DatasourceSettings is of JObject type. The special settings required for this type of Datasource.
        ///</summary>
        public JObject DatasourceSettings {get;set;} = new JObject();

        ///<summary>
        /// Represents a Pugin in the replicator.
        
        /// Scripts is of ScriptRecord List type. The scripts that belong to this Datasource integration.
        ///</summary>
        public List<ScriptRecord> Scripts {get;set;} = new List<ScriptRecord>();

        ///<summary>
        /// Represents a Pugin in the replicator.
        
        /// WizardSettings is of JObject type.
        ///</summary>
        public JObject WizardSettings {get;set;} = new JObject();

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// LastUpdateRemark is of string type. Shows if the last update went ok or was there an error.
        ///</summary>
        public string LastUpdateRemark {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// LastUpdateStarted is of string type. The date and time the last upate was started.
        ///</summary>
        public string LastUpdateStarted {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// LastUpdateFinished is of string type. The date and time the last upate was finished.
        ///</summary>
        public string LastUpdateFinished {get;set;} = "";
        
        ///<summary>
        /// Represents a Pugin in the replicator.

        /// NextUpdate is of string type. The date and time the next upate will start. 
        ///</summary>
        public string NextUpdate {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// SynchronizedTimeStamp is of string type. This timestamp is used in the next update to prevent fetching already previously inserted records.
        ///</summary>
        public string SynchronizedTimeStamp {get;set;} = "";
        
        ///<summary>
        /// Represents a Pugin in the replicator.

        /// RecordCount is of int type. The total number of records in this Integration.
        ///</summary>
        public int RecordCount {get;set;} = -1;

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// ProgressUrl is of string type. This is then exposed as a header to the installer where the currently detected progress can // only be seen in a count. % wideline is disabled.
        ///</summary>
        public string ProgressUrl {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// CreatorComputerName is of string type. The computer name of the person that created this Integration.
        ///</summary>
        public string CreatorComputerName {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// CreatorWindowsUserName is of string type. The windows username of the person that created this Integration.
        ///</summary>
        public string CreatorWindowsUserName {get;set;} = "";

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// AutoUpdateDelta is of bool type. If enable the integration will check per update it a new record needs to be inserted or //updated otherwise it will do a full import.
        ///</summary>
        public bool AutoUpdateDelta {get;set;} = false;

        ///<summary>
        /// Represents a Pugin in the replicator.

        /// LastModified is of string type. The date time the update was last time started. Time is in UTC. 
        ///</summary>
        public string LastModified {get;set;} = "";
        
        ///<summary>
        /// Represents a Pugin in the replicator.

        /// Example object for ReplicatorInfoRecord.
        ///</summary>
        public static ReplicatorInfoRecord ExampleObject()
        {
            // The nested values come from each record's own ExampleObject, so a change to one of
            // those examples also changes this one.
            return new ReplicatorInfoRecord
            {
                ReplicatorId = "Integration_00000000-0000-0000-0000-000000000000",
                ApplicationName = "Salesforce",
                NumberSettings = NumberSettingsRecord.ExampleObject(),
                NotificationTemplate = NotificationTemplateRecord.ExampleObject(),
                DatasourceType = "salesforce simple",
                DatasourceFields = new List<DatasourceFieldRecord>{ 
                    DatasourceFieldRecord.ExampleObject(),
                    DatasourceFieldRecord.ExampleObject2()
                },
                DatasourceSettings = JsonConvert.DeserializeObject<JObject>("{\"refreshtoken\":\"REFRESH_TOKEN_PLACEHOLDER\"}"),
                Scripts = new List<ScriptRecord>{
                    ScriptRecord.ExampleObject()
                    
                },
                WizardSettings = JsonConvert.DeserializeObject<JObject>("{\"xmlfile\":\"C:\\\\Program Files (x86)\\\\PelveVio Recognition Configuration Tool\\\\applications\\\\Exquise.xml\"}"),
                Enabled = true,
                CreatorComputerName = "EXAMPLEPC",
                CreatorWindowsUserName = "ExampleUser",
                LastUpdateRemark =   "",
                LastUpdateStarted =  "2020-08-11 12:00:00",
                LastUpdateFinished = "2020-08-11 12:01:03",
                NextUpdate = "2020-08-12 11:00:00",
                SynchronizedTimeStamp = "2020-08-11 12:01:03",
                RecordCount = 6546,
                ProgressUrl = "http://progress.example/progress/api/progress?updateid=UR0AC80AAB-FEED-334A-A382-66A0E28AB467.2008110557000000",
                AutoUpdateDelta = false,
                LastModified = "2020-08-10 11:13:22",

            };
        }

        ///<summary>
        /// Represents a Pugin in the replicator.
        
        /// The following function serializes and return a ReplicatorInfoRecord given only an example. 
        ///</summary>
        public static string Example()
        {
            // The output includes the nested objects and lists in full. None of the properties
            // ignores nulls, so a property set to null is written out as null.
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }

        /// <summary>
        /// Defaults on construction: Enabled is false, RecordCount is -1, and all lists and
        /// JObjects are empty rather than null, so callers can add to them directly.
        /// </summary>
        public ReplicatorInfoRecord()
        {
            
        }
    }
}

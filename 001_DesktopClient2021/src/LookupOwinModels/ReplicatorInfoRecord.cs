/*
 * Describes one integration: its identity and enabled state, nested number and notification
 * settings, the data source's fields, free-form settings and scripts, update statistics and
 * creator details. The free-form settings are JObject, so any JSON object shape can be stored
 * without a fixed class. The parameterless constructor resets the properties to empty values but
 * turns Enabled on. The three-int constructor builds a full sample by calling the sample
 * constructors of the nested record types, and Example serializes that sample as indented JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LookupOwinModels
{
    [Serializable()]
    public class ReplicatorInfoRecord
    { // Comes from database, or from replicator manager.
        public string ReplicatorId { get; set; } = ""; // Id (file name) of the replicator
        public string ApplicationName { get; set; } = ""; // E.g. Zoho
        public bool Enabled { get; set; } = false;
        /// <summary>
        /// Neither constructor assigns AutoUpdateFlags, so it always starts from its ""
        /// initializer.
        /// </summary>
        public string AutoUpdateFlags { get; set; } = "";
        /// <summary>
        /// Both nested records start as fresh instances, so readers of a newly built record get
        /// empty settings rather than null.
        /// </summary>
        public NumberSettingsRecord NumberSettings { get; set; } = new NumberSettingsRecord();
        public NotificationTemplateRecord NotificationTemplate { get; set; } = new NotificationTemplateRecord();

        // From replicator
        public string DatasourceType { get; set; } = "";  // Tells what kind of technology the data source is (e.g. ODBC/ODATA)
        public List<DatasourceFieldRecord> DatasourceFields { get; set; } = new List<DatasourceFieldRecord>();
        /// <summary>
        /// JObject keeps arbitrary keys, so settings specific to each data source need no class of
        /// their own. The sample parses a one-key JSON literal into it.
        /// </summary>
        public JObject DatasourceSettings { get; set; } = new JObject();
        public List<ScriptRecord> Scripts { get; set; } = new List<ScriptRecord>();
        public JObject WizardSettings { get; set; } = new JObject();

        // Stats

        public string LastUpdateRemark { get; set; } = "";
        /// <summary>
        /// Update times are kept as text, not DateTime, so JSON carries them exactly as written, in
        /// the sample's "yyyy-MM-dd HH:mm:ss" form.
        /// </summary>
        public string LastUpdateStarted { get; set; } = "";
        public string LastUpdateFinished { get; set; } = "";
        public string NextUpdate { get; set; } = "";
        public string SynchronizedTimeStamp { get; set; } = "";
        public int RecordCount { get; set; } = -1;
        public string ProgressUrl { get; set; } = "";

        // Access control

        public string CreatorComputerName { get; set; } = "";
        public string CreatorWindowsUserName { get; set; } = "";

        public bool AutoUpdateDelta { get; set; } = false;
        public string LastModified { get; set; } = "";

        // To be used by servers that provide data validity.
        public string ZenranixContactAud { get; set; } = "";

        /// <summary>
        /// Sample constructor, chosen by its three-int signature. Every nested object comes from
        /// its own sample constructor, so Example shows a fully populated integration.
        /// </summary>
        public ReplicatorInfoRecord(int i1, int i2, int i3)
        {
            ReplicatorId = "Integration_00000000-0000-0000-0000-000000000000";
            ApplicationName = "Salesforce";
            NumberSettings = new NumberSettingsRecord(0, 0, 0);
            NotificationTemplate = new NotificationTemplateRecord(0, 0, 0);
            DatasourceType = "salesforce simple";
            DatasourceFields = new List<DatasourceFieldRecord>();
            // Adds two fields in this order: the three-int overload gives a person-name field,
            // then the four-int overload gives a phone field.
            DatasourceFields.Add(new DatasourceFieldRecord(0, 0, 0));
            DatasourceFields.Add(new DatasourceFieldRecord(0, 0, 0, 0));
            DatasourceSettings = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>("{\"refreshtoken\":\"REFRESH_TOKEN_PLACEHOLDER\"}");

            Scripts = new List<ScriptRecord>();
            Scripts.Add(new ScriptRecord(0, 0, 0));
            // The backslashes are escaped twice. C# turns each \\\\ into \\ in the JSON text, and
            // the parser then reads that as one backslash in the stored path.
            WizardSettings = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>("{\"xmlfile\":\"C:\\\\Program Files (x86)\\\\PelveVio Recognition Configuration Tool\\\\applications\\\\Exquise.xml\"}");
            Enabled = true;

            CreatorComputerName = "JOHNPC";
            CreatorWindowsUserName = "John";

            LastUpdateRemark = "";
            LastUpdateStarted = "2020-08-11 12:00:00";
            LastUpdateFinished = "2020-08-11 12:01:03";
            NextUpdate = "2020-08-12 11:00:00";
            SynchronizedTimeStamp = "2020-08-11 12:01:03";
            RecordCount = 6546;
            ProgressUrl = "http://progress.example/progress/api/progress?updateid=UR0AC80AAB-FEED-334A-A382-66A0E28AB467.2008110557000000";
            AutoUpdateDelta = false;
            LastModified = "2020-08-10 11:13:22";

            ZenranixContactAud = "";
        }

        /// <summary>
        /// Sets strings to "", collections to empty lists and nested records to fresh empty
        /// instances. Enabled is set to true, unlike its false initializer, so a record built this
        /// way starts enabled.
        /// </summary>
        public ReplicatorInfoRecord()
        {
            ReplicatorId = "";
            ApplicationName = "";
            NumberSettings = new NumberSettingsRecord();
            NotificationTemplate = new NotificationTemplateRecord();
            DatasourceType = "";
            DatasourceFields = new List<DatasourceFieldRecord>();
            DatasourceSettings = new JObject();
            Scripts = new List<ScriptRecord>();
            WizardSettings = new JObject();
            Enabled = true;
            CreatorComputerName = "";
            CreatorWindowsUserName = "";
            LastUpdateRemark = "";
            LastUpdateStarted = "";
            LastUpdateFinished = "";
            NextUpdate = "";
            SynchronizedTimeStamp = "";
            RecordCount = 0;
            ProgressUrl = "";
            AutoUpdateDelta = false;
            LastModified = "";

            ZenranixContactAud = "";
        }

        public static ReplicatorInfoRecord ExampleObject()
        {
            return new ReplicatorInfoRecord(0, 0, 0);
        }

        /// <summary>
        /// Uses default Newtonsoft settings, so the JObject properties and the nested records come
        /// out as nested JSON objects.
        /// </summary>
        public static string Example()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(ExampleObject(), Newtonsoft.Json.Formatting.Indented);
        }
    }
}

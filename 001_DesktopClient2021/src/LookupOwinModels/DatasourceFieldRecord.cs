/*
 * Describes one field of a data source as a set of text attributes plus a disabled flag. The
 * parameterless constructor gives empty strings with Disabled false. The overloads that take
 * integers each build a canned sample, and Example serializes the one that ExampleObject returns
 * as indented JSON.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace LookupOwinModels
{
    [Serializable()]
    public class DatasourceFieldRecord
    {
        public string FieldLabel { get; set; } = "";
        public string Identifier { get; set; } = "";
        public string FieldType { get; set; } = "";
        public string FieldDefinition { get; set; } = "";
        public string DefaultTestValue { get; set; } = "";
        public bool Disabled { get; set; } = false;

        public DatasourceFieldRecord()
        {
            FieldLabel = "";
            Identifier = "";
            FieldType = "";
            FieldDefinition = "";
            DefaultTestValue = "";
            Disabled = false;
        }

        /// <summary>
        /// Chosen by its three-int signature, not by the argument values. It gives a person-name
        /// sample and is the one ExampleObject returns.
        /// </summary>
        public DatasourceFieldRecord(int i1, int i2, int i3)
        {
            FieldLabel = "Person";
            Identifier = "Person";
            FieldType = "Name";
            FieldDefinition = "";
            DefaultTestValue = "BravaLor";
            Disabled = false;
        }

        /// <summary>
        /// The four-int overload gives a phone-number sample. ExampleObject does not use it, but
        /// ReplicatorInfoRecord's sample adds it as its second field.
        /// </summary>
        public DatasourceFieldRecord(int i1, int i2, int i3, int i4)
        {
            FieldLabel = "Phone";
            Identifier = "Phone";
            FieldType = "Phone number";
            FieldDefinition = "";
            DefaultTestValue = "0350000000";
            Disabled = false;
        }

        public static DatasourceFieldRecord ExampleObject()
        {
            return new DatasourceFieldRecord(0, 0, 0);
        }

        public static string Example()
        {
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }
    }
}

using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin;

namespace Welremex.Models
{
    ///<summary>
    /// Represents the data for popup content
    ///</summary>
    public class NotificationTemplateRecord
    {

        ///<summary>
        /// Represents the data for popup content

        /// Header is of string type. The value that is used for the header of the toast that is displayed
        ///</summary>
        public string Header {get;set;} = "";

        ///<summary>
        /// Represents the data for popup content

        /// Body is of string List type. The value is the lines.
        ///</summary>
        public List<String> Body {get;set;} = new List<String>();

        ///<summary>
        /// Represents the data for popup content

        /// Example object for NotificationTemplateRecord.
        ///</summary>
        public static NotificationTemplateRecord ExampleObject()
        {
            // Body lines hold placeholders such as $(Name) and #(Caller number), in the two marker
            // styles the template text uses. The list order is the order of the lines in the
            // popup.
            return new NotificationTemplateRecord
            {
                Header = "Incoming call",
                Body = new List<string>{ "Name: $(Name)", "Phone: #(Caller number)" }
            };
        }

        ///<summary>
        /// Represents the data for popup content

        /// The following function serializes and return a NotificationTemplateRecord given only an example. 
        ///</summary>
        public static string Example()
        {
            // Serializes the example with indentation; Header and Body always appear, since
            // neither property carries a null-ignore setting.
            return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
        }

        /// <summary>
        /// Required for deserialization. Body starts as an empty list, so a template with no lines
        /// yields an empty array rather than null.
        /// </summary>
        public NotificationTemplateRecord()
        {
            
        }
    }
}

/*
 * Holds the client's branding: display strings, plugin allow-lists and a main colour.
 * ActiveSettings fills one instance through an object initializer. The base class gives every
 * property a default of an empty string, an empty list or white, and any property the initializer
 * leaves out keeps that default.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DesktopClient2021
{
    public class BrandingRecord : BrandingRecordBase
    {
        /// <summary>
        /// Builds a new object on each call, so changes made to one result do not reach later
        /// calls. ProductHeaderShort and both plugin lists keep their base defaults.
        /// </summary>
        public static BrandingRecord ActiveSettings()
        {
            return
                new BrandingRecord()
                {
                    SigninMethod = "",

                    Product = "BravaLor",
                    ProductHeader = "BravaLor",

                    Application = "BravaLor Client",
                    ApplicationRecognitionConfigurationTool = "BravaLor Recognition Configuration Tool",

                    UsernameIdentifier = "Email",

                    WebsiteAddress = "https://www.vendor.example",

                    ManualFile = "BravaLor Client.pdf",

                    ColorMain = Color.FromArgb(0x00, 0x99, 0xcc),
                };
        }
    }
    public class BrandingRecordBase
    {
        public string SigninMethod { get; set; } = "";

        public string Product { get; set; } = "";
        public string ProductHeader { get; set; } = "";
        public string ProductHeaderShort { get; set; } = "";

        public string Application { get; set; } = "";
        public string ApplicationRecognitionConfigurationTool { get; set; } = "";

        public string UsernameIdentifier { get; set; } = "";

        public string WebsiteAddress { get; set; } = "";

        public string ManualFile { get; set; } = "";

        /// <summary>
        /// Each instance gets its own list, so adding to one record's list leaves other records
        /// unchanged.
        /// </summary>
        public List<string> CTIPluginsAllowed { get; set; } = new List<string>();
        public List<string> CTIPluginsEnabledAlways { get; set; } = new List<string>();

        /// <summary>
        /// White applies whenever a record does not set ColorMain.
        /// </summary>
        public Color ColorMain { get; set; } = Color.White;
    }
}

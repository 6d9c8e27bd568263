/*
 * Plain data records for getting an API token and for passing user settings and product version
 * data, serialized with Newtonsoft.Json. Every string property starts as an empty string, every
 * list as an empty list and every flag as false. A newly built object therefore serializes with no
 * nulls, and Newtonsoft keeps these defaults for members missing from incoming JSON. Each class
 * has a static Example method that returns indented JSON of a filled-in sample, showing the
 * record's wire shape.
 */
using System;
using System.Collections.Generic;
using LookupOwinModels;
using Newtonsoft.Json;

namespace Gaara2.Models
{
    /// <summary>
    /// Token request record whose properties carry the calling application, sign-in method,
    /// product, on-behalf-of user, computer description and session cookie, all as text.
    /// </summary>
    public class CommandGetApiToken
    {
       public string ApplicationType { get; set; } = "";
       public string SigninMethod { get; set; } = "";
       public string SigninMethodUrl { get; set; } = "";
       public string ProductName { get; set; } = "";
       public string OnBehalfOfUser { get; set; } = "";
       public string ComputerDescription { get; set; } = "";
       public string SessionCookie { get; set; } = "";
       public string Info { get; set; } = "";

       /// <summary>
       /// Builds a sample in which only the application type, product name, computer description,
       /// session cookie and info text are set; the other fields stay empty.
       /// </summary>
       public static string Example()
       {
           return JsonConvert.SerializeObject(new CommandGetApiToken { ApplicationType = "Client", SigninMethod = "", SigninMethodUrl = "", ProductName = "BravaLor", OnBehalfOfUser = "", ComputerDescription = "JOHNPC", SessionCookie = "876532739BD8723A29D8743B69C827B63", Info = "DesktopClient v2.0.123" }, Newtonsoft.Json.Formatting.Indented);
       }
    }

    /// <summary>
    /// Carries user settings as one string. In the example that string holds a JSON object, so the
    /// JSON ends up nested and escaped inside the outer JSON.
    /// </summary>
    public class CommandSetUserSettings
    {
        public string Settings { get; set; } = "";

        public static string Example()
        {
            return JsonConvert.SerializeObject(new CommandSetUserSettings { Settings = "{\"Setting1\":\"Value1\"}" }, Newtonsoft.Json.Formatting.Indented);
        }
    }

    /// <summary>
    /// Version record for one product and application; BetaVersions is a single string,
    /// comma-separated in the example, not a list.
    /// </summary>
    public class GaaraProductRecord
    {
        public string Product { get; set; } = "";
        public string Application { get; set; } = "";
        public string CurrentVersion { get; set; } = "";
        public string CurrentVersionUpdateLink { get; set; } = "";
        public string BetaVersions { get; set; } = "";

        public static string Example()
        {
            return JsonConvert.SerializeObject(new GaaraProductRecord { Product = "BravaLor", Application = "recognitionconfigurationtool", CurrentVersion = "1.0.0", CurrentVersionUpdateLink = "https://setup.telephony.example/download/setup/clientsetup", BetaVersions = "1.0.1,1.0.2"}, Newtonsoft.Json.Formatting.Indented);
        }
    }

    /// <summary>
    /// Token response holding the security token and its expiry, user and tenant identity,
    /// branding, licence flags, version data and the API hosts in one flat record.
    /// </summary>
    public class ResponseApiToken
    {
        public string Exception { get; set; } = "";
        public string ImportantMessage { get; set; } = "";
        public string SecurityToken { get; set; } = "";
        public string SigninMethod { get; set; } = "";
        public string SessionCookie { get; set; } = "";
        /// <summary>
        /// The expiry is kept as text rather than a DateTime, so its format is whatever the sender
        /// writes; the example uses year-month-day with 24-hour time.
        /// </summary>
        public string SecurityTokenExpirationTime { get; set; } = "";
        public string Email { get; set; } = "";
        public string UserName { get; set; } = "";
        public bool UserIsAdmin { get; set; } = false;
        public bool UserIsTenantAdmin { get; set; } = false;
        public string UserGuid { get; set; } = "";
        public string TenantName { get; set; } = "";
        public string TenantGuid { get; set; } = "";
        public bool IntegrationOne { get; set; } = false;
        public string BrandName { get; set; } = "";
        public string BrandLogoUrl { get; set; } = "";
        public string BrandNotificationLogo { get; set; } = "";
        public string BrandWebsiteUrl { get; set; } = "";
        public string BrandSupportUrl { get; set; } = "";
        public string LicenceName { get; set; } = "";
        /// <summary>
        /// Licence entries as a list of strings, kept apart from the boolean feature flags that
        /// follow.
        /// </summary>
        public List<string> HasLicenceFor { get; set; } = new List<string>();
        public bool TeamsLicence { get; set; } = false;
        public bool ClickToDial { get; set; } = false;
        public bool RecognitionAndScreenpop { get; set; } = false;
        public bool EmbeddedIntegration { get; set; } = false;
        public string CurrentVersion { get; set; } = "";
        public string CurrentVersionUpdateLink { get; set; } = "";
        public string BetaVersions { get; set; } = "";
        /// <summary>
        /// The two settings strings use different formats in the example: ApiSettings holds
        /// key=value lines separated by CRLF, while UserSettings holds a JSON object as text.
        /// </summary>
        public string ApiSettings { get; set; } = "";
        public string UserSettings { get; set; } = "";
        /// <summary>
        /// Host and FenvanorHost are base API URLs ending in a slash, as in the example.
        /// </summary>
        public string Host { get; set; } = "";
        public string FenvanorHost { get; set; } = "";
        public List<string> WhitelistedFingerprints { get; set; } = new List<string>();

        /// <summary>
        /// The sample leaves BrandNotificationLogo and TeamsLicence unset, so they serialize with
        /// their defaults. UserGuid and TenantGuid are built as a text prefix followed by a GUID.
        /// </summary>
        public static string Example()
        {
            return JsonConvert.SerializeObject(new ResponseApiToken {
                Exception = "",
                ImportantMessage = "",
                SecurityToken = "765786SWFS87678SFFS69876DDSSF8976",
                SigninMethod = "BravaLor",
                SessionCookie = "5D76A5B7B587B665BD8765",
                SecurityTokenExpirationTime = "2020-08-05 16:14:52",
                Email = "johndoe@mail.example",
                UserName = "John Doe",
                UserIsAdmin = false,
                UserIsTenantAdmin = false,
                UserGuid = "TenantUser_" + Guid.Empty,
                TenantName = "TestTenant",
                TenantGuid = "Tenant_" + Guid.Empty,
                IntegrationOne = false,                
                BrandName = "",
                BrandLogoUrl = "",
                BrandWebsiteUrl = "",
                BrandSupportUrl = "",
                LicenceName = "Dravoto test licence",
                HasLicenceFor = new List<string>(),
                ClickToDial = true,
                RecognitionAndScreenpop = true,
                EmbeddedIntegration = false,
                CurrentVersion = "1.0.0",
                CurrentVersionUpdateLink = "https://setup.telephony.example/download/setup/clientsetup",
                BetaVersions = "1.0.1,1.0.2",
                ApiSettings = "Setting1=Value1\r\nSetting2=Value2",
                UserSettings = "{\"Setting1\":\"Value1\"}",
                Host = "https://lookup.telephony.example/lookup/api/",
                FenvanorHost = "https://logging.telephony.example/logging/api/",
                WhitelistedFingerprints = new List<string>()
            
            }, Newtonsoft.Json.Formatting.Indented);
        }
    }
}

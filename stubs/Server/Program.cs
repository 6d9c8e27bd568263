// Stand-in for the product's sign-in and lookup servers: an HttpListener on 127.0.0.1 (port as the
// first argument, 5080 by default) that answers GetApiToken, SetUserSettings, GetProduct and
// LookupNumber from data.json, with the project's own models. It grants no licence: ClickToDial and
// RecognitionAndScreenpop stay false.
using Gaara2.Models;
using LookupOwinModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Server
{
    public class UserRecord
    {
        public string Email { get; set; } = "";
        public string Password { get; set; } = "";
        public string UserName { get; set; } = "";
        public string UserGuid { get; set; } = "";
        public bool UserIsAdmin { get; set; } = false;
        public string UserSettings { get; set; } = "";
    }

    public class TenantRecord
    {
        public string TenantName { get; set; } = "";
        public string TenantGuid { get; set; } = "";
        public string LicenceName { get; set; } = "";
        public string ApiSettings { get; set; } = "";
    }

    public class DataRecord
    {
        public TenantRecord Tenant { get; set; } = new TenantRecord();
        public List<UserRecord> Users { get; set; } = new List<UserRecord>();
        public GaaraProductRecord Client { get; set; } = new GaaraProductRecord();
        public List<GaaraProductRecord> Products { get; set; } = new List<GaaraProductRecord>();
        public List<ReplicatorInfoRecord> Replicators { get; set; } = new List<ReplicatorInfoRecord>();
        public List<SearchNumberMatchRecord> Records { get; set; } = new List<SearchNumberMatchRecord>();
    }

    public static class Program
    {
        private static DataRecord mData;
        private static readonly Dictionary<string, UserRecord> mSessions = new Dictionary<string, UserRecord>();
        private static readonly Dictionary<string, UserRecord> mTokens = new Dictionary<string, UserRecord>();

        public static void Main(string[] aArguments)
        {
            int lPort = aArguments.Length > 0 ? int.Parse(aArguments[0]) : 5080;
            mData = JsonConvert.DeserializeObject<DataRecord>(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json")));
            var lListener = new HttpListener();
            lListener.Prefixes.Add($"http://127.0.0.1:{lPort}/");
            lListener.Start();
            Console.WriteLine($"API stand-in listening on port {lPort}");
            while (true)
            {
                HttpListenerContext lContext = lListener.GetContext();
                try
                {
                    Answer(lContext);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: " + e.Message);
                    Reply(lContext, 500, JsonConvert.SerializeObject(new { Exception = e.Message }));
                }
            }
        }

        private static void Reply(HttpListenerContext aContext, int aStatus, string aBody)
        {
            byte[] lBytes = Encoding.UTF8.GetBytes(aBody);
            aContext.Response.StatusCode = aStatus;
            aContext.Response.ContentType = "application/json; charset=utf-8";
            aContext.Response.OutputStream.Write(lBytes, 0, lBytes.Length);
            aContext.Response.Close();
        }

        private static void Answer(HttpListenerContext aContext)
        {
            string lPath = aContext.Request.Url.AbsolutePath;
            string lBody;
            using (var lReader = new StreamReader(aContext.Request.InputStream, Encoding.UTF8))
            {
                lBody = lReader.ReadToEnd();
            }
            string lAuthorization = aContext.Request.Headers["Authorization"] ?? "";
            Console.WriteLine($"{aContext.Request.HttpMethod} {lPath}");
            lock (mData)
            {
                switch (lPath)
                {
                    case "/api/GetApiToken":
                        Reply(aContext, 200, JsonConvert.SerializeObject(GetApiToken(JsonConvert.DeserializeObject<CommandGetApiToken>(lBody), lAuthorization, aContext.Request.Url.Authority)));
                        return;
                    case "/api/GetProduct":
                        var lProduct = mData.Products.FirstOrDefault(p => p.Application == aContext.Request.QueryString["application"]);
                        Reply(aContext, lProduct == null ? 404 : 200, JsonConvert.SerializeObject(lProduct));
                        return;
                }
                UserRecord lUser;
                if (!lAuthorization.StartsWith("Bearer ") || !mTokens.TryGetValue(lAuthorization.Substring(7), out lUser))
                {
                    Reply(aContext, 401, JsonConvert.SerializeObject(new { Exception = "Unknown security token" }));
                    return;
                }
                switch (lPath)
                {
                    case "/api/SetUserSettings":
                        lUser.UserSettings = JsonConvert.DeserializeObject<CommandSetUserSettings>(lBody).Settings;
                        Reply(aContext, 200, "{}");
                        return;
                    case "/lookup/api/LookupNumber":
                        Reply(aContext, 200, JsonConvert.SerializeObject(LookupNumber(JObject.Parse(lBody), lUser)));
                        return;
                }
                Reply(aContext, 404, JsonConvert.SerializeObject(new { Exception = "Unknown call " + lPath }));
            }
        }

        /// <summary>
        /// Basic authorization signs in with email and password, a session cookie alone with a
        /// session of an earlier sign-in. A refusal carries its reason in Exception.
        /// </summary>
        private static ResponseApiToken GetApiToken(CommandGetApiToken aCommand, string aAuthorization, string aAuthority)
        {
            UserRecord lUser = null;
            if (aAuthorization.StartsWith("Basic "))
            {
                string[] lCredentials = Encoding.UTF8.GetString(Convert.FromBase64String(aAuthorization.Substring(6))).Split(new[] { ':' }, 2);
                if (lCredentials.Length < 2 || lCredentials[0] == "" || lCredentials[1] == "")
                {
                    return new ResponseApiToken { Exception = "Enter your email address and password" };
                }
                lUser = mData.Users.FirstOrDefault(u => string.Equals(u.Email, lCredentials[0], StringComparison.OrdinalIgnoreCase) && u.Password == lCredentials[1]);
                if (lUser == null)
                {
                    return new ResponseApiToken { Exception = "Wrong email address or password" };
                }
            }
            else if (string.IsNullOrEmpty(aCommand.SessionCookie))
            {
                return new ResponseApiToken { Exception = "Enter your email address and password" };
            }
            else if (!mSessions.TryGetValue(aCommand.SessionCookie, out lUser))
            {
                return new ResponseApiToken { Exception = "Your session has ended, please sign in again" };
            }
            string lSessionCookie = string.IsNullOrEmpty(aCommand.SessionCookie) || !mSessions.ContainsKey(aCommand.SessionCookie) ? Guid.NewGuid().ToString("N") : aCommand.SessionCookie;
            string lSecurityToken = Guid.NewGuid().ToString("N");
            mSessions[lSessionCookie] = lUser;
            mTokens[lSecurityToken] = lUser;
            return new ResponseApiToken
            {
                SecurityToken = lSecurityToken,
                SigninMethod = aCommand.SigninMethod,
                SessionCookie = lSessionCookie,
                SecurityTokenExpirationTime = DateTime.Now.AddHours(8).ToString("yyyy-MM-dd HH:mm:ss"),
                Email = lUser.Email,
                UserName = lUser.UserName,
                UserIsAdmin = lUser.UserIsAdmin,
                UserGuid = lUser.UserGuid,
                TenantName = mData.Tenant.TenantName,
                TenantGuid = mData.Tenant.TenantGuid,
                LicenceName = mData.Tenant.LicenceName,
                ClickToDial = false,
                RecognitionAndScreenpop = false,
                CurrentVersion = mData.Client.CurrentVersion,
                CurrentVersionUpdateLink = mData.Client.CurrentVersionUpdateLink,
                BetaVersions = mData.Client.BetaVersions,
                ApiSettings = mData.Tenant.ApiSettings,
                UserSettings = lUser.UserSettings,
                Host = $"http://{aAuthority}/lookup/api/",
            };
        }

        private static string Digits(string aNumber)
        {
            return new string((aNumber ?? "").Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// Matches are built by ResponseLookupItem.Make for every record whose number equals the
        /// looked-up one; the integrations are the tenant's replicators.
        /// </summary>
        private static ResponseLookupNumber LookupNumber(JObject aCall, UserRecord aUser)
        {
            string lNumber = (string)aCall["LookupNumber"] ?? "";
            var lEnabled = mData.Replicators.Where(r => r.Enabled).ToList();
            var lResponse = new ResponseLookupNumber { SearchNumber = lNumber, Integrations = new List<ResponseLookupNumberIntegration>() };
            if (Digits(lNumber) != "")
            {
                foreach (SearchNumberMatchRecord lRecord in mData.Records.Where(r => Digits(r.Number) == Digits(lNumber)))
                {
                    ResponseLookupItem lItem = ResponseLookupItem.Make(lRecord, lEnabled, lNumber, (string)aCall["CallerName"], (string)aCall["DdiNumber"], (string)aCall["DdiName"], (string)aCall["DeviceNumber"], "", "Ringing", aUser.UserGuid, (string)aCall["StartTime"], (string)aCall["CallRecordingId"], "", "", null, false);
                    if (lItem != null)
                    {
                        lResponse.Matches.Add(lItem);
                    }
                }
            }
            foreach (ReplicatorInfoRecord lReplicator in lEnabled)
            {
                lResponse.Integrations.Add(new ResponseLookupNumberIntegration
                {
                    IntegrationGuid = lReplicator.ReplicatorId,
                    ApplicationName = lReplicator.ApplicationName,
                    LastImport = lReplicator.LastUpdateFinished,
                    RecordsImported = mData.Records.Count(r => r.ReplicatorId == lReplicator.ReplicatorId),
                    Scripts = lReplicator.Scripts.Where(s => s.Enabled).Select(s => new ResponseLookupNumberIntegrationScript
                    {
                        Name = s.Name,
                        Type = s.ScriptType,
                        AutoExecute = s.AutoExecute,
                        Settings = new ResponseLookupNumberScriptSettings
                        {
                            WebPage = NullIfEmpty(s.WebPage),
                            ApplicationExePath = NullIfEmpty(s.ApplicationExePath),
                            ApplicationArguments = NullIfEmpty(s.ApplicationArguments),
                            ApplicationCaption = NullIfEmpty(s.ApplicationCaption),
                            ApplicationStartWhenNotActive = s.ApplicationStartWhenNotActive,
                            CSDFileName = NullIfEmpty(s.CSDFileName),
                            KeyStrokes = s.Keystrokes.Count > 0 ? s.Keystrokes : null,
                        },
                    }).ToList(),
                });
            }
            return lResponse;
        }

        private static string NullIfEmpty(string aValue)
        {
            return string.IsNullOrEmpty(aValue) ? null : aValue;
        }
    }
}

/*
 * Holds a record for a phone-number match that can build a sample of itself, plus a helper that
 * signs and checks script URLs with a salted SHA-256 hash of their query. AddHashForWebScript
 * appends the hash only for one script host. CheckHashForWebScript recomputes the hash from the
 * query and compares it. Both methods swallow parse errors, so bad input is returned unchanged or
 * rejected rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using System.Web;
using Gaara2.Models;

namespace LookupOwinModels
{
    public class SearchNumberMatchRecord
    {
        public string ReplicatorId { get; set; } = "";
        public JObject RecognitionFields { get; set; } = new JObject();
        public string Number { get; set; } = "";
        public SearchNumberMatchRecord()
        {
            this.ReplicatorId = "";
            this.RecognitionFields = new JObject();
            this.Number = "";
        }

        /// <summary>
        /// The three int arguments are ignored; this overload only builds the fixed sample that
        /// ExampleObject returns, with Phone and Number set to the same value.
        /// </summary>
        public SearchNumberMatchRecord(int i1, int i2, int i3)
        {
           this.ReplicatorId = "Integration_" + Guid.Empty;
           this.RecognitionFields = new JObject();
           this.RecognitionFields["Name"] = "Jane";
           this.RecognitionFields["Phone"] = "0301234567";
           this.Number = "0301234567";
        }

        public static SearchNumberMatchRecord ExampleObject()
        {
           return new SearchNumberMatchRecord(0,0,0);
        }

        public static string Example()
        {
           return JsonConvert.SerializeObject(ExampleObject(), Newtonsoft.Json.Formatting.Indented);
        }
    }


    public class WebpageHash
    {
       private const string cStringExtraValue = "<HASH_SALT>";
       /// <summary>
       /// Appends the fixed salt to the value, hashes its UTF-8 bytes with SHA-256 and returns 64
       /// lowercase hex characters, two per byte.
       /// </summary>
       protected static string StringToHash(string aValue)
       {
           string lSaltedValue = aValue + cStringExtraValue;

           using (var sha256 = System.Security.Cryptography.SHA256.Create())
           {
               byte[] hashbytes = sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(lSaltedValue));

               // Convert byte array to a string   
               StringBuilder builder = new StringBuilder();
               foreach (var t in hashbytes)
               {
                   builder.Append(t.ToString("x2"));
               }

               return builder.ToString();
           }
       }

       /// <summary>
       /// Null or empty input is returned as is; anything else comes back trimmed. Uri.Query keeps
       /// its leading '?', so for a script-host URL with query ?id=5 the hash is taken over
       /// "?id=5", and "&amp;hash=&lt;hex&gt;" is appended to the end of the string.
       /// </summary>
       public static string AddHashForWebScript(string aWebPage)
       {
           if (!string.IsNullOrEmpty(aWebPage))
           {
               aWebPage = aWebPage.Trim();
               try
               {
                   var lUri = new Uri(aWebPage);                
                   if (lUri.Host == "script.telephony.example")
                   {
                       aWebPage += "&hash=" + StringToHash(lUri.Query);
                   }
               }
               catch
               { 
               }
           }
           return aWebPage;
       }


        /// <summary>
        /// Returns true only when the query ends with a single hash parameter whose value equals
        /// the hash of the query text before it. A missing hash, a repeated hash (Get joins the
        /// values with commas), a hash that is not last, or an unparsable URL all give false. The
        /// host is not checked here.
        /// </summary>
        public static bool CheckHashForWebScript(string aWebPage)
        {
            if (!string.IsNullOrEmpty(aWebPage))
            {
                try
                {
                    var lUri = new Uri(aWebPage);
                    var lNameValueCollection = HttpUtility.ParseQueryString(lUri.Query);

                    var lHash = lNameValueCollection.Get("hash");

                    if (!string.IsNullOrEmpty(lHash))
                    {
                        // The hash was computed over the query as it stood before "&hash=" was
                        // appended last, so that text is taken as it is, not re-encoded.
                        var lHashSuffix = "&hash=" + lHash;

                        return lUri.Query.EndsWith(lHashSuffix, StringComparison.Ordinal) && lHash == StringToHash(lUri.Query.Remove(lUri.Query.Length - lHashSuffix.Length));
                    }
                }
                catch
                {
                }
            }
            return false;
        }
    }

}

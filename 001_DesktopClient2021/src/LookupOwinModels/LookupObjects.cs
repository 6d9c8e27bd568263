using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LookupOwinModels
{
	/// <summary>
	/// The JsonProperty attributes drop null members from the JSON, and Make relies on that to hide
	/// fields for the "DefaultScripts" record.
	/// </summary>
	public class ResponseLookupItem
	{
		/// <summary>
		/// Holds the matched replicator's id; Make sets it null for "DefaultScripts", so it is then
		/// left out of the JSON.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string IntegrationGuid { get; set; } = ""; // Replicatorguid
		
		/// <summary>
		/// Filled by Make from the wizard settings; stays "" when neither setting gives a value,
		/// and no constructor resets it.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Application { get; set; } = "";
		
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string ApplicationName { get; set; } = "";

		/// <summary>
		/// One rendered line per template line, header first and then the body lines in order; null
		/// for "DefaultScripts".
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public List<string> Notification { get; set; } = new List<string> ();

		/// <summary>
		/// Set only when Make is asked for Teams notifications; otherwise null and omitted.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string NotificationTeams { get; set; } = null;

		/// <summary>
		/// Not marked to ignore nulls, so it is always serialized; it is an empty list when no
		/// script qualifies.
		/// </summary>
		public List<ResponseLookupNumberItemScript> Scripts { get; set; } = new List<ResponseLookupNumberItemScript> ();

		/// <summary>
		/// Has types only for datasource fields that have a label; keys that come only from the
		/// match get no entry here.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, string> RecognitionFieldTypes { get; set; } = new Dictionary<string, string> ();

		/// <summary>
		/// Label-to-value map after match values and computed fields are applied; set to null for
		/// "DefaultScripts".
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, string> RecognitionFields { get; set; } = new Dictionary<string, string> ();


		/// <summary>
		/// Re-assigns the same defaults as the property initializers; Application keeps its
		/// initializer value "".
		/// </summary>
		public ResponseLookupItem()
		{
			ApplicationName = "";
			IntegrationGuid = "";
			Notification = new List<string> ();
			NotificationTeams = null;
			Scripts = new List<ResponseLookupNumberItemScript> ();

			RecognitionFieldTypes = new Dictionary<string, string> ();
			RecognitionFields = new Dictionary<string, string> ();
		}

		/// <summary>
		/// The three integer arguments are ignored; they only pick this overload, which fills fixed
		/// sample values for documentation examples.
		/// </summary>
		public ResponseLookupItem(int i1, int i2, int i3) : this()
		{
			IntegrationGuid = "Integration_00000000-0000-0000-0000-000000000000";
			ApplicationName = "Zoho";
			Notification = new List<string> (new string [] { "Incoming call", "John Connor", "Cyberdyne Industries" });
			Scripts = new List<ResponseLookupNumberItemScript> (new ResponseLookupNumberItemScript [] { new ResponseLookupNumberItemScript (0, 0, 0) });
			RecognitionFieldTypes = new Dictionary<string, string> (new Dictionary<string, string> ()
			{
				{ "Id", "Custom field" },
				{ "Name", "Name" },
				{ "Company", "Organization" },
				{ "Phone", "Phone number" }
			});
			RecognitionFields = new Dictionary<string, string> (new Dictionary<string, string> ()
			{
				{ "Id", "1052" },
				{ "Name", "John Connor" },
				{ "Company", "Cyberdyne Industries" }
			});
		}

		// NotificationTeams
		static string MakeTeamsNotification(NotificationTemplateRecord aNotificationTemplate, Dictionary<string, string> aRecognitionFields, Dictionary<string, string> aCallFields)
		{
			// The header goes first so placeholders are collected in the same order the
			// notification shows them.
			List<string> Template = new List<string> (aNotificationTemplate.Body);
			Template.Insert (0, aNotificationTemplate.Header);

			// Keys are stored in placeholder form so regex matches can be looked up directly; the
			// different prefixes keep a call field and a recognition field with the same name
			// apart.
			Dictionary<string, string> CombinedFields = new Dictionary<string, string> ();
			foreach (KeyValuePair<string, string> kvp in aRecognitionFields)
			{
				CombinedFields ["$(" + kvp.Key + ")"] = kvp.Value;
			}
			foreach (KeyValuePair<string, string> kvp in aCallFields)
			{
				CombinedFields ["#(" + kvp.Key + ")"] = kvp.Value;
			}

			// Matches "$(" or "#(" followed by one or more non-')' characters and a ')'. "$()" is
			// not matched, and nested parentheses end at the first ')'.
			Regex QueryPattern = new Regex (@"[\$#]\([^)]+\)");

			// Only the values are kept, not the text around them, and unknown placeholders are
			// dropped. Example: header "Call #(Caller name)" and body "From $(Company)", with
			// Caller name "A" and Company "B", give Values ["A", "B"] and the result "CRM: A B". A
			// placeholder used twice adds its value twice.
			List<string> Values = Template
				.SelectMany (line => QueryPattern.Matches(line).Cast<Match>())
				.Select(m => m.Value)
				.Where(key => CombinedFields.ContainsKey(key))
				.Select(key => CombinedFields[key])
				.ToList();

			string ValuesLine = "CRM: " + String.Join (" ", Values);
			return ValuesLine;
		}

		/// <summary>
		/// Swaps "$(label)" for recognition values and "#(name)" for call field values by plain
		/// string replacement, recognition fields first. aRecognitionFields may be null and is then
		/// skipped; aCallFields is enumerated without a check. Replacements run one after another,
		/// so a value that itself contains a placeholder can be replaced by a later pair.
		/// </summary>
		static string ReplaceCallFieldsAndRecognitionFields(String aSource, Dictionary<string, string> aRecognitionFields, Dictionary<string, string> aCallFields, bool aUriEncodeParams = false, List<DatasourceFieldRecord> aFields = null)
		{
			String Result = aSource;
			if (aRecognitionFields != null)
			{
				foreach (KeyValuePair<string, string> kvp in aRecognitionFields)
				{
					// With encoding on, aFields must be non-null whenever a value does not start
					// with "http".
					if (aUriEncodeParams)
					{
						bool IsUrl = kvp.Value.ToLower ().StartsWith ("http");
						if (!IsUrl)
						{
							// Fallback: the first datasource field whose label equals the key
							// decides, and type "uri" in any case means insert raw.
							foreach (DatasourceFieldRecord NewField in aFields)
							{
								if (NewField.FieldLabel == kvp.Key)
								{
									IsUrl = (NewField.FieldType.ToLower () == "uri");
									break;
								}
							}
						}
						// Example: the value "a b&c" for a non-URL field becomes "a%20b%26c".
						Result = Result.Replace ("$(" + kvp.Key + ")", IsUrl ? kvp.Value : Uri.EscapeDataString (kvp.Value));
					}
					else
					{
						Result = Result.Replace ("$(" + kvp.Key + ")", kvp.Value);
					}
				}
			}

			// Call fields are never URI-encoded, even when aUriEncodeParams is true.
			foreach (KeyValuePair<string, string> kvp in aCallFields)
			{
				Result = Result.Replace ("#(" + kvp.Key + ")", kvp.Value);
				// Also matches templates that were already URL-encoded, e.g. "#(Caller%20number)"
				// as well as "#(Caller number)".
				if (kvp.Key.Contains (" "))
				{
					Result = Result.Replace ("#(" + kvp.Key.Replace (" ", "%20") + ")", kvp.Value);
				}
			}

			return Result;
		}

		/// <summary>
		/// Returns a new map whose values are escaped for use inside a JSON string literal; keys
		/// are unchanged, null values stay null and a null map gives null.
		/// </summary>
		static Dictionary<string, string> JsonEscapeFieldValues(Dictionary<string, string> aFields)
		{
			if (aFields == null)
			{
				return null;
			}
			Dictionary<string, string> Result = new Dictionary<string, string> ();
			foreach (KeyValuePair<string, string> kvp in aFields)
			{
				if (kvp.Value == null)
				{
					Result [kvp.Key] = null;
				}
				else
				{
					// JsonConvert.ToString wraps the value in double quotes and escapes it, and
					// the substring removes those two quotes. Example: the text say "hi" becomes
					// say \"hi\".
					string Quoted = JsonConvert.ToString (kvp.Value);
					Result [kvp.Key] = Quoted.Substring (1, Quoted.Length - 2);
				}
			}
			return Result;
		}

		/// <summary>
		/// Evaluates a field definition. Literal characters are copied, "$(name)" inserts the named
		/// recognition value, and "$LEFT(name,n)" and "$RIGHT(name,n)" insert part of it. Unknown
		/// names insert nothing. Any format error returns aSource unchanged instead of a partial
		/// result.
		/// </summary>
		static string ReplaceVirtualFields(String aSource, Dictionary<string, string> aRecognitionFields)
		{
			String Source = aSource;
			string Result = "";
			try
			{
				String PrevSource = "";
				while (String.IsNullOrEmpty (Source) == false)
				{
					// Each branch below removes at least one character or throws, so an unchanged
					// Source means no progress; the throw leads to the fallback return.
					if (Source == PrevSource)
					{
						throw new Exception ("Infinite loop");
					}
					PrevSource = Source;
					if (!Source.StartsWith ("$(") && !Source.StartsWith ("$LEFT(") && !Source.StartsWith ("$RIGHT("))
					{
						// A "$" that does not start one of the three forms is copied as a literal
						// character.
						Result += Source [0].ToString ();
						Source = Source.Remove (0, 1);
					}
					else
					{
						// The first ')' ends the token, so a field name that contains ')' cannot
						// be referenced; a missing ')' throws and the whole definition falls back.
						int CloseIndex = Source.IndexOf (')');
						if (CloseIndex > -1)
						{
							if (Source.StartsWith ("$("))
							{
								String ParseString = Source.Substring (2, CloseIndex - 2);
								if (aRecognitionFields.ContainsKey (ParseString))
								{
									Result += aRecognitionFields [ParseString];
								}
							}
							else if (Source.StartsWith ("$LEFT("))
							{
								String ParseString = Source.Substring (6, CloseIndex - 6);
								int CommaIndex = ParseString.IndexOf (',');
								// The comma needs a name before it and a count after it, so
								// "$LEFT(,3)" and "$LEFT(Phone,)" are invalid. int.Parse throws on
								// a non-numeric count, which also ends in the fallback.
								if ((CommaIndex > 0) && (CommaIndex < ParseString.Length - 1))
								{
									String ParseFieldName = ParseString.Substring (0, CommaIndex);
									int ParseNumbers = int.Parse (ParseString.Substring (CommaIndex + 1));

									if (aRecognitionFields.ContainsKey (ParseFieldName))
									{
										String FieldValue = aRecognitionFields [ParseFieldName];
										// A count of zero inserts nothing; Result is never null
										// here, so this line leaves it unchanged.
										if (ParseNumbers == 0)
										{
											Result = Result ?? "";
										}
										else if (ParseNumbers > 0)
										{
											// A positive n keeps the first n characters, capped at
											// the length: "0612345678" with n=3 gives "061", and
											// n=20 gives the whole value.
											Result += FieldValue.Substring (0, Math.Min (ParseNumbers, FieldValue.Length));
										}
										else if ((ParseNumbers < 0) && (ParseNumbers > 0 - FieldValue.Length))
										{
											// A negative n drops the first -n characters, but only
											// when -n is less than the length: "0612345678" with
											// n=-2 gives "12345678", and n=-10 inserts nothing.
											Result += FieldValue.Remove (0, 0 - ParseNumbers);
										}
									}
								}
								else
								{
									throw new Exception ("Invalid format");
								}
							}
							else if (Source.StartsWith ("$RIGHT("))
							{
								String ParseString = Source.Substring (7, CloseIndex - 7);
								int CommaIndex = ParseString.IndexOf (',');
								if ((CommaIndex > 0) && (CommaIndex < ParseString.Length - 1))
								{
									String ParseFieldName = ParseString.Substring (0, CommaIndex);
									int ParseNumbers = int.Parse (ParseString.Substring (CommaIndex + 1));

									if (aRecognitionFields.ContainsKey (ParseFieldName))
									{
										String FieldValue = aRecognitionFields [ParseFieldName];
										if (ParseNumbers == 0)
										{
											Result = Result ?? "";
										}
										else if (ParseNumbers > 0)
										{
											// A positive n keeps the last n characters, capped at
											// the length: "0612345678" with n=4 gives "5678".
											Result += FieldValue.Substring (Math.Max (0, FieldValue.Length - ParseNumbers));
										}
										else if ((ParseNumbers < 0) && (ParseNumbers > 0 - FieldValue.Length))
										{
											// A negative n drops the last -n characters under the
											// same length rule: "0612345678" with n=-2 gives
											// "06123456".
											Result += FieldValue.Remove (FieldValue.Length + ParseNumbers);
										}
									}
								}
								else
								{
									throw new Exception ("Invalid format");
								}
							}
							// Removes the whole token, including ')', whether or not anything was
							// inserted.
							Source = Source.Remove (0, CloseIndex + 1);
						}
						else
						{
							throw new Exception ("Invalid format");
						}
					}
				}
				return Result;
			}
			catch (Exception e1)
			{
				String ExceptionText = e1.Message; // Just to set a breakpoint
				// On failure the raw definition text becomes the field value, so a malformed
				// definition shows up word for word.
				return aSource;
			}
		}

		/// <summary>
		/// Only the first replicator whose ReplicatorId equals aMatch.ReplicatorId is used. The
		/// steps run in a fixed order: recognition fields, computed fields, notifications, scripts.
		/// Each later step substitutes values made by the earlier ones.
		/// </summary>
		public static ResponseLookupItem Make(SearchNumberMatchRecord aMatch, List<ReplicatorInfoRecord> aReplicators, string aNumberNationalFormat, string aNumberName, string aDdi, string aDdiName, string aDeviceNumber, string aCallId, string aCallState, string aUserGuid, string aStartTime, string aCallRecordingId, string aLastContactDevice, string aLastContactDeviceName, DateTime? aLastContactTime, bool aReturnTeamsNotifications)
		{
			foreach (ReplicatorInfoRecord Replicator in aReplicators)
			{
				if (Replicator.ReplicatorId == aMatch.ReplicatorId)
				{
					// The "DefaultScripts" replicator gets a null name and guid, which the
					// attributes then leave out of the JSON.
					ResponseLookupItem ResultItem = new ResponseLookupItem ()
					{
						ApplicationName = ((Replicator.ReplicatorId == "DefaultScripts") ? null : Replicator.ApplicationName),
						IntegrationGuid = ((Replicator.ReplicatorId == "DefaultScripts") ? null : Replicator.ReplicatorId)
					};

					// Any exception while reading the wizard settings is swallowed, and
					// Application keeps its previous value.
					try
					{
						if (Replicator.WizardSettings != null)
						{
							// A non-empty "application" setting wins; otherwise the name comes
							// from "xmlfile".
							String WizApplication = (String)Replicator.WizardSettings ["application"];
							if (String.IsNullOrEmpty (WizApplication) == false)
							{
								ResultItem.Application = WizApplication;
							}
							else
							{
								String WizXML = (String)Replicator.WizardSettings ["xmlfile"];
								if (String.IsNullOrEmpty (WizXML) == false)
								{
									// Removes every ".xml" and any folder part before the last
									// backslash: C:\Scripts\Sales.xml gives "Sales". A path whose
									// only backslash is at index 0 keeps it, because the index
									// must be greater than zero.
									WizXML = WizXML.Replace (".xml", "");
									int PathSeparatorIndex = WizXML.LastIndexOf ('\\');
									if (PathSeparatorIndex > 0)
									{
										WizXML = WizXML.Substring (PathSeparatorIndex + 1);
									}
									ResultItem.Application = WizXML;
								}
							}
						}
					}
					catch
					{
					}

					// Stays empty unless a last contact time is given; then it reads "device,
					// dd-MM-yyyy HH:mm", with the device number used when the name is blank or
					// whitespace.
					String LastContact = "";
					try
					{
						if (aLastContactTime != null)
						{
							LastContact = $"{((String.IsNullOrWhiteSpace (aLastContactDeviceName)) ? aLastContactDevice : aLastContactDeviceName)}, {((DateTime)aLastContactTime).ToString ("dd-MM-yyyy HH:mm")}";
						}
					}
					catch
					{
					}

					// Values that templates reach as #(key). Null arguments stay null here and are
					// skipped later when fields are copied into the script. "ScriptName" starts
					// empty and is overwritten for each script.
					Dictionary<string, string> CallFields = new Dictionary<string, string> ()
					{
						{ "Caller number", aNumberNationalFormat },
						{ "Caller name", aNumberName },
						{ "Device number", aDeviceNumber },
						{ "Ddi number", aDdi },
						{ "Ddi name", aDdiName },
						{ "Start time", aStartTime },
						{ "Application name", ResultItem.ApplicationName },
						{ "Last contact", LastContact },
						{ "IntegrationGuid", Replicator.ReplicatorId },
						{ "ScriptName", "" },
						{ "CallId", aCallId },
						{ "CallState", aCallState },
						{ "UserGuid", aUserGuid },
						{ "CallRecordingId", aCallRecordingId }
					};

					// The default-scripts record produces scripts only: no recognition fields, no
					// notifications and no Teams line. With RecognitionFields null, the
					// substitution steps skip $() placeholders.
					if (Replicator.ReplicatorId == "DefaultScripts")
					{
						ResultItem.RecognitionFields = null;
						ResultItem.Notification = null;
					}
					else
					{
						// Every labeled datasource field starts as "", so a placeholder for a
						// field the match lacks is replaced by empty text instead of staying in
						// the output.
						foreach (DatasourceFieldRecord Field in Replicator.DatasourceFields)
						{
							if (String.IsNullOrEmpty (Field.FieldLabel) == false)
							{
								ResultItem.RecognitionFields [Field.FieldLabel] = "";
								ResultItem.RecognitionFieldTypes [Field.FieldLabel] = Field.FieldType;
							}
						}

						// Match values overwrite those defaults and can add keys that are not
						// declared as datasource fields.
						foreach (KeyValuePair<string, JToken> kvp1 in aMatch.RecognitionFields)
						{
							ResultItem.RecognitionFields [kvp1.Key] = kvp1.Value.ToString ();
						}

						// Computed fields run after the match values, in datasource order, and
						// write into the same map. A definition can therefore use match values and
						// any computed field defined earlier in the list.
						foreach (DatasourceFieldRecord Field in Replicator.DatasourceFields)
						{
							if (String.IsNullOrEmpty (Field.FieldDefinition) == false)
							{
								ResultItem.RecognitionFields [Field.FieldLabel] = ReplaceVirtualFields (Field.FieldDefinition, ResultItem.RecognitionFields);
							}
						}

						ResultItem.Notification = new List<string> ();

						// Header first, then each body line, each with placeholders filled in
						// without URI encoding.
						ResultItem.Notification.Add (ReplaceCallFieldsAndRecognitionFields (Replicator.NotificationTemplate.Header, ResultItem.RecognitionFields, CallFields));
						foreach (string NotificationText in Replicator.NotificationTemplate.Body)
						{
							ResultItem.Notification.Add (ReplaceCallFieldsAndRecognitionFields (NotificationText, ResultItem.RecognitionFields, CallFields));
						}

						if (aReturnTeamsNotifications == true)
						{
							ResultItem.NotificationTeams = MakeTeamsNotification (Replicator.NotificationTemplate, ResultItem.RecognitionFields, CallFields);
						}
					}

					foreach (ScriptRecord sr in Replicator.Scripts)
					{
						// The JSON round trip makes an independent copy, so substitutions never
						// change the replicator's stored script or its keystroke list.
						ScriptRecord ReplicatorScript = JsonConvert.DeserializeObject<ScriptRecord> (JsonConvert.SerializeObject (sr));

						// Disabled scripts and scripts of type "servercsd", in any letter case,
						// are left out.
						if ((ReplicatorScript.Enabled == true) && (ReplicatorScript.ScriptType.ToLower () != "servercsd"))
						{
							// Set before any substitution so #(ScriptName) resolves to this
							// script's name; it is also copied into the script's CallFields below.
							CallFields ["ScriptName"] = ReplicatorScript.Name;

							// Parameters are substituted inside their serialized JSON text, so
							// values are JSON-escaped first; a quote or backslash in a value then
							// cannot break the text before it is parsed back into a JObject.
							ReplicatorScript.CSDParams = JsonConvert.DeserializeObject<JObject> (ReplaceCallFieldsAndRecognitionFields (JsonConvert.SerializeObject (ReplicatorScript.CSDParams), JsonEscapeFieldValues (ResultItem.RecognitionFields), JsonEscapeFieldValues (CallFields)));
							ReplicatorScript.ApplicationExePath = ReplaceCallFieldsAndRecognitionFields (ReplicatorScript.ApplicationExePath, ResultItem.RecognitionFields, CallFields);
							ReplicatorScript.ApplicationArguments = ReplaceCallFieldsAndRecognitionFields (ReplicatorScript.ApplicationArguments, ResultItem.RecognitionFields, CallFields);
							// Only the web page gets URI encoding, with the datasource fields
							// deciding which recognition values are URLs.
							ReplicatorScript.WebPage = ReplaceCallFieldsAndRecognitionFields (ReplicatorScript.WebPage, ResultItem.RecognitionFields, CallFields, true, Replicator.DatasourceFields);

							foreach (ScriptKeystrokeRecord Keystroke in ReplicatorScript.Keystrokes)
							{
								Keystroke.ExtraValue = ReplaceCallFieldsAndRecognitionFields (Keystroke.ExtraValue, ResultItem.RecognitionFields, CallFields);
							}

							// Only non-empty values are copied into the script's own field
							// objects; the null check covers the "DefaultScripts" case.
							if (ResultItem.RecognitionFields != null)
							{
								foreach (KeyValuePair<string, string> kvp in ResultItem.RecognitionFields)
								{
									if (String.IsNullOrEmpty (kvp.Value) == false)
									{
										ReplicatorScript.RecognitionFields [kvp.Key] = kvp.Value;
									}
								}
							}
							foreach (KeyValuePair<string, string> kvp in CallFields)
							{
								if (String.IsNullOrEmpty (kvp.Value) == false)
								{
									ReplicatorScript.CallFields [kvp.Key] = kvp.Value;
								}
							}

							// Hash
							ReplicatorScript.WebPage = WebpageHash.AddHashForWebScript (ReplicatorScript.WebPage);

							// ScreenpopUrl carries the whole substituted script as base64 of its
							// UTF-8 JSON. Nulls and values equal to their DefaultValue attribute
							// are left out, so Enabled, which is always true here, and an empty
							// Name are not written.
							ResponseLookupNumberItemScript NumberScript = new ResponseLookupNumberItemScript ()
							{
								Name = ReplicatorScript.Name,
								Type = ReplicatorScript.ScriptType,
								ScreenpopUrl = "screenpop://" + Convert.ToBase64String (System.Text.Encoding.UTF8.GetBytes (JsonConvert.SerializeObject (ReplicatorScript, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore }))),
								Primary = ReplicatorScript.Primary,
								AutoExecute = ReplicatorScript.AutoExecute
							};
							// Matching is case-sensitive on the exact type text; any other type
							// gets no type-specific settings, only keystrokes if there are any.
							switch (NumberScript.Type)
							{
								case "CSD":
									NumberScript.Settings.CSDFileName = ReplicatorScript.CSDFileName;
									NumberScript.Settings.CSDParams = new Dictionary<string, string> ();
									// Flattens the top-level parameters to strings; the cast holds
									// because the children of a JObject are JProperty items. A
									// nested object or array value becomes its JSON text.
									foreach (JToken kvp in ReplicatorScript.CSDParams.Children ())
									{
										JProperty NewToken = (JProperty)kvp;
										NumberScript.Settings.CSDParams [NewToken.Name] = NewToken.Value.ToString ();
									}
									break;
								case "FindApplication":
									NumberScript.Settings.ApplicationExePath = ReplicatorScript.ApplicationExePath;
									NumberScript.Settings.ApplicationStartWhenNotActive = ReplicatorScript.ApplicationStartWhenNotActive;
									break;
								case "OpenApplication":
									NumberScript.Settings.ApplicationExePath = ReplicatorScript.ApplicationExePath;
									NumberScript.Settings.ApplicationArguments = ReplicatorScript.ApplicationArguments;
									break;
								case "OpenWebPage":
									NumberScript.Settings.WebPage = ReplicatorScript.WebPage;
									break;
							}
							// Left null when there are no keystrokes, so the settings JSON omits
							// KeyStrokes instead of writing an empty list.
							if (ReplicatorScript.Keystrokes.Count > 0)
							{
								NumberScript.Settings.KeyStrokes = ReplicatorScript.Keystrokes;
							}

							ResultItem.Scripts.Add (NumberScript);
						}
					}

					return ResultItem;
				}
			}

			// Reached when no replicator id matches, including when the replicator list is empty.
			return null;
		}
	}

	/// <summary>
	/// One launchable script in the response: display data, the screenpop URL and the settings for
	/// its type.
	/// </summary>
	public class ResponseLookupNumberItemScript
	{
		public string Name { get; set; } = ""; // Called "name" in datamodel
		public string Type { get; set; } = ""; // Called "scripttype" in datamodel
		public string ScreenpopUrl { get; set; } = ""; // URL
		public ResponseLookupNumberScriptSettings Settings { get; set; } = new ResponseLookupNumberScriptSettings ();
		public bool Primary { get; set;  } = false;
		public bool AutoExecute { get; set; } = false;

		/// <summary>
		/// Repeats the property initializer values; Primary is not reset and stays false.
		/// </summary>
		public ResponseLookupNumberItemScript ()
		{
			Name = "";
			Type = "";
			ScreenpopUrl = "";
			Settings = new ResponseLookupNumberScriptSettings ();
			AutoExecute = false;
		}

		/// <summary>
		/// Arguments are ignored; fills fixed sample values, including a URL text that is not real
		/// encoded data.
		/// </summary>
		public ResponseLookupNumberItemScript(int i1, int i2, int i3 ):this()
		{
			Name = "Show contact";
			Type = "Open webpage";
			ScreenpopUrl = "screenpop://<base64string>";
			Settings = new ResponseLookupNumberScriptSettings (0, 0, 0);
			AutoExecute = false;
		}

		public static ResponseLookupNumberItemScript ExampleObject()
		{
			return new ResponseLookupNumberItemScript(0, 0, 0);
		}

		/// <summary>
		/// Indented JSON of the sample object, used for documentation.
		/// </summary>
		public static string Example()
		{
			return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
		}
	}

	/// <summary>
	/// Make fills only the members for the script's type; the others stay null and are omitted from
	/// the JSON.
	/// </summary>
	public class ResponseLookupNumberScriptSettings
	{
		// CSD
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string CSDFileName { get; set; } = null;

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
		public Dictionary<string, string> CSDParams { get; set; } = null;

		// FindApp
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string ApplicationCaption { get; set; } = null;

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string ApplicationExePath { get; set; } = null;

		/// <summary>
		/// The property's type default is null, so with DefaultValueHandling.Ignore only a null is
		/// omitted; the false set by both constructors is still written.
		/// </summary>
		bool? _ApplicationStartWhenNotActive = default (bool?);
		[JsonProperty (NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool? ApplicationStartWhenNotActive { get { return _ApplicationStartWhenNotActive; } set { _ApplicationStartWhenNotActive = value; } }

		// Open App
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string ApplicationArguments { get; set; } = null;

		// URL
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string WebPage { get; set; } = null;

		// Keystrokes (if present)
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
		public List<ScriptKeystrokeRecord> KeyStrokes { get; set; } = null;

		/// <summary>
		/// Sets the same null defaults as the initializers, except the start flag becomes false
		/// instead of null.
		/// </summary>
		public ResponseLookupNumberScriptSettings()
		{
			CSDFileName = null;
			CSDParams = null;

			ApplicationCaption = null;
			ApplicationExePath = null;
			ApplicationStartWhenNotActive = false;
			ApplicationArguments = null;
			WebPage = null;
			KeyStrokes = null;
		}

		/// <summary>
		/// Arguments are ignored; sample settings for a web page script with a fixed link.
		/// </summary>
		public ResponseLookupNumberScriptSettings(int i1, int i2, int i3 )
		{
			CSDFileName = null;
			CSDParams = null;

			ApplicationCaption = null;
			ApplicationExePath = null;
			ApplicationStartWhenNotActive = false;
			ApplicationArguments = null;
			WebPage = "https://www.zoho.com/contact?id=1052";
			KeyStrokes = null;
		}
	}

	/// <summary>
	/// One key press for a script: modifier and key codes plus optional ExtraValue text, where Make
	/// fills in placeholders.
	/// </summary>
	public class ScriptKeystrokeRecord
	{
		/// <summary>
		/// Because of the DefaultValue attributes, zero modifiers and an empty ExtraValue are left
		/// out of JSON; VirtualKey has no such attribute and is always written.
		/// </summary>
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue(0)]
		public int Modifiers { get; set; } = 0;
		public int VirtualKey { get; set; } = 0;
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue("")]
		public string ExtraValue { get; set; } = "";

		public ScriptKeystrokeRecord()
		{
			Modifiers = 0;
			VirtualKey = 0;
			ExtraValue = "";
		}

		/// <summary>
		/// Arguments are ignored; a sample keystroke with a fixed key code and no modifiers.
		/// </summary>
		public ScriptKeystrokeRecord(int i1, int i2, int i3)
		{
			Modifiers = 0;
			VirtualKey = 87;
			ExtraValue = "";
		}

		public static ScriptKeystrokeRecord ExampleObject()
		{
			return new ScriptKeystrokeRecord(0, 0, 0);
		}

		public static string Example()
		{
			return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
		}
	}

	/// <summary>
	/// Stored script definition on a replicator; Make deep-copies it, fills placeholders in its
	/// text members and embeds the serialized copy in the screenpop URL.
	/// </summary>
	public class ScriptRecord
	{
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue ("")]
		public string Name { get; set; } = "";
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue("")]
		public string SubHeader { get; set; } = "";

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue("")]
		public string ScriptType { get; set; } = "";
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue("")]
		public string XmlFile { get; set; } = ""; // if type = servercsd
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue(true)]
		public bool Enabled { get; set; } = true;
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue(false)]
		public bool Primary { get; set; } = false;

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue("")]
		public string CSDFileName { get; set; } = "";
		/// <summary>
		/// Free-form parameter object; Make fills placeholders in its serialized form and flattens
		/// its top-level properties for CSD scripts.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public JObject CSDParams { get; set; } = new JObject();

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue("")]
		public string ApplicationCaption { get; set; } = "";
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue("")]
		public string ApplicationExePath { get; set; } = "";
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue(false)]
		public bool ApplicationStartWhenNotActive { get; set; } = false;
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue("")]
		public string ApplicationArguments { get; set; } = "";

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue("")]
		public string WebPage { get; set; } = "";

		/// <summary>
		/// Has no JsonProperty attribute, so it is written even under the ignore-default settings
		/// Make uses; an empty list serializes as [].
		/// </summary>
		public List<ScriptKeystrokeRecord> Keystrokes { get; set; } = new List<ScriptKeystrokeRecord>(); // Empty list on creation
		/// <summary>
		/// There is no DefaultValue attribute, so the ignore-default check compares against false
		/// and the usual true is written.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool XmlSkipKeys { get; set; } = true; // To protect the auto generated script to be overwritten...

		/// <summary>
		/// Make does not read these flags; it copies non-empty fields into RecognitionFields and
		/// CallFields either way.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue(false)]
		public bool IncludeRecognitionFields { get; set; } = false;
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue(false)]
		public bool IncludeCallFields { get; set; } = false;
		/// <summary>
		/// Filled by Make with non-empty recognition values keyed by label; starts empty.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public JObject RecognitionFields { get; set; } = new JObject();
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public JObject CallFields { get; set; } = new JObject();

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue(false)]
		public bool AutoExecute { get; set; } = false;
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		[System.ComponentModel.DefaultValue(0)]
		public double LastModified { get; set; } = 0;

		/// <summary>
		/// Re-assigns every initializer value.
		/// </summary>
		public ScriptRecord()
		{
			Name = "";
			SubHeader = "";

			ScriptType = "";
			XmlFile = "";
			Enabled = true;

			CSDFileName = "";
			CSDParams = new JObject();

			ApplicationCaption = "";
			ApplicationExePath = "";
			ApplicationStartWhenNotActive = false;
			ApplicationArguments = "";
			WebPage = "";
			Keystrokes = new List<ScriptKeystrokeRecord>();
			XmlSkipKeys = true;

			IncludeRecognitionFields = false;
			IncludeCallFields = false;
			RecognitionFields = new JObject ();
			CallFields = new JObject ();

			AutoExecute = false;

			LastModified = 0;
		}

		/// <summary>
		/// Arguments are ignored; a fixed sample of an OpenApplication script whose arguments use
		/// the $(patientnr) placeholder.
		/// </summary>
		public ScriptRecord(int i1, int i2, int i3 )
		{
			Name = "Show Patient";
			SubHeader = "Show the caller's Exquise page using the patientnr. field.";

			ScriptType = "OpenApplication";
			XmlFile = "Show Patient - Exquise.xml";
			Enabled = true;

			CSDFileName = "";
			CSDParams = new JObject ();

			ApplicationCaption = "";
			ApplicationExePath = ".\\Exquise.exe";
			ApplicationStartWhenNotActive = false;
			ApplicationArguments = "$(patientnr)";
			WebPage = "";
			Keystrokes = new List<ScriptKeystrokeRecord>();
			XmlSkipKeys = true;

			IncludeRecognitionFields = false;
			IncludeCallFields = false;
			RecognitionFields = new JObject ();
			CallFields = new JObject ();

			AutoExecute = false;

			LastModified = 0;
		}

		public static ScriptRecord ExampleObject()
		{
			return new ScriptRecord(0, 0, 0);
		}

		/// <summary>
		/// Uses the default serializer settings, so default values are written here, unlike in the
		/// screenpop URL; only nulls on members marked to ignore them are dropped.
		/// </summary>
		public static string Example()
		{
			return JsonConvert.SerializeObject(ExampleObject(), Formatting.Indented);
		}
	}
}

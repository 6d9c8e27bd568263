/*
 * Most tests here call the models directly and compare exact strings, so they pin down text
 * formats that other code parses back. Only the refused sign-in test drives windows, through
 * Ui.Run and the Client helpers.
 */
using DesktopClient2021;
using DesktopClient2021.Models;
using System;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the client rests on: the plugins' settings text, the user settings JSON, the action
    /// text of a notification and a refused sign-in.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void CommaTextQuotesItemsAndParsesThemBack()
        {
            var vList = new StringList.TStringList();
            vList.SetValue("Server", "pbx 1");
            vList.SetValue("Name", "a\"b,c");
            vList.SetValue("Port", "5060");
            vList.SetValue("port", "5061");
            // An item that contains a space, comma or quote is wrapped in double quotes, with
            // inner quotes doubled; a plain item is not. Setting "port" after "Port" replaces that
            // item, its name included, so names match without regard to case and the list keeps
            // three items.
            Assert.Equal("\"Server=pbx 1\",\"Name=a\"\"b,c\",port=5061", vList.CommaText);

            // Assigning CommaText parses the text back, and the quoted item returns with its comma
            // and inner quote intact.
            var vParsed = new StringList.TStringList() { CommaText = vList.CommaText };
            Assert.Equal(3, vParsed.Count);
            Assert.Equal("Name", vParsed.GetName(1));
            Assert.Equal("a\"b,c", vParsed.ValueFromIndex(1));
            Assert.Equal("pbx 1", vParsed.ValueFromIndex(0));
        }

        [Fact]
        public void CommaTextSplitsUnquotedSpacesAndKeepsATrailingEmptyItem()
        {
            // Unquoted spaces split items as commas do, and the leading space is dropped. This
            // text gives a=1, b=2, c=3 and an empty last item from the trailing comma, four items
            // in all.
            var vList = new StringList.TStringList() { CommaText = " a=1 b=2,c=3," };
            Assert.Equal(4, vList.Count);
            Assert.Equal("b", vList.GetName(1));
            Assert.Equal("", vList.ValueFromIndex(3));
            // Setting a value to empty removes the item, so b=2 disappears while the empty
            // trailing item stays and is written as a trailing comma.
            vList.SetValue("b", "");
            Assert.Equal("a=1,c=3,", vList.CommaText);
        }

        [Fact]
        public void UserSettingsEncodeTheHotkeyAndDefaultToPauseWithoutOne()
        {
            var vSettings = new UserSettings();
            // The hotkey arrives as one integer, and 787 must come out as Ctrl and Alt without
            // Shift on the Pause key. The ScriptSecurity text maps to the enum member of the same
            // name.
            vSettings.FromJson("{\"DialerHotkey\":787,\"EnabledPlugins\":[\"StubPhone\"],\"Plugin.StubPhone\":{\"Line\":\"2\"},\"ScriptSecurity\":\"AskForConfirmation\"}");
            Assert.True(vSettings.Hotkey.ModifierAlt && vSettings.Hotkey.ModifierCtrl && !vSettings.Hotkey.ModifierShift);
            Assert.Equal(Keys.Pause, vSettings.Hotkey.VirtualKey);
            Assert.Equal(ScriptSecurityEnum.AskForConfirmation, vSettings.ScriptSecurity);

            var vRoundTrip = new UserSettings();
            // A round trip through ToJson keeps the enabled plugins and the per-plugin object
            // stored under "Plugin.<name>". It also writes the hotkey back as the same integer.
            vRoundTrip.FromJson(vSettings.ToJson());
            Assert.Contains("StubPhone", vRoundTrip.EnabledPlugins);
            Assert.Equal("2", vRoundTrip.PluginSettings["StubPhone"]["Line"].ToString());
            Assert.Contains("\"DialerHotkey\":787", vSettings.ToJson());

            // Without DialerHotkey the hotkey falls back to Pause with no modifiers, and without
            // ScriptSecurity the ScriptSecurityFound flag is false. This holds even though this
            // object had both loaded by the previous FromJson, so each load resets them.
            vRoundTrip.FromJson("{\"EnabledPlugins\":[]}");
            Assert.False(vRoundTrip.Hotkey.ModifierAlt || vRoundTrip.Hotkey.ModifierCtrl || vRoundTrip.Hotkey.ModifierShift);
            Assert.Equal(Keys.Pause, vRoundTrip.Hotkey.VirtualKey);
            Assert.Empty(vRoundTrip.EnabledPlugins);
            Assert.False(vRoundTrip.ScriptSecurityFound);
        }

        [Fact]
        public void ActionRecordTravelsAsBase64()
        {
            // ToBase64 and FromBase64 must be inverses, and CopyNumberType must equal the text
            // "copynumber". Input that is not Base64 throws FormatException instead of giving a
            // result.
            string vText = new ActionRecord() { Type = ActionRecord.CopyNumberType, Param = "0301234567" }.ToBase64();
            ActionRecord vAction = ActionRecord.FromBase64(vText);
            Assert.Equal("copynumber", vAction.Type);
            Assert.Equal("0301234567", vAction.Param);
            Assert.Throws<FormatException>(() => ActionRecord.FromBase64("not base64!"));
        }

        [Fact]
        public void WebpageHashSignsOnlyScriptLinksAndRejectsChangedOnes()
        {
            // Surrounding spaces are trimmed and the hash is appended as the last query parameter.
            // Changing a parameter value, or appending a parameter after the hash, makes the check
            // fail. A value containing spaces still signs and checks. A link on a different host
            // comes back unchanged and never passes the check.
            string vSigned = LookupOwinModels.WebpageHash.AddHashForWebScript(" https://script.telephony.example/patient?nr=1001 ");
            Assert.StartsWith("https://script.telephony.example/patient?nr=1001&hash=", vSigned);
            Assert.True(LookupOwinModels.WebpageHash.CheckHashForWebScript(vSigned));
            Assert.False(LookupOwinModels.WebpageHash.CheckHashForWebScript(vSigned.Replace("nr=1001", "nr=1002")));
            Assert.True(LookupOwinModels.WebpageHash.CheckHashForWebScript(LookupOwinModels.WebpageHash.AddHashForWebScript("https://script.telephony.example/patient?name=Anna de Vries")));
            Assert.False(LookupOwinModels.WebpageHash.CheckHashForWebScript(vSigned + "&nr=1002"));
            Assert.Equal("https://crm.vendor.example/contact?id=1", LookupOwinModels.WebpageHash.AddHashForWebScript("https://crm.vendor.example/contact?id=1"));
            Assert.False(LookupOwinModels.WebpageHash.CheckHashForWebScript("https://crm.vendor.example/contact?id=1"));
        }

        [Fact]
        public void LookupMatchesResolveVirtualFieldsAndPlaceholders()
        {
            var vReplicator = new LookupOwinModels.ReplicatorInfoRecord() { ReplicatorId = "Integration_1", ApplicationName = "Customer CRM" };
            // #(Caller number) is filled from the number passed to Make, and $(label) from a
            // datasource field.
            vReplicator.NotificationTemplate.Header = "Call from #(Caller number)";
            vReplicator.NotificationTemplate.Body.Add("$(First) $(Last4) $(Bad)");
            vReplicator.NotificationTemplate.Body.Add("$(Whole)");
            vReplicator.DatasourceFields.Add(new LookupOwinModels.DatasourceFieldRecord() { FieldLabel = "Name" });
            vReplicator.DatasourceFields.Add(new LookupOwinModels.DatasourceFieldRecord() { FieldLabel = "Phone" });
            // A field with a FieldDefinition is computed from the recognition fields.
            // $LEFT(Name,4) gives the first four characters, and text around a function is kept,
            // so [$RIGHT(Phone,4)] gives [4567]. A function missing its count is left as written.
            // A count past the length gives the whole value, as 13 and 20 do here, and the literal
            // | between two functions stays.
            vReplicator.DatasourceFields.Add(new LookupOwinModels.DatasourceFieldRecord() { FieldLabel = "First", FieldDefinition = "$LEFT(Name,4)" });
            vReplicator.DatasourceFields.Add(new LookupOwinModels.DatasourceFieldRecord() { FieldLabel = "Last4", FieldDefinition = "[$RIGHT(Phone,4)]" });
            vReplicator.DatasourceFields.Add(new LookupOwinModels.DatasourceFieldRecord() { FieldLabel = "Bad", FieldDefinition = "$LEFT(Name)" });
            vReplicator.DatasourceFields.Add(new LookupOwinModels.DatasourceFieldRecord() { FieldLabel = "Whole", FieldDefinition = "$LEFT(Name,13)|$RIGHT(Phone,20)" });
            var vMatch = new LookupOwinModels.SearchNumberMatchRecord() { ReplicatorId = "Integration_1", Number = "0301234567" };
            vMatch.RecognitionFields["Name"] = "Anna de Vries";
            vMatch.RecognitionFields["Phone"] = "0301234567";

            var vItem = LookupOwinModels.ResponseLookupItem.Make(vMatch, new System.Collections.Generic.List<LookupOwinModels.ReplicatorInfoRecord>() { vReplicator }, "0301234567", "", "", "", "201", "", "", "", "", "", "", "", null, false);
            Assert.Equal(new[] { "Call from 0301234567", "Anna [4567] $LEFT(Name)", "Anna de Vries|0301234567" }, vItem.Notification);
            // Make returns null when the match's ReplicatorId names no replicator in the list.
            Assert.Null(LookupOwinModels.ResponseLookupItem.Make(new LookupOwinModels.SearchNumberMatchRecord() { ReplicatorId = "Other" }, new System.Collections.Generic.List<LookupOwinModels.ReplicatorInfoRecord>() { vReplicator }, "", "", "", "", "", "", "", "", "", "", "", "", null, false));
        }

        [Fact]
        public void ARefusedSigninIsShownAndOpensNothing()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = Client.Start();
                try
                {
                    // A wrong password and empty fields each set their own text on labelError. The
                    // form stays visible, and neither a configuration window nor a sign-in result
                    // is created.
                    Client.EnterAndSignIn(vForm, Client.Email, "wrong");
                    Assert.Equal("Wrong email address or password", Client.Find<Label>(vForm, "labelError").Text);
                    Client.EnterAndSignIn(vForm, "", "");
                    Assert.Equal("Enter your email address and password", Client.Find<Label>(vForm, "labelError").Text);
                    Assert.True(vForm.Visible);
                    Assert.Null(vForm.mConfigurationForm);
                    Assert.Null(vForm.mSigninResult);
                }
                finally
                {
                    Client.Close(vForm);
                }
            });
        }
    }
}

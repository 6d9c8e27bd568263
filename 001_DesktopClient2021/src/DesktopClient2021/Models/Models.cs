/*
 * Data types shared across the client: button state holders, call, device, integration and script
 * records, response shapes, and many EventArgs subclasses that each carry one or two values with
 * an event. Most types only hold properties. The main logic sits in three places. DelphiDateTime
 * converts between DateTime and a double that counts days from a fixed base date, with the time of
 * day as the fraction. ActionRecord turns itself into a Base64 string of its JSON and back.
 * ScriptSecurityStrings maps the script security enum to a display caption and to a stored string,
 * and looks the stored string up again.
 */
using Gaara2.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace DesktopClient2021.Models
{
  /// <summary>
  /// Button state that also records which integration, and which script within it, the button
  /// stands for; both indices start at 0.
  /// </summary>
  public class ButtonIntegrationScriptTag : ButtonTag
  {
    public int IntegrationIndex { get; set; } = 0;
    public int ScriptIndex { get; set; } = 0;
  }
  /// <summary>
  /// Button state plus an optional panel tied to the button; it is null until assigned.
  /// </summary>
  public class ButtonMenuTag : ButtonTag
  {
    public Panel LinkedPanel { get; set; } = null;
  }
  /// <summary>
  /// Base button state: whether the pointer is over the button and whether it has focus, both false
  /// at the start.
  /// </summary>
  public class ButtonTag
  {
    public bool MouseOver { get; set; } = false;
    public bool HasFocus { get; set; } = false;
  }
  /// <summary>
  /// String fields have no initializer, so they are null until set, and StartTime defaults to
  /// DateTime.MinValue.
  /// </summary>
  public class CallFieldsRecord
  {
    public string LookupNumber { get; set; }

    public string CallerNumber { get; set; }
    public string CallerName { get; set; }
    public string DeviceNumber { get; set; }
    public string DeviceName { get; set; }
    public string DdiNumber { get; set; }
    public string DdiName { get; set; }
    public DateTime StartTime { get; set; }
    public string CallRecordingId { get; set; }
  }
  public class DelphiDateTime
  {
    // https://docs.microsoft.com/en-gb/office/troubleshoot/excel/1900-and-1904-date-system
    public static DateTime DelphiDateTimeToDateTime(double aDelphiDateTime)
    {
      var DelphiBaseDateTime = new DateTime(1899, 12, 30);
      // Hours are taken from the whole value, not just its fraction, so whole days travel inside
      // HourSpan and the TimeSpan folds them back into days. For 1.5, HourSpan is 36 and minutes
      // and seconds are 0, so the result is one day and twelve hours after the base date. The
      // floors drop any fraction of a second.
      var HourSpan = (int)Math.Floor(aDelphiDateTime * 24);
      var MinuteSpan = ((int)Math.Floor(aDelphiDateTime * 24 * 60)) % 60;
      var SecondsSpan = ((int)Math.Floor(aDelphiDateTime * 24 * 60 * 60)) % 60;
      return DelphiBaseDateTime.Add(new TimeSpan(HourSpan, MinuteSpan, SecondsSpan));
    }

    public static DateTime DelphiDateTimeStringToDateTime(string aDelphiDateTimeString, DateTime aDefault)
    {
      try {
        // The value is parsed with the invariant culture, so the decimal separator is a period
        // whatever the user's locale. Any failure returns aDefault.
        var JTimeDouble = Double.Parse(aDelphiDateTimeString, System.Globalization.CultureInfo.InvariantCulture);
        return DelphiDateTimeToDateTime(JTimeDouble);
      }
      catch
      {
        return aDefault;
      }
    }

    /// <summary>
    /// Reverses DelphiDateTimeToDateTime to whole-second precision: whole days plus hours, minutes
    /// and seconds as a share of 86400 seconds, with milliseconds dropped; one day and twelve hours
    /// after the base date gives 1 + 43200/86400 = 1.5.
    /// </summary>
    public static double DateTimeToDelphiDateTime(DateTime aDateTime)
    {
      var DelphiBaseDateTime = new DateTime(1899, 12, 30);
      var timeSpan = aDateTime.Subtract(DelphiBaseDateTime);
      return timeSpan.Days + (((3600 * timeSpan.Hours) + 60 * timeSpan.Minutes + timeSpan.Seconds) / 86400.0);
    }
  }
  /// <summary>
  /// Every string starts empty rather than null.
  /// </summary>
  public class DeviceRecord
  {
    public string DeviceId { get; set; } = "";
    public string DeviceName { get; set; } = "";
    public string PluginName { get; set; } = "";
    public string PluginIcon { get; set; } = "";
  }
  /// <summary>
  /// Both dictionaries are keyed by the same protocol enum and have no initializer, so they are
  /// null until assigned.
  /// </summary>
  public class DialerMethodsStateRecord
  {
    public Dictionary<DialerMethodUrlProtocolEnum, DialerMethodUrlProtocolStateEnum> UrlProtocols { get; set; }
    public Dictionary<DialerMethodUrlProtocolEnum, bool> UrlProtocolsWhitelisted { get; set; }

    public bool AssistedTelephony { get; set; }
    public bool DDE { get; set; }
    public bool TSP { get; set; }
  }

  public class BoolEventArgs : EventArgs
  {
    public bool Value { get; set; }
  }
  public class IntegerEventArgs : EventArgs
  {
    public int Value { get; set; }
  }
  public class StringEventArgs : EventArgs
  {
    public string Value { get; set; }
  }
  public class IntegerBoolEventArgs : EventArgs
  {
    public int Identifier { get; set; }
    public bool Value { get; set; }
  }
  public class IntegerStringEventArgs : EventArgs
  {
    public int Identifier { get; set; }
    public string Value { get; set; }
  }
  public class MessageEventArgs : EventArgs
  {
    public string Message { get; set; }
    
  }
  public class PluginGetDeviceCountEventArgs : EventArgs
  {
    public int PluginId { get; set; }
    public int DeviceCount { get; set; }
  }
  public class PluginGetDeviceIdEventArgs : EventArgs
  {
    public int PluginId { get; set; }
    public int DeviceIndex { get; set; }
    public string DeviceId { get; set; }
  }
  public class PluginGetDeviceNameEventArgs : EventArgs
  {
    public int PluginId { get; set; }
    public string DeviceId { get; set; }
    public string DeviceName { get; set; }

  }
  public class DefaultDeviceEventArgs : EventArgs
  {
    public string PluginName { get; set; }
    public string DeviceId { get; set; }
  }
  public class DialerMethodsEventArgs : EventArgs
  {
    public DialerMethodsStateRecord DialerMethodStates { get; set; }
  }
  public class CallFieldsRecordEventArgs : EventArgs
  {
    public CallFieldsRecord CallFieldsRecord { get; set; }
  }
  public class HotkeyRecordEventArgs : EventArgs
  {
    public HotkeyRecord Value { get; set; }
  }
  public class LogEventArgs : EventArgs
  {
    public string Message { get; set; }
    public LogLevelEnum LogLevel { get; set; }
  }
  public class ScriptSecurityEventArgs : EventArgs
  {
    public ScriptSecurityEnum ScriptSecurity { get; set; }
  }
  public class GetIntegrationRecordEventArgs : EventArgs
  {
    public int Index { get; set; }
    public IntegrationRecord Integration { get; set; }
  }
  public class TranslateEventArgs : EventArgs
  {
    public string Base { get; set; }
    public string Translation { get; set; }
  }
  public class OpenScriptSecurityFormEventArgs : EventArgs
  {
    public int IntegrationIndex { get; set; }
    public int ScriptIndex { get; set; }
  }
  public class NotificationEventArgs : EventArgs
  {
    public string Body { get; set; }
    public string Header { get; set; }
    public uint Flags { get; set; }
  }
  /// <summary>
  /// UserSettings packs this record into one integer for storage: the modifier bits times 256 plus
  /// the key.
  /// </summary>
  public class HotkeyRecord
  {
    public bool ModifierAlt { get; set; }
    public bool ModifierCtrl { get; set; }
    public bool ModifierShift { get; set; }
    public Keys VirtualKey { get; set; }
    public void Clear()
    {
      ModifierAlt = false;
      ModifierCtrl = false;
      ModifierShift = false;
      VirtualKey = Keys.None;
    }
  }
  /// <summary>
  /// LastImport and RecordsImported start null, so "not set" stays distinct from an import of zero
  /// records.
  /// </summary>
  public class IntegrationRecord
  {
    public string IntegrationGuid { get; set; } = "";
    public string ApplicationName { get; set; } = "";
    public List<IntegrationScriptRecord> Scripts { get; set; } = new List<IntegrationScriptRecord>();
    public string LastImport { get; set; } = null;
    public int? RecordsImported { get; set; } = null;
  }
  /// <summary>
  /// Both collections start empty rather than null; the other optional fields start null, and
  /// ApplicationStartWhenNotActive is a nullable bool, so it can also be left unset.
  /// </summary>
  public class IntegrationScriptRecord
  {
    public string Name { get; set; } = "";
    public string Type { get; set; } = "";
    public Boolean AutoExecute { get; set; } = false;
    public string LastModified { get; set; } = null;
    public string CSDFileName { get; set; } = null;
    public Dictionary<string, string> CSDParams { get; set; } = new Dictionary<string, string>();
    public string ApplicationCaption { get; set; } = null;
    public string ApplicationExePath { get; set; } = null;
    public string ApplicationArguments { get; set; } = null;
    public Boolean? ApplicationStartWhenNotActive { get; set; } = null;
    public string WebPage { get; set; } = null;
    public List<IntegrationScriptKeystrokeRecord> KeyStrokes { get; set; } = new List<IntegrationScriptKeystrokeRecord>();
  }
  public class IntegrationScriptKeystrokeRecord
  {
    /// <summary>
    /// Modifiers and key are stored as plain ints here, unlike HotkeyRecord, which uses Keys and
    /// separate flags.
    /// </summary>
    public int Modifiers { get; set; } = 0;
    public int VirtualKey { get; set; } = 0;
    public string ExtraValue { get; set; } = "";
  }
  public class ActionRecord
  {
    /// <summary>
    /// These are the known values for Type; because they are static, the JSON serializer does not
    /// write them with an instance.
    /// </summary>
    public static string NextRecognitionType = "nextrecognition";
    public static string ScreenpopType = "screenpop";
    public static string UpdateType = "update";
    public static string CopyNumberType = "copynumber";
    public static string UpdateHideType = "updatehide";

    public string Type { get; set; }
    public string Param { get; set; }

    public string ToBase64()
    {
      // Only the instance properties Type and Param go into the JSON, which is then Base64-encoded
      // from its UTF-8 bytes so the whole action travels as one ASCII string.
      var json = JsonConvert.SerializeObject(this);

      var toBytes = Encoding.UTF8.GetBytes(json);
      return Convert.ToBase64String(toBytes);
    }

    public static ActionRecord FromBase64(string aBase64)
    {
      // Reverses ToBase64; there is no catch here, so invalid Base64 throws FormatException, a
      // null argument throws, and callers see the exception.
      var fromBytes = Convert.FromBase64String(aBase64);
      var strJson = Encoding.UTF8.GetString(fromBytes);
      return JsonConvert.DeserializeObject<ActionRecord>(strJson);
    }
  }
  public class OAuthPollingResponseRecord
  {
    public string Code { get; set; }
    public string UserAgent { get; set; }

    public string ResponseUrl { get; set; }
  }
  public class PhoneApiSubscriptionResponseException
  {
    public string Message { get; set; }
    public HttpStatusCode? ExternalStatusCode { get; set; }
    public string ExternalResponseBody { get; set; }

  }
  public class PhoneApiSubscriptionResponse
  {
    public PhoneApiSubscriptionResponseException Exception { get; set; }
    public string ErrorString { get; set; }
    public string SessionId { get; set; }
    public TimeSpan Elapsed_BackendApi { get; set; }
    public TimeSpan Elapsed_External { get; set; }
    public TimeSpan Elapsed_Total { get; set; }
  }
  public class ScriptSecurityStrings
  {
    /// <summary>
    /// Any enum value outside the three cases gives an empty string.
    /// </summary>
    public static string Caption(ScriptSecurityEnum aScriptSecurity)
    {
      switch (aScriptSecurity)
      {
        case ScriptSecurityEnum.AllowAll: return "Allow scripts";
        case ScriptSecurityEnum.AskForConfirmation: return "Ask for confirmation for new or changed scripts";
        case ScriptSecurityEnum.BlockAll: return "Never allow scripts";
      }
      return "";
    }
    /// <summary>
    /// Gives the stored form of the setting, and Type turns it back into the enum for the three
    /// known values.
    /// </summary>
    public static string Value(ScriptSecurityEnum aScriptSecurity)
    {
      switch (aScriptSecurity)
      {
        case ScriptSecurityEnum.AllowAll: return "AllowAll";
        case ScriptSecurityEnum.AskForConfirmation: return "AskForConfirmation";
        case ScriptSecurityEnum.BlockAll: return "BlockAll";
      }
      return "";
    }
    /// <summary>
    /// Matching is exact and case-sensitive; any other string, including null, falls back to
    /// AllowAll.
    /// </summary>
    public static ScriptSecurityEnum Type(string aScriptSecurity)
    {
      switch (aScriptSecurity)
      {
        case "AllowAll": return ScriptSecurityEnum.AllowAll;
        case "AskForConfirmation": return ScriptSecurityEnum.AskForConfirmation;
        case "BlockAll": return ScriptSecurityEnum.BlockAll;
      }
      return ScriptSecurityEnum.AllowAll;
    }
  }
  public class SignedInResultRecordEventArgs : EventArgs
  {
    public ResponseApiToken SigninResult { get; set; }
  }
}

/*
 * Holds per-user settings and converts them to and from one JSON object: the default device, the
 * enabled plugin names, the dialer hotkey packed into one integer, free-form settings per plugin
 * under "Plugin." keys, and the script security choice. FromJson clears everything first and reads
 * each section in its own try block, so a bad section keeps its cleared value while the others
 * still load. ToJson writes the same layout back and adds ScriptSecurity only when it was loaded
 * or set.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DesktopClient2021.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DesktopClient2021
{
  public class UserSettings
  {

    // The default device to use when making calls without prior selection of another device:
    public string DefaultDevicePlugin
    {
      get { return mDefaultDevicePlugin; }
      set { mDefaultDevicePlugin = value; }
    }
    private string mDefaultDevicePlugin = "";

    public string DefaultDeviceId
    {
      get { return mDefaultDeviceId; }
      set { mDefaultDeviceId = value; }
    }
    private string mDefaultDeviceId = "";

    public HashSet<string> EnabledPlugins
    {
      get { return mEnabledPlugins; }
    }
    private HashSet<string> mEnabledPlugins = new HashSet<string>();

    // Dialer hotkey:
    public HotkeyRecord Hotkey
    {
      get { return mHotkey; }
    }
    /// <summary>
    /// The hotkey starts as Keys.None with no modifiers; FromJson switches it to Pause when the
    /// settings have no DialerHotkey key.
    /// </summary>
    private HotkeyRecord mHotkey = new HotkeyRecord() { VirtualKey=Keys.None };

    public Dictionary<string, Dictionary<string, object>> PluginSettings
    {
      get { return mPluginSettings; }
    }
    private Dictionary<string, Dictionary<string, object>> mPluginSettings = new Dictionary<string, Dictionary<string, object>>();

    public ScriptSecurityEnum ScriptSecurity
    {
      get { return mScriptSecurity; }
      // Setting the value marks it as found, so ToJson will write it.
      set
      {
        mScriptSecurity = value;
        mScriptSecurityFound = true;
      }
    }
    private ScriptSecurityEnum mScriptSecurity = ScriptSecurityEnum.AllowAll;

    public bool ScriptSecurityFound
    {
      get { return mScriptSecurityFound; }
    }

    private bool mScriptSecurityFound = false;

    /// <summary>
    /// Clear leaves ScriptSecurityFound alone; FromJson resets that flag itself.
    /// </summary>
    public void Clear()
    {
      mDefaultDevicePlugin = "";
      mDefaultDeviceId = "";
      mEnabledPlugins.Clear();
      mHotkey.Clear();
      mPluginSettings.Clear();
      mScriptSecurity = ScriptSecurityEnum.AllowAll;
    }

    public void FromJson(string aJson)
    {
      Clear();
      try
      {
        // If the text is not a JSON object, the outer catch leaves the state Clear made: the
        // hotkey at Keys.None and ScriptSecurityFound unchanged.
        var jsonObject = JObject.Parse(aJson);
        if (jsonObject.ContainsKey("DefaultDevice"))
        {
          try
          {
            // If PluginName reads but DeviceId fails, the catch keeps the plugin name that was
            // already set.
            mDefaultDevicePlugin = jsonObject["DefaultDevice"]["PluginName"].ToString();
            mDefaultDeviceId = jsonObject["DefaultDevice"]["DeviceId"].ToString();
          }
          catch
          {

          }
        }
        if (jsonObject.ContainsKey("EnabledPlugins"))
        {
          try
          {
            var EnabledPluginsArray = (JArray)jsonObject["EnabledPlugins"];
            foreach (var arrayitem in EnabledPluginsArray)
            {
              mEnabledPlugins.Add(arrayitem.ToString());
            }
          }
          catch
          {

          }
        }
        if (jsonObject.ContainsKey("DialerHotkey"))
        {
          try
          {
            var HotKeyInt = (int)jsonObject["DialerHotkey"];
            // Stored as modifiers * 256 + key, with Alt = 1, Ctrl = 2 and Shift = 4. For 848: 848
            // / 256 = 3 gives Alt and Ctrl, and 848 % 256 = 80 gives Keys.P. Modifier bits above 4
            // are ignored.
            var HotKeyKeyAndModifier = HotKeyInt / 256;
            mHotkey.ModifierAlt   = (HotKeyKeyAndModifier & 1) == 1;
            mHotkey.ModifierCtrl  = (HotKeyKeyAndModifier & 2) == 2;
            mHotkey.ModifierShift = (HotKeyKeyAndModifier & 4) == 4;
            mHotkey.VirtualKey    = (Keys)(HotKeyInt % 256);
          }
          catch
          {
            // If an invalid hotkey was saved in the settings, application startup should not be broken!
          }
        }
        else
        {
          mHotkey.ModifierAlt = false;
          mHotkey.ModifierCtrl = false;
          mHotkey.ModifierShift = false;
          mHotkey.VirtualKey = Keys.Pause;
        }
        foreach (var jsonkey in jsonObject)
        {
          // Each key starting with "Plugin." becomes one plugin's settings, stored under the name
          // after the seven-character prefix, so "Plugin.Foo" is stored under "Foo".
          if (jsonkey.Key.StartsWith("Plugin."))
          {
            try
            {
              var ItemDictionary = new Dictionary<string, object>();

              // The cast throws if the value is not a JSON object, and then only that plugin's
              // entry is skipped.
              foreach (var jsonkeyp in (JObject)jsonkey.Value)
              {
                ItemDictionary.Add(jsonkeyp.Key, jsonkeyp.Value);
              }
              mPluginSettings[jsonkey.Key.Substring(7)] = ItemDictionary; // jsonkey value is an JObject (=Dictionary<string,JToken>). Copy it
            }
            catch
            {

            }
            
          }
        }
        // The flag is reset here because Clear does not reset it, so a file without the key yields
        // false.
        mScriptSecurityFound = false;
        if (jsonObject.ContainsKey("ScriptSecurity"))
        {
          try
          {
            // An unknown string maps to AllowAll and still counts as found.
            mScriptSecurity = ScriptSecurityStrings.Type(jsonObject["ScriptSecurity"].ToString());
            mScriptSecurityFound = true;
          }
          catch
          {

          }
        }
      }
      catch
      {

      }
    }

    public string ToJson()
    {

      var result = new JObject();

      result["DefaultDevice"] = new JObject();
      result["DefaultDevice"]["PluginName"] = mDefaultDevicePlugin;
      result["DefaultDevice"]["DeviceId"] = mDefaultDeviceId;

      var EnabledPluginsArray = new JArray();
      foreach (string pluginnameitem in mEnabledPlugins)
      {
        EnabledPluginsArray.Add(pluginnameitem);
      }

      result["EnabledPlugins"] = EnabledPluginsArray;

      // Reverses the unpacking in FromJson: Alt+Ctrl with P gives (1 + 2) * 256 + 80 = 848.
      result["DialerHotkey"] = ((mHotkey.ModifierAlt ? 1 : 0) + (mHotkey.ModifierCtrl ? 2 : 0) + (mHotkey.ModifierShift ? 4 : 0)) * 256 + (int)mHotkey.VirtualKey;

      foreach (KeyValuePair<string, Dictionary<string, object>> pair in mPluginSettings)
      {
        var ListJO = new JObject();
        foreach (KeyValuePair<string, object> pair2 in pair.Value)
        {
          // The dynamic cast makes the runtime pick JToken's implicit conversion for the value's
          // actual type; values loaded by FromJson are already JTokens.
          ListJO[pair2.Key] = (dynamic)pair2.Value;
        }
        result["Plugin." + pair.Key] = ListJO;
      }

      // Only write ScriptSecurity when it is set/changed:
      if (mScriptSecurityFound)
      {
        result["ScriptSecurity"] = ScriptSecurityStrings.Value(mScriptSecurity);
      }

      // The object is written without indentation.
      return JsonConvert.SerializeObject(result);
    }

  }
}

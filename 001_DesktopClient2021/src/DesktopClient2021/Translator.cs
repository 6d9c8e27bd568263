/*
 * Translates interface strings. Embedded resource files of key=value lines are loaded into one
 * dictionary per language number at construction. Translate looks up the current language, keeps
 * the identifier itself when there is no entry, and then fills in the brand placeholders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace DesktopClient2021
{
  public class Translator
  {
    private int mLanguageId;
    protected Dictionary<string,string> TranslationFileToDictionary(string aFile)
    {
      Assembly thisExe;
      thisExe = System.Reflection.Assembly.GetExecutingAssembly();
      // Single throws if no resource name, or more than one, ends with the file name;
      // InitializeTranslations catches this, so that language is simply absent.
      var file = thisExe.GetManifestResourceNames().Single(str => str.EndsWith(aFile));
      using (Stream stream = thisExe.GetManifestResourceStream(file))
      using (StreamReader reader = new StreamReader(stream))
      {
        string result = reader.ReadToEnd();
        // Lines are split on CRLF only, and empty lines are dropped.
        string[] resultsplit = result.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        var Newdict = new Dictionary<string, string>();
        for (int i = 0; i < resultsplit.Length; i++)
        {
          string line = resultsplit[i].Trim();
          int index = line.IndexOf('=');
          // A line is used only if it has an '=' after at least one character. The key is the text
          // before the first '=' and the value is everything after it, so "Hello=Bonjour=x" gives
          // key "Hello" and value "Bonjour=x". The line is trimmed as a whole, so spaces around
          // the '=' stay in the key and the value.
          if (index > 0)
          {
            // Add throws on a duplicate key, which abandons the whole file; the caller's catch
            // then leaves that language without translations.
            Newdict.Add(line.Substring(0, index), line.Substring(index + 1));
          }

        }
        return Newdict;
      }
    }
    readonly Dictionary<int, Dictionary<string, string>> mTranslations = new Dictionary<int, Dictionary<string, string>>();
    readonly string mBrandProduct = "";
    readonly string mBrandProductHeader = "";
    readonly string mBrandApplication = "";
    readonly string mBrandUsernameIdentifier = "";
    public Translator(string aBrandProduct, string aBrandProductHeader, string aBrandApplication, string aBrandUsernameIdentifier)
    {
      // The remainder keeps the low byte of the culture's LCID, the primary language: 1036 % 256 =
      // 12, the key the French file is stored under, and 2067 % 256 = 19, the Dutch key.
      mLanguageId = Thread.CurrentThread.CurrentCulture.LCID % 256;
      InitializeTranslations();
      mBrandProduct = aBrandProduct;
      mBrandProductHeader = aBrandProductHeader;
      mBrandApplication = aBrandApplication;
      mBrandUsernameIdentifier = aBrandUsernameIdentifier;
    }

    protected void InitializeTranslations()
    {
      try
      {
        mTranslations.Add(12, TranslationFileToDictionary("language_francais.txt"));
      }
      catch
      {
      }
      try
      {
        mTranslations.Add(19, TranslationFileToDictionary("language_nederlands.txt"));
      }
      catch
      {
      }
    }

    public string Translate(string aIdentifier)
    {
      string result = aIdentifier;
      // The placeholders are replaced after the lookup, so they also work in translated text.
      if (mTranslations.ContainsKey(mLanguageId))
      {
        if (mTranslations[mLanguageId].ContainsKey(aIdentifier))
        {
          result = mTranslations[mLanguageId][aIdentifier];
        }
      }
      result = result.Replace("<usernameidentifier>", mBrandUsernameIdentifier);
      result = result.Replace("<brandproductheader>", mBrandProductHeader);
      result = result.Replace("<brandproduct>", mBrandProduct);
      result = result.Replace("<brandapplication>", mBrandApplication);
      return result;
    }

    /// <summary>
    /// Setting a number that has no loaded dictionary makes Translate return identifiers unchanged,
    /// apart from the placeholder replacement.
    /// </summary>
    public int LanguageId
    {
      get
      {
        return mLanguageId;

      }
      set
      {
        mLanguageId = value;
      }
    }
  }
}

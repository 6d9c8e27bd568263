/*
 * Holds an ordered list of strings, turns it into one comma-separated line and back through
 * CommaText, and reads or sets items of the form name=value. The getter quotes only items that
 * hold a blank, a control character, a comma or a quote, and the setter undoes that quoting and
 * splits unquoted text at commas and blanks. GetName and ValueFromIndex split an item at its first
 * '='. SetValue finds an item by name through IndexOfName, which compares names ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace StringList
{
    /// <summary>
    /// A list of name=value strings whose CommaText follows Delphi's TStringList, the form in which
    /// the legacy plugins exchange their settings. Names are compared without regard to case.
    /// </summary>
    public class TStringList
    {
        private const char cQuoteChar = '"';
        private const char cDelimiter = ',';

        /// <summary>
        /// Items are kept in insertion order; duplicates and items without '=' are kept as given.
        /// </summary>
        private readonly List<string> mStrings = new List<string>();

        public int Count
        {
            get { return mStrings.Count; }
        }

        /// <summary>
        /// An item holding a space, a control character, a comma or a quote is double-quoted, with
        /// its inner quotes doubled. A list of one empty item gives "".
        /// </summary>
        public string CommaText
        {
            get
            {
                // Without this case a lone empty item would give the empty string, which the
                // setter reads back as an empty list.
                if (mStrings.Count == 1 && mStrings[0] == "")
                {
                    return new string(cQuoteChar, 2);
                }
                var lResult = new StringBuilder();
                for (int i = 0; i < mStrings.Count; i++)
                {
                    if (i > 0)
                    {
                        lResult.Append(cDelimiter);
                    }
                    string lItem = mStrings[i];
                    bool lQuote = false;
                    foreach (char c in lItem)
                    {
                        // Any character up to space, control characters included, forces quotes so
                        // that the setter, which splits on blanks, reads the item back whole; for
                        // example a b becomes "a b" and x="1" becomes "x=""1""".
                        if (c <= ' ' || c == cQuoteChar || c == cDelimiter)
                        {
                            lQuote = true;
                            break;
                        }
                    }
                    if (lQuote)
                    {
                        lResult.Append(cQuoteChar).Append(lItem.Replace("\"", "\"\"")).Append(cQuoteChar);
                    }
                    else
                    {
                        lResult.Append(lItem);
                    }
                }
                return lResult.ToString();
            }
            set
            {
                // Outside quotes both a comma and a space end an item; a comma at the very end adds
                // an empty item.
                mStrings.Clear();
                // A null value clears the list just as an empty string does.
                string s = value ?? "";
                int p = 0;
                while (p < s.Length && s[p] <= ' ')
                {
                    p++;
                }
                while (p < s.Length)
                {
                    var lItem = new StringBuilder();
                    if (s[p] == cQuoteChar)
                    {
                        p++;
                        // Inside quotes a doubled quote stands for one quote and a single quote
                        // ends the item; with no closing quote the item runs to the end of the
                        // text. Text right after the closing quote starts a new item, so "a"b
                        // gives a and b.
                        while (p < s.Length)
                        {
                            if (s[p] == cQuoteChar)
                            {
                                if (p + 1 < s.Length && s[p + 1] == cQuoteChar)
                                {
                                    lItem.Append(cQuoteChar);
                                    p += 2;
                                    continue;
                                }
                                p++;
                                break;
                            }
                            lItem.Append(s[p]);
                            p++;
                        }
                    }
                    else
                    {
                        // An unquoted item stops at a blank or a comma, so a b gives the two items
                        // a and b.
                        while (p < s.Length && s[p] > ' ' && s[p] != cDelimiter)
                        {
                            lItem.Append(s[p]);
                            p++;
                        }
                    }
                    mStrings.Add(lItem.ToString());
                    while (p < s.Length && s[p] <= ' ')
                    {
                        p++;
                    }
                    if (p < s.Length && s[p] == cDelimiter)
                    {
                        // Only a comma that is the last character adds the empty item: "a," gives
                        // a and an empty item, while "a, " gives just a, because the trailing
                        // blank is skipped and the loop then ends.
                        if (p + 1 == s.Length)
                        {
                            mStrings.Add("");
                        }
                        do
                        {
                            p++;
                        }
                        while (p < s.Length && s[p] <= ' ');
                    }
                }
            }
        }

        public string GetName(int aIndex)
        {
            string lItem = mStrings[aIndex];
            // The split is at the first '=', so a=b=c has the name a and the value b=c; an item
            // without '=' has an empty name and an empty value.
            int lSeparator = lItem.IndexOf('=');
            return lSeparator >= 0 ? lItem.Substring(0, lSeparator) : "";
        }

        public string ValueFromIndex(int aIndex)
        {
            string lItem = mStrings[aIndex];
            int lSeparator = lItem.IndexOf('=');
            return lSeparator >= 0 ? lItem.Substring(lSeparator + 1) : "";
        }

        /// <summary>
        /// Replaces the item with that name, or adds one; an empty value removes the item, as
        /// Delphi's Values[] does.
        /// </summary>
        public void SetValue(string aName, string aValue)
        {
            // Only the first item whose name matches is replaced or removed; a new item goes at
            // the end and is written with aName exactly as passed.
            int lIndex = IndexOfName(aName);
            if (!string.IsNullOrEmpty(aValue))
            {
                if (lIndex < 0)
                {
                    mStrings.Add(aName + "=" + aValue);
                }
                else
                {
                    mStrings[lIndex] = aName + "=" + aValue;
                }
            }
            else if (lIndex >= 0)
            {
                mStrings.RemoveAt(lIndex);
            }
        }

        private int IndexOfName(string aName)
        {
            for (int i = 0; i < mStrings.Count; i++)
            {
                // The '=' check keeps items without one, whose GetName is empty, from matching an
                // empty name.
                if (mStrings[i].IndexOf('=') >= 0 && string.Equals(GetName(i), aName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}

/*
 * Reads a simple INI-style file into a map from section names to key/value dictionaries, lets
 * callers query and change it in memory, and writes it back to the path given at construction. The
 * constructor loads at once when given a path, and Write needs that same path. Write rebuilds the
 * whole file from the map, so anything Load skipped is lost. The get and set methods index
 * listMainKey directly, so they need a prior successful Load. GetStyleKey walks every section to
 * collect values held under a fixed set of style keys.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text;

namespace BiSkinTool
{
    public class BiIni
    {
        /// <summary>
        /// One section's key/value pairs; a key repeated within a section keeps the last value
        /// read.
        /// </summary>
        public class MainKey
        {
            public Dictionary<string, string> subKeys = new Dictionary<string, string>();
        }

        private Dictionary<string, MainKey> listMainKey;
        public Dictionary<string, MainKey> ListMainKey
        {
            get { return listMainKey; }
            set { listMainKey = value; }
        }

        /// <summary>
        /// Target of Write; only the constructor sets it, so calling Load with another path does
        /// not change where Write saves.
        /// </summary>
        string _path = null;

        public BiIni(string path)
        {
            _path = path;
            if (_path != null)
            {
                Load(_path);
            }
        }

        public bool Load(string path)
        {
            // Built separately and swapped in only after the whole file is read, so an exception
            // while reading leaves the previous contents in place.
            Dictionary<string, MainKey> liskMainKeyNew = new Dictionary<string, MainKey>();

            // true lets a byte order mark choose the encoding.
            using (StreamReader sr = new StreamReader(path, true))
            {
                string line = null;
                MainKey _key = null;
                string mainkey = null;

                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                    line = line.Trim();

                    // A trimmed line wrapped in brackets starts a new section, and the section
                    // read so far is stored first; all leading and trailing bracket characters are
                    // stripped, so "[[a]]" names section "a".
                    if (line != null && line.StartsWith("[") && line.EndsWith("]"))
                    {
                        if (_key != null)
                        {
                            // A later section with the same name replaces the earlier one whole
                            // rather than merging into it.
                            liskMainKeyNew[mainkey] = _key;
                        }
                        _key = new MainKey();
                        mainkey = line.Trim("[]".ToCharArray());
                    }
                    else if (line != null && line != "" && _key != null)
                    {
                        // Non-empty lines before any section header are ignored. For "key = value"
                        // the key is "key" and the value "value"; only the text between the first
                        // and second '=' becomes the value, so "a=b=c" gives "b".
                        string[] strs = line.Split("=".ToCharArray());
                        _key.subKeys[strs[0].Trim()] = strs[1].Trim();
                    }
                }
                // The last section has no header after it, so it is stored here.
                if (_key != null)
                {
                    liskMainKeyNew[mainkey] = _key;
                }

                listMainKey = liskMainKeyNew;

                sr.Close();
                return true;
            }
        }

        public bool Write()
        {
            if (_path == null)
            {
                return false;
            }
            // false overwrites the file; output is UTF-8, with sections and keys in dictionary
            // enumeration order.
            using (StreamWriter sw = new StreamWriter(_path, false, Encoding.UTF8))
            {
                foreach (KeyValuePair<string, MainKey> mainkey in listMainKey)
                {
                    sw.WriteLine("[" + mainkey.Key + "]");
                    foreach (KeyValuePair<string, string> subkey in mainkey.Value.subKeys)
                    {
                        sw.WriteLine(subkey.Key + "=" + subkey.Value);
                    }
                }
                sw.Close();
            }
            return true;
        }

        public string[] GetMainkeyNames()
        {
            return CollectionToStringArray(listMainKey.Keys);
        }

        public string[] GetSubkeyNames(string mainkey)
        {
            // Throws KeyNotFoundException if the section does not exist.
            return CollectionToStringArray(listMainKey[mainkey].subKeys.Keys);
        }

        public bool TestKeyExist(string mainkey, string subkey)
        {
            return listMainKey.ContainsKey(mainkey) && listMainKey[mainkey].subKeys.ContainsKey(subkey);
        }
        public string GetKeyValue(string mainkey, string subkey)
        {
            if (TestKeyExist(mainkey, subkey))
            {
                return listMainKey[mainkey].subKeys[subkey];
            }
            // A missing section or key yields an empty string, not null.
            return "";
        }

        public long GetKeyValueLong(string mainkey, string subkey)
        {
            // long.Parse throws FormatException on the empty string returned for a missing key.
            return long.Parse(GetKeyValue(mainkey, subkey));
        }

        public bool SetKeyValue(string mainkey, string subkey, string val)
        {
            // The section must already exist or KeyNotFoundException is thrown; a missing key is
            // added.
            listMainKey[mainkey].subKeys[subkey] = val;
            return true;
        }

        public string SetKeyValueLong(string mainkey, string subkey, long val)
        {
            // Returns the stored text, e.g. 42 is stored and returned as "42".
            return listMainKey[mainkey].subKeys[subkey] = val.ToString();
        }

        public string DeleteKey(string mainkey, string subkey)
        {
            // Remove returns false for an absent key, which is ignored, so the name comes back
            // either way.
            listMainKey[mainkey].subKeys.Remove(subkey);
            return subkey;
        }

        protected string[] CollectionToStringArray(ICollection collection)
        {
            string[] strArray = new string[collection.Count];
            int index = 0;

            // Each key is cast to string, and the array follows the collection's enumeration
            // order.
            foreach (string value in collection)
            {
                strArray[index++] = value;
            }

            return strArray;
        }

        /// <summary>
        /// Appends to the caller's list each distinct value of the listed style keys across all
        /// sections; entries already in the list are kept and not added again.
        /// </summary>
        public void GetStyleKey(List<string> keys)
        {
            foreach (KeyValuePair<string, MainKey> mainkey in listMainKey)
            {
                Dictionary<string, string> subKeys = mainkey.Value.subKeys;
                foreach (KeyValuePair<string, string> key in subKeys)
                {
                    if (key.Key == "BACK_STYLE" || key.Key == "CELL_STYLE" || key.Key == "NML_BACK_STYLE" || key.Key == "SEL_BACK_STYLE" || key.Key == "NML_FONT_STYLE" || key.Key == "SEL_FONT_STYLE" || key.Key == "FIRST_BACK" || key.Key == "FIRST_FORE")
                    {
                        if (!keys.Contains(key.Value))
                        {
                            keys.Add(key.Value);
                        }
                    }
                    else if (key.Key == AttrKey.FORE_STYLE)
                    {
                        // This key holds a comma-separated list; each part is added as it stands,
                        // untrimmed, e.g. "a, b" adds "a" and " b".
                        string[] values = key.Value.Split(",".ToCharArray());
                        foreach (string value in values)
                        {
                            if (!keys.Contains(value))
                            {
                                keys.Add(value);
                            }
                        }
                    }
                }
            }
        }
    }
}

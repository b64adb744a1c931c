// Working replacement for the maker's shared library Pub_Class: INI files in managed code.
using System;
using System.Collections.Generic;
using System.IO;

namespace Pub_Class
{
    /// <summary>
    /// Reads and writes "key=value" lines under "[section]" headers; names ignore case.
    /// </summary>
    public class ClsIni
    {
        private static bool IsSection(string sLine, string section)
        {
            string s = sLine.Trim();
            return s.StartsWith("[") && s.EndsWith("]") && (section == null || string.Equals(s.Substring(1, s.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsKey(string sLine, string key)
        {
            int i = sLine.IndexOf('=');
            return i > 0 && string.Equals(sLine.Substring(0, i).Trim(), key, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The value of key in section, or "" when the file, the section or the key is missing.
        /// </summary>
        public static string ReadIni(string section, string key, string path)
        {
            if (!File.Exists(path))
                return "";
            bool bIn = false;
            foreach (string sLine in File.ReadAllLines(path))
            {
                if (IsSection(sLine, null))
                    bIn = IsSection(sLine, section);
                else if (bIn && IsKey(sLine, key))
                    return sLine.Substring(sLine.IndexOf('=') + 1).Trim();
            }
            return "";
        }

        /// <summary>
        /// Sets key in section, creating the file, the section or the key as needed.
        /// </summary>
        public static bool WriteIni(string section, string key, string keyvalue, string path)
        {
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
            int iSection = lines.FindIndex(s => IsSection(s, section));
            if (iSection < 0)
            {
                lines.Add("[" + section + "]");
                iSection = lines.Count - 1;
            }
            int iEnd = lines.FindIndex(iSection + 1, s => IsSection(s, null));
            if (iEnd < 0)
                iEnd = lines.Count;
            int iKey = lines.FindIndex(iSection + 1, iEnd - iSection - 1, s => IsKey(s, key));
            if (iKey < 0)
                lines.Insert(iEnd, key + "=" + keyvalue);
            else
                lines[iKey] = key + "=" + keyvalue;
            File.WriteAllLines(path, lines);
            return true;
        }
    }
}

/*
 * Reads and writes key=value settings in a UTF-8 INI file and writes one value to the current
 * user's registry. Every read parses the whole file again through Read, with nothing cached, so a
 * value from WriteIniString is visible at once; section and key names ignore case. WriteIniString
 * also rewrites the whole file: it replaces the first matching key in the first matching section,
 * or else inserts the key at the end of that section, and it creates the folder if needed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace SysKobo.Stdlib
{
    /// <summary>
    /// INI ファイルの読み書き
    /// </summary>
    public class IniFileHandler : IDisposable
    {
        public string iniFileName { get; private set; }

        /// <summary>
        /// The default path comes from Tool.GetIniFile with the application name.
        /// </summary>
        public IniFileHandler() : this(Tool.GetIniFile(Tool.AppName))
        {
        }
        public IniFileHandler(string path)
        {
            SetIniFile(path);
        }
        public void SetIniFile(string path)
        {
            iniFileName = path;
        }

        public string GetIniString(string section, string key)
        {
            return GetIniString(section, key, string.Empty);
        }
        public string GetIniString(string section, string key, string def)
        {
            string val;
            Dictionary<string, string> sec;
            if (Read().TryGetValue(section, out sec) && sec.TryGetValue(key, out val))
                return val;
            return def;
        }
        public bool GetIniBool(string section, string key, bool def)
        {
            bool ret;
            // bool.TryParse accepts "true" or "False" in any case but not "1", so "1" returns def.
            return bool.TryParse(GetIniString(section, key), out ret) ? ret : def;
        }
        public int GetIniInt(string section, string key, int def)
        {
            int ret;
            // A missing key or text such as "abc" returns def.
            return int.TryParse(GetIniString(section, key), out ret) ? ret : def;
        }

        public void WriteIniString(string section, string key, string value)
        {
            // A missing file starts as an empty list, so the first write creates the file.
            var lines = new List<string>(File.Exists(iniFileName) ? File.ReadAllLines(iniFileName, Encoding.UTF8) : new string[0]);
            // Matches the trimmed line against "[section]" exactly, so "[ section ]" with inner
            // spaces is not found and a new header is added.
            int nSec = lines.FindIndex(l => l.Trim().Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase));
            if (nSec < 0)
            {
                lines.Add("[" + section + "]");
                nSec = lines.Count - 1;
            }
            int n = nSec + 1;
            // The loop stops at the next line that starts with "[" or at the end of the file, so n
            // ends where a new key belongs: with [A], x=1, [B], writing A/y=2 inserts y=2 before
            // [B].
            for (; n < lines.Count && !lines[n].TrimStart().StartsWith("["); n++)
            {
                int eq = lines[n].IndexOf('=');
                // Requiring eq > 0 skips lines that start with "=", and a commented ";key=" line
                // has the key ";key", so it never matches.
                if (eq > 0 && lines[n].Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    lines[n] = key + "=" + value;
                    // -1 marks that an existing line was replaced, so the insert below is skipped;
                    // the replacement uses the key as passed, not its old spacing or case.
                    n = -1;
                    break;
                }
            }
            if (n >= 0)
                lines.Insert(n, key + "=" + value);
            // GetFullPath lets a bare file name resolve to the current folder instead of an empty
            // directory name, which CreateDirectory would reject.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(iniFileName)));
            File.WriteAllLines(iniFileName, lines, Encoding.UTF8);
        }

        /// <summary>
        /// レジストリ（HKCU\Software\アプリ名\section）に書き込む
        /// </summary>
        public void WriteRegString(string section, string key, string value)
        {
            // CreateSubKey opens the key or creates it, and the using block closes it after the
            // string value is stored.
            using (RegistryKey reg = Registry.CurrentUser.CreateSubKey(@"Software\" + Tool.AppName + @"\" + section))
                reg.SetValue(key, value);
        }

        Dictionary<string, Dictionary<string, string>> Read()
        {
            var ret = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            // With no file name or no file, every lookup gets its default.
            if (string.IsNullOrEmpty(iniFileName) || !File.Exists(iniFileName))
                return ret;
            Dictionary<string, string> sec = null;
            foreach (string line in File.ReadAllLines(iniFileName, Encoding.UTF8))
            {
                string s = line.Trim();
                // The text inside the brackets is not trimmed, and headers that repeat are merged
                // into one dictionary.
                if (s.StartsWith("[") && s.EndsWith("]"))
                {
                    string name = s.Substring(1, s.Length - 2);
                    // Key lines that come before the first header are ignored, because sec is
                    // still null.
                    if (!ret.TryGetValue(name, out sec))
                        ret[name] = sec = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                }
                else if (sec != null && s.IndexOf('=') > 0 && !s.StartsWith(";"))
                {
                    int eq = s.IndexOf('=');
                    string key = s.Substring(0, eq).Trim();
                    // When a key appears more than once, the first value is kept, the same one
                    // that WriteIniString replaces.
                    if (!sec.ContainsKey(key))
                        sec[key] = s.Substring(eq + 1).Trim();
                }
            }
            return ret;
        }

        public void Dispose()
        {
        }
    }
}

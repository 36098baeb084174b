using System;
using System.Collections.Generic;
using System.IO;

namespace CydeNex.Tools
{
    /// <summary>
    /// Reads and writes keys of a plain INI text file ([section] lines, key=value lines); names match without regard to case.
    /// </summary>
    public static class INIOperation
    {
        /// <summary>
        /// The value of key in section, or def when the file, the section or the key is missing.
        /// </summary>
        public static string INIGetStringValue(string path, string section, string key, string def)
        {
            if (!File.Exists(path))
                return def;
            List<string> lines = new List<string>(File.ReadAllLines(path));
            int index = FindKey(lines, section, key, out _);
            return index < 0 ? def : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Sets key in section to value, adding the key or the section where missing; every other line stays.
        /// </summary>
        public static void INIWriteValue(string path, string section, string key, string value)
        {
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
            string line = key + "=" + value;
            int index = FindKey(lines, section, key, out int end);
            if (index >= 0)
                lines[index] = line;
            else if (end >= 0)
                lines.Insert(end, line);
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(line);
            }
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// The line index of key in section, or -1; end is where the section's last key line ends (-1 when there is no such section).
        /// </summary>
        private static int FindKey(List<string> lines, string section, string key, out int end)
        {
            end = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string text = lines[i].Trim();
                if (text.StartsWith("["))
                {
                    inSection = string.Equals(text.Trim('[', ']').Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                        end = i + 1;
                    continue;
                }
                if (!inSection || text.Length == 0 || text.StartsWith(";"))
                    continue;
                end = i + 1;
                int eq = text.IndexOf('=');
                if (eq > 0 && string.Equals(text.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}

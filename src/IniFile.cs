/*
 * Reads an INI file once into a map keyed "section/key", so lookups never touch the file again. A
 * missing file leaves the map empty, so every lookup returns its default.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// A plain INI file: "[section]" lines, "key=value" lines, and ';' or '#' comment lines.
/// </summary>
public class IniFile
{
    private Dictionary<string, string> values = new Dictionary<string, string>();

    public IniFile(string path)
    {
        if (!File.Exists(path))
        {
            return;
        }
        // Keys that come before any section header go into the empty section and are stored as
        // "/key".
        string section = string.Empty;
        foreach (string rawLine in File.ReadAllLines(path))
        {
            string line = rawLine.Trim();
            if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
            {
                continue;
            }
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                section = line.Substring(1, line.Length - 2).Trim();
                continue;
            }
            int index = line.IndexOf('=');
            // An index above 0 skips lines with no '=' or with nothing before it. A repeated key
            // overwrites the earlier one, and the value keeps any later '=', so "a=b=c" gives
            // "b=c".
            if (index > 0)
            {
                values[section + "/" + line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
            }
        }
    }

    public string GetString(string section, string key, string defaultValue)
    {
        string value;
        if (values.TryGetValue(section + "/" + key, out value))
        {
            return value;
        }
        return defaultValue;
    }
}

// Stand-in for the localisation plugin the game uses (Language / LanguageCode, M2H-style API):
// reads the game's strings from Languages/<CODE>.txt next to the assemblies; English is the fallback.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>The languages the game offers (GameUILocalization's buttons).</summary>
public enum LanguageCode
{
    EN,
    TH,
    DE,
    PT,
    FR,
    ES,
    RU
}

/// <summary>
/// Strings by key for the chosen language. The choice is remembered in PlayerPrefs under
/// <see cref="PrefsKey"/>. A language without a file of its own, and a key missing from that
/// file, fall back to English; a key known nowhere comes back as the key itself.
/// Data file format (Languages/&lt;CODE&gt;.txt, UTF-8): one <c>KEY=Text</c> a line, split at the first
/// '='; blank lines and lines starting with '#' are skipped. The text is kept as written
/// (a literal \n stays two characters; GarnoviaLocalization turns it into a line break).
/// </summary>
public static class Language
{
    /// <summary>PlayerPrefs key holding the chosen language's code ("EN", "TH", ...).</summary>
    public const string PrefsKey = "Language";

    const LanguageCode DefaultLanguage = LanguageCode.EN;

    static readonly object gate = new object();
    // null value: the language has no file (or it could not be read).
    static readonly Dictionary<LanguageCode, Dictionary<string, string>> tables = new Dictionary<LanguageCode, Dictionary<string, string>>();

    /// <summary>The folder the data files are read from: Languages/ next to the assemblies.</summary>
    static string Folder
    {
        get { return Path.Combine(AppContext.BaseDirectory, "Languages"); }
    }

    /// <summary>The language remembered in PlayerPrefs; English when none (or an unknown one) is stored.</summary>
    public static LanguageCode CurrentLanguage()
    {
        string saved = PlayerPrefs.GetString(PrefsKey, string.Empty);
        LanguageCode code;
        if (TryParse(saved, out code))
            return code;
        return DefaultLanguage;
    }

    /// <summary>Chooses the language for every later Get and remembers it across runs.</summary>
    public static void SwitchLanguage(LanguageCode code)
    {
        PlayerPrefs.SetString(PrefsKey, code.ToString());
        PlayerPrefs.Save();
        Table(code); // read (and report a missing file) now rather than on the first Get
    }

    /// <summary>The text of key in the current language (English fallback); the key itself if unknown.</summary>
    public static string Get(string key)
    {
        if (key == null)
            return string.Empty;

        string text;
        LanguageCode code = CurrentLanguage();
        Dictionary<string, string> table = Table(code);
        if (table != null && table.TryGetValue(key, out text))
            return text;

        if (code != DefaultLanguage)
        {
            table = Table(DefaultLanguage);
            if (table != null && table.TryGetValue(key, out text))
                return text;
        }
        return key;
    }

    /// <summary>Parses a stored code name ("EN", ...); numbers and unknown names are refused.</summary>
    internal static bool TryParse(string name, out LanguageCode code)
    {
        foreach (LanguageCode c in Enum.GetValues(typeof(LanguageCode)))
        {
            if (string.Equals(c.ToString(), name, StringComparison.OrdinalIgnoreCase))
            {
                code = c;
                return true;
            }
        }
        code = DefaultLanguage;
        return false;
    }

    static Dictionary<string, string> Table(LanguageCode code)
    {
        lock (gate)
        {
            Dictionary<string, string> table;
            if (!tables.TryGetValue(code, out table))
            {
                table = Load(Path.Combine(Folder, code + ".txt"), code);
                tables[code] = table;
            }
            return table;
        }
    }

    static Dictionary<string, string> Load(string path, LanguageCode code)
    {
        if (!File.Exists(path))
        {
            if (code == DefaultLanguage)
                Debug.LogWarning("Language: no English strings file at " + path + "; keys are shown as they are.");
            else
                Debug.Log("Language: no strings file for " + code + "; English is used.");
            return null;
        }

        var table = new Dictionary<string, string>(StringComparer.Ordinal);
        string[] lines;
        try
        {
            lines = File.ReadAllLines(path);
        }
        catch (Exception e)
        {
            Debug.LogWarning("Language: cannot read " + path + ": " + e.Message);
            return null;
        }

        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].Trim();
            if (line.Length == 0 || line[0] == '#')
                continue;
            int eq = line.IndexOf('=');
            if (eq <= 0)
            {
                Debug.LogWarning("Language: " + path + " line " + (i + 1) + " is not KEY=Text; skipped.");
                continue;
            }
            string key = line.Substring(0, eq).Trim();
            string text = line.Substring(eq + 1).Trim();
            table[key] = text;
        }
        return table;
    }
}

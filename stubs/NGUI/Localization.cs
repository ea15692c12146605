// Stand-in for NGUI: its static Localization class, in its plainest working form — a view onto the
// game's Language plugin stand-in (stubs/Localization): the known languages are the LanguageCode
// names, and the language is the one Language remembers.
using System;
using UnityEngine;

public static class Localization
{
    /// <summary>The names of the languages the game offers ("EN", "TH", ...).</summary>
    public static string[] knownLanguages
    {
        get { return Enum.GetNames(typeof(LanguageCode)); }
    }

    /// <summary>The current language's name; setting a known name switches Language to it (and remembers it).</summary>
    public static string language
    {
        get { return Language.CurrentLanguage().ToString(); }
        set
        {
            LanguageCode code;
            if (Language.TryParse(value, out code))
                Language.SwitchLanguage(code);
            else
                Debug.LogWarning("Localization: unknown language '" + value + "'; the language stays " + language + ".");
        }
    }
}

/*
 * Returns UI strings for the language kept in PlayerPrefs. On first use it loads a JSON table
 * keyed by language, then by string key.
 */
using System;
using System.Collections.Generic;
using HOB.Domain;
using Newtonsoft.Json;
using UnityEngine;

public static class Language
{
    private const string kPrefsKey = "Language";
    private const string kResource = "Language";

    private static Dictionary<LanguageCode, Dictionary<string, string>> _strings;

    public static string Get(string key)
    {
        if (_strings == null)
        {
            _strings = JsonConvert.DeserializeObject<Dictionary<LanguageCode, Dictionary<string, string>>>(Resources.Load<TextAsset>(kResource).text);
        }

        string value;
        // An unknown key comes back unchanged; a language missing from the table throws
        // KeyNotFoundException.
        return _strings[CurrentLanguage()].TryGetValue(key, out value) ? value : key;
    }

    public static LanguageCode CurrentLanguage()
    {
        // Parsed on every call, so SwitchLanguage applies at the next lookup; a stored name that
        // cannot be parsed throws.
        var language = Enum.Parse<LanguageCode>(PlayerPrefs.GetString(kPrefsKey, LanguageCode.English.ToString()));
        return language == LanguageCode.NONE ? LanguageCode.English : language;
    }

    public static void SwitchLanguage(LanguageCode language)
    {
        PlayerPrefs.SetString(kPrefsKey, language.ToString());
    }
}

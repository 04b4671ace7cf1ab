using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in twelve languages, read from Resources/Localization.json: a "languages"
/// list of codes and, per key, one text for each code in that order. English until SetLanguage
/// picks another code; a key the file lacks comes back as the key itself.
/// </summary>
public static class LocalizationText
{
    private static string language = "EN";
    private static List<string> languages;
    private static Dictionary<string, string[]> texts;

    /// <summary>
    /// Takes EN, ES, PO, CHS, CHT, GER, RU, TRK, JP, FR, KR or HD.
    /// </summary>
    public static void SetLanguage(string code)
    {
        language = code;
    }

    public static string GetText(string key)
    {
        if (texts == null)
        {
            LoadTexts();
        }
        string[] translations;
        if (texts.TryGetValue(key, out translations))
        {
            return translations[languages.IndexOf(language)];
        }
        return key;
    }

    private static void LoadTexts()
    {
        TextAsset file = Resources.Load<TextAsset>("Localization");
        JSONObject document = new JSONObject(file.text, -2, false, false);
        languages = new List<string>();
        foreach (JSONObject code in document["languages"].list)
        {
            languages.Add(code.str);
        }
        texts = new Dictionary<string, string[]>();
        JSONObject entries = document["texts"];
        for (int e = 0; e < entries.Count; e++)
        {
            string[] translations = new string[languages.Count];
            int i = 0;
            foreach (JSONObject text in entries.list[e].list)
            {
                translations[i++] = text.str;
            }
            texts[entries.keys[e]] = translations;
        }
    }
}

using System.Collections.Generic;
using System.IO;

/// <summary>
/// Texts by key, read once from Resources/Language.txt (one "key=text" a line).
/// </summary>
public static class Language {

    static Dictionary<string, string> texts;

    public static string get(string key)
    {
        return get(key, false);
    }

    /// <summary>
    /// A missing key gives the key itself; silent skips the warning.
    /// </summary>
    public static string get(string key, bool silent)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Language.txt")))
            {
                string[] pair = line.Split(new char[] { '=' }, 2);
                if (pair.Length == 2) texts[pair[0]] = pair[1];
            }
        }

        string text;
        if (texts.TryGetValue(key, out text)) return text;
        if (!silent) UnityEngine.Debug.Log("Language: no text for " + key);
        return key;
    }
}

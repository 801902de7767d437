using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Translates keys to the target language from a small table; an unknown key comes back as it is.
/// </summary>
public static class EpicTranslator {
    static SystemLanguage targetLanguage = SystemLanguage.English;

    // English, Spanish, Chinese.
    static Dictionary<string, string[]> table = new Dictionary<string, string[]> {
        { "Best 136", new[] { "Best", "Mejor", "最佳" } },
        { "Hello", new[] { "Hello", "Hola", "你好" } },
    };

    public static void SetTargetLanguage(SystemLanguage _language) {
        targetLanguage = _language;
    }

    public static string Translate(string _key) {
        if (!table.ContainsKey(_key))
            return _key;

        switch (targetLanguage) {
            case SystemLanguage.Spanish:
                return table[_key][1];
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                return table[_key][2];
            default:
                return table[_key][0];
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Translates label texts. The file has one line a key: the key, its English text and its Russian
/// text, separated by tabs. The chosen language is static, so it holds when the next scene loads.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;

    public static event Action OnLanguageChange;

    [SerializeField] private TextAsset _translationsFile;

    private static int _language;

    private readonly Dictionary<string, string[]> _translations = new Dictionary<string, string[]>();

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        foreach (var line in _translationsFile.text.Split('\n'))
        {
            var texts = line.TrimEnd('\r').Split('\t');
            if (texts.Length == 3)
            {
                _translations[texts[0]] = new[] { texts[1], texts[2] };
            }
        }
    }

    /// <summary>
    /// A key with no entry comes back as it is.
    /// </summary>
    public static string GetTranslate(string key)
    {
        if (instance != null && instance._translations.TryGetValue(key, out var texts))
        {
            return texts[_language];
        }
        return key;
    }

    /// <summary>
    /// 0 is English, 1 is Russian.
    /// </summary>
    public void SetLanguage(int language)
    {
        _language = language;
        OnLanguageChange?.Invoke();
    }
}

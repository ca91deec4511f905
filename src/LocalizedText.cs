/*
 * Treats the text first found in the TextMeshPro component as a localization key. It replaces that
 * text with LocalizationManager's translation at Start and on every language change.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class LocalizedText : MonoBehaviour
{
    private TextMeshProUGUI text;
    private string key;
    
    private void Awake() 
    {
        text = GetComponent<TextMeshProUGUI>();
        // The key is captured in Awake, before Start overwrites the text with its translation.
        key = text.text;
    }
    
    private void Start() 
    {
        Localize();
        LocalizationManager.OnLanguageChange += OnLanguageChange;
    }
    
    /// <summary>
    /// Unsubscribing here stops the static event from calling a destroyed component.
    /// </summary>
    private void OnDestroy() 
    {
        LocalizationManager.OnLanguageChange -= OnLanguageChange;
    }
    
    private void OnLanguageChange() 
    {
        Localize();
    }
    
    public void Localize(string newKey = null) 
    {
        if (newKey != null) 
        {
            key = newKey;
        }

        if (text != null && key != null) 
        {
            text.text = LocalizationManager.GetTranslate(key);
        }
    }
}

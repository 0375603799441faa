/*
 * Picks a language from the system setting, loads the matching key and value JSON from Resources
 * into a dictionary, and answers lookups by key. Awake sets the static Localization code and loads
 * once. LoadLocalizedText can be run again after Localization changes, and it then raises
 * OnLanguageChanged so subscribed UI refreshes. Lookups read the dictionary, so LoadLocalizedText
 * has to run before the first one.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;
    private Dictionary<string, string> localizedText;
    public static string Localization;
    private string missingTextString = "The key {0} not found and it will be replaced with empty string";

    public delegate void LanguageChanged();
    public static event LanguageChanged OnLanguageChanged;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Russian, Ukrainian and Belarusian systems get "ru"; every other language gets "en".
            if(Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
                Localization = "ru";
            else Localization = "en";
            LoadLocalizedText();
        }
    }

    public void LoadLocalizedText()
    {
        string language = Localization;
        // For "en" this loads Resources/localization/en/localization as a TextAsset.
        string filePath = "localization/" + language + "/localization";

        // The dictionary is replaced before loading, so if the asset is missing every lookup
        // returns the missing-key message.
        localizedText = new Dictionary<string, string>();

        TextAsset asset = Resources.Load<TextAsset>(filePath);

        if(asset != null)
        {
            LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(asset.text);

            for(int i = 0; i < loadedData.items.Length; i++)
            {
                // Keys must be unique within a file, because Dictionary.Add throws on a duplicate.
                localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
            }

            // Listeners are notified only after a successful load.
            if (OnLanguageChanged != null)
            {
                OnLanguageChanged();
            }
        }
    }

    public string GetLocalizedValue(string key)
    {
        // Starts from the formatted missing-key message; for an absent key "polygon", that
        // sentence with "polygon" inserted is returned.
        string result = string.Format(missingTextString, key);

        if (localizedText.ContainsKey(key))
            result = localizedText[key];

        return result;
    }
}

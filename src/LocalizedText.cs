/*
 * Fills a Text from a localization key and refreshes it on enable, on Start, on a key change and
 * on each OnLanguageChanged while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public string key;
    private string commonText;

    void Awake ()
    {
        
    }

    private void OnEnable()
    {
        LocalizationManager.OnLanguageChanged += UpdateText;
        UpdateText();
    }

    private void Start()
    {
        UpdateText();
    }

    private void UpdateText()
    {
        Text text = GetComponent<Text>();
        // An empty key shows the plain text passed to ChangeKey instead; commonText is null until
        // ChangeKey runs.
        if (key.Length == 0)
            text.text = commonText;
        else
            text.text = LocalizationManager.instance.GetLocalizedValue(key);
    }

    /// <summary>
    /// An empty newKey together with justText shows raw text without any lookup.
    /// </summary>
    public void ChangeKey(string newKey, string justText="")
    {
        key = newKey;
        commonText = justText;
        UpdateText();
    }

    private void OnDisable()
    {
        LocalizationManager.OnLanguageChanged -= UpdateText;
    }
}

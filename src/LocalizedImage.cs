/*
 * Swaps an Image's sprite by language, at Start and whenever OnLanguageChanged fires, and
 * unsubscribes on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedImage : MonoBehaviour {

    [SerializeField]
    public Sprite[] sprites;

	// Use this for initialization
	void Awake ()
    {
        LocalizationManager.OnLanguageChanged += ChangeText;
    }

    private void Start()
    {
        ChangeText();
    }

    private void ChangeText()
    {
        Image myImage = GetComponent<Image>();

        // sprites[0] is used for "en" and sprites[1] for any other code, so two entries are
        // needed.
        if (LocalizationManager.Localization == "en")
            myImage.sprite = sprites[0];
        else myImage.sprite = sprites[1];
    }

    private void OnDestroy()
    {
        LocalizationManager.OnLanguageChanged -= ChangeText;
    }
}

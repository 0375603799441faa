/*
 * Popup detailing one achievement level: Init fills the icon, localized name and description, and
 * a progress bar, and any key press closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAchievementDisplay : MonoBehaviour
{
    public Image bg;
    public Image img;
    public Image bar;
    public Image barbg;
    public Text nameText;
    public Text descrText;

    void Start()
    {

    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            Destroy(gameObject);
        }
    }

    public void Init(Achievement achieve, int result, int row, bool rotate)
    {
        // rotate mirrors the background horizontally and widens both bars 0.11 to the left;
        // otherwise they widen 0.11 to the right.
        if (rotate)
        {
            bg.transform.localScale = new Vector3(-1 * bg.transform.localScale.x, 1* bg.transform.localScale.y, 1*bg.transform.localScale.z);
            bar.rectTransform.anchorMin += new Vector2(-0.11f, 0);
            barbg.rectTransform.anchorMin += new Vector2(-0.11f, 0);
        }
        else
        {
            bar.rectTransform.anchorMax += new Vector2(0.11f, 0);
            barbg.rectTransform.anchorMax += new Vector2(0.11f, 0);
        }
        Debug.Log(row + "    " + achieve.name);
        img.sprite = achieve.levelSprite[row];
        // Keys are ach_name_ or ach_desc_ plus the achievement name, and the description is
        // formatted with that level's threshold.
        nameText.text = LocalizationManager.instance.GetLocalizedValue("ach_name_" + achieve.name);
        descrText.text = string.Format(LocalizationManager.instance.GetLocalizedValue("ach_desc_" + achieve.name), achieve.levelCount[row]);
        // Progress is result over the threshold, clamped to 0..1: 30 of 50 fills 0.6.
        bar.fillAmount = Mathf.Clamp((float)result / achieve.levelCount[row], 0, 1);
    }
}

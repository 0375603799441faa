using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level button of the level select panel.
/// </summary>
public class LevelChoice : MonoBehaviour
{
    [SerializeField]
    private Text numberText;
    [SerializeField]
    private GameObject[] stars;

    private MainMenuController menuScript;
    private int levelID;

    /// <summary>
    /// number is the place within the planet, shown from 1; levelID is the real level.
    /// </summary>
    public void Init(MainMenuController menu, int number, int _levelID, bool polygon, int _stars)
    {
        menuScript = menu;
        levelID = _levelID;
        numberText.text = (number + 1).ToString();
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < _stars);
        }
    }

    public void PressedLevel()
    {
        menuScript.CallConfirmationWindow().BattleStartInit(menuScript, levelID);
    }
}

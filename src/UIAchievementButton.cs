/*
 * Icon for one achievement level. Init sets its sprite from that level, and a click that is not a
 * drag reports the icon, row and achievement ID to the menu and plays a click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIAchievementButton : MonoBehaviour, IPointerClickHandler
{

    private MainMenuController menuScript;

    private int row;
    private Achievement thisAchieve;

 	
    
    void Start()
    {
    }

    void Update()
    {
    }

    public void Init(MainMenuController _script,int _row ,Achievement ach)
    {
        row = _row;
        thisAchieve = ach;
        menuScript = _script;
        GetComponent<Image>().sprite = ach.levelSprite[row];
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.dragging == false)
        {
            menuScript.PressedAchievementIcon(gameObject, row, thisAchieve.ID);
            SoundControl.Instance.PlayUISounds(SoundsType.BaseClick);
        }
    }
}

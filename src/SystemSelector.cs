/*
 * Builds the level-select panel for one planet system or for the polygon set, and moves between
 * systems when a swipe asks for it. InitLevelSelectPanel reads the last system from the player
 * data, fills the title and background, and creates ten level buttons with unlock state and stars.
 * It also sets the swipe flags that RequestedSystemChange checks. RequestedSystemChange writes the
 * new system back to the player data for the next build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SystemSelector : MonoBehaviour {
    [SerializeField]
    private Planet polygon, survival;
    /// <summary>
    /// Background IDs indexed by system number; the array length is the number of systems.
    /// </summary>
    [SerializeField]
    private int[] Planets;
    private int systemID;
    public Text systemNameText;
    public Image systemBackground;
    public GameObject levelButtonPrefab, buttonsPanel;
    private MainMenuController controllerScript;
    public Button nextSystemButton, previousSystemButton;
    /// <summary>
    /// Set by InitLevelSelectPanel; both start false, so swipes before the first panel build are
    /// ignored.
    /// </summary>
    private bool rightSwipePossible, leftSwipePossible;

    private void Start()
    {
        controllerScript = gameObject.GetComponent<MainMenuController>();
    }

    private void Update()
    {

    }

    // Get planet background
    private Sprite getSystemBackgroundSprite(int id)
    {
        return PlayerController.Instance.getBackground(id);
    }

    // Calling by MainMenuController
    public void InitLevelSelectPanel()
    {
        // -1 in lastFightPlanet means no system yet, and the first system is used instead.
        systemID = PlayerController.Instance.localPlayer.lastFightPlanet;
        if (systemID == -1)
            systemID = 0;
        // The title shows a 1-based number, so system 0 is formatted as 1 together with the name
        // key Planet_0.
        systemNameText.text = string.Format(LocalizationManager.instance.GetLocalizedValue("PlanetNumberAndName"),
                    systemID + 1, LocalizationManager.instance.GetLocalizedValue("Planet_" + systemID)); 
        systemBackground.GetComponent<Image>().sprite = getSystemBackgroundSprite(Planets[systemID]);

        foreach (Transform child in buttonsPanel.transform)
        {
            Destroy(child.gameObject);
        }

        int[] _level_end_stars = PlayerController.Instance.localPlayer.levelEndStars;
        // Each system owns ten consecutive level IDs; system 2 covers levels 20 to 29.
        int start_id = systemID * 10;
        for (int i = 0; i < 10; i++)
        {
            GameObject newButton = Instantiate(levelButtonPrefab);
            newButton.transform.SetParent(buttonsPanel.transform, false);
            newButton.transform.SetAsLastSibling();

            bool _active = false;
            int _stars = _level_end_stars[i + start_id];
            // Level 0 is always open; any other level opens once the level before it has stars, so
            // level 20 depends on level 19 of the previous system.
            if (start_id + i == 0)
                _active = true;
            else if (_level_end_stars[start_id + i - 1] > 0)
                _active = true;
            
            newButton.GetComponent<Button>().interactable = _active;

            // i is the position within the system and start_id + i is the global level ID.
            newButton.GetComponent<LevelChoice>().Init(controllerScript, i, start_id + i, false, _stars); //i - level nomnber for planet, start_id + i - real levelID, 

            previousSystemButton.gameObject.SetActive(true);
            nextSystemButton.gameObject.SetActive(true);

            leftSwipePossible = true;
            // These states depend only on systemID: the first system blocks left moves, the last
            // hides the next button, and right moves need NextPlanetAvailable.
            if (systemID == 0)
            {
                leftSwipePossible = false;
                previousSystemButton.gameObject.SetActive(false);
            }
            else if(systemID == Planets.Length-1)
            {
                nextSystemButton.gameObject.SetActive(false);
            }

            rightSwipePossible = PlayerController.Instance.NextPlanetAvailable(systemID, Planets.Length);
            nextSystemButton.interactable = rightSwipePossible;
        }
    }

    public void PressedPolygon()
    {
        systemNameText.text = LocalizationManager.instance.GetLocalizedValue("polygon");
        systemBackground.sprite = getSystemBackgroundSprite(99);

        foreach (Transform child in buttonsPanel.transform)
        {
            Destroy(child.gameObject);
        }

        // Seven buttons for i from 1 to 7, each enabled when base turret i*10 is researched (i = 3
        // checks index 30) and given level ID -i.
        for (int i = 1; i < 8; ++i)
        {
            GameObject newButton = Instantiate(levelButtonPrefab);
            newButton.transform.SetParent(buttonsPanel.transform, false);
            newButton.transform.SetAsLastSibling();

                newButton.GetComponent<Button>().interactable = PlayerController.Instance.turretIsResearched[i*10];
            newButton.GetComponent<LevelChoice>().Init(controllerScript, i - 1, -i, true, 0);

        }
        previousSystemButton.gameObject.SetActive(false);
        nextSystemButton.gameObject.SetActive(false);
    }

    public void RequestedSystemChange(bool _swipeRight)
    {
        Debug.Log("Change system right " + _swipeRight);
        if (_swipeRight && !rightSwipePossible)
            return;
        if (!_swipeRight && !leftSwipePossible)
            return;
        // Adding the length before the modulo keeps the index non-negative; with 5 systems, moving
        // right from 4 gives (4+1+5)%5 = 0.
        systemID += _swipeRight ? 1 : -1;
        systemID += Planets.Length;
        systemID %= Planets.Length;
        // Saved so the next InitLevelSelectPanel call opens this system.
        PlayerController.Instance.localPlayer.lastFightPlanet = systemID;
        controllerScript.ReleasedFrameButton((int)MenuState.systemChoice);
    }

    public Sprite getBackground(int lvlid)
    {
        return getSystemBackgroundSprite(lvlid);
    }

    public int[] ReturnAllPlanets()
    {
        return Planets;
    }
}

/*
 * Shows a modal yes/no dialog. An Init method sets the message and a numeric confirmation type,
 * and PressedAcceptButton dispatches on that type to buy a turret or outfit, start a level,
 * restart, quit, make a real-money purchase or leave the wear screen. Any button press destroys
 * the panel and sets time scale back to 1. While the panel lives its root canvas is raised to
 * sorting order 1000, and OnDestroy resets it to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationPanelScript : MonoBehaviour
{
    public Text confirmationText;
    public GameObject acceptButton;
    public GameObject declineButton;
    public Text acceptText, rejectText;

    private MainMenuController menuScript;
    private SmokConstructor constructorScript;

    private int typeOfConfirmation;
    private int levelToFight;

    public Toggle ShowAd;

    private PurchaseManager PM;
    private string productID;

    private Canvas canvas;

    private int nextWindow;

    /// <summary>
    /// Awake runs at instantiation, before any Init call, so infoInit can later replace the accept
    /// caption with OK.
    /// </summary>
    private void Awake()
    {
        PM = PurchaseManager.Instance;
        acceptText.text = LocalizationManager.instance.GetLocalizedValue("accept");
        rejectText.text = LocalizationManager.instance.GetLocalizedValue("decline");
    }

    void Start()
    {
        canvas = transform.root.GetComponent<Canvas>();
        canvas.sortingOrder = 1000;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Escape closes the panel without running the accepted action and without touching
        // Time.timeScale.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Both buttons call this, and a decline only closes the panel. Types come from the Init
    /// methods: -3 wear exit, -2 quit, -1 info, 0 turret purchase, 1 battle start, 2 wear purchase,
    /// 3 restart, 99 real-money shop.
    /// </summary>
    public void PressedAcceptButton(bool _accept)
    {
        Debug.Log("Pressed " + _accept);
        if (_accept)
        {
            switch (typeOfConfirmation)
            {
                case -3:
                    // Calls discardCartWear, then opens the window index stored by
                    // WearExitConfirmation.
                    SmokConstructor.Instance.discardCartWear();
					MainMenuController.Instance.ReleasedFrameButton(nextWindow);
                    break;
                case -2:
                    Application.Quit();
                    break;
                case -1:
                    break;
                // Подтвержилась покупки планера
                case 0:
                    menuScript.PlayerPressedTurretPurchaise();
                    break;
                // Подтверждение запуска уровня
                case 1:
                    // The chosen level is written to DBLevel and PlayerController before the menu
                    // is destroyed and StartGame loads; the ad preference is read from the toggle
                    // that BattleStartInit shows.
                    DBLevel.currentLevelID = levelToFight;
                    PlayerController.Instance.State = GameState.Battle;
                    PlayerController.Instance.CurrentLevel = levelToFight;
                    PlayerController.Instance.gameBackground = menuScript.GetComponent<SystemSelector>().getBackground(levelToFight);
                    MainMenuController.Instance.DestroyIt();

                    MainMenuController.Instance.LevelLoadPreloadImage.SetActive(true);
                    GameController.ShowMeAds = ShowAd.isOn;
                    ResourceManager.Instance.LoadScene("StartGame");
                    break;
                // Подтверждение покупки костюма
                case 2:
                    constructorScript.PlayerBoughtWear();
                    break;
                case 3:
                    PlayerController.Instance.ReceivedGameRestart();
                    break;
                // Покупка за реальные деньги
                case 99:
                    SoundControl.Instance.PlayUISounds(SoundsType.ShopBuy);
                    PM.BuyProductID(productID);
                    break;
            }
        }
        Destroy(gameObject);
        Time.timeScale = 1;
    }

    public void TurretUpInit(string _text, bool _possibleBuy =false, MainMenuController _script = null)
    {
        typeOfConfirmation = 0;
        menuScript = _script;
        // Without _possibleBuy the accept button is hidden and only decline remains.
        acceptButton.SetActive(_possibleBuy);
        confirmationText.text = _text;
    }

    public void BattleStartInit(MainMenuController mmc, int _levelToFight = -1)
    {
        menuScript = mmc;
        typeOfConfirmation = 1;
        levelToFight = _levelToFight;
        // The toggle appears only for a real level index (the default -1 keeps it hidden) and only
        // once ads are initialised.
        if (levelToFight>=0 && AdManager.initialised)
        {
            ShowAd.gameObject.SetActive(true);
        }
        confirmationText.text = LocalizationManager.instance.GetLocalizedValue("ConfirmBattle");
    }

    public void WearExitConfirmation(int toWindow)
    {
        nextWindow = toWindow;
        confirmationText.text = LocalizationManager.instance.GetLocalizedValue("lWearCardNotify");
        typeOfConfirmation = -3;
    }

    public void WearPurchaiseInit(int buySumm, SmokConstructor _constructorScript)
    {
        typeOfConfirmation = 2;
        constructorScript = _constructorScript;

        int balance = PlayerController.Instance.localPlayer.Balance;
        // If the balance covers the price the purchase prompt is shown; otherwise the panel
        // becomes an OK-only notice with the shortfall (price 500, balance 350 gives 150), and
        // infoInit resets the type to -1, so OK buys nothing.
        if (balance >= buySumm)
        {
            confirmationText.text = string.Format(LocalizationManager.instance.GetLocalizedValue("ConfirmClothBuy"), "", buySumm);
        }
        else
        {
            int quantity = buySumm - balance;
            infoInit(string.Format(LocalizationManager.instance.GetLocalizedValue("RejectClothBuy"), " ", quantity));
        }
    }

    public void RestartInit()
    {
        typeOfConfirmation = 3;
        confirmationText.text = LocalizationManager.instance.GetLocalizedValue("RESET_text");
    }

    public void ShopInit(string id)
    {
        productID = id;
        confirmationText.text = string.Format(LocalizationManager.instance.GetLocalizedValue("ConfirmRealBuy"), PM.getProductName(id), PM.getProductCost(id));
        typeOfConfirmation = 99;
    }

    /// <summary>
    /// Turns the panel into a message with a single OK button; panelCode decides what OK does, and
    /// the default -1 does nothing.
    /// </summary>
    public void infoInit(string text, int panelCode = -1)
    {
        confirmationText.text = text;
        declineButton.SetActive(false);
        acceptText.text = LocalizationManager.instance.GetLocalizedValue("OK");
        typeOfConfirmation = panelCode;
    }

    /// <summary>
    /// Plays the click sound for either button; the flag is not read.
    /// </summary>
    public void PlaySoundAccept(bool accept)
    {
        SoundControl.Instance.PlayUISounds(SoundsType.BaseClick);
    }

    public void InitQuit()
    {
        typeOfConfirmation = -2;
        confirmationText.text = LocalizationManager.instance.GetLocalizedValue("quitConfirm");
    }

    private void OnDestroy()
    {
        canvas.sortingOrder = 0;
    }

}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Bridge menu: one window per MenuState, the daily tasks, turret upgrades, achievements and
/// the confirmation panel that every prompt uses. Sits under the Canvas beside SystemSelector and
/// TouchController.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    public static MainMenuController Instance;

    public GameObject LevelLoadPreloadImage;
    public MenuState Window;

    [SerializeField]
    private GameObject[] windows;                 //one per MenuState
    [SerializeField]
    private TurretInfo turretInfo;
    [SerializeField]
    private UpgradeData upgradeData;
    [SerializeField]
    private AchievementsInfo achievementsInfo;
    [SerializeField]
    private GameObject achievementsPanel;         //parent of the achievement icons
    [SerializeField]
    private Text[] taskTexts;                     //one line per daily task
    [SerializeField]
    private GameObject confirmationPanelPrefab, achievementIconPrefab, achievementPopupPrefab;

    private ConfirmationPanelScript openPanel;
    private BaseUpgrade chosenUpgrade;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        turretInfo.FirstInit();
        ReleasedFrameButton((int)MenuState.tasks);
    }

    private void Update()
    {
        // With a panel open, Escape belongs to the panel, which closes itself.
        if (Input.GetKeyDown(KeyCode.Escape) && openPanel == null)
        {
            CallConfirmationWindow().InitQuit();
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// Shows window id only. Leaving the wear window with wear in the cart asks first.
    /// </summary>
    public void ReleasedFrameButton(int id)
    {
        if (Window == MenuState.wear && id != (int)MenuState.wear && !SmokConstructor.Instance.CartIsEmpty)
        {
            CallConfirmationWindow().WearExitConfirmation(id);
            return;
        }
        Window = (MenuState)id;
        for (int i = 0; i < windows.Length; i++)
        {
            windows[i].SetActive(i == id);
        }
        switch (Window)
        {
            case MenuState.tasks:
                ShowTasks();
                break;
            case MenuState.systemChoice:
                GetComponent<SystemSelector>().InitLevelSelectPanel();
                break;
            case MenuState.achievements:
                ShowAchievements();
                break;
        }
    }

    private void ShowTasks()
    {
        TaskDaily[] tasks = DailyTask.Instance.ReturnPlayerTasks();
        for (int i = 0; i < taskTexts.Length; i++)
        {
            bool shown = tasks != null && i < tasks.Length;
            taskTexts[i].gameObject.SetActive(shown);
            if (shown)
            {
                TaskDaily task = tasks[i];
                taskTexts[i].text = string.Format(LocalizationManager.instance.GetLocalizedValue("taskLine"),
                    LocalizationManager.instance.GetLocalizedValue("task_" + task.action), task.result, task.aim, task.reward);
            }
        }
    }

    private void ShowAchievements()
    {
        foreach (Transform child in achievementsPanel.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Achievement achievement in achievementsInfo.Achievements)
        {
            for (int row = 0; row < achievement.levelCount.Length; row++)
            {
                GameObject icon = Instantiate(achievementIconPrefab);
                icon.transform.SetParent(achievementsPanel.transform, false);
                icon.GetComponent<UIAchievementButton>().Init(this, row, achievement);
            }
        }
    }

    /// <summary>
    /// Opens the confirmation panel under the root Canvas; the caller sets it up.
    /// </summary>
    public ConfirmationPanelScript CallConfirmationWindow()
    {
        GameObject panel = Instantiate(confirmationPanelPrefab);
        panel.transform.SetParent(transform.root, false);
        panel.transform.SetAsLastSibling();
        openPanel = panel.GetComponent<ConfirmationPanelScript>();
        return openPanel;
    }

    public void PressedUpgradeIcon(int turretID)
    {
        turretInfo.Init(upgradeData.GetUpgrade(turretID));
    }

    /// <summary>
    /// The panel offers the purchase only when the turret is not researched, the rank is enough and
    /// the balance covers the price; otherwise it tells which of these fails.
    /// </summary>
    public void PlayerPressedUpgradeTurretButton(BaseUpgrade upgrade)
    {
        chosenUpgrade = upgrade;
        Player player = PlayerController.Instance.localPlayer;
        bool researched = PlayerController.Instance.turretIsResearched[upgrade.turretID];
        bool rankEnough = player.rank + 1 >= upgrade.requestedLevel;
        bool moneyEnough = player.Balance >= upgrade.upgradePrice;
        string text;
        if (researched)
            text = LocalizationManager.instance.GetLocalizedValue("upgradeResearched");
        else if (!rankEnough)
            text = string.Format(LocalizationManager.instance.GetLocalizedValue("upgradeLowRank"), upgrade.requestedLevel);
        else if (!moneyEnough)
            text = string.Format(LocalizationManager.instance.GetLocalizedValue("upgradeNoMoney"), upgrade.upgradePrice - player.Balance);
        else
            text = string.Format(LocalizationManager.instance.GetLocalizedValue("upgradeConfirm"), upgrade.upgradePrice);
        CallConfirmationWindow().TurretUpInit(text, !researched && rankEnough && moneyEnough, this);
    }

    public void PlayerPressedTurretPurchaise()
    {
        PlayerController.Instance.ReturnBalanceChange(-chosenUpgrade.upgradePrice);
        PlayerController.Instance.turretIsResearched[chosenUpgrade.turretID] = true;
        DailyTask.Instance.TaskActionDone(TaskAction.BuyUpgrade);
        turretInfo.Init(chosenUpgrade);
    }

    /// <summary>
    /// The popup mirrors itself for an icon on the right half of the screen.
    /// </summary>
    public void PressedAchievementIcon(GameObject icon, int row, Achieve id)
    {
        GameObject popup = Instantiate(achievementPopupPrefab);
        popup.transform.SetParent(transform.root, false);
        popup.GetComponent<UIAchievementDisplay>().Init(achievementsInfo.GetAchievement(id),
            PlayerController.Instance.localPlayer.ReturnAchievementResult(id), row, icon.transform.position.x > Screen.width / 2f);
    }

    public void DetecedSwipe(bool right)
    {
        if (Window == MenuState.systemChoice)
            GetComponent<SystemSelector>().RequestedSystemChange(right);
    }

    public void PressedShopItem(string productID)
    {
        CallConfirmationWindow().ShopInit(productID);
    }

    public void DestroyIt()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// row is the task's place in the list shown.
    /// </summary>
    public void PressedTaskReward(int row)
    {
        TaskDaily task = DailyTask.Instance.DailyTaksList[row];
        if (task.result >= task.aim)
            DailyTask.Instance.RemoveTask(task, true);
    }

    public void PressedTaskChange(int row)
    {
        if (DailyTask.Instance.ChangeAvailable())
            DailyTask.Instance.RemoveTask(DailyTask.Instance.DailyTaksList[row], false);
    }
}

using System.IO;
using UnityEngine;

/// <summary>
/// Lives on the persistent object of the first scene, beside DailyTask, JournalInfo,
/// LocalizationManager, TutorialsHandler, SoundControl and ResourceManager. Loads and saves the
/// player.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;

    public GameState State;
    public int CurrentLevel;
    public Sprite gameBackground;
    public Player localPlayer;
    /// <summary>
    /// One flag per turret ID 0-78, as in TurretInfo's table.
    /// </summary>
    public bool[] turretIsResearched = new bool[79];

    private const string saveFile = "player.json";

    public MainMenuController MainMenuControllerScript
    {
        get { return MainMenuController.Instance; }
    }

    /// <summary>
    /// What the save file holds.
    /// </summary>
    [System.Serializable]
    private class SaveData
    {
        public Player player;
        public bool[] research;
        public TaskDaily[] tasks;
        public System.DateTime lastTaskAddTime;
        public System.DateTime lastTaskRemoveTime;
    }

    private void Awake()
    {
        // The first one wins and survives scene loads.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    private void Start()
    {
        string path = Path.Combine(Application.persistentDataPath, saveFile);
        if (File.Exists(path))
        {
            SaveData data = JsonUtility.FromJson<SaveData>(File.ReadAllText(path));
            localPlayer = data.player;
            turretIsResearched = data.research;
            DailyTask.Instance.AssignSavedTasks(data.tasks);
            DailyTask.Instance.LastTaskAddTime = data.lastTaskAddTime;
            DailyTask.Instance.LastTaskRemoveTime = data.lastTaskRemoveTime;
        }
        else
        {
            NewPlayer();
            DailyTask.Instance.InitTasks();
        }
        ResourceManager.Instance.LoadScene("Bridge");
    }

    /// <summary>
    /// A fresh player has only the base machine gun, turret 10, researched.
    /// </summary>
    private void NewPlayer()
    {
        localPlayer = new Player();
        turretIsResearched = new bool[79];
        turretIsResearched[10] = true;
    }

    private void Save()
    {
        SaveData data = new SaveData();
        data.player = localPlayer;
        data.research = turretIsResearched;
        // ReturnPlayerTasks gives null when there are none, and AssignSavedTasks needs an array.
        data.tasks = DailyTask.Instance.ReturnPlayerTasks() ?? new TaskDaily[0];
        data.lastTaskAddTime = DailyTask.Instance.LastTaskAddTime;
        data.lastTaskRemoveTime = DailyTask.Instance.LastTaskRemoveTime;
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(Path.Combine(Application.persistentDataPath, saveFile), JsonUtility.ToJson(data, true));
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    public int ReturnBalanceChange(int change)
    {
        localPlayer.Balance += change;
        return localPlayer.Balance;
    }

    public Sprite getBackground(int id)
    {
        return Resources.Load<Sprite>("Backgrounds/" + id);
    }

    /// <summary>
    /// A next planet exists and the last level of this one has a star.
    /// </summary>
    public bool NextPlanetAvailable(int planet, int count)
    {
        return planet + 1 < count && localPlayer.levelEndStars[planet * 10 + 9] > 0;
    }

    public void ChangeLanguage()
    {
        LocalizationManager.Localization = LocalizationManager.Localization == "en" ? "ru" : "en";
        LocalizationManager.instance.LoadLocalizedText();
    }

    /// <summary>
    /// Every 1000 experience is a rank.
    /// </summary>
    public void AddExperience(int exp)
    {
        int oldRank = localPlayer.rank;
        localPlayer.experience += exp;
        localPlayer.rank = localPlayer.experience / 1000;
        if (oldRank < 3 && localPlayer.rank >= 3)
            DailyTask.Instance.TaskActionDone(TaskAction.ReachLevel3);
    }

    public void ReceivedGameRestart()
    {
        NewPlayer();
        DailyTask.Instance.AssignSavedTasks(new TaskDaily[0]);
        DailyTask.Instance.InitTasks();
        Save();
        State = GameState.Bridge;
        ResourceManager.Instance.LoadScene("Bridge");
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a battle: spawns the level's enemies one per interval, keeps the base's HP and the energy,
/// and ends the battle when every enemy is gone or the base falls.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance;
    public static bool ShowMeAds;
    public bool xMarkActive;                      //the next tapped turret is dug out

    [SerializeField]
    private int playerHP = 100;
    [SerializeField]
    private int energy;
    [SerializeField]
    private Transform spawnPoint;
    [SerializeField]
    private float spawnInterval = 2f;
    [SerializeField]
    private Image background;
    [SerializeField]
    private DBLevel dbLevel;

    private int maxHP;
    private Level level;
    private int spawned;
    private bool finished;

    public int Energy
    {
        get { return energy; }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        PositionChanger.CalculateVector();
        background.sprite = PlayerController.Instance.gameBackground;
        level = dbLevel.ReturnCurrentLevel();
        Level.currentSTR = level.STR;
        maxHP = playerHP;
        InvokeRepeating("SpawnNext", spawnInterval, spawnInterval);
    }

    private void SpawnNext()
    {
        if (spawned < level.enemies.Length)
        {
            DBUnits.Instance.SpawnEnemy(level.enemies[spawned], spawnPoint.position);
            spawned++;
        }
        else if (DBUnits.Instance.enemies.Count == 0)
        {
            EndBattle(true);
        }
    }

    public void ReceiveDamageToPlayer(int dmg)
    {
        playerHP -= dmg;
        if (playerHP <= 0)
            EndBattle(false);
    }

    public void ReceivedEnergyInfo(int amount, bool add)
    {
        if (add)
        {
            energy += amount;
            DailyTask.Instance.TaskActionDone(TaskAction.CollectEnergy, 0, amount);
        }
        else
        {
            energy -= amount;
        }
    }

    public void ActivateXMark()
    {
        xMarkActive = !xMarkActive;
    }

    /// <summary>
    /// A win gives 3 stars at full HP, 2 at half or more, else 1. Polygon levels (below 0) keep no
    /// stars.
    /// </summary>
    private void EndBattle(bool won)
    {
        // Several enemies may reach the base in the frame that ends the battle.
        if (finished)
            return;
        finished = true;
        CancelInvoke();
        Player player = PlayerController.Instance.localPlayer;
        int levelID = DBLevel.currentLevelID;
        if (won)
        {
            int stars = playerHP >= maxHP ? 3 : (playerHP * 2 >= maxHP ? 2 : 1);
            Debug.Log("Battle won with " + stars + " stars");
            DailyTask.Instance.TaskActionDone(TaskAction.WinBattles);
            DailyTask.Instance.TaskActionDone(TaskAction.WinStars, 0, stars);
            if (levelID >= 0)
            {
                if (player.levelEndStars[levelID] == 0)
                    DailyTask.Instance.TaskActionDone(TaskAction.NewLevel);
                player.levelEndStars[levelID] = Mathf.Max(player.levelEndStars[levelID], stars);
            }
        }
        else
        {
            Debug.Log("Battle lost");
        }
        if (levelID >= 0)
            player.lastFightPlanet = levelID / 10;
        if (ShowMeAds)
            AdManager.ShowAd();
        PlayerController.Instance.State = GameState.Bridge;
        ResourceManager.Instance.LoadScene("Bridge");
    }
}

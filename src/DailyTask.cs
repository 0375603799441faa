/*
 * Keeps the player's daily task list (target size three), generates random tasks scaled by rank,
 * counts progress from reported game actions, and pays out or replaces tasks when they are
 * removed. Below rank 2 the list holds only one fixed starter task. Each read of the list and each
 * removal adds one task per whole day since the last addition, up to the cap. A skipped task is
 * replaced at once and records the skip date, which ChangeAvailable turns into one change per
 * calendar day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyTask : MonoBehaviour {

    public static DailyTask Instance;

    [SerializeField]
    private DateTime lastTaskRemoveTime;

    [SerializeField]
    public DateTime LastTaskRemoveTime
    {
        get { return lastTaskRemoveTime; }
        // The setter truncates to midnight by subtracting hours, minutes and seconds, so
        // 14:35:20.5 becomes 00:00:00.5 and day counts run from the start of that day.
        set
        {
            lastTaskRemoveTime = value;
            lastTaskRemoveTime = lastTaskRemoveTime.AddHours(-lastTaskRemoveTime.Hour);
            lastTaskRemoveTime = lastTaskRemoveTime.AddMinutes(-lastTaskRemoveTime.Minute);
            lastTaskRemoveTime = lastTaskRemoveTime.AddSeconds(-lastTaskRemoveTime.Second);
        }
    }

    [SerializeField]
    private DateTime lastTaskAddTime;
    [SerializeField]
    public DateTime LastTaskAddTime
    {
        get { return lastTaskAddTime; }
        // Same truncation; the starter task sets this two days back, so NewTaskCount sees at least
        // 2 days once the player reaches rank 2.
        set
        {
            lastTaskAddTime = value;
            lastTaskAddTime = lastTaskAddTime.AddHours(-lastTaskAddTime.Hour);
            lastTaskAddTime = lastTaskAddTime.AddMinutes(-lastTaskAddTime.Minute);
            lastTaskAddTime = lastTaskAddTime.AddSeconds(-lastTaskAddTime.Second);
        }
    }

    

    [SerializeField]
    private List<TaskDaily> dailyTaksList;
    public List<TaskDaily> DailyTaksList
    {
        get { return dailyTaksList; }
    }

    private int taskMaxCount = 3;

	void Awake ()
    {
        // The first instance wins; later copies don't replace it.
        if (Instance == null)
            Instance = this;
	}
	void Start () {
		
	}
    /// <summary>
    /// Appends taskMaxCount tasks regardless of what the list already holds; below rank 2 it only
    /// ensures the starter task.
    /// </summary>
    public void InitTasks()
    {
        CreateNewTasks(taskMaxCount);
    }

    

    private void CreateNewTasks(int _count)
    {
        // Below rank 2 only the ReachLevel3 starter task, worth 3000, exists, and it is added only
        // when the list is empty.
        if (PlayerController.Instance.localPlayer.rank < 2)
        {
            if (dailyTaksList.Count < 1)
            {
                TaskDaily task = new TaskDaily();
                task.action = TaskAction.ReachLevel3;
                task.aim = 1;
                task.reward = 3000;
                dailyTaksList.Add(task);
                LastTaskAddTime = DateTime.Now.AddDays(-2);
            }
            return;
        }
        for (int i = 0; i < _count; i++)
        {
            dailyTaksList.Add(ReturnTask());
        }
    }

    /// <summary>
    /// Whole days since the last addition, capped by free slots: 2 days with one task held gives
    /// min(2, 2) = 2.
    /// </summary>
    private int NewTaskCount()
    {
        TimeSpan ts = DateTime.Now - lastTaskAddTime;
        int answer = ts.Days;
        answer = Math.Min(answer, (taskMaxCount - dailyTaksList.Count));
        return answer;
    }

    private bool RefreshTasks()
    {
        CreateNewTasks(NewTaskCount());
        Debug.Log(lastTaskAddTime.ToString());
        return (dailyTaksList.Count > 0);
    }

    /// <summary>
    /// True once a full day has passed since the midnight of the last skip, that is, from the next
    /// calendar day on.
    /// </summary>
    public bool ChangeAvailable()
    {
        TimeSpan ts = DateTime.Now - lastTaskRemoveTime;
        return ts.Days > 0;
    }

    /// <summary>
    /// Picks one of 13 task kinds. timesInc grows by 1 every 5 ranks (rank 7 gives 2) and scales
    /// some goals and rewards; integer Random.Range excludes its upper bound.
    /// </summary>
    public TaskDaily ReturnTask()
    {
        TaskDaily task = new TaskDaily();
        int action = UnityEngine.Random.Range(0, 13);
        int rank = PlayerController.Instance.localPlayer.rank;
        int timesInc = (rank / 5) + 1;
        switch (action)
        {
            case 0:
                task.action = TaskAction.Destroy;
                // At rank 7 the aim is 25 to 50 times 2, so 50 to 100, and the reward equals the
                // aim.
                task.aim = UnityEngine.Random.Range(25, 51) * timesInc;
                task.reward = task.aim;
                break;
            case 1:
                task.action = TaskAction.BuildTuret;
                task.aim = UnityEngine.Random.Range(25, 50);
                task.reward = task.aim * 2;
                break;
            case 2:
                task.action = TaskAction.BuyClothes;
                task.aim = UnityEngine.Random.Range(1, 2);
                task.reward = task.aim * 20;
                break;
            case 3:
                task.action = TaskAction.BuyUpgrade;
                task.aim = UnityEngine.Random.Range(1, 2);
                task.reward = task.aim * 50;
                break;
            case 4:
                task.action = TaskAction.NewLevel;
                task.aim = 1;
                task.reward = 250 * timesInc;
                break;
            case 5:
                task.action = TaskAction.ChangeWear;
                task.aim = 1;
                task.reward = 25;
                break;
            case 6:
                task.action = TaskAction.CollectEnergy;
                task.aim = 500 * timesInc;
                task.reward = 50 * timesInc;
                break;
            case 7:
                task.action = TaskAction.GetAchievement;
                task.aim = 1;
                task.reward = 200;
                break;
            case 8:
                task.action = TaskAction.WinStars;
                task.aim = UnityEngine.Random.Range(3, 5);
                task.reward = 20 * task.aim;
                break;
            case 9:
                task.action = TaskAction.WinBattles;
                task.aim = UnityEngine.Random.Range(1, 3);
                task.reward = 100;
                break;
            case 10:
                task.action = TaskAction.Survive;
                task.aim = timesInc * 3;
                task.reward = task.aim * 10;
                break;
            case 11:
                task.action = TaskAction.SpeedUp;
                task.aim = UnityEngine.Random.Range(150, 500);
                task.reward = task.aim / 5;
                break;
            case 12:
                task.action = TaskAction.DigOut;
                task.aim = UnityEngine.Random.Range(10, 25);
                task.reward = 100;   
                break;
            default:
                task = ReturnTask();
                break;
        }
        task.startTime = DateTime.Now;
        // Adding a task stamps the untruncated current time, restarting NewTaskCount's day count.
        lastTaskAddTime = DateTime.Now;
        return task;
    }

    public void RemoveTask(TaskDaily _task, bool _reward)
    {
        // With _reward the reward is paid and journaled. Otherwise a replacement is added before
        // removal and the skip date is recorded. The list is then topped up and the tasks frame
        // refreshed if the menu exists.
        if (_reward)
        {
            PlayerController.Instance.ReturnBalanceChange(_task.reward);
            JournalInfo journalInfo = PlayerController.Instance.gameObject.GetComponent<JournalInfo>();
            if(journalInfo != null)
            {
                journalInfo.AddJournalInfo("JournalTaskComplete", new string[]{_task.reward.ToString()});
            }
        }
        else
        {
            CreateNewTasks(1);

            LastTaskRemoveTime = DateTime.Now;
        }
        dailyTaksList.Remove(_task);
        RefreshTasks();

        MainMenuController menuScript = PlayerController.Instance.MainMenuControllerScript;

        if (menuScript != null)
        {
            menuScript.ReleasedFrameButton((int)MenuState.tasks);
        }
    }

    public TaskDaily[] ReturnPlayerTasks()
    {
        // After topping up, the list is copied into a new array; null is returned when it is still
        // empty.
        if (RefreshTasks())
        {
            TaskDaily[] returnArray = new TaskDaily[dailyTaksList.Count];
            for (int i = 0; i < dailyTaksList.Count; i++)
            {
                returnArray[i] = dailyTaksList[i];
            }
            return returnArray;
        }
        return null;
    }

    public void AssignSavedTasks(TaskDaily[] _tasks)
    {
        dailyTaksList = new List<TaskDaily>();
        foreach (var item in _tasks)
        {
            dailyTaksList.Add(item);
        }
    }

    /// <summary>
    /// Adds quantity to every unfinished task with this action; a task with an objectID other than
    /// -1 counts only a matching _id. The last increment can overshoot: aim 50, result 48, quantity
    /// 5 gives 53.
    /// </summary>
    public void TaskActionDone(TaskAction _action, int _id = 0, int quantity = 1)
    {
        foreach (var item in DailyTaksList)
        {
            if (item.action == _action)
            {
                if (item.result < item.aim)
                {
                    if (item.objectID != -1)
                    {
                        if (item.objectID != _id)
                        {
                            continue;
                        }
                    }
                    item.result+=quantity;
                }
            }
        }
    }
}

using System;
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
    [Fact]
    public void BelowRankTwoThereIsOnlyTheRankTask()
    {
        Scenes.Start();
        DailyTask.Instance.InitTasks();
        Assert.Single(DailyTask.Instance.DailyTaksList);

        // An empty saved list lets InitTasks generate again, now at rank 2.
        DailyTask.Instance.AssignSavedTasks(new TaskDaily[0]);
        player.rank = 2;
        DailyTask.Instance.InitTasks();
        Assert.Equal(3, DailyTask.Instance.DailyTaksList.Count);
        Assert.DoesNotContain(DailyTask.Instance.DailyTaksList, t => t.action == TaskAction.ReachLevel3);
    }

    [Fact]
    public void NewTasksCountWholeDaysCappedByFreeSlots()
    {
        Scenes.Start();
        player.rank = 2;
        DailyTask.Instance.AssignSavedTasks(new[] { new TaskDaily(), new TaskDaily() });
        // Five whole days have passed, but with two tasks held only one slot is free, so three
        // come back.
        DailyTask.Instance.LastTaskAddTime = DateTime.Now.AddDays(-5);
        Assert.Equal(3, DailyTask.Instance.ReturnPlayerTasks().Length);

        // The add time is not backdated again here, and only the one saved task comes back.
        DailyTask.Instance.AssignSavedTasks(new[] { new TaskDaily() });
        Assert.Single(DailyTask.Instance.ReturnPlayerTasks());
    }

    [Fact]
    public void TaskActionsCountOnlyForTheirObjectAndUntilTheAim()
    {
        Scenes.Start();
        TaskDaily any = new TaskDaily { action = TaskAction.Destroy, aim = 5 };
        TaskDaily soldiers = new TaskDaily { action = TaskAction.Destroy, objectID = 1, aim = 5 };
        TaskDaily tanks = new TaskDaily { action = TaskAction.Destroy, objectID = 2, aim = 5 };
        DailyTask.Instance.AssignSavedTasks(new[] { any, soldiers, tanks });
        // The untargeted task (objectID 0) and the soldiers task count reports for object 1, the
        // tanks task does not. Trace: 4, then 8 which passes the aim of 5, so the third report
        // adds nothing.
        DailyTask.Instance.TaskActionDone(TaskAction.Destroy, 1, 4);
        DailyTask.Instance.TaskActionDone(TaskAction.Destroy, 1, 4);
        DailyTask.Instance.TaskActionDone(TaskAction.Destroy, 1, 4);
        // A different action leaves the Destroy tasks untouched.
        DailyTask.Instance.TaskActionDone(TaskAction.BuildTuret, 2);
        Assert.Equal(8, any.result);
        Assert.Equal(8, soldiers.result);
        Assert.Equal(0, tanks.result);
    }

    [Fact]
    public void UnfinishedTaskRewardIsRefused()
    {
        Scenes.Start();
        // The rank task is unfinished, so no credits are paid and the task stays.
        Click("Canvas/Menu/Tasks/Task0/Reward");
        Assert.Equal(0, player.Balance);
        Assert.Single(DailyTask.Instance.DailyTaksList);
    }

    [Fact]
    public void FirstLevelOfAPlanetOpensWithTheLastOfThePrevious()
    {
        Scenes.Start();
        // A star on index 9, the previous planet's last level, opens button 0 on planet 1 but not
        // button 1.
        player.levelEndStars[9] = 1;
        player.lastFightPlanet = 1;
        Click("Canvas/Tabs/Tab1");
        Assert.True(LevelButton(0).interactable);
        Assert.False(LevelButton(1).interactable);
        Assert.Equal("1", LevelButton(0).GetComponent<LevelChoice>().transform.Find("Number").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(Scenes.Find("Canvas/Menu/Levels/Previous").activeSelf);

        Click("Canvas/Menu/Levels/Previous");
        Assert.Equal(0, player.lastFightPlanet);
        // No planet before the first: the index does not wrap to the last.
        Click("Canvas/Tabs/Tab1");
        MainMenuController.Instance.DetecedSwipe(false);
        Assert.Equal(0, player.lastFightPlanet);
    }

    [Fact]
    public void BaseTurretShowsResearchedTotals()
    {
        Scenes.Start();
        // Researching turrets 11 and 12 changes what the base turret 10 shows.
        PlayerController.Instance.turretIsResearched[11] = true;
        PlayerController.Instance.turretIsResearched[12] = true;
        Click("Canvas/Tabs/Tab2");
        Click("Canvas/Menu/Upgrades/Icons/Turret10");
        Assert.Equal("110", Text("Canvas/Menu/Upgrades/TurretInfo/Rows/HP/Value"));
        Assert.Equal("12", Text("Canvas/Menu/Upgrades/TurretInfo/Rows/Damage/Value"));
        Assert.Equal("12", Text("Canvas/Menu/Upgrades/TurretInfo/Rows/AttackSpeed/Value"));
        Assert.True(Scenes.Find("Canvas/Menu/Upgrades/TurretInfo/Rows/AttackSpeed").activeSelf);
        Assert.Equal("Machine gun", Text("Canvas/Menu/Upgrades/TurretInfo/Rows/Type/Value"));
    }

    /// <summary>
    /// The first case is already researched and the second is below the rank. The third gets as far
    /// as the price check: 250 plus 50 more needed gives a price of 300. In every case Accept is
    /// hidden.
    /// </summary>
    [Theory]
    [InlineData(10, 5, 5000, "This turret is already researched.")]
    [InlineData(13, 2, 5000, "Reach rank 4 to research this turret.")]
    [InlineData(13, 3, 250, "Not enough credits: 50 more needed.")]
    public void UpgradePurchaseIsRefused(int turret, int rank, int balance, string text)
    {
        Scenes.Start();
        player.rank = rank;
        player.Balance = balance;
        Click("Canvas/Tabs/Tab2");
        Click("Canvas/Menu/Upgrades/Icons/Turret" + turret);
        Click("Canvas/Menu/Upgrades/TurretInfo/Buy");
        Assert.Equal(text, Text(Panel + "/Text"));
        Assert.False(Scenes.Find(Panel + "/Accept").activeSelf);
    }

    [Fact]
    public void LevelStrengthScalesEnemyHealth()
    {
        Scenes.Start();
        player.levelEndStars[9] = 1;
        player.lastFightPlanet = 1;
        StartBattle(0);
        // Level 0 of planet 1 runs at strength 1500, which raises enemy type 1 to 60 HP.
        Assert.Equal(1500, Level.currentSTR);
        Enemy enemy = DBUnits.Instance.SpawnEnemy(1, new Vector3(6, 0, 0));
        Assert.Equal(60, enemy.unitHP);
        // 59 damage leaves it alive, and the last point removes it from the enemy list.
        enemy.GotDamage(59, "machinegun");
        Assert.Contains(enemy, DBUnits.Instance.enemies);
        enemy.GotDamage(1, "machinegun");
        Assert.DoesNotContain(enemy, DBUnits.Instance.enemies);
    }

    [Fact]
    public void AreaDamageReachesOnlyItsRadius()
    {
        Scenes.Start();
        // With no setup this is level 0 of planet 0, where enemy type 1 has 40 HP. Only the enemy
        // 1.4 from the blast point takes the 10 damage (40 to 30). The one at 1.6 is outside the
        // radius.
        StartBattle(0);
        Enemy near = DBUnits.Instance.SpawnEnemy(1, new Vector3(6, 0, 1.4f));
        Enemy far = DBUnits.Instance.SpawnEnemy(1, new Vector3(6, 0, 1.6f));
        DBUnits.Instance.ApplyAreaDamage(new Vector3(6, 0, 0), 10, "rocket");
        Assert.Equal(30, near.unitHP);
        Assert.Equal(40, far.unitHP);
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(2, 2)]
    [InlineData(3, 1)]
    public void StarsFollowTheBaseHealthLeft(int extraSoldiers, int stars)
    {
        Scenes.Start();
        StartBattle(0);
        // A turret defends the base for three stars. The other cases add two or three soldiers to
        // wear the base health down.
        if (stars == 3)
            DBUnits.Instance.PlaceTurret(10, new Vector3(2, 0, 1));
        else
            for (int i = 0; i < extraSoldiers; i++)
                DBUnits.Instance.SpawnEnemy(1, new Vector3(12, 0, 0));
        // The time cap of 200 ends the loop even if the battle never leaves the StartGame scene.
        while (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "StartGame" && Time.time < 200)
            StandIn.Step();
        Assert.Equal(stars, player.levelEndStars[0]);
    }

    [Fact]
    public void MissingLocalizationKeyIsNamed()
    {
        Scenes.Start();
        // A missing key yields a message naming it, not an empty string.
        Assert.Equal("The key nothing not found and it will be replaced with empty string", LocalizationManager.instance.GetLocalizedValue("nothing"));
    }
}

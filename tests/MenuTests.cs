using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void FirstStartShowsLocalizedMenuTaskAndWelcomeTutorial()
    {
        Scenes.Start();
        Assert.Equal(0, player.Balance);
        Assert.Equal("Tasks", Text("Canvas/Tabs/Tab0/Label"));
        Assert.Equal("Reach rank 3: 0/1, reward 3000", Text("Canvas/Menu/Tasks/Task0"));
        Assert.False(Scenes.Find("Canvas/Menu/Tasks/Task1").activeSelf);
        Assert.Equal("Welcome aboard, commander! I am Smoki.", GameObject.Find("Smoki(Clone)").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void LanguageButtonUpdatesTextsAndImages()
    {
        Scenes.Start();
        Click("Canvas/Help/Language");
        Assert.Equal("Задания", Text("Canvas/Tabs/Tab0/Label"));
        Assert.Equal("flag_ru", Scenes.Find("Canvas/Help/Flag").GetComponent<Image>().sprite.name);
        Click("Canvas/Help/Language");
        Assert.Equal("Tasks", Text("Canvas/Tabs/Tab0/Label"));
        Assert.Equal("flag_en", Scenes.Find("Canvas/Help/Flag").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void DailyTaskProgressesPaysAndIsChangedOnceADay()
    {
        Scenes.Start();
        PlayerController.Instance.AddExperience(3000);
        Click("Canvas/Tabs/Tab0");
        Assert.Equal("Reach rank 3: 1/1, reward 3000", Text("Canvas/Menu/Tasks/Task0"));

        Click("Canvas/Menu/Tasks/Task0/Reward");
        Assert.Equal(3000, player.Balance);
        Assert.Equal("Daily task complete: 3000 credits received", PlayerController.Instance.GetComponent<JournalInfo>().Journal[0]);
        // At rank 3 the two days since the first task bring two random ones.
        Assert.Equal(2, DailyTask.Instance.DailyTaksList.Count);

        TaskDaily first = DailyTask.Instance.DailyTaksList[0];
        Click("Canvas/Menu/Tasks/Task0/Change");
        Assert.DoesNotContain(first, DailyTask.Instance.DailyTaksList);
        Assert.Equal(2, DailyTask.Instance.DailyTaksList.Count);
        TaskDaily second = DailyTask.Instance.DailyTaksList[0];
        Click("Canvas/Menu/Tasks/Task0/Change");
        Assert.Same(second, DailyTask.Instance.DailyTaksList[0]);
    }

    [Fact]
    public void LevelSelectLocksByStarsAndChangesPlanets()
    {
        Scenes.Start();
        Click("Canvas/Tabs/Tab1");
        Assert.Equal("Planet 1: Terra Nova", Text("Canvas/Menu/Levels/SystemName"));
        Assert.True(LevelButton(0).interactable);
        Assert.False(LevelButton(1).interactable);
        Assert.False(Scenes.Find("Canvas/Menu/Levels/Next").GetComponent<Button>().interactable);
        Assert.False(Scenes.Find("Canvas/Menu/Levels/Previous").activeSelf);

        player.levelEndStars[0] = 2;
        player.levelEndStars[9] = 1;
        Click("Canvas/Tabs/Tab1");
        StandIn.Step();
        Assert.True(LevelButton(1).interactable);
        Assert.True(LevelButton(0).transform.Find("Star2").gameObject.activeSelf);
        Assert.False(LevelButton(0).transform.Find("Star3").gameObject.activeSelf);

        Click("Canvas/Menu/Levels/Next");
        Assert.Equal("Planet 2: Ferrum", Text("Canvas/Menu/Levels/SystemName"));
        Assert.Equal(1, player.lastFightPlanet);

        // A finger moving right goes back a planet, whether it ends a touch or starts a drag.
        StandIn.Touch(new Touch { phase = TouchPhase.Began, position = new Vector2(400, 300) });
        StandIn.Step();
        StandIn.Touch(new Touch { phase = TouchPhase.Ended, position = new Vector2(600, 310) });
        StandIn.Step();
        Assert.Equal(0, player.lastFightPlanet);
        TouchController swipes = Scenes.Find("Canvas/Menu").GetComponent<TouchController>();
        swipes.OnBeginDrag(new PointerEventData { delta = new Vector2(-30, 2) });
        Assert.Equal(1, player.lastFightPlanet);
        swipes.OnBeginDrag(new PointerEventData { delta = new Vector2(30, 2) });
        Assert.Equal(0, player.lastFightPlanet);

        Click("Canvas/Menu/Levels/Polygon");
        StandIn.Step();
        Assert.Equal("Polygon", Text("Canvas/Menu/Levels/SystemName"));
        Assert.Equal(7, Scenes.Find("Canvas/Menu/Levels/Buttons").transform.childCount);
        Assert.True(LevelButton(0).interactable);
        Assert.False(LevelButton(1).interactable);
    }

    [Fact]
    public void ConfirmedLevelStartsTheBattle()
    {
        Scenes.Start();
        Click("Canvas/Tabs/Tab1");
        Click("Canvas/Menu/Levels/Buttons/LevelButton(Clone)");
        Assert.Equal("Start the battle?", Text(Panel + "/Text"));
        Click(Panel + "/Accept");
        StandIn.Step();
        Assert.Equal("StartGame", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(GameState.Battle, PlayerController.Instance.State);
        Assert.Equal(0, PlayerController.Instance.CurrentLevel);
        StandIn.Step();
        Assert.Equal("Backgrounds/0", Scenes.Find("Canvas/Background").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void UpgradePurchaseResearchesTheTurret()
    {
        Scenes.Start();
        player.Balance = 1000;
        player.rank = 1;
        Click("Canvas/Tabs/Tab2");
        Click("Canvas/Menu/Upgrades/Icons/Turret11");
        Assert.Equal("+10", Text("Canvas/Menu/Upgrades/TurretInfo/Rows/HP/Value"));
        Assert.Equal("+2", Text("Canvas/Menu/Upgrades/TurretInfo/Rows/Damage/Value"));
        Assert.False(Scenes.Find("Canvas/Menu/Upgrades/TurretInfo/Rows/AttackSpeed").activeSelf);
        Assert.Equal("Rank 2 needed", Text("Canvas/Menu/Upgrades/TurretInfo/UpgradeInfo/Text"));

        Click("Canvas/Menu/Upgrades/TurretInfo/Buy");
        Assert.Equal("Research this turret for 100 credits?", Text(Panel + "/Text"));
        Click(Panel + "/Accept");
        Assert.True(PlayerController.Instance.turretIsResearched[11]);
        Assert.Equal(900, player.Balance);
    }

    [Fact]
    public void TurretStatsReadDotDecimalsUnderACommaLocale()
    {
        CultureInfo before = CultureInfo.CurrentCulture;
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            string config = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "TurretsConfig.txt"));
            StandIn.AddResource("TurretsConfig", new TextAsset(config.Replace("10:Machine gun:100:10:10:4:", "10:Machine gun:100:12.5:10:4.5:")));
            Scenes.Start();
            Click("Canvas/Tabs/Tab2");
            Click("Canvas/Menu/Upgrades/Icons/Turret10");
            Assert.Equal("12,5", Text("Canvas/Menu/Upgrades/TurretInfo/Rows/Damage/Value"));
            Assert.Equal("4,5", Text("Canvas/Menu/Upgrades/TurretInfo/Rows/Range/Value"));
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }
    }

    [Fact]
    public void WearIsBoughtOrTheShortfallShown()
    {
        Scenes.Start();
        player.Balance = 300;
        Click("Canvas/Tabs/Tab3");
        Click("Canvas/Menu/Wear/Wear1");
        Click("Canvas/Menu/Wear/Buy");
        Assert.Equal("Buy the wear in your cart for 250 credits?", Text(Panel + "/Text"));
        Click(Panel + "/Accept");
        StandIn.Step();
        Assert.Equal(50, player.Balance);
        Assert.Contains(1, player.wear);

        Click("Canvas/Menu/Wear/Wear2");
        Click("Canvas/Menu/Wear/Buy");
        Assert.Equal("Not enough credits: 350 more needed.", Text(Panel + "/Text"));
        Assert.False(Scenes.Find(Panel + "/Decline").activeSelf);
        Click(Panel + "/Accept");
        StandIn.Step();
        Assert.Equal(50, player.Balance);

        // Leaving with wear in the cart asks first; accepting empties the cart and leaves.
        Click("Canvas/Tabs/Tab0");
        Assert.Equal(MenuState.wear, MainMenuController.Instance.Window);
        Assert.Equal("Leave the wear shop? The wear in your cart will be put back.", Text(Panel + "/Text"));
        Click(Panel + "/Accept");
        Assert.Equal(MenuState.tasks, MainMenuController.Instance.Window);
        Assert.True(SmokConstructor.Instance.CartIsEmpty);
    }

    [Fact]
    public void RealMoneyItemLeavesThePlayerUnpaid()
    {
        Scenes.Start();
        Click("Canvas/Shop");
        Assert.Equal("Buy crystals_1000 for ?", Text(Panel + "/Text"));
        Click(Panel + "/Accept");
        StandIn.Step();
        Assert.Equal(0, player.Balance);
        Assert.Null(GameObject.Find("ConfirmationPanel(Clone)"));
    }

    [Fact]
    public void EscapeAsksToQuitAndClosesAnOpenPanel()
    {
        Scenes.Start();
        StandIn.PressKey(KeyCode.Escape);
        StandIn.Step();
        Assert.Equal("Quit the game?", Text(Panel + "/Text"));
        StandIn.PressKey(KeyCode.Escape);
        StandIn.Step();
        Assert.Null(GameObject.Find("ConfirmationPanel(Clone)"));

        StandIn.PressKey(KeyCode.Escape);
        StandIn.Step();
        Click(Panel + "/Accept");
        Assert.True(File.Exists(Path.Combine(saveFolder, "player.json")));
    }

    [Fact]
    public void RestartFromHelpMenuResetsProgress()
    {
        Scenes.Start();
        player.Balance = 500;
        player.levelEndStars[0] = 3;
        PlayerController.Instance.turretIsResearched[20] = true;
        Click("Canvas/Help/Restart");
        Assert.Equal("Restart the game? All progress will be lost.", Text(Panel + "/Text"));
        Click(Panel + "/Accept");
        StandIn.Step();
        Assert.Equal(0, player.Balance);
        Assert.Equal(0, player.levelEndStars[0]);
        Assert.False(PlayerController.Instance.turretIsResearched[20]);
        Assert.Equal(TaskAction.ReachLevel3, Assert.Single(DailyTask.Instance.DailyTaksList).action);
        Assert.NotNull(MainMenuController.Instance);
    }

    [Fact]
    public void DeleteBundlesEmptiesTheBundleFolder()
    {
        Scenes.Start();
        Directory.CreateDirectory(Path.Combine(saveFolder, "bundles"));
        File.WriteAllText(Path.Combine(saveFolder, "bundles", "level1"), "data");
        Click("Canvas/Help/DeleteBundles");
        Assert.False(Directory.Exists(Path.Combine(saveFolder, "bundles")));
    }

    [Fact]
    public void AchievementIconOpensProgressUntilAnyKey()
    {
        Scenes.Start();
        player.machineguns = 4;
        player.rockets = 3;
        Click("Canvas/Tabs/Tab4");
        Transform icons = Scenes.Find("Canvas/Menu/Achievements/Icons").transform;
        Assert.Equal(6, icons.childCount);
        icons.GetChild(0).GetComponent<UIAchievementButton>().OnPointerClick(new PointerEventData());
        UIAchievementDisplay popup = GameObject.Find("AchievementPopup(Clone)").GetComponent<UIAchievementDisplay>();
        Assert.Equal("Builder", popup.nameText.text);
        Assert.Equal("Build 10 turrets", popup.descrText.text);
        Assert.Equal(0.7f, popup.bar.fillAmount, 3);

        StandIn.Step();
        StandIn.PressKey(KeyCode.Space);
        StandIn.Step();
        Assert.Null(GameObject.Find("AchievementPopup(Clone)"));
    }

    [Fact]
    public void TutorialsStepAndRoundTrip()
    {
        Scenes.Start();
        PlayerController.Instance.turretIsResearched[20] = true;
        StartBattle(1, true);
        Assert.Equal(-2, PlayerController.Instance.CurrentLevel);
        GameObject overlay = GameObject.Find("Smoki(Clone)");
        Assert.Equal("Here you can try the generator. Tap the field to place it.", overlay.GetComponentInChildren<Text>().text);
        Scenes.Click("Smoki(Clone)");
        StandIn.Run(0.5f);
        Assert.Equal(0, overlay.transform.localScale.x);
        DBUnits.Instance.PlaceTurret(20, new Vector3(-8, 0, 4));
        StandIn.Run(0.5f);
        Assert.Equal(1, overlay.transform.localScale.x);
        Assert.Equal("Well done! Now watch it work.", overlay.GetComponentInChildren<Text>().text);

        TutorialsHandler handler = PlayerController.Instance.GetComponent<TutorialsHandler>();
        string saved = File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "Tutorials.json"));
        try
        {
            handler.SaveTutorials();
            string json = File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "Tutorials.json"));
            handler.LoadTutorials();
            handler.SaveTutorials();
            Assert.Equal(json, File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "Tutorials.json")));
            Assert.Contains("\"generator\"", json);
        }
        finally
        {
            File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "Tutorials.json"), saved);
        }
    }
}

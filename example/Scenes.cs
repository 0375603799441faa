/*
 * Builds in code the objects the Preload, Bridge and StartGame scenes and their prefabs hold,
 * registers them with StandIn, and gives Program Find and Click to act on them as a player would.
 * Register must run before any scene is built, because the builders read the prefab fields it
 * fills. BuildBridge uses LevelButton, ConfirmationPanel and the achievement prefabs,
 * BuildStartGame uses Units, and each unit prefab already points at HealthBar. Preload holds the
 * persistent Game object, Bridge the menu with its five tabbed windows, and StartGame the battle.
 * Many fields of game classes are filled by name through Add and StandIn.Set, so the names here
 * must match those classes' field names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the engine would load from the project's scene and prefab files: the scenes "Preload",
/// "Bridge" and "StartGame", and the prefabs they use, with their components, serialized values and
/// button wiring.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Prefab roots filled by Register and read by the scene builders and the unit prefabs; they
    /// are null until Register runs.
    /// </summary>
    public static GameObject ConfirmationPanel, LevelButton, AchievementIcon, AchievementPopup, HealthBar;
    /// <summary>
    /// The unit prefabs: enemies with IDs 1 to 3 and turrets with IDs 10 to 70 in steps of 10,
    /// which DBUnits.Prefab looks up by UnitStats.uID.
    /// </summary>
    public static GameObject[] Units;

    /// <summary>
    /// Registers the prefabs, resources and scenes, then starts the first scene.
    /// </summary>
    public static void Start()
    {
        // Registration comes before LoadScene so that the scene builders find every prefab and
        // resource already in place.
        Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Preload");
        // Preload is built, its Start loads Bridge, Bridge is built.
        StandIn.Step();
        StandIn.Step();
        StandIn.Step();
    }

    public static void Register()
    {
        ConfirmationPanel = MakeConfirmationPanel();
        LevelButton = MakeLevelButton();
        AchievementIcon = Prefab("AchievementIcon");
        AchievementIcon.AddComponent<Image>();
        AchievementIcon.AddComponent<UIAchievementButton>();
        AchievementPopup = MakeAchievementPopup();
        // HealthBar is made before Units because Enemy and Turret copy this field into each
        // controller when they build; made later, those controllers would get null.
        HealthBar = Prefab("HealthBar");
        HealthBar.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(100, 10);
        Make("slider", HealthBar.transform).AddComponent<Image>();
        // Resources go under load paths: the tutorial overlay as "Smoki" and the four projectile
        // prefabs under "turrets/".
        StandIn.AddResource("Smoki", MakeSmoki());
        StandIn.AddResource("turrets/bolt", Projectile("bolt"));
        StandIn.AddResource("turrets/eBall", Projectile("eBall"));
        StandIn.AddResource("turrets/rocket_proj", Projectile("rocket_proj"));
        StandIn.AddResource("turrets/aa_proj", Projectile("aa_proj"));
        // Enemy arguments run id, name, type, HP, damage, attack speed, range, speed, player
        // damage, experience, transparency; Turret arguments run id, name, type, HP, damage,
        // attack speed, range, price, projectile flag. Turret IDs are kind times 10, matching the
        // id / 10 switch in DBUnits.PlaceTurret and the base upgrades in MakeUpgradeData.
        Units = new[]
        {
            Enemy(1, "Soldier", "ground", 40, 2, 15, 3, 1.5f, 10, 100, global::Enemy.Transparency.stopAll),
            Enemy(2, "Tank", "tech", 120, 5, 10, 3.5f, 0.8f, 25, 300, global::Enemy.Transparency.stopAll),
            Enemy(3, "Bomber", "fly", 30, 3, 15, 3, 2.5f, 15, 150, global::Enemy.Transparency.stopNothing),
            Turret(10, "Machine gun", "machinegun", 100, 10, 15, 4, 50, false),
            Turret(20, "Generator", "generator", 80, 25, 5, 0, 40, true),
            Turret(30, "Rocket", "rocket", 120, 30, 5, 5, 100, true),
            Turret(40, "Anti-air", "aa", 90, 20, 8, 5, 80, true),
            Turret(50, "Slower", "slow", 80, 1.3f, 10, 3, 60, false),
            Turret(60, "Electro", "electro", 100, 15, 10, 4, 90, true),
            Turret(70, "Psycho", "psycho", 60, 20, 10, 3, 70, false),
        };
        // Each scene name is registered with the method that builds its objects.
        StandIn.AddScene("Preload", BuildPreload);
        StandIn.AddScene("Bridge", BuildBridge);
        StandIn.AddScene("StartGame", BuildStartGame);
    }

    /// <summary>
    /// A live, active object by its path from a root object, as "Canvas/Menu/Tasks".
    /// </summary>
    public static GameObject Find(string path)
    {
        // Splitting at the first slash only gives the root name and the rest of the path, so
        // "Canvas/Menu/Tasks" becomes "Canvas" and "Menu/Tasks"; a path with no slash returns the
        // object found by name alone.
        string[] parts = path.Split('/', 2);
        // GameObject.Find skips inactive objects, so the first part must name an active object.
        GameObject root = GameObject.Find(parts[0]);
        if (root == null || parts.Length == 1)
            return root;
        // Transform.Find walks the remaining path one child name at a time and returns null if any
        // step is missing.
        Transform found = root.transform.Find(parts[1]);
        return found == null ? null : found.gameObject;
    }

    /// <summary>
    /// A player's click: only an active, interactable button reacts.
    /// </summary>
    public static void Click(string path)
    {
        // A path that finds nothing throws here, and so does an object without a Button; neither
        // case is passed over quietly.
        Button button = Find(path).GetComponent<Button>();
        // The activeInHierarchy check matters because Transform.Find in Find also reaches inactive
        // children; as for a player, a click on a hidden or non-interactable button does nothing.
        if (button.interactable && button.gameObject.activeInHierarchy)
            button.onClick.Invoke();
    }

    // Helpers for the shapes that repeat.

    public static GameObject Prefab(string name)
    {
        return StandIn.Prefab(new GameObject(name));
    }

    public static GameObject Make(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays false keeps the child's local position, rotation and scale as created
        // instead of changing them to hold its world placement.
        go.transform.SetParent(parent, false);
        return go;
    }

    public static Text MakeText(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    public static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Make(name, parent);
        // Each button gets an Image, the graphic whose sprite the upgrade icons set in
        // BuildBridge.
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Adds a component, then sets each listed field by name through StandIn.Set; this is how
    /// serialized private fields such as DBLevel.levels and DBUnits.unitPrefabs get values. Fields
    /// not listed are not touched.
    /// </summary>
    private static T Add<T>(GameObject go, params (string, object)[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        foreach (var (field, value) in fields)
            StandIn.Set(component, field, value);
        return component;
    }

    private static Sprite Blank(string name)
    {
        // Each call makes a new Sprite, so two calls with the same name give two separate objects.
        return new Sprite { name = name };
    }

    // Prefabs.

    private static GameObject MakeConfirmationPanel()
    {
        GameObject root = Prefab("ConfirmationPanel");
        ConfirmationPanelScript panel = root.AddComponent<ConfirmationPanelScript>();
        panel.confirmationText = MakeText("Text", root.transform);
        // Both buttons play the panel's sound first, then report the choice, true for accept and
        // false for decline.
        Button accept = MakeButton("Accept", root.transform, () => { panel.PlaySoundAccept(true); panel.PressedAcceptButton(true); });
        Button decline = MakeButton("Decline", root.transform, () => { panel.PlaySoundAccept(false); panel.PressedAcceptButton(false); });
        panel.acceptButton = accept.gameObject;
        panel.declineButton = decline.gameObject;
        panel.acceptText = MakeText("Label", accept.transform);
        panel.rejectText = MakeText("Label", decline.transform);
        // ShowAd is assigned to the panel but starts inactive.
        panel.ShowAd = Make("ShowAd", root.transform).AddComponent<Toggle>();
        panel.ShowAd.gameObject.SetActive(false);
        return root;
    }

    private static GameObject MakeLevelButton()
    {
        GameObject root = Prefab("LevelButton");
        root.AddComponent<Image>();
        // LevelChoice gets its number label and three star objects, which are the children Number
        // and Star1 to Star3; the button's click goes to PressedLevel.
        LevelChoice choice = Add<LevelChoice>(root, ("numberText", MakeText("Number", root.transform)),
            ("stars", new[] { Make("Star1", root.transform), Make("Star2", root.transform), Make("Star3", root.transform) }));
        root.AddComponent<Button>().onClick.AddListener(choice.PressedLevel);
        return root;
    }

    private static GameObject MakeAchievementPopup()
    {
        GameObject root = Prefab("AchievementPopup");
        UIAchievementDisplay display = root.AddComponent<UIAchievementDisplay>();
        display.bg = Make("Background", root.transform).AddComponent<Image>();
        display.img = Make("Icon", root.transform).AddComponent<Image>();
        display.barbg = Make("BarBackground", root.transform).AddComponent<Image>();
        display.bar = Make("Bar", root.transform).AddComponent<Image>();
        display.nameText = MakeText("Name", root.transform);
        display.descrText = MakeText("Description", root.transform);
        return root;
    }

    private static GameObject MakeSmoki()
    {
        GameObject root = Prefab("Smoki");
        GameObject right = Make("SmokiRight", root.transform);
        GameObject left = Make("SmokiLeft", root.transform);
        // Both sides get a child Text named Text; ReadTutorial reads the first active one
        // GetComponentInChildren finds.
        MakeText("Text", right.transform);
        MakeText("Text", left.transform);
        // In SmokiPosition's order.
        TutorialController controller = Add<TutorialController>(root, ("smoki_mos", new[] { right, left }));
        // The button on the root is what lets Program click the overlay by the path
        // "Smoki(Clone)".
        root.AddComponent<Button>().onClick.AddListener(controller.GoAhead);
        return root;
    }

    private static GameObject Projectile(string name)
    {
        GameObject root = Prefab(name);
        // Only "bolt" and "eBall" get their own components; "rocket_proj" and "aa_proj" fall to
        // the default and get a ProjectileController with speed 6 and Image and Explosion
        // children.
        switch (name)
        {
            case "bolt":
                root.AddComponent<FPUniversalDespawner>();
                break;
            case "eBall":
                // This SpriteRenderer's alpha is what Program checks before tapping the generator.
                root.AddComponent<SpriteRenderer>();
                root.AddComponent<EnergyBall>();
                break;
            default:
                Add<ProjectileController>(root, ("speed", 6f), ("Image", Make("Image", root.transform)), ("Explosion", Make("Explosion", root.transform)));
                break;
        }
        return root;
    }

    private static GameObject Enemy(int id, string name, string type, float hp, float damage, float attackSpeed, float range,
        float speed, int playerDamage, int experience, Enemy.Transparency transparency)
    {
        GameObject root = Prefab(name);
        GameObject image = Make("Image", root.transform);
        image.AddComponent<SpriteRenderer>();
        image.AddComponent<Animator>();
        root.AddComponent<AudioSource>();
        // flying is derived from the type, so of the three enemies only Bomber, typed "fly", is
        // set as flying.
        Add<UnitStats>(root, ("uID", id), ("uName", name), ("type", type), ("unitHP", hp), ("damage", damage), ("attackSpeed", attackSpeed),
            ("fireDistance", range), ("uSpeed", speed), ("playerDmg", playerDamage), ("experience", experience), ("Transperency", transparency),
            ("flying", type == "fly"));
        Add<EnemyController>(root, ("healthBarPrefab", HealthBar), ("Image", image));
        return root;
    }

    private static GameObject Turret(int id, string name, string type, float hp, float damage, float attackSpeed, float range,
        int price, bool shootingProjectile)
    {
        GameObject root = Prefab(name);
        GameObject fake = Make("Fake", root.transform);
        GameObject image = Make("Image", root.transform);
        image.tag = "animation";
        image.AddComponent<SpriteRenderer>();
        image.AddComponent<Animator>();
        root.AddComponent<AudioSource>();
        // price is what DBUnits.PlaceTurret compares with GameController.Energy;
        // shootingProjectile is set on both UnitStats and TurretController.
        Add<UnitStats>(root, ("isTurret", true), ("uID", id), ("uName", name), ("type", type), ("unitHP", hp), ("damage", damage),
            ("attackSpeed", attackSpeed), ("fireDistance", range), ("price", price), ("shootingProjectile", shootingProjectile),
            ("buttonSprite", Blank(name)));
        // UnitStats and TurretController each get their own Blank sprite named after the turret.
        Add<TurretController>(root, ("healthBarPrefab", HealthBar), ("fakeTurret", fake), ("shootingProjectile", shootingProjectile),
            ("Pointer", Make("Pointer", root.transform)), ("buttonSprite", Blank(name)));
        return root;
    }

    // Scenes.

    /// <summary>
    /// The first scene: the persistent object.
    /// </summary>
    public static void BuildPreload()
    {
        // Game holds the controllers that later scenes reach through singletons such as
        // PlayerController.Instance, DailyTask.Instance and SoundControl.Instance.
        GameObject game = new GameObject("Game");
        game.AddComponent<PlayerController>();
        game.AddComponent<DailyTask>();
        game.AddComponent<JournalInfo>();
        game.AddComponent<LocalizationManager>();
        TutorialsHandler tutorials = game.AddComponent<TutorialsHandler>();
        tutorials.LoadTutorials();
        AudioSource source = game.AddComponent<AudioSource>();
        // uiSounds holds click and buy; battleSounds leaves its first two slots null and names the
        // third energy.
        Add<SoundControl>(game, ("source", source),
            ("uiSounds", new[] { new AudioClip { name = "click" }, new AudioClip { name = "buy" } }),
            ("battleSounds", new AudioClip[] { null, null, new AudioClip { name = "energy" } }));
        game.AddComponent<ResourceManager>();
    }

    public static void BuildBridge()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        GameObject menuObject = Make("Menu", canvas.transform);
        MainMenuController menu = menuObject.AddComponent<MainMenuController>();
        SystemSelector selector = menuObject.AddComponent<SystemSelector>();
        menuObject.AddComponent<TouchController>();

        // Window 0: daily tasks, a reward and a change button on each line.
        GameObject tasks = Make("Tasks", menuObject.transform);
        // Three task lines, Task0 to Task2, each with Reward and Change buttons under its Text.
        Text[] taskTexts = new Text[3];
        for (int i = 0; i < taskTexts.Length; i++)
        {
            // row copies i so each lambda keeps its own line number; capturing i itself would give
            // every button the value 3 that the loop ends with.
            int row = i;
            taskTexts[i] = MakeText("Task" + i, tasks.transform);
            MakeButton("Reward", taskTexts[i].transform, () => menu.PressedTaskReward(row));
            MakeButton("Change", taskTexts[i].transform, () => menu.PressedTaskChange(row));
        }

        // Window 1: level select.
        GameObject levels = Make("Levels", menuObject.transform);
        selector.systemNameText = MakeText("SystemName", levels.transform);
        selector.systemBackground = Make("SystemBackground", levels.transform).AddComponent<Image>();
        // The level button prefab goes to the selector; copies of it named LevelButton(Clone) are
        // what Program later finds under Buttons.
        selector.levelButtonPrefab = LevelButton;
        selector.buttonsPanel = Make("Buttons", levels.transform);
        selector.nextSystemButton = MakeButton("Next", levels.transform, () => selector.RequestedSystemChange(true));
        selector.previousSystemButton = MakeButton("Previous", levels.transform, () => selector.RequestedSystemChange(false));
        MakeButton("Polygon", levels.transform, selector.PressedPolygon);
        // polygon, survival and Planets are set by name through StandIn.Set rather than by
        // assignment like the fields above.
        StandIn.Set(selector, "polygon", Make("PolygonPlanet", levels.transform).AddComponent<Planet>());
        StandIn.Set(selector, "survival", Make("SurvivalPlanet", levels.transform).AddComponent<Planet>());
        StandIn.Set(selector, "Planets", new[] { 0, 1, 2 });

        // Window 2: upgrades, an icon per turret and the info panel.
        GameObject upgrades = Make("Upgrades", menuObject.transform);
        // UpgradeData sits on the menu object and is also handed to the menu below as its
        // upgradeData field.
        UpgradeData upgradeData = MakeUpgradeData(menuObject);
        GameObject icons = Make("Icons", upgrades.transform);
        foreach (BaseUpgrade upgrade in AllUpgrades(upgradeData))
        {
            // Each icon is named Turret plus the upgrade's ID, so ID 20 gives Turret20, the icon
            // Program clicks.
            int id = upgrade.turretID;
            MakeButton("Turret" + id, icons.transform, () => menu.PressedUpgradeIcon(id)).GetComponent<Image>().sprite = upgrade.inactiveSprite;
        }
        TurretInfo info = MakeTurretInfo(upgrades.transform, menu);

        // Window 3: wear.
        GameObject wear = Make("Wear", menuObject.transform);
        // Four wear prices, one for each Wear button below.
        SmokConstructor constructor = Add<SmokConstructor>(wear, ("wearPrices", new[] { 100, 250, 400, 800 }));
        for (int i = 0; i < 4; i++)
        {
            int id = i;
            MakeButton("Wear" + i, wear.transform, () => constructor.PressedWear(id));
        }
        MakeButton("Buy", wear.transform, constructor.PressedBuy);

        // Window 4: achievements.
        GameObject achievements = Make("Achievements", menuObject.transform);
        GameObject achievementIcons = Make("Icons", achievements.transform);
        // Each achievement has three levelCount values with one sprite per level: 10, 50 and 100
        // for Build, and 5, 20 and 50 for Dig.
        AchievementsInfo achievementsInfo = Add<AchievementsInfo>(menuObject, ("achievements", new[]
        {
            new Achievement { ID = Achieve.Build, name = "Build", levelCount = new[] { 10, 50, 100 }, levelSprite = new[] { Blank("build1"), Blank("build2"), Blank("build3") } },
            new Achievement { ID = Achieve.Dig, name = "Dig", levelCount = new[] { 5, 20, 50 }, levelSprite = new[] { Blank("dig1"), Blank("dig2"), Blank("dig3") } },
        }));

        // The level loading image starts inactive and is handed to the menu.
        GameObject preload = Make("LevelLoadPreloadImage", canvas.transform);
        preload.AddComponent<Image>();
        preload.SetActive(false);
        menu.LevelLoadPreloadImage = preload;
        // This order sets the index each tab passes to ReleasedFrameButton: 0 tasks, 1 levels, 2
        // upgrades, 3 wear, 4 achievements.
        StandIn.Set(menu, "windows", new[] { tasks, levels, upgrades, wear, achievements });
        StandIn.Set(menu, "turretInfo", info);
        StandIn.Set(menu, "upgradeData", upgradeData);
        StandIn.Set(menu, "achievementsInfo", achievementsInfo);
        StandIn.Set(menu, "achievementsPanel", achievementIcons);
        StandIn.Set(menu, "taskTexts", taskTexts);
        StandIn.Set(menu, "confirmationPanelPrefab", ConfirmationPanel);
        StandIn.Set(menu, "achievementIconPrefab", AchievementIcon);
        StandIn.Set(menu, "achievementPopupPrefab", AchievementPopup);

        // The tabs that switch windows, with localized labels.
        GameObject tabs = Make("Tabs", canvas.transform);
        string[] tabKeys = { "tab_tasks", "tab_levels", "tab_upgrades", "tab_wear", "tab_achievements" };
        for (int i = 0; i < tabKeys.Length; i++)
        {
            // window copies i for the lambda, as row does for the task buttons.
            int window = i;
            // Each tab plays the base click sound before it switches the window.
            Button tab = MakeButton("Tab" + i, tabs.transform, () => { SoundControl.Instance.PlayUISounds(SoundsType.BaseClick); menu.ReleasedFrameButton(window); });
            Add<LocalizedText>(MakeText("Label", tab.transform).gameObject, ("key", tabKeys[i]));
        }

        // The help menu and the shop.
        GameObject help = Make("Help", canvas.transform);
        UIHelpMenu helpMenu = help.AddComponent<UIHelpMenu>();
        MakeButton("Restart", help.transform, helpMenu.PressedRestartGame);
        MakeButton("DeleteBundles", help.transform, helpMenu.DeleteBundles);
        MakeButton("Language", help.transform, helpMenu.PressedChangeLanguage);
        GameObject flag = Make("Flag", help.transform);
        flag.AddComponent<Image>();
        // The flag's two sprites are named flag_en and flag_ru, in that order.
        Add<LocalizedImage>(flag, ("sprites", new[] { Blank("flag_en"), Blank("flag_ru") }));
        MakeButton("Shop", canvas.transform, () => menu.PressedShopItem("crystals_1000"));
    }

    private static UpgradeData MakeUpgradeData(GameObject menuObject)
    {
        UpgradeData data = menuObject.AddComponent<UpgradeData>();
        // Base turret kinds 1-7: price and rank needed.
        int[] basePrices = { 0, 0, 500, 800, 1000, 1500, 2000 };
        data.baseTurrets = new BaseUpgrade[7];
        for (int kind = 1; kind <= 7; kind++)
        {
            // Base turret IDs are kind times 10. The level needed is 1 for kinds 1 and 2 and kind
            // - 1 after that. So the generator, kind 2, needs level 1 and costs basePrices[1],
            // which is 0.
            data.baseTurrets[kind - 1] = Upgrade(kind * 10, kind == 1 ? 1 : kind - 1, basePrices[kind - 1]);
        }
        // Per kind, upgrades 1-4 on the top line and 5-8 on the bottom one.
        BaseUpgrade[][] lines = new BaseUpgrade[14][];
        for (int line = 0; line < 14; line++)
        {
            int kind = line / 2 + 1;
            lines[line] = new BaseUpgrade[4];
            for (int i = 0; i < 4; i++)
            {
                int step = line % 2 * 4 + i + 1;
                lines[line][i] = Upgrade(kind * 10 + step, data.baseTurrets[kind - 1].requestedLevel + step, 100 * step * kind);
            }
        }
        // Lines go to the fields in kind order, the top line before the bottom one.
        data.machinegunTop = lines[0]; data.machinegunDown = lines[1];
        data.generatorTop = lines[2]; data.generatorDown = lines[3];
        data.rocketTop = lines[4]; data.rocketDown = lines[5];
        data.antiAirTop = lines[6]; data.antiAirDown = lines[7];
        data.slowerTop = lines[8]; data.slowertDown = lines[9];
        data.energoTop = lines[10]; data.energoDown = lines[11];
        data.psychoTop = lines[12]; data.psychoDown = lines[13];
        return data;
    }

    private static BaseUpgrade Upgrade(int id, int level, int price)
    {
        return new BaseUpgrade { turretID = id, requestedLevel = level, upgradePrice = price, inactiveSprite = Blank("off" + id), activeSprite = Blank("on" + id) };
    }

    /// <summary>
    /// Yields the base turrets first, then each kind's top and bottom lines; this is the order of
    /// the icons under Icons.
    /// </summary>
    private static IEnumerable<BaseUpgrade> AllUpgrades(UpgradeData data)
    {
        foreach (BaseUpgrade[] line in new[] { data.baseTurrets, data.machinegunTop, data.machinegunDown, data.generatorTop, data.generatorDown,
            data.rocketTop, data.rocketDown, data.antiAirTop, data.antiAirDown, data.slowerTop, data.slowertDown, data.energoTop,
            data.energoDown, data.psychoTop, data.psychoDown })
            foreach (BaseUpgrade upgrade in line)
                yield return upgrade;
    }

    private static TurretInfo MakeTurretInfo(Transform parent, MainMenuController menu)
    {
        GameObject root = Make("TurretInfo", parent);
        GameObject rows = Make("Rows", root.transform);
        // Each Row call adds a row with an Image and a Value text under Rows and returns that
        // text; Program reads these as Rows/Type/Value, Rows/HP/Value and so on.
        Text Row(string name)
        {
            GameObject row = Make(name, rows.transform);
            row.AddComponent<Image>();
            return MakeText("Value", row.transform);
        }
        GameObject upgradeInfo = Make("UpgradeInfo", root.transform);
        upgradeInfo.AddComponent<Image>();
        // The Row calls run in argument order, so the rows sit under Rows as Type, HP, Damage,
        // AttackSpeed and Range.
        TurretInfo info = Add<TurretInfo>(root, ("mainMenuController", menu), ("type", Row("Type")), ("HPData", Row("HP")),
            ("damageData", Row("Damage")), ("ASData", Row("AttackSpeed")), ("ARData", Row("Range")), ("infoParent", rows),
            ("UpgradeInfo", upgradeInfo), ("UpgradeInfoText", MakeText("Text", upgradeInfo.transform)),
            ("image", Make("Image", root.transform).AddComponent<Image>()));
        // Buy plays the click before BuyThisTurret; this is the button Program presses as
        // TurretInfo/Buy.
        MakeButton("Buy", root.transform, () => { info.PlayClick(); info.BuyThisTurret(); });
        return info;
    }

    public static void BuildStartGame()
    {
        GameObject camera = new GameObject("Main Camera");
        // The MainCamera tag is what Camera.main finds, and DBUnits passes Camera.main to each
        // unit it creates.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The camera sits 10 up and 6 back, turned 60 degrees about x to look down on the field.
        camera.transform.position = new Vector3(0, 10, -6);
        camera.transform.rotation = Quaternion.Euler(60, 0, 0);

        GameObject canvasObject = new GameObject("Canvas");
        Canvas canvas = canvasObject.AddComponent<Canvas>();
        // HealthBars is the Canvas child that DBUnits' canvas field refers to.
        Make("HealthBars", canvasObject.transform);
        Image background = Make("Background", canvasObject.transform).AddComponent<Image>();

        GameObject spawnPoint = new GameObject("SpawnPoint");
        spawnPoint.transform.position = new Vector3(12, 0, 0);

        GameObject game = new GameObject("Battle");
        DBLevel dbLevel = Add<DBLevel>(game, ("levels", Levels()));
        Add<DBUnits>(game, ("unitPrefabs", Units), ("canvas", canvas));
        // The battle is given 100 player HP and 100 energy, with spawnInterval 2, and the
        // SpawnPoint object at x = 12.
        GameController controller = Add<GameController>(game, ("playerHP", 100), ("energy", 100), ("spawnPoint", spawnPoint.transform),
            ("spawnInterval", 2f), ("background", background), ("dbLevel", dbLevel));
        MakeButton("XMark", canvasObject.transform, controller.ActivateXMark);
    }

    /// <summary>
    /// The 30 levels of the three planets and the seven polygon levels -1 to -7.
    /// </summary>
    private static Level[] Levels()
    {
        List<Level> levels = new List<Level>();
        // Each of the 30 levels has 3 + id / 2 units, a Tank (2) in every third slot from level 2
        // on, a Bomber (3) added from level 10, and STR rising by 50 a level. Level 5, for
        // example, gives enemies 1, 1, 2, 1, 1 and STR 1250.
        for (int id = 0; id < 30; id++)
        {
            List<int> enemies = new List<int>();
            for (int i = 0; i < 3 + id / 2; i++)
                enemies.Add(id > 1 && i % 3 == 2 ? 2 : 1);
            if (id >= 10)
                enemies.Add(3);
            levels.Add(new Level { ID = id, STR = 1000 + 50 * id, enemies = enemies.ToArray() });
        }
        // Polygon levels count down from -1 to -7, each with two Soldiers and STR 1000.
        for (int id = -1; id >= -7; id--)
            levels.Add(new Level { ID = id, STR = 1000, enemies = new[] { 1, 1 } });
        return levels.ToArray();
    }
}

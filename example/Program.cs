/*
 * Drives a whole session from outside the game code. It starts the scenes, reads the tutorial
 * overlay, researches the generator, opens the first level, places two turrets and watches the
 * battle. The watching stops once the scene leaves StartGame or game time reaches 300 seconds.
 * Each action is a Scenes.Click on a UI path or a call on a game singleton, and each reading comes
 * from a Text component or a singleton's fields, printed through Say. The research has to come
 * before PlaceTurret(20), which checks turretIsResearched.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays a session as a person would, through clicks, taps and the frame loop, and prints what the
/// player sees.
/// </summary>
public static class Program
{
    private static string Text(string path)
    {
        // Throws a NullReferenceException when the path matches nothing, since Scenes.Find then
        // returns null.
        return Scenes.Find(path).GetComponent<Text>().text;
    }

    private static void Say(string line)
    {
        Console.WriteLine("> " + line);
    }

    /// <summary>
    /// Reads and clicks through the tutorial overlay on screen.
    /// </summary>
    private static void ReadTutorial()
    {
        // The guard caps the loop at 500 clicks, so an overlay that never hides cannot keep the
        // run going forever.
        for (int guard = 0; guard < 500; guard++)
        {
            GameObject overlay = GameObject.Find("Smoki(Clone)");
            // The overlay counts as gone when no object has that name or its x scale is zero,
            // which this loop takes as hidden.
            if (overlay == null || overlay.transform.localScale.x == 0)
                return;
            Say("Smoki: " + overlay.GetComponentInChildren<Text>().text);
            // The Smoki prefab's root button is wired to TutorialController.GoAhead in
            // Scenes.MakeSmoki, so each click moves the tutorial on; 0.1 s of frames then pass
            // before the next read.
            Scenes.Click("Smoki(Clone)");
            StandIn.Run(0.1f);
        }
    }

    public static void Main()
    {
        // A fresh GUID in the 32-digit "N" format makes the directory name unique to this run, so
        // files one run writes there are not read by another.
        StandIn.PersistentDataPath = Path.Combine(Path.GetTempPath(), "towerdefence-example-" + Guid.NewGuid().ToString("N"));
        Scenes.Start();
        Say("Scene: " + SceneManager.GetActiveScene().name);
        ReadTutorial();

        Say("Daily task: " + Text("Canvas/Menu/Tasks/Task0"));
        Say("Balance: " + PlayerController.Instance.localPlayer.Balance);

        // Research the generator in the upgrades window.
        Scenes.Click("Canvas/Tabs/Tab2");
        // Tab2 opens window 2, the upgrades window, and Turret20 is the icon for upgrade ID 20,
        // the generator, whose price in MakeUpgradeData is 0.
        Scenes.Click("Canvas/Menu/Upgrades/Icons/Turret20");
        Scenes.Click("Canvas/Menu/Upgrades/TurretInfo/Buy");
        Say("Panel: " + Text("Canvas/ConfirmationPanel(Clone)/Text"));
        // The Step after accepting lets the result take effect before turretIsResearched, indexed
        // by turret ID, is read.
        Scenes.Click("Canvas/ConfirmationPanel(Clone)/Accept");
        StandIn.Step();
        Say("Generator researched: " + PlayerController.Instance.turretIsResearched[20]);
        Say("Turret info: " + Text("Canvas/Menu/Upgrades/TurretInfo/Rows/Type/Value") + ", HP " + Text("Canvas/Menu/Upgrades/TurretInfo/Rows/HP/Value")
            + ", damage " + Text("Canvas/Menu/Upgrades/TurretInfo/Rows/Damage/Value"));

        // The level select window, with the polygon tutorial.
        Scenes.Click("Canvas/Tabs/Tab1");
        StandIn.Run(0.5f);
        ReadTutorial();
        Say("Level select: " + Text("Canvas/Menu/Levels/SystemName"));
        Scenes.Click("Canvas/Menu/Levels/Buttons/LevelButton(Clone)");
        Say("Panel: " + Text("Canvas/ConfirmationPanel(Clone)/Text"));
        Scenes.Click("Canvas/ConfirmationPanel(Clone)/Accept");
        StandIn.Step();
        Say("Scene: " + SceneManager.GetActiveScene().name + ", level " + (PlayerController.Instance.CurrentLevel + 1));

        // The battle: a machine gun where the enemies pass and a generator behind it.
        StandIn.Step();
        // PlaceTurret returns null when a turret is not researched or the energy is short, and
        // then the name read below throws; the prefab prices are 50 and 40.
        Turret gun = DBUnits.Instance.PlaceTurret(10, new Vector3(2, 0, 1));
        Turret generator = DBUnits.Instance.PlaceTurret(20, new Vector3(-8, 0, 4));
        Say("Placed " + gun.name + " and " + generator.name + ", energy left " + GameController.Instance.Energy);
        int seen = 0;
        // Parallel arrays: tracked[i] is the i-th enemy seen and health[i] its last printed HP,
        // with room for 64 enemies; the largest level in Scenes.Levels has 18.
        float[] health = new float[64];
        Enemy[] tracked = new Enemy[64];
        while (SceneManager.GetActiveScene().name == "StartGame" && Time.time < 300)
        {
            StandIn.Step();
            foreach (Enemy enemy in DBUnits.Instance.enemies)
            {
                int index = Array.IndexOf(tracked, enemy);
                if (index < 0)
                {
                    tracked[seen] = enemy;
                    health[seen++] = enemy.unitHP;
                    Say(string.Format("{0:F1}s: {1} walks in", Time.time, enemy.name));
                }
                else if (enemy.unitHP < health[index])
                {
                    health[index] = enemy.unitHP;
                    Say(string.Format("{0:F1}s: {1} hit, {2} HP left", Time.time, enemy.name, enemy.unitHP));
                }
            }
            // DestroyUnit takes dead enemies out of DBUnits.enemies, so deaths are found by
            // walking tracked; setting health to 0 makes each death print once.
            for (int i = 0; i < seen; i++)
            {
                if (health[i] > 0 && tracked[i].unitHP <= 0)
                {
                    health[i] = 0;
                    Say(string.Format("{0:F1}s: {1} destroyed", Time.time, tracked[i].name));
                }
            }
            // A ball with sprite alpha above 0.5 counts as shown; the generator is then tapped and
            // energy printed after half a second of frames.
            GameObject ball = GameObject.Find("eBall(Clone)(Clone)");
            if (ball != null && ball.GetComponent<SpriteRenderer>().color.a > 0.5f)
            {
                int before = GameController.Instance.Energy;
                generator.unitObj.GetComponent<TurretController>().TurretTapped();
                StandIn.Run(0.5f);
                Say(string.Format("{0:F1}s: energy ball tapped, energy {1} -> {2}", Time.time, before, GameController.Instance.Energy));
            }
        }

        Player player = PlayerController.Instance.localPlayer;
        Say("Scene: " + SceneManager.GetActiveScene().name);
        Say("Level 1 stars: " + player.levelEndStars[0] + ", rank " + player.rank + ", experience " + player.experience);
        StandIn.Step();
        Scenes.Click("Canvas/Tabs/Tab1");
        // The level 2 button is the second child under Buttons; its interactable flag tells
        // whether the level is open.
        Button level2 = Scenes.Find("Canvas/Menu/Levels/Buttons").transform.GetChild(1).GetComponent<Button>();
        Say("Level 2 open: " + level2.interactable);
        Say("Daily task: " + Text("Canvas/Menu/Tasks/Task0"));
    }
}

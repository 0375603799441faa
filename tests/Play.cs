using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh for each test, with its own save folder, in the scenes the example builds.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "towerdefence-test-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        StandIn.Reset();
        StandIn.PersistentDataPath = saveFolder;
    }

    public void Dispose()
    {
        StandIn.Reset();
        if (Directory.Exists(saveFolder))
            Directory.Delete(saveFolder, true);
    }

    protected static Player player
    {
        get { return PlayerController.Instance.localPlayer; }
    }

    protected static string Text(string path)
    {
        return Scenes.Find(path).GetComponent<Text>().text;
    }

    protected static void Click(string path)
    {
        Scenes.Click(path);
    }

    protected const string Panel = "Canvas/ConfirmationPanel(Clone)";

    protected static Button LevelButton(int index)
    {
        return Scenes.Find("Canvas/Menu/Levels/Buttons").transform.GetChild(index).GetComponent<Button>();
    }

    /// <summary>
    /// Opens the level select (or its polygon page) and confirms the level button at index.
    /// </summary>
    protected static void StartBattle(int index, bool polygon = false)
    {
        Click("Canvas/Tabs/Tab1");
        if (polygon)
            Click("Canvas/Menu/Levels/Polygon");
        StandIn.Step();
        Button level = LevelButton(index);
        Assert.True(level.interactable);
        level.onClick.Invoke();
        Click(Panel + "/Accept");
        StandIn.Step();
        StandIn.Step();
    }
}

/*
 * Starts the game, checks the first daily task and research, quits to write player.json into the
 * test folder, then starts again to confirm the task is read back.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void FirstStartGivesTheRankTaskAndTheSaveReadsItBack()
    {
        Scenes.Start();
        TaskDaily task = Assert.Single(DailyTask.Instance.DailyTaksList);
        Assert.Equal(TaskAction.ReachLevel3, task.action);
        Assert.Equal(3000, task.reward);
        Assert.True(PlayerController.Instance.turretIsResearched[10]);

        Application.Quit();
        Assert.Contains("3000", File.ReadAllText(Path.Combine(saveFolder, "player.json")));

        // The reset keeps the save folder, so the second start must read the task from the file.
        StandIn.Reset();
        Scenes.Start();
        TaskDaily read = Assert.Single(DailyTask.Instance.DailyTaksList);
        Assert.Equal(TaskAction.ReachLevel3, read.action);
        Assert.Equal(task.startTime, read.startTime);
    }
}

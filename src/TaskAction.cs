/// <summary>
/// Kinds of progress reported to DailyTask.TaskActionDone, like wins, stars and purchases.
/// </summary>
public enum TaskAction
{
    ReachLevel3,
    Destroy,
    BuildTuret,
    BuyClothes,
    BuyUpgrade,
    NewLevel,
    ChangeWear,
    CollectEnergy,
    GetAchievement,
    WinStars,
    WinBattles,
    Survive,
    SpeedUp,
    DigOut
}

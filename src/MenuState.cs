/// <summary>
/// The menu windows of Bridge, in the order of MainMenuController's windows. Window 0 is the daily tasks.
/// </summary>
public enum MenuState
{
    tasks,
    systemChoice,
    upgrades,
    wear,
    achievements
}

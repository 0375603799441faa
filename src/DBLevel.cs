using UnityEngine;

/// <summary>
/// The levels of the battle scene. currentLevelID is set by the battle confirmation before the
/// scene loads.
/// </summary>
public class DBLevel : MonoBehaviour
{
    public static int currentLevelID;

    [SerializeField]
    private Level[] levels;

    public Level ReturnCurrentLevel()
    {
        foreach (Level level in levels)
        {
            if (level.ID == currentLevelID)
                return level;
        }
        return null;
    }
}

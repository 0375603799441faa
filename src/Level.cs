/// <summary>
/// One battle: its strength and the enemy unit IDs in spawn order. currentSTR is the strength of
/// the battle being played.
/// </summary>
[System.Serializable]
public class Level
{
    public static int currentSTR;

    public int ID;
    public int STR;
    public int[] enemies;
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Everything the save file keeps about the player. The seven turret counters count the turrets
/// built of each kind 1-7 (turret ID / 10).
/// </summary>
[System.Serializable]
public class Player
{
    [SerializeField]
    private int balance;
    public int Balance
    {
        get { return balance; }
        set { balance = value; }
    }

    public int rank;
    public int experience;
    /// <summary>
    /// -1 until the first battle on a planet.
    /// </summary>
    public int lastFightPlanet = -1;
    public int[] levelEndStars = new int[100];

    public int machineguns, generator, rockets, AA, slowers, electro, psycho;
    public int diggedTurrets;
    public List<int> wear = new List<int>();

    public int ReturnAchievementResult(Achieve id)
    {
        switch (id)
        {
            case Achieve.Build:
                return machineguns + generator + rockets + AA + slowers + electro + psycho;
            case Achieve.Dig:
                return diggedTurrets;
            default:
                return 0;
        }
    }
}

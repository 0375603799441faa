using UnityEngine;

/// <summary>
/// Inspector lists: baseTurrets, plus a Top and a Down list for each turret kind.
/// </summary>
public class UpgradeData : MonoBehaviour
{
    //8 categories
    public BaseUpgrade[] baseTurrets;
    public BaseUpgrade[] machinegunTop, machinegunDown, rocketTop, rocketDown, slowerTop, slowertDown, energoTop, energoDown
        , antiAirTop, antiAirDown, generatorTop, generatorDown, psychoTop, psychoDown;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The upgrade with this turret ID in any of the lists, or null.
    /// </summary>
    public BaseUpgrade GetUpgrade(int turretID)
    {
        BaseUpgrade[][] lists = { baseTurrets, machinegunTop, machinegunDown, rocketTop, rocketDown, slowerTop, slowertDown,
            energoTop, energoDown, antiAirTop, antiAirDown, generatorTop, generatorDown, psychoTop, psychoDown };
        foreach (BaseUpgrade[] list in lists)
        {
            foreach (BaseUpgrade upgrade in list)
            {
                if (upgrade.turretID == turretID)
                    return upgrade;
            }
        }
        return null;
    }

}

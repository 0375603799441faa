/*
 * Serializable upgrade entry: turret ID, inactive and active sprites, required level and price.
 */
using UnityEngine;

[System.Serializable]
public class BaseUpgrade
{

    public int turretID;
    public Sprite inactiveSprite;
    public Sprite activeSprite;
    public int requestedLevel;
    public int upgradePrice;

}

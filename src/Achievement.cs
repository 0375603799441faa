/*
 * Serializable achievement record: identifier, name, per-level thresholds and icons.
 */
using UnityEngine;

[System.Serializable]
public class Achievement
{
    public Achieve ID;
    public string name;
    public int[] levelCount;
    public Sprite[] levelSprite;

}

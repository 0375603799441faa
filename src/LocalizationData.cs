/*
 * JSON shape of a localization file: an array of key and value string pairs.
 */
using UnityEngine;
[System.Serializable]
public class LocalizationData
{
    public LocalizationItem[] items;
}

[System.Serializable]
public class LocalizationItem
{
    public string key;
    public string value;
}

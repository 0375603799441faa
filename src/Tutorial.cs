using UnityEngine;

public enum TutorialAvailability
{
    noMore,             //no more of this type in this scene
    available,          //tutorial will be played as soon as available
    unavailable         //tutorial will never be played
}
[System.Serializable]
public class Tutorial
{
    /// <summary>
    /// TutorialReady matches on this name, and it forms the keys "tutor_&lt;name&gt;_&lt;step&gt;".
    /// </summary>
    public string name;                         //tutorials sample lines will be written from this name
    /// <summary>
    /// Only available tutorials start on Check.
    /// </summary>
    public TutorialAvailability availability;
    public TutorialState[] states;              //steps in a tutorial
}

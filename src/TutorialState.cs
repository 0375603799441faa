using UnityEngine;

/// <summary>
/// The order matters: the value indexes TutorialController's smoki_mos array.
/// </summary>
public enum SmokiPosition
{
    rightbottom,                //where it will talk from
    leftbottom
}

public enum WaitFor
{
    Nothing,                    //just click
    GoWindow,                   //open upgrade windows
    TurretRow,                  //redundand
    TurretUp,                   //buy any
    TurretPlace                 //open new turret
}
//single tutorial element
[System.Serializable]
public class TutorialState 
{
    public SmokiPosition position;                  //a place to show a smoki
    public WaitFor shouldWait;                      //what must be fullfilled to continue
    /// <summary>
    /// For TurretPlace, this holds the turret kind 1-7 read by GetTurret.
    /// </summary>
    public int TargetID;                            //the ID from MenuState for the window
}

/*
 * Serializable daily task: action, target object (-1 any), goal, progress, reward, start.
 */
using System;

[Serializable]
public class TaskDaily
{
    public TaskAction action;
    public int objectID = -1;
    public int aim;
    public int result;
    public int reward;
    [UnityEngine.SerializeField]
    public DateTime startTime;
}

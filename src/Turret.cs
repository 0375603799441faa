/// <summary>
/// Extends BaseUnit with two serialized settings, shootingOnlyOneLine and rotatingSpeed.
/// </summary>
[System.Serializable]
public class Turret : BaseUnit
{
    public bool shootingOnlyOneLine;
    public float rotatingSpeed;
}

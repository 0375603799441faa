/// <summary>
/// Two achievement kinds, used as the IDs of BuildBridge's achievement entries.
/// </summary>
public enum Achieve
{
    Build,
    Dig
}

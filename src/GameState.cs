/// <summary>
/// Where the player is; GameController sets Bridge when a battle ends.
/// </summary>
public enum GameState
{
    Bridge,
    Battle
}

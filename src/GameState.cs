/// <summary>
/// States of a level run.
/// </summary>
public enum GameState
{
    Begin = 0,
    Ready,
    Gaming,
    Pause,
    Relife,
    Result,
}

/// <summary>
/// Mirroring of a level map. GameMgr casts Random.Range(0, 3) onto it.
/// </summary>
public enum MapMirrorDirection
{
    None = 0,
    Normal = 0,
    UD = 1,
    RL = 2,
}

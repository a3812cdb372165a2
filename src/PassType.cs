/// <summary>
/// Kinds of the pass banner.
/// </summary>
public enum PassType
{
    Normal = 0,
    Reward,
    Label,
}

/// <summary>
/// Move directions. Up and Down stay below 10, Left and Right above it: Player.Move compares the ints with 10 to tell a turn from a reversal.
/// </summary>
public enum InputType
{
    None = 0,
    Up = 1,
    Down = 2,
    Left = 11,
    Right = 12,
}

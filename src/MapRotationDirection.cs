/// <summary>
/// Rotation of a level map. GameMgr casts Random.Range(0, 4) onto it.
/// </summary>
public enum MapRotationDirection
{
    None = 0,
    Normal = 0,
    Angle_Right = 1,
    Angle_Flat = 2,
    Angle_Obtuse = 3,
}

/// <summary>
/// What a building's level adds, numbered as the Build table's buildAttributeType column.
/// </summary>
public enum BuildAttributeType
{
    None = 0,
    MoveSpeed = 1,
    CoinAdd = 2,
    BoxOffline = 3,
    FarmLand = 4,
    CoinAddPersent = 5,
}

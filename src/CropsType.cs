/// <summary>
/// Crop kinds of a level. None is 0, the value GressItem starts from before it builds its crop.
/// </summary>
public enum CropsType
{
    None = 0,
    Gress,
    Cabbage,
    Corn,
    Carrot,
    Pumplin,
    Sunflower,
    Watermelon,
    GoldGress,
}

/// <summary>
/// Attribute kinds that BuildBase compares with the Build table's buildAttributeType: Plant is the farm land.
/// </summary>
public enum BuildAttribute
{
    Plant = BuildAttributeType.FarmLand,
}

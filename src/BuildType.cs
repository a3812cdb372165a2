/// <summary>
/// Farm buildings. None is 0 and Car 1: GMView maps a dropdown index + 1 onto this, and the Build table's buildType ints cast to it.
/// </summary>
public enum BuildType
{
    None = 0,
    Car = 1,
    House,
    Windmill,
    Pets,
    Shed,
    Chicken,
    Pig,
    Tractor,
    Horse,
    Fields01,
    Fields02,
    Fields03,
    Fields04,
    Fields05,
    Fields06,
}

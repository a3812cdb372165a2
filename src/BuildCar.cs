/*
 * Car building that changes nothing in BuildBase except reporting BuildType.Car.
 */
using UnityEngine;
public class BuildCar : BuildBase
{
    public override void Init()
    {
        base.Init();
    }
    public override void ShowInfo()
    {
        base.ShowInfo();
    }
    /// <summary>
    /// Does no per-update work.
    /// </summary>
    public override void OnUpdate()
    {

    }

    public override BuildType GetBuildType()
    {
        return BuildType.Car;
    }
}

/*
 * House building that changes nothing in BuildBase except reporting BuildType.House.
 */
using UnityEngine;
public class BuildHouse : BuildBase
{
    public override void Init()
    {
        base.Init();
    }
    public override void ShowInfo()
    {
        base.ShowInfo();
    }
    public override void OnUpdate()
    {

    }

    public override BuildType GetBuildType()
    {
        return BuildType.House;
    }
}

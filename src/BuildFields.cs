/*
 * Field building that forwards Init and ShowInfo to BuildBase and does no per-update work.
 */
using UnityEngine;
public class BuildFields : BuildBase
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
        return BuildType.Car;
    }

}

/*
 * Tractor building: it passes Init and ShowInfo through to BuildBase and has an empty per-frame
 * update.
 */
using UnityEngine;

// 拖拉机
public class BuildTractor : BuildBase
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
        return BuildType.Tractor;
    }
}

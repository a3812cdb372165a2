/*
 * Windmill building: it passes Init and ShowInfo through to BuildBase, has no per-frame work, and
 * reports the Windmill type.
 */
using UnityEngine;

// 风车
public class BuildWindmill : BuildBase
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
    /// 刷新
    /// </summary>
    public override void OnUpdate()
    {
    }

    /// <summary>
    /// 获取建筑类型
    /// </summary>
    public override BuildType GetBuildType()
    {
        return BuildType.Windmill;
    }
}

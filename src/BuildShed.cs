/*
 * Cow shed building: it keeps BuildBase's Init and ShowInfo and, each frame, only calls
 * RefreshCollectTime.
 */
using UnityEngine;

// 牛圈
public class BuildShed : BuildBase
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
        RefreshCollectTime();
    }

    public override BuildType GetBuildType()
    {
        return BuildType.Shed;
    }
}

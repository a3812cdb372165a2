/*
 * Pets building: it passes Init and ShowInfo through to BuildBase and does nothing per frame.
 */
using UnityEngine;

// 宠物
public class BuildPets : BuildBase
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
        return BuildType.Pets;
    }
}

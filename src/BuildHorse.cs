/*
 * Horse building whose per-update work keeps its coin collect timer created and initialised.
 */
using UnityEngine;
public class BuildHorse : BuildBase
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
        // Runs every update, so the timer is re-initialised each time.
        RefreshCollectTime();
    }

    public override BuildType GetBuildType()
    {
        return BuildType.Horse;
    }
}

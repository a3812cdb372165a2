/// <summary>
/// Lighting of the farm scene; SceneMgr.ChangeScene swaps in the matching light prefab.
/// </summary>
public enum SceneType
{
    Light,
    Dusk,
    Night,
}

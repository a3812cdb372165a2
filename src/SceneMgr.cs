using UnityEngine;

/// <summary>
/// 场景管理: the farm scene under this object and its light, day, dusk or night.
/// </summary>
public class SceneMgr : MonoBehaviour
{
    /// <summary>
    /// Folder of the light prefabs; the Scene table's LightName is a prefab in it.
    /// </summary>
    private const string pathLight = "Perfabs/light/";

    private GameObject m_Scene;
    private GameObject m_Light;
    private string m_LightPath;

    /// <summary>
    /// Builds the farm scene and the day light the first time only; later calls keep both.
    /// </summary>
    public void Init()
    {
        if (m_Scene != null)
        {
            return;
        }
        m_Scene = Gutil.InstanceGameObject(PathMgr.pathScene, gameObject);
        ChangeScene(SceneType.Light);
    }

    public void ChangeScene(SceneType sceneType)
    {
        switch (sceneType)
        {
            case SceneType.Light:
                SetLight(PathMgr.pathLightDay);
                break;
            case SceneType.Dusk:
                SetLight(PathMgr.pathLightDusk);
                break;
            case SceneType.Night:
                SetLight(PathMgr.pathLightNight);
                break;
        }
    }

    /// <summary>
    /// Applies the Scene table row of the current level: each row lasts sceneRepeatTimes levels,
    /// and after the last row it starts again from Id 1 (levels 1-3 row 1, 4-6 row 2, ...).
    /// </summary>
    public void ChangeScene()
    {
        int count = 0;
        while (TableMgr.Instance.GetScene(count + 1) != null)
        {
            count++;
        }
        if (count == 0)
        {
            return;
        }
        int id = (Singleton.Instance.m_GameDataMgr.m_CurActionLevel - 1) / GameDefine.sceneRepeatTimes % count + 1;
        Td_Scene.Param scene = TableMgr.Instance.GetScene(id);
        SetLight(pathLight + scene.LightName);
        RenderSettings.fogColor = Gutil.StringToColor(scene.FogColor);
        RenderSettings.ambientLight = Gutil.StringToColor(scene.EnvironmentalColor);
    }

    /// <summary>
    /// Hands the map size on so the farm buildings move out around a bigger field.
    /// </summary>
    public void InitSceneItem(int width, int height)
    {
        Singleton.Instance.m_GameMgr.m_BuildMgr.RefreshBuildPos(width, height);
    }

    /// <summary>
    /// Replaces the light object with the prefab at path; the same path keeps the light as it is.
    /// </summary>
    private void SetLight(string path)
    {
        if (m_Light != null && m_LightPath == path)
        {
            return;
        }
        if (m_Light != null)
        {
            Destroy(m_Light);
        }
        m_Light = Gutil.InstanceGameObject(path, gameObject);
        m_LightPath = path;
    }
}

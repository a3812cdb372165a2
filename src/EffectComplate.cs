/*
 * Sets up an offscreen camera that renders into its own 2048 by 2048 ARGB32 texture. It exposes
 * that texture, the camera object and a Pos child to callers.
 */
using UnityEngine;

public class EffectComplate : MonoBehaviour
{
    private Camera m_Camera;
    private RenderTexture m_Render;
    private GameObject m_Pos;
    // Start is called before the first frame update
    private void Awake()
    {
        m_Camera = Gutil.FindChirdInParent("Camera", transform).GetComponent<Camera>();
        m_Pos = Gutil.FindChirdInParent("Pos", transform);
        m_Render = new RenderTexture(2048, 2048, 1, RenderTextureFormat.ARGB32);
        m_Camera.targetTexture = m_Render;
    }

    private void OnDestroy()
    {
        // Detaches the texture from the camera before the component goes away.
        m_Camera.targetTexture = null;
        m_Render = null;
    }

    public GameObject GetPos()
    {
        return m_Pos;
    }

    public RenderTexture GetRenderTex()
    {
        return m_Render;
    }

    public GameObject GetCamera()
    {
        return m_Camera.gameObject;
    }
}

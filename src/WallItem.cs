using UnityEngine;

/// <summary>
/// A pooled wall block on a "*" cell. SceneBuild places it after Init and parks it at x 10000
/// when it is recycled.
/// </summary>
public class WallItem : MonoBehaviour
{
    private Quaternion m_InitRotation;
    private Vector3 m_InitScale;

    void Awake()
    {
        m_InitRotation = transform.localRotation;
        m_InitScale = transform.localScale;
    }

    /// <summary>
    /// Puts a reused block back to the prefab's rotation and scale.
    /// </summary>
    public void Init()
    {
        transform.localRotation = m_InitRotation;
        transform.localScale = m_InitScale;
    }
}

/*
 * Loads a grass model under this object in Init and, in every Update, draws its mesh ten times
 * through Unity GPU instancing, one matrix per instance. Init must run first, because Update reads
 * the model's renderer and filter.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using System.Collections.Generic;
public class GrassEffect : MonoBehaviour
{
    GameObject m_grass;
    int instanceCount = 10;
    List<Vector3> m_Listpos = new List<Vector3>();
    public void Init() 
    {
        m_Listpos.Clear();
        m_grass = Gutil.InstanceGameObject("Action/Gress/gress_Model", gameObject);

        for (int i = 0; i < instanceCount; i++)
        {
        }
    }

    void Update()
    {
        MeshRenderer meshRenderer = m_grass.GetComponent<MeshRenderer>();
        MeshFilter meshFilter = m_grass.GetComponent<MeshFilter>();
        Mesh planeMesh = meshFilter.sharedMesh;
        var matrices = new Matrix4x4[instanceCount];
        Graphics.DrawMeshInstanced(planeMesh, 0, meshRenderer.sharedMaterial, matrices);
    }
}

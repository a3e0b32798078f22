/*
 * Builds the Materials list at Start: the renderer's current shared material first, if there is
 * one, then each serialized material that is neither null nor that same material.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// モデルに対してマテリアルを複数登録して利用できるように
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class PsMaterialSelector : MonoBehaviour
{
    [SerializeField] private Material[] materials;

    [HideInInspector] public List<Material> Materials;

    public void Start()
    {
        // Clearing first keeps a repeated Start from duplicating entries.
        Materials.Clear();
        Material material = transform.GetComponent<MeshRenderer>().sharedMaterial;

        if (material)
        {
            Materials.Add(material);
        }

        foreach (Material mtl in materials)
        {
            if (mtl != null && mtl != material)
            {
                Materials.Add(mtl);
            }
        }
    }
}

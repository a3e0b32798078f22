/*
 * Copies the MeshRenderer's materials into defaultMaterials at Start, beside serialized color
 * materials.
 */
using UnityEngine;

public class MaterialStore : MonoBehaviour
{
    [HideInInspector] public Material[] defaultMaterials;
    [SerializeField] public Material[] _colorMaterials;

    private void Start()
    {
        var meshRenderer = this.transform.GetComponent<MeshRenderer>();
        defaultMaterials = meshRenderer.materials;
    }
}

/*
 * Swaps the materials on each model in the PsModel, either to the model's stored color materials
 * or back to its default materials. On start it places this object at a fixed sibling index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeAllMaterial : MonoBehaviour
{
    [SerializeField] Material[] materials;

    [SerializeField] GameObject _targetObject;
    [SerializeField] Material _newMaterial;
    [SerializeField] PsModel psModel;

    [SerializeField] int index;


    [HideInInspector] public List<Material> Materials;
    
    void Start()
    {
        // Moves this object to the sibling position set in the inspector.
        gameObject.transform.SetSiblingIndex(index);
    }

    public void ChageMaterialAll()
    {
        if (psModel.Models.Count == 0)
        {
            return;
        }

        foreach (GameObject model in psModel.Models)
        {
            var store = model.GetComponent<MaterialStore>();
            var meshRenderer = model.GetComponent<MeshRenderer>();

            // A model without a MaterialStore, or whose stored array is empty, keeps its current
            // materials.
            if (store == null)
                continue;
            if (store._colorMaterials.Length == 0)
                continue;

            // Assigning materials replaces the renderer's whole material array in one step.
            meshRenderer.materials = store._colorMaterials;
        }
    }

    public void ChageMaterialAllDefult()
    {
        if (psModel.Models.Count == 0 )
        {
            return;
        }

        foreach (GameObject model in psModel.Models)
        {
            var store = model.GetComponent<MaterialStore>();
            var meshRenderer = model.GetComponent<MeshRenderer>();

            if (store == null)
                continue;
            if (store.defaultMaterials.Length == 0)
                continue;

            meshRenderer.materials = store.defaultMaterials;
        }
    }
}

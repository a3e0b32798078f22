/*
 * Collects the objects of the active scene into typed lists when Start runs: the clipping box,
 * Alembic particle and surface objects, and plain mesh models. AddChildren walks root objects
 * recursively. It skips whole subtrees whose root has PsBasicScene, PsPlayController or the
 * ExceptTarget tag, and it only descends into objects that are neither a clipping box nor an
 * Alembic stream. Animator and Director are looked up on every access rather than stored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Formats.Alembic.Importer;

/// <summary>
/// Model data class, each model is provided as a prefab.
/// </summary>
[RequireComponent(typeof(PlayableDirector))]
[RequireComponent(typeof(PsRecorder))]
public class PsModel : MonoBehaviour, IPsObject
{
    /// <summary> Animator. </summary>
    public Animator Animator
    {
        get
        {
            return GetComponentInChildren<Animator>();
        }
    }

    /// <summary> PlayableDirector. </summary>
    public PlayableDirector Director
    {
        get
        {
            return GetComponent<PlayableDirector>();
        }
    }

    /// <summary>
    /// Clipping box
    /// </summary>
    public GameObject ClippingBox { get; private set; }

    /// <summary>
    /// Alembic form
    /// </summary>
    public List<GameObject> AlembicParticles { get; private set; } = new List<GameObject>();

    /// <summary>
    /// Alembic surface
    /// </summary>
    public List<GameObject> AlembicSurfaces { get; private set; } = new List<GameObject>();

    /// <summary>
    /// 3Dmodel including glTF
    /// </summary>
    public List<GameObject> Models { get; private set; } = new List<GameObject>();

    /// <summary>
    /// Setting all the game objects in the loaded scene.
    /// </summary>
    private void SetGameObjects()
    {
        // Scans every root of the active scene, not only this object's own hierarchy.
        AddChildren(SceneManager.GetActiveScene().GetRootGameObjects());
    }

    /// <summary>
    ///  Classification of the rootObjects
    /// </summary>
    /// <param name="rootObjects"></param>
    private void AddChildren(GameObject[] rootObjects)
    {
        foreach (GameObject go in rootObjects)
        {
            // A skipped object's children are skipped too, at any depth.
            if (go.GetComponent<PsBasicScene>())
            {
                continue;
            }
            else if (go.GetComponent<PsPlayController>())
            {
                continue;
            }
            else if (go.CompareTag("ExceptTarget"))
            {
                continue;
            }
            else {
                if(go.GetComponent<AlembicClippingBox>())
                {
                    // If several clipping boxes are found, the last one visited is kept.
                    ClippingBox = go;
                }
                else if (go.GetComponent<AlembicStreamPlayer>())
                {
                    // Takes only the first points renderer and the first MeshRenderer under each
                    // stream root, and that subtree is not walked further.
                    if (go.GetComponentInChildren<AlembicPointsRenderer>())
                    {
                        AlembicParticles.Add(go.GetComponentInChildren<AlembicPointsRenderer>().gameObject);
                    }
                    if (go.GetComponentInChildren<MeshRenderer>())
                    {
                        AlembicSurfaces.Add(go.GetComponentInChildren<MeshRenderer>().gameObject);
                    }
                }
                else
                {
                    // An object with a MeshRenderer is added and its children are still walked, so
                    // nested meshes are added as well.
                    if (go.GetComponent<MeshRenderer>())
                    {
                        Models.Add(go);
                    }

                    List<GameObject> goList = new List<GameObject>();
                    foreach (Transform child in go.transform)
                    {
                        goList.Add(child.gameObject);
                    }

                    AddChildren(goList.ToArray());
                }
            }
        }
    }

    /// <summary>
    /// Begin behavior of the class.
    /// </summary>
    private void Start()
    {
        // The lists are only appended to, so another SetGameObjects call would add the same
        // objects again.
        SetGameObjects();
    }
}

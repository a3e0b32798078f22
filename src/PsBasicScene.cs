using System.Linq;
using UnityEngine;

/// <summary>
/// Placing and displaying the basic scenery.
/// </summary>
public class PsBasicScene : MonoBehaviour
{
    /// <summary>
    /// Defining first placement.
    /// </summary>
    /// <param name="go">Root gameObject that have all models.</param>
    public void Initialize(GameObject go)
    {
        Canvas canvas = GetComponentInChildren<Canvas>();
        canvas.worldCamera = Camera.main;
        // Puts the canvas just inside the far plane, e.g. 990 for a far plane of 1000.
        canvas.planeDistance = Camera.main.farClipPlane * 0.99f;
        Collider[] colliders = go.GetComponentsInChildren<Collider>();

        if (colliders.Count() != 0)
        {
            // The union starts from the first collider so that a default Bounds at the origin is
            // not pulled in.
            Bounds bounds = colliders[0].bounds;
            foreach (Collider c in colliders)
            {
                bounds.Encapsulate(c.bounds);
            }

            Transform plane = GetComponentInChildren<MeshRenderer>().transform;
            // The floor sits at the bottom of the combined bounds and is three times its width and
            // depth, e.g. a 2 x 4 footprint gives 6 x 12.
            plane.position = bounds.center - new Vector3(0, bounds.size.y / 2f, 0);
            plane.localScale = new Vector3(bounds.size.x * 3f, 1f, bounds.size.z * 3f);
        }
    }
}

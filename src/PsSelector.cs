using UnityEngine;

/// <summary>
/// Marks a surface or model as pickable in the playback view. Picking itself is a raycast
/// against the collider that PsPlayController adds beside it.
/// </summary>
public class PsSelector : MonoBehaviour
{
}

using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Playables;

/// <summary>
/// Particle data class, each particle is provided as a prefab.
/// </summary>
public class PsParticle : MonoBehaviour, IPsObject
{
}

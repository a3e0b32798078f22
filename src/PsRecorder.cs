using UnityEngine;

/// <summary>
/// Recorder that every PsModel carries beside its PlayableDirector. Nothing reads or drives it.
/// </summary>
public class PsRecorder : MonoBehaviour
{
}

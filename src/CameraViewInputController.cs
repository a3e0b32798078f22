/*
 * Turns the UnityCamera component off while this object is enabled and back on when it is
 * disabled.
 */
using UnityEngine;

public class CameraViewInputController : MonoBehaviour
{
    [SerializeField] private UnityCamera _unityCamera;

    private void OnEnable()
    {
        _unityCamera.enabled = false;
    }

    private void OnDisable()
    {
        _unityCamera.enabled = true;
    }
}

/*
 * Each frame, moves the camera rig by the right-hand stick along the forward and right of _dir,
 * and turns it by the left-hand stick's x value. The two actions are read in separate try blocks,
 * so a failure in one is logged and the other still runs.
 */
using UnityEngine;
using Valve.VR;

namespace debrisEye.VR
{
    public class CameraMove : MonoBehaviour
    {
        [SerializeField] Transform _cameraRig;
        [SerializeField] Camera _camera;
        [SerializeField] Transform _dir;

        [SerializeField] float _speed;
        [SerializeField] float _turnSpeed;

        [SerializeField] SteamVR_Action_Vector2 _move = null;
        [SerializeField] SteamVR_Action_Vector2 _turn = null;

        private void Update()
        {
            try
            {
                var axis = _move.GetLastAxis(SteamVR_Input_Sources.RightHand);
                // Not scaled by frame time: _speed is the distance per frame at full stick.
                _cameraRig.transform.position += _speed * axis.y * _dir.forward;
                _cameraRig.transform.position += _speed * axis.x * _dir.right;
            }
            catch (System.Exception e)
            {
                Debug.Log(_move);
                Debug.LogError(e);
            }
            try
            {
                var turnValue = _turn.GetLastAxis(SteamVR_Input_Sources.LeftHand);
                // Rotate without a space argument turns around the rig's own up axis, _turnSpeed
                // degrees per frame at full stick.
                _cameraRig.transform.Rotate(Vector3.up, turnValue.x * _turnSpeed);
            }
            catch (System.Exception e)
            {
                Debug.Log(_turn);
                Debug.LogError(e);
            }
        }
    }
}

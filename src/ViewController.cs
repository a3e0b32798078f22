/*
 * Moves a chosen camera to a fixed position and orientation set in the inspector whenever
 * ChangeView runs.
 */
using UnityEngine;

public class ViewController : MonoBehaviour
{
    /**
     * Cameraのポインタ
     */
    [SerializeField]
    private Camera _targetCamera;

    /**
      * カメラの位置
      */
    [SerializeField]
    private Vector3 _cameraPos;

    /**
     * カメラの方向
     */
    [SerializeField]
    private Vector3 _cameraRot;
    
    /*
    * ClickEventでカメラの位置と向きをペアレンツCameraに送る
    */
    public void ChangeView() {
        // Transform value  。。。　位置と方向
        _targetCamera.transform.position = _cameraPos;
        // _cameraRot holds Euler angles in degrees and replaces the camera's rotation outright.
        // Unity applies them in Z, X, Y order, so (30, 90, 0) faces +X and then tilts down 30
        // degrees.
        _targetCamera.transform.rotation = Quaternion.Euler(_cameraRot);
    }

    #region -- Unity event
    private void Start()
    {
    }

    private void Update()
    {

    }
    #endregion
}

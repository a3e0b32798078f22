/*
 * Wires one button to switch the camera's walk-through mode on and off through UnityCamera.
 */
using UnityEngine;
using UnityEngine.UI;

public class WalkThroughController : MonoBehaviour
{
    /// <summary>Walkthrough関係の制御をするスクリプトへのポインタ</summary>
    [SerializeField]
    private UnityCamera _unityCamera = default;

    /// <summary>モードチェンジのボタンを登録する</summary>
    [SerializeField]
    private Button _walkThroughBtn = default;

    /// <summary>
    /// The listener is added once at Start, so each click calls ChangeWalkThroughMode exactly once.
    /// </summary>
    private void Start()
    {
        // ウォークスルーボタンを押すとウォークスルーモードのOn/Offが切り替わる
        _walkThroughBtn.onClick.AddListener(() => _unityCamera.ChangeWalkThroughMode());
    }
}

/*
 * CameraSceneInfo holds a camera position and rotation. When the add button is clicked,
 * SceneRegister locks that button and the menu's direct child buttons, hides the menu and opens
 * the capture dialog with its buttons enabled and its name cleared. It then records the main
 * camera's position and Euler angles. InsertScenePos and InsertSceneRot return that record, which
 * is zero until a click.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VContainer;

public class CameraSceneInfo
{
    private Vector3 _pos { get; set; }
    private Vector3 _rot;

    public CameraSceneInfo(Vector3 pos, Vector3 rot)
    {
        _pos = pos;
        _rot = rot;
    }

    public void RegistrateCameraInfo(Vector3 cameraPos, Vector3 cameraRot)
    {
        _pos = cameraPos;
        _rot = cameraRot;
    }

    public Vector3 GetPos()
    {
        return new Vector3(_pos.x, _pos.y, _pos.z);
    }

    public Vector3 GetRot()
    {
        return new Vector3(_rot.x, _rot.y, _rot.z);
    }
}

public class SceneRegister : MonoBehaviour
{
    [SerializeField] private GameObject _psMainCamera;

    [SerializeField] private Button _btn;
    [SerializeField] private GameObject _registerMenu;

    [SerializeField] private Button _closeBtn;
    [SerializeField] private Button _okBtn;
    [SerializeField] private InputField _saveAsName;

    CreateSceneBtn _captureDialog;

    private CameraSceneInfo _camerainfo;

    [Inject]
    public void Construct(CreateSceneBtn captureDialog)
    {
        _captureDialog = captureDialog;
    }

    private void Start()
    {
        // The record is created in Start, so the Insert methods throw NullReferenceException if
        // they are called before Start.
        _camerainfo = new CameraSceneInfo(Vector3.zero, Vector3.zero);

        //追加ボタンを押したとき
        if(_btn)
        {
        // With no button assigned nothing is wired, and the record stays zero.
        _btn.onClick.AddListener(() =>
        {
            //専用の追加用ダイアログを開く
            _btn.interactable = false;

            //Register以下にあるすべてのボタンのインタラクト機能を殺す
            for (int i = 0; i < _registerMenu.transform.childCount; i++)
            {
                // Only direct children are checked; buttons nested deeper keep their state.
                if (_registerMenu.transform.GetChild(i).TryGetComponent(out Button comp))
                {
                    comp.interactable = false;
                }
            }

            _registerMenu.SetActive(false);

            _captureDialog.AddCapture();

            //saveAsMenuの保存ボタンは無条件でクリックできるようにして、キャンセルを押したらほかのすべてを不活性に。OKボタンだったら名前入力を言われる。
            _closeBtn.interactable = true;
            _okBtn.interactable = true;
            _saveAsName.text = "";



            // eulerAngles are in degrees, from 0 to 360.
            _camerainfo.RegistrateCameraInfo(_psMainCamera.transform.position, _psMainCamera.transform.eulerAngles);
        });
        }
    }

    public Vector3 InsertScenePos()
    {
        return _camerainfo.GetPos();
    }

    public Vector3 InsertSceneRot()
    {
        return _camerainfo.GetRot();
    }
}

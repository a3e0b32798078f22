/*
 * Manages one area polygon through a VertexController made by the injected factory under the
 * polygon parent given to Init. Drawing runs a coroutine that plots the picker's current position
 * into that controller each frame until the polygon mode flag turns false, and then ends the plot.
 * Clear rebuilds the controller, while CancelAddPolygon and ResetPolygon leave the field null.
 * Members that forward to _vertexController therefore need Init or SetVertexControllerObject
 * first.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using JALSADEX;
using CommonUtility;
using UnityEngine.UI;
using TMPro;
using VContainer;
using debrisEye;

public class PolygonController : MonoBehaviour
{
    [SerializeField] private GameObject _vertexGroup;
    [SerializeField] private GameObject _vertexParent;

    private bool _isAddMode;
    public void SetAddMode(bool flg) { _isAddMode = flg; }
    public bool IsAddMode() { return _isAddMode; }

    private VertexController _vertexController;
    public VertexController VertexController => _vertexController;

    private Transform _polygonParent;

    VertexControllerFactory _vertexControllerFactory;

    Picker _picker;
    Vector3 _pinPosition;

    [Inject]
    public void Construct(Picker picker, VertexControllerFactory vertexControllerFactory)
    {
        _picker = picker;
        _vertexControllerFactory = vertexControllerFactory;
    }

    public void Init(Transform polygonParent)
    {
        _vertexController = _vertexControllerFactory.Create(polygonParent);
        _vertexController.InitVertexController(MeasureController.MeasureMode.AREA, false);
        _polygonParent = polygonParent;
    }

    public void ResetBeforePolygon()
    {
    }

    //VertexControllerを削除
    public void ResetPolygon()
    {
        // Only the reference is dropped; the controller object stays in the scene.
        _vertexController = null;
    }

    //資料ポリゴンを削除
    public void Clear()
    {
        _vertexController?.Clear();
        // Destroy on the component removes only the VertexController, not its GameObject. Init
        // then makes a fresh controller under the same parent, so Init must have run before this.
        Destroy(_vertexController);

        Init(_polygonParent);

    }

    public void CancelAddPolygon()
    {
        // Unlike Clear, no new controller is made, and the drawn outline goes with its object.
        // Calls that use _vertexController need Init before the next use.
        Destroy(_vertexController.gameObject);
        _vertexController = null;
    }

    public void CancelEditPolygon()
    {
    }

    public void SetVertexControllerObject(VertexController vertexControllerObject)
    {
        _vertexController = vertexControllerObject;
    }

    public Vector3 GetPinPosition()
    {
        return GetCenterPos();
    }

    //ポリゴンの子供を非表示
    public void SetEnableChildrenOf(GameObject obj, bool flg)
    {
        // GetComponentsInChildren also returns obj's own GLLineRenderer and skips inactive
        // children.
        if(obj.GetComponentsInChildren<GLLineRenderer>().Length!=0)
        {
           foreach(var target in obj.GetComponentsInChildren<GLLineRenderer>())
            {
                target.SetEnabled(flg);
            }
        }
    }

    //ポリゴンを描画
    public bool _inPolygonMode;

    public void StartDrawPolygon()
    {
        // The coroutine runs until _inPolygonMode becomes false. A call while it runs starts no
        // second loop.
        if (!_inPolygonMode)
        {
            _inPolygonMode = true;
            StartCoroutine(StartMeasureForPolygon(_vertexController));
        }
    }

    public void StopDrawPolygon()
    {
        _inPolygonMode = false;
    }

    public void SetPolygonMode(bool inPolygonMode)
    {
        _inPolygonMode = inPolygonMode;
    }

    public void SetPolygonMode()
    {
        // Turning the flag off ends the running coroutine on its next frame; turning it on starts
        // a new coroutine.
        SetPolygonMode(!_inPolygonMode);

        if (_inPolygonMode)
        {
            StartCoroutine(StartMeasureForPolygon(_vertexController));
        }
    }

    private IEnumerator StartMeasureForPolygon(VertexController vc)
    {
        while (_inPolygonMode)
        {
            // One point per frame: yield return null waits one frame between plots.
            vc.PlotPolygon(_picker.GetPosition());
            yield return null;
        }
        // EndPlot goes to the controller that was plotted, even if the field was swapped or
        // cleared meanwhile.
        vc.EndPlot();
    }

    //ポリゴンの子供を表示
    public void OffPolygonMode()
    {
        // Only shows the line renderers again; the drawing flag is left as it is.
        SetEnableChildrenOf(_vertexController.gameObject, true);
    }

    //このクラスが持っているVertexControllerを取得
    public VertexController GetVertexController()
    {
        return _vertexController;
    }

    public Vector3 SetTrianglesToCenter()
    {
        return GetCenterPos();
    }

    //ポリゴンの重心を取得
    public Vector3 GetCenterPos()
    {
        return _vertexController.PolygonCenter();
    }

    public void SetPolygonToPinPos(Vector3 bufferPos)
    {
        // Removes every child of _vertexParent whenever _vertexGroup has any children.
        if(_vertexGroup.transform.childCount>0)
        {
           BaseScript.DeleteChildrenOf(_vertexParent.transform);
        }
     }

     public string ToJson()
     {
        // Serialises the current controller's vertex list through JsonToVertices.
        return new JsonToVertices(_vertexController.Vertices).ToVerticesJson();
     }

     public bool HasVertices()
     {
        return _vertexController.Vertices.Count > 0;
     }

     public void Show()
     {
        _vertexController.Show();
     }

     public void Hide()
     {
        _vertexController.Hide();
     }
}

/*
 * Runs the measuring tool. A toggle button opens the measure menu, and each mode button (area,
 * length, height, point-to-line, angle, and clear as NONE) flips its MeasureParam and calls its
 * setter. Entering a mode lights its button, makes the shared picker pickable, blocks pin and dose
 * interaction, creates a VertexController through the injected factory and starts a coroutine that
 * feeds it the picker position every frame. Choosing the active mode again, or clear, switches all
 * buttons off, empties the vertex, triangle and value containers and restores pins. Construct must
 * have run before any mode starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CommonUtility;
using debrisEye;
using JALSADEX;
using VContainer;

public class MeasureController : MonoBehaviour
{
    [SerializeField] private Button measurebtn;
    [SerializeField] private GameObject _value;
    [SerializeField] private Transform _vertexParent;
    [SerializeField] private Transform _triangles;
    [SerializeField] private Button _areaBtn;
    [SerializeField] private Button _lengthBtn;
    [SerializeField] private Button _heightBtn;
    [SerializeField] private Button _pointLineBtn;
    [SerializeField] private Button _angleBtn;
    [SerializeField] private Button _clearBtn;
    [SerializeField] private GameObject _measureMenu;
    [SerializeField] private GameObject _pins;
    [SerializeField] private GameObject _doses;
    [SerializeField] private Transform _vertexGroup;
    [SerializeField] private GameObject heightcube;
    [SerializeField] private Picker _picker;
    /// <summary>
    /// _icons[0] is the closed-menu sprite and _icons[1] the open one, picked from _isOpenMenu.
    /// </summary>
    [SerializeField] private List<Sprite> _icons;

    /// <summary>
    /// Only LENGTH, HEIGHT, AREA, POINT_LINE, ANGLE and NONE get a MeasureParam; indexing
    /// _measureParams with a guide value or ARC throws.
    /// </summary>
    public enum MeasureMode
    {
        LENGTH, HEIGHT, AREA, POINT_LINE, ANGLE, LINE_GUIDE, AREA_GUIDE, ARC, NONE
    }

    private readonly Dictionary<MeasureMode, MeasureParam> _measureParams = new Dictionary<MeasureMode, MeasureParam>();
    private bool _isOpenMenu = false;
    /// <summary>
    /// Each measuring coroutine loops only while this equals its mode, so changing it ends the
    /// running coroutine at its next check.
    /// </summary>
    private MeasureMode _currentMeasureMode = MeasureMode.NONE;
    private VertexController _vertexController;
    private HighLightModel _highlightModel;
    private VertexControllerFactory _vertexControllerFactory;

    private void Start()
    {
        InitMeasure();
    }

    [Inject]
    public void Construct(HighLightModel highlightModel, VertexControllerFactory vertexControllerFactory)
    {
        this._highlightModel = highlightModel;
        this._vertexControllerFactory = vertexControllerFactory;
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so this must run only once, which the single call
    /// from Start ensures.
    /// </summary>
    private void InitMeasure()
    {
        MeasureParam AreabtnParam = new MeasureParam(_areaBtn, SetAreaMode, _picker);    //關｡ｬ髱｢遨阪・貂ｬ螳壹・繧ｹ繧ｯ繝ｪ繝励ヨ
        MeasureParam LengthbtnParam = new MeasureParam(_lengthBtn, SetLengthMode, _picker);    //髟ｷ縺・・貂ｬ螳壹・繧ｹ繧ｯ繝ｪ繝励ヨ
        // The clear button is stored under NONE and calls SetStable, so pressing it resets
        // everything instead of entering a mode.
        MeasureParam StablebtnParam = new MeasureParam(_clearBtn, SetStable, _picker);       //譛ｪ驕ｸ謚樔ｺ句ｮ溘・繝ｭ繧ｰ
        MeasureParam HeightbtnParam = new MeasureParam(_heightBtn, SetHeightMode, _picker);    //鬮倥＆縺ｮ貂ｬ螳壹・繧ｹ繧ｯ繝ｪ繝励ヨ
        MeasureParam PointLinebtnParam = new MeasureParam(_pointLineBtn, SetPointLineMode, _picker);//轤ｹ繧堤ｷ夊ｧ貂ｬ螳壹・繧ｹ繧ｯ繝ｪ繝励ヨ
        MeasureParam AnglebtnParam = new MeasureParam(_angleBtn, SetAngleMode, _picker);       //隗貞ｺｦ繝ｪ繧ｻ繝・ヨ貂ｬ螳壹・繧ｹ繧ｯ繝ｪ繝励ヨ

        //_measureParams縺ｯ蝙九′繧ｻ繝・ヨ縺ｫ縺ｪ縺｣縺ｦ縺・ｋ縺ｪ繧蛾㍾隍・ｸ榊庄
        _measureParams.Add(MeasureMode.AREA, AreabtnParam);
        _measureParams.Add(MeasureMode.LENGTH, LengthbtnParam);
        _measureParams.Add(MeasureMode.NONE, StablebtnParam);
        _measureParams.Add(MeasureMode.HEIGHT, HeightbtnParam);
        _measureParams.Add(MeasureMode.POINT_LINE, PointLinebtnParam);
        _measureParams.Add(MeasureMode.ANGLE, AnglebtnParam);

        AddListenerToBtnOf(MeasureMode.AREA);
        AddListenerToBtnOf(MeasureMode.LENGTH);
        AddListenerToBtnOf(MeasureMode.NONE);
        AddListenerToBtnOf(MeasureMode.HEIGHT);
        AddListenerToBtnOf(MeasureMode.POINT_LINE);
        AddListenerToBtnOf(MeasureMode.ANGLE);

        // Opening or closing the menu here does not touch the measure mode, so a running
        // measurement continues after the menu closes.
        measurebtn.onClick.AddListener(() =>
        {
            _isOpenMenu = !_isOpenMenu;
            int iconIndex = _isOpenMenu == true ? 1 : 0;
            ChangeSprite(iconIndex);
            _measureMenu.SetActive(_isOpenMenu);
            var objs = BaseScript.GetAllChildrenOf(this.gameObject.transform.parent.gameObject);
            foreach (var obj in objs)
            {
                BaseScript.UpdateLayOut(obj.transform);
            }
        });
    }

    ///蜿ｯ隕門喧繝｡繝・そ繝ｼ繧ｸ
    public void ChangeSprite(int iconIndex)
    {
        this.gameObject.GetComponent<Image>().sprite = _icons[iconIndex];
    }
    /// <summary>
    /// Unlike the toggle button, this closing path goes through the NONE button first, whose
    /// SetStable ends any running mode.
    /// </summary>
    public void ShowOffMeasureMenu()
    {
        ChangeStateTo(MeasureMode.NONE);
        _isOpenMenu = false;
        int iconIndex = _isOpenMenu == true ? 1 : 0;
        ChangeSprite(iconIndex);
        _measureMenu.SetActive(_isOpenMenu);
    }

    private void AddListenerToBtnOf(MeasureMode measureMode)
    {
        _measureParams[measureMode]._btn.onClick.AddListener(() => ChangeStateTo(measureMode));
    }

    private void ChangeStateTo(MeasureMode measureMode)
    {
        // ChangeBtnActive flips the button and then calls its setter, which decides the real
        // state: pressing the active mode ends it, pressing another starts that one.
        _measureParams[measureMode].ChangeBtnActive();
    }

    public void SetStable()
    {
        _highlightModel.SetFlagWithMeasureMode(false);
        _currentMeasureMode = MeasureMode.NONE;
        ResetState();
        // Hides the height cube's renderer whatever mode was active before.
        heightcube.GetComponent<MeshRenderer>().enabled = false;
    }

    private void ResetState()
    {
        foreach (var param in _measureParams)
        {
            param.Value.SetOFF();
        }

        ResetUIFromMeasureMode();
        ResetObjectStruct();

        // False before the first mode start, when no controller has been created yet.
        if (_vertexController)
        {
            _vertexController.HideGuideLine();
        }
    }

    private void SetLengthMode()
    {
        SetMeasureMode(MeasureMode.LENGTH, StartMeasureForLength);
    }

    private void SetPointLineMode()
    {
        SetMeasureMode(MeasureMode.POINT_LINE, StartMeasureForPointLine);
    }

    private void SetAreaMode()
    {
        SetMeasureMode(MeasureMode.AREA, StartMeasureForArea);
    }

    private void SetHeightMode()
    {
        // Only height mode passes the cube with the hide flag, so leaving height by pressing it
        // again hides the cube's renderer.
        SetMeasureMode(MeasureMode.HEIGHT, StartMeasureForHeight, heightcube, true);
    }

    private void SetAngleMode()
    {
        SetMeasureMode(MeasureMode.ANGLE, StartMeasureForAngle);
    }

    /// <summary>
    /// The VR entry points pass vrmode true and no height cube; this class has no VR height entry.
    /// </summary>
    public void SetLengthMeasureModeInVR()
    {
        SetMeasureMode(MeasureMode.LENGTH, StartMeasureForLength, null, false, true);
    }

    public void SetPointLineModeInVR()
    {
        SetMeasureMode(MeasureMode.POINT_LINE, StartMeasureForPointLine, null, false, true);
    }

    public void SetAreaModeInVR()
    {
        SetMeasureMode(MeasureMode.AREA, StartMeasureForArea, null, false, true);
    }

    public void SetAngleModeInVR()
    {
        SetMeasureMode(MeasureMode.ANGLE, StartMeasureForAngle, null, false, true);
    }

    /// <summary>
    /// Pressing the current mode again works as an off switch and returns to NONE. Otherwise a new
    /// measurement starts: going from LENGTH to AREA, for example, stores AREA, so the length
    /// coroutine exits on its next check while the area one begins.
    /// </summary>
    private void SetMeasureMode(
        MeasureMode mode
        , System.Func<IEnumerator> measureProcess
        , GameObject heightCube = null
        , bool disableHeightCubeMeshRenderer = false, bool vrmode = false)
    {
        //豕ｨ逶ｮ荳ｭ縺ｮ繧ｵ繧､繧ｺ貂ｬ螳壹・繧ｹ繧ｯ繝ｪ繝励ヨ繧貞・蠢夜∈謚槭ョ繝｢
        if (_currentMeasureMode == mode)
        {
            _highlightModel.SetFlagWithMeasureMode(false);
            ResetState();
            _currentMeasureMode = MeasureMode.NONE;
            if (disableHeightCubeMeshRenderer && heightCube != null)
            {
                heightCube.GetComponent<MeshRenderer>().enabled = false;
            }
            return;
        }
        _highlightModel.SetFlagWithMeasureMode(true);
        foreach (var param in _measureParams)
        {
            param.Value.SetOFF();
        }

        // SetON must follow the SetOFF loop: all params share one picker, so the last SetPickable
        // call wins and leaves it pickable.
        _measureParams[mode].SetON();
        _currentMeasureMode = mode;
        SetActivePins(false);
        _value.GetComponent<Text>().enabled = true;

        _vertexController = _vertexControllerFactory.Create(_vertexGroup);
        _vertexController.InitVertexController(_vertexParent, _value, heightCube, mode, vrmode);
        // A coroutine runs up to its first yield inside StartCoroutine, so the mode must already
        // be stored or its loop would exit at once.
        StartCoroutine(measureProcess());
    }

    private void ResetObjectStruct()
    {
        BaseScript.DeleteChildrenOf(_vertexGroup);
        BaseScript.DeleteChildrenOf(_triangles);
        BaseScript.DeleteChildrenOf(_vertexParent);
        BaseScript.DeleteChildrenOf(_value.transform);
    }

    private void ResetUIFromMeasureMode()
    {
        SetActivePins(true);
        _value.GetComponent<Text>().text = "";
        _value.GetComponent<Text>().enabled = false;
    }

    private void SetActivePins(bool flg)
    {
        BaseScript.SetInteractiveChildrenOf(_pins, flg);
        BaseScript.SetInteractiveChildrenOf(_doses, flg);
    }

    private bool IsIgnoreKeys()
    {
        // Holding either Alt key pauses plotting without leaving the mode; the loops still yield
        // every frame.
        return 
            Input.GetKey(KeyCode.LeftAlt) ||
            Input.GetKey(KeyCode.RightAlt);
    }

    private IEnumerator StartMeasureForArea()
    {
        Debug.Log("StartMeasureForArea");
        // The scope is disposed when the loop exits, whether through a mode change or a break.
        using (new DisableCallbackScope(_picker))
        {
            while (_currentMeasureMode == MeasureMode.AREA)
            {
                if (false == IsIgnoreKeys())
                {
                    // A false result ends the loop but leaves _currentMeasureMode at AREA, so the
                    // next area press resets instead of starting over.
                    if (false == _vertexController.PlotArea(_picker.GetPosition()))
                    {
                        break;
                    }
                }
                yield return null;
            }
        }
    }

    private IEnumerator StartMeasureForLength()
    {
        using (new DisableCallbackScope(_picker))
        {
            while (_currentMeasureMode == MeasureMode.LENGTH)
            {
                if (false == IsIgnoreKeys())
                {
                    // No result is checked, so this loop ends only when the mode changes.
                    _vertexController.PlotVertexForLength(_picker.GetPosition());
                }
                yield return null;
            }
        }
    }

    private IEnumerator StartMeasureForPointLine()
    {
        using (new DisableCallbackScope(_picker))
        {
            while (_currentMeasureMode == MeasureMode.POINT_LINE)
            {
                if (false == IsIgnoreKeys())
                {
                    // As with area, a false result stops plotting while POINT_LINE stays the
                    // current mode.
                    if (false == _vertexController.PlotVertexForPointLine(_picker.GetPosition()))
                    {
                        break;
                    }
                }
                yield return null;
            }
        }
    }

    private IEnumerator StartMeasureForHeight()
    {
        using (new DisableCallbackScope(_picker))
        {
            while (_currentMeasureMode == MeasureMode.HEIGHT)
            {
                if (false == IsIgnoreKeys())
                {
                    _vertexController.PlotVertexForHeight(_picker.GetPosition());
                }
                yield return null;
            }
        }
    }

    private IEnumerator StartMeasureForAngle()
    {
        using (new DisableCallbackScope(_picker))
        {
            while (_currentMeasureMode == MeasureMode.ANGLE)
            {
                if (false == IsIgnoreKeys())
                {
                    // As with area, a false result stops plotting while ANGLE stays the current
                    // mode.
                    if (false == _vertexController.PlotVertexForAngle(_picker.GetPosition()))
                    {
                        break;
                    }
                }
                yield return null;
            }
        }
    }
}

/// <summary>
/// Pairs a mode button with its Image, its setter and the shared Picker; the Image's enabled state
/// shows whether the button is selected.
/// </summary>
class MeasureParam
{
    public Button _btn { get; set; }
    public Image _image { get; set; }
    private Action _action;
    private bool _isSelected = false;
    private Picker _picker;

    public MeasureParam(Button btn, Action action, Picker picker)
    {
        this._btn = btn;
        this._image = btn.GetComponent<Image>();
        this._action = action;
        _picker = picker;
    }

    public void ChangeBtnActive()
    {
        _isSelected = !_isSelected;
        if (_isSelected)
        {
            SetON();
        }
        else
        {
            SetOFF();
        }
        // The action runs after the visual flip, so the setter can override it, as SetMeasureMode
        // does by switching every param off before turning one on.
        this._action();
    }

    public void SetOFF()
    {
        _isSelected = false;
        _image.enabled = false;
        // Every param shares one picker, so switching any one off makes the picker non-pickable.
        _picker.SetPickable(false);
    }

    public void SetON()
    {
        _isSelected = true;
        _image.enabled = true;
        _picker.SetPickable(true);
    }
}

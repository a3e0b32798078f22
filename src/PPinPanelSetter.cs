/*
 * Holds the memo pin panel's controls, fills them with three-decimal text and reads the offset
 * back. It also switches the memo area between a compact layout and a wide layout. The constructor
 * records the rects' current sizes and button position as the compact layout and builds the wide
 * one from fixed widths, so it has to run while the panel is compact. ResetPinPanel clears every
 * field, collapses the layout and then removes the memo children under the memo parent.
 */
using UnityEngine;
using UnityEngine.Formats.Alembic.Importer;
using UnityEngine.UI;
using TMPro;

public class PPinPanelSetter : MonoBehaviour
{
    private InputField _pinNameInputField;
    private TMP_InputField _pinOffsetX;
    private TMP_InputField _pinOffsetY;
    private TMP_InputField _pinOffsetZ;
    private TMP_InputField _pinPosX;
    private TMP_InputField _pinPosY;
    private TMP_InputField _pinPosZ;

    /// <summary>
    /// Parses the three offset fields on every read. float.Parse throws FormatException on empty or
    /// non-numeric text, so the fields must hold numbers, such as the "0.000" that ResetPinPanel
    /// writes.
    /// </summary>
    public Vector3 memoOffsetVector3
    {
        get { return new Vector3(float.Parse(_pinOffsetX.text), float.Parse(_pinOffsetY.text), float.Parse(_pinOffsetZ.text)); }
    }

    private Button _pinPinSwitchDisplayBtn;
    private Button _pinDeleteBtn;

    private Slider _pinSlider;
    private TMP_InputField _pinScaleValue;

    //////////////////////////////////////ここからMemo用の、メモフィールドパネル操作////////////////////
    private RectTransform _memoExpandBtnRect;
    private RectTransform _memoScrollViewRect, _memonameInputFieldRect, _panelRect, _panelBgRect;
    private Transform _memosParent;
    /// <summary>
    /// Reads the panel's live width, so it gives 900 while expanded and the recorded compact width
    /// otherwise.
    /// </summary>
    private float _panelDefaultRectX
    {
        get { return _panelRect.sizeDelta.x; }
    }
    /// <summary>
    /// Wide width of the scroll view and the name field. From it the expand button moves to 800 and
    /// each memo field widens to 850.
    /// </summary>
    private float _parentRectXExp = 870f;
    /// <summary>
    /// Properties starting with _e hold the wide layout and those starting with _s hold the compact
    /// one. ScaleMemoField copies one set onto the rects.
    /// </summary>
    private Vector2 _eExpandedBtnPos { get; set; }
    private Vector2 _ePanelSize { get; set; }
    private Vector2 _ePanelBgSize { get; set; }
    private Vector2 _eScrollViewSize { get; set; }
    private Vector2 _eNameIFieldSize { get; set; }
    private Vector2 _sExpandedBtnPos { get; set; }
    private Vector2 _sPanelSize { get; set; }
    private Vector2 _sPanelBgSize { get; set; }
    private Vector2 _sScrollViewSize { get; set; }
    private Vector2 _sNameIFieldSize { get; set; }
    ///////////////////////////////////////ここまで///////////////////////////////////////////////////

    public PPinPanelSetter(InputField pinNameInputField, TMP_InputField pinOffsetX, TMP_InputField pinOffsetY,
        TMP_InputField pinOffsetZ, TMP_InputField pinPosX,
        TMP_InputField pinPosY, TMP_InputField pinPosZ, Button pinSwitchDisplayBtn
        , Button pinDeleteBtn, RectTransform memoExpandBtnRect,
        RectTransform memoScrollViewRect, RectTransform memonameInputFieldRect,
        RectTransform panelRect, Transform memosParent,
        Slider pinSlider, TMP_InputField pinScaleValue, RectTransform panelBgRect)
    {
        _pinNameInputField = pinNameInputField;
        _pinOffsetX = pinOffsetX;
        _pinOffsetY = pinOffsetY;
        _pinOffsetZ = pinOffsetZ;
        _pinPosX = pinPosX;
        _pinPosY = pinPosY;
        _pinPosZ = pinPosZ;

        _pinPinSwitchDisplayBtn = pinSwitchDisplayBtn;
        _pinDeleteBtn = pinDeleteBtn;

        _memoExpandBtnRect = memoExpandBtnRect;
        _memoScrollViewRect = memoScrollViewRect;
        _memonameInputFieldRect = memonameInputFieldRect;

        _panelRect = panelRect;
        _memosParent = memosParent;

        _pinSlider = pinSlider;
        _pinScaleValue = pinScaleValue;

        _panelBgRect = panelBgRect;

        //展開メモの展開小、展開大のそれぞれのサイズ設定
        _eExpandedBtnPos = new Vector2(_parentRectXExp - 70f,memoExpandBtnRect.anchoredPosition.y);
        _ePanelSize = new Vector2(900f, panelRect.sizeDelta.y);
        _ePanelBgSize = new Vector2(890f, panelBgRect.sizeDelta.y);
        _eScrollViewSize = new Vector2(_parentRectXExp, memoScrollViewRect.sizeDelta.y);
        _eNameIFieldSize = new Vector2(_parentRectXExp, memonameInputFieldRect.sizeDelta.y);

        // Compact values are copied from the rects at construction, so a later collapse restores
        // exactly what the panel had at that moment.
        _sExpandedBtnPos = new Vector2(memoExpandBtnRect.anchoredPosition.x,memoExpandBtnRect.anchoredPosition.y);
        _sPanelSize = new Vector2(panelRect.sizeDelta.x, panelRect.sizeDelta.y);
        _sPanelBgSize = new Vector2(panelBgRect.sizeDelta.x, panelBgRect.sizeDelta.y);
        _sScrollViewSize = new Vector2(memoScrollViewRect.sizeDelta.x, memoScrollViewRect.sizeDelta.y);
        _sNameIFieldSize = new Vector2(memonameInputFieldRect.sizeDelta.x, memonameInputFieldRect.sizeDelta.y);
    }

    public void SetMemoPinScale(float pinScale)
    {
        _pinSlider.value = pinScale;
        // F3 keeps three decimals, so 0.5 shows as "0.500". The text shows pinScale even when the
        // slider clamps the value to its range.
        _pinScaleValue.text = pinScale.ToString("F3");
    }

    public void SetMemoPinScaleFunction(GameObject target)
    {
        // Finds the PinScaleService on the slider or one of its parents and binds its slider and
        // field to target. If none is found this throws NullReferenceException.
        _pinSlider.GetComponentInParent<PinScaleService>().SetPinScaleService(target);
    }
    
    public void ResetPinPanel()
    {
        _pinNameInputField.text = "";
        _pinOffsetX.text = "0.000";
        _pinOffsetY.text = "0.000";
        _pinOffsetZ.text = "0.000";
        _pinPosX.text = "0.000";
        _pinPosY.text = "0.000";
        _pinPosZ.text = "0.000";
        SetPinSwitchBtnInteractible(true);
        _pinDeleteBtn.interactable = false;
        // Collapsing runs before the memo children are deleted, so ShrinkField still reaches the
        // memos that exist at this point.
        ScaleMemoField(false);
        ResetMemoParent();
    }

    public void SetPinOffsetUI(Vector3 p)
    {
        _pinOffsetX.text = p.x.ToString("F3");
        _pinOffsetY.text = p.y.ToString("F3");
        _pinOffsetZ.text = p.z.ToString("F3");
    }

    public void SetPinPosUI(Vector3 p)
    {
        _pinPosX.text = p.x.ToString("F3"); ;
        _pinPosY.text = p.y.ToString("F3"); ;
        _pinPosZ.text = p.z.ToString("F3"); ;
    }

    public void SetName(string name)
    {
        _pinNameInputField.text = name;
    }

    public void SetPinSwitchBtnInteractible(bool interactable)
    {
        _pinPinSwitchDisplayBtn.interactable = interactable;
    }

    public void ScaleMemoField(bool flg)
    {
        // GetComponentsInChildren skips inactive objects, so hidden memos keep their current field
        // size.
        MemoComponent[] memos = _memosParent.GetComponentsInChildren<MemoComponent>();
        if (flg)
        {
            //メモ入力欄周りの大きさを展開状態に広げる
            _memoExpandBtnRect.anchoredPosition = _eExpandedBtnPos;
            _panelRect.sizeDelta = _ePanelSize;
            _panelBgRect.sizeDelta = _ePanelBgSize;
            _memoScrollViewRect.sizeDelta = _eScrollViewSize;
            _memonameInputFieldRect.sizeDelta = _eNameIFieldSize;

            foreach (MemoComponent memo in memos)
            {
                // Memo fields get 850, which is twenty less than the wide scroll view width.
                memo.ExpandField(_parentRectXExp - 20f);
            }
        }
        else
        {
            _memoExpandBtnRect.anchoredPosition = _sExpandedBtnPos;
            _panelRect.sizeDelta = _sPanelSize;
            _panelBgRect.sizeDelta = _sPanelBgSize;
            _memoScrollViewRect.sizeDelta = _sScrollViewSize;
            _memonameInputFieldRect.sizeDelta = _sNameIFieldSize;

            foreach (MemoComponent memo in memos)
            {
                memo.ShrinkField();
            }
        }
    }

    public void ResetMemoParent()
    {
        CommonUtility.BaseScript.DeleteChildrenOf(_memosParent);
    }
}

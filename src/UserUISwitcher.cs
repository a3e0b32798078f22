/*
 * Shows or hides feature controls according to per-user settings. A User object, edited in the
 * inspector, holds a BtnMode for each feature. AddDictionary pairs the matching scene objects with
 * those modes. SwitchUIWith then makes each paired object active only when its mode is
 * BtnMode.Active. AddDictionary must be called before SwitchUIWith, or nothing changes.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UserUISwitcher : MonoBehaviour
{

    public string _userID;

    //ユーザーのIDとパス
    public string _userPass;

    /// <summary>
    /// Created once with this component, so the pairings stay in place until the component is
    /// destroyed.
    /// </summary>
    UIDictionary _uiDictionary = new UIDictionary();


    /// <summary>
    /// Maps UI objects to modes. Only _BtnModeDictionary is filled and read in this class; the
    /// input field maps are exposed for other code.
    /// </summary>
    public class UIDictionary
    {
        public Dictionary<GameObject, BtnMode> _BtnModeDictionary { get; set; } = new Dictionary<GameObject, BtnMode>();
        public Dictionary<InputField, TextMode> _InputFieldDictionary { get; set; } = new Dictionary<InputField, TextMode>();
        public Dictionary<TMP_InputField, TextMode> _TMPInputFieldDictionary { get; set; } = new Dictionary<TMP_InputField, TextMode>();
    }


    /// <summary>
    /// Serializable, so each mode can be set in the inspector; the Header and Tooltip attributes
    /// only change how the fields appear there.
    /// </summary>
    [Serializable]
    public class User
    {
        [Header("forCommon")]
        [Tooltip("比較オブジェクト機能（比較オブジェクトの表示・設置・削除")]
        public BtnMode personBtn;

        [Tooltip("ピンのサイズ調整機能")]
        public BtnMode pinscaleBtn;

        [Tooltip("背景色の変更・明るさ調整機能")]
        public BtnMode gradientBtn;

        [Tooltip("操作方法パネル")]
        public BtnMode informationBtn;

        [Tooltip("ビュー画面上の「測定機能」ボタン")]
        public BtnMode measureBtn;

        public BtnMode lengthBtn;
        public BtnMode heightBtn;
        public BtnMode AreaBtn;

        [Tooltip("ビュー画面上の「シーン登録」ボタン")]
        public BtnMode cameraBtn;

        [Header("DoseTab")]
        [Tooltip("pinパネル上の「Doseタブ」ボタン")]
        public BtnMode dosetabBtn;

        [Header("MemoTab")]
        [Tooltip("pinパネル上の「Memoタブ」ボタン")]
        public BtnMode memotabBtn;

        [Tooltip("pinパネル上のメモ用の「AddMemo」ボタン")]
        public BtnMode memoaddBtn;

        [Tooltip("pinパネル上のメモ用の「AddMemo」ボタン")]
        public BtnMode loginScreen;
    }

    /// <summary>
    /// The mode values are read from this object when AddDictionary runs.
    /// </summary>
    public User _uiBtnsAndTexts;

    /// <summary>
    /// ボタンとモードの辞書登録
    /// </summary>
    public void AddDictionary(
        Button _debrisWikiBtn,
        Button _personBtn,
        Button _pinScaleBtn,
        Button _informationBtn,
        Button _gradientBtn,
        GameObject _measureBtn,
        Button _cameraBtn,
        Button _doseexpansionBtn,
        Button _dosetabBtn,
        Button _dosepinswitchBtn,
        Button _doseaddpinBtn,
        Button _doseeditpinBtn,
        InputField _dosevalueText,
        InputField _dosemaxText,
        InputField _doseminText,
        Button _dosecolorBlueBtn,
        Button _dosecolorRedBtn,
        Button _dosecolorGreenBtn,
        Button _dosecolorYellowBtn,
        Button _dosecolorLightBlueBtn,
        Button _dosecolorWhiteBtn,
        Button _dosecolornavyBtn,
        TMPro.TMP_InputField _doseoffsetXText,
        TMPro.TMP_InputField _doseoffsetYText,
        TMPro.TMP_InputField _doseoffsetZText,
        Button _doseaddpolygonBtn,
        Button _doseokBtn,
        Button _dosecancelBtn,
        Button _dosetrashboxBtn,
        Button _memoexpansionBtn,
        Button _memotabBtn,
        Button _memopinswitchBtn,
        Button _memoaddpinBtn,
        Button _memoeditpinBtn,
        InputField _memonameText,
        Button _memocolorBlueBtn,
        Button _memocolorRedBtn,
        Button _memocolorGreenBtn,
        Button _memocolorYellowBtn,
        Button _memocolorLightBlueBtn,
        Button _memocolorWhiteBtn,
        Button _memocolornavyBtn,
        TMPro.TMP_InputField _memooffsetXText,
        TMPro.TMP_InputField _memooffsetYText,
        TMPro.TMP_InputField _memooffsetZText,
        Button _memoAddBtn,
        Button _memookBtn,
        Button _memocancelBtn,
        Button _memotrashboxBtn,
        GameObject _goLength,
        GameObject _goHeight,
        GameObject _goArea)
    {
        // Twelve objects are registered. Dictionary.Add throws if the same GameObject is added
        // twice, so calling AddDictionary a second time on the same component, or passing one
        // object for two features, throws an ArgumentException.
        _uiDictionary._BtnModeDictionary.Add(_personBtn.gameObject, _uiBtnsAndTexts.personBtn);

        _uiDictionary._BtnModeDictionary.Add(_pinScaleBtn.gameObject, _uiBtnsAndTexts.pinscaleBtn);

        _uiDictionary._BtnModeDictionary.Add(_informationBtn.gameObject, _uiBtnsAndTexts.informationBtn);

        _uiDictionary._BtnModeDictionary.Add(_gradientBtn.gameObject, _uiBtnsAndTexts.gradientBtn);

        // The length, height and area objects are registered directly as GameObjects, each with
        // its own mode.
        _uiDictionary._BtnModeDictionary.Add(_goLength, _uiBtnsAndTexts.lengthBtn);
        _uiDictionary._BtnModeDictionary.Add(_goHeight, _uiBtnsAndTexts.heightBtn);
        _uiDictionary._BtnModeDictionary.Add(_goArea, _uiBtnsAndTexts.AreaBtn);

        // _measureBtn is already a GameObject, and .gameObject returns that same object.
        _uiDictionary._BtnModeDictionary.Add(_measureBtn.gameObject, _uiBtnsAndTexts.measureBtn);

        _uiDictionary._BtnModeDictionary.Add(_cameraBtn.gameObject, _uiBtnsAndTexts.cameraBtn);

        _uiDictionary._BtnModeDictionary.Add(_dosetabBtn.gameObject, _uiBtnsAndTexts.dosetabBtn);

        _uiDictionary._BtnModeDictionary.Add(_memotabBtn.gameObject, _uiBtnsAndTexts.memotabBtn);

        _uiDictionary._BtnModeDictionary.Add(_memoAddBtn.gameObject, _uiBtnsAndTexts.memoaddBtn);

    }

    /// <summary>
    /// Applies the stored modes. Any mode other than BtnMode.Active deactivates its object.
    /// </summary>
    public void SwitchUIWith()
    {
        foreach (KeyValuePair<GameObject, BtnMode> kvp in _uiDictionary._BtnModeDictionary)
        {
            // Each object's active state is set from its own mode only.
            kvp.Key.gameObject.SetActive(kvp.Value == BtnMode.Active);
        }
    }

}

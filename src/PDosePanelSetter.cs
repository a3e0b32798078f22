/*
 * Holds the widgets of a dose editing panel and moves values between them and Vector3 data. The
 * constructor takes every input field, dropdown, the icon changer and both buttons. ResetDosePanel
 * empties the text fields, sets the dropdowns to their first entry and the coordinates to 0.000,
 * resets the icon and locks the delete button. Offset and position vectors are written as text
 * with three decimals, and doseOffsetVector3 reads the offset fields back.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PDosePanelSetter : MonoBehaviour
{
    private InputField _doseNameInputField;
    private InputField _doseAverageInputField;
    private InputField _doseMaxInputField;
    private InputField _doseMinInputField;
    private TMP_Dropdown _dosePrefixDropdown;
    private TMP_Dropdown _doseUnitDropdown;
    private TMP_Dropdown _doseUnit2Dropdown;
    private TMP_InputField _doseOffsetX;
    private TMP_InputField _doseOffsetY;
    private TMP_InputField _doseOffsetZ;
    private TMP_InputField _dosePosX;
    private TMP_InputField _dosePosY;
    private TMP_InputField _dosePosZ;
    private IconChanger _iconChanger;

    private Button _dosePinSwitchDisplayBtn;
    private Button _doseDeleteBtn;

    /// <summary>
    /// float.Parse uses the current culture and throws on empty or non-numeric text, so the offset
    /// fields must hold numbers such as the 0.000 that ResetDosePanel and SetDoseOffsetUI write.
    /// </summary>
    public Vector3 doseOffsetVector3 => new Vector3(float.Parse(_doseOffsetX.text), float.Parse(_doseOffsetY.text), float.Parse(_doseOffsetZ.text));

    public PDosePanelSetter(InputField doseNameInputField, InputField doseAverageInputField, InputField doseMaxInputField, InputField doseMinInputField, TMP_Dropdown dosePrefixDropdown, TMP_Dropdown doseUnitDropdown, TMP_Dropdown doseUnit2Dropdown, TMP_InputField doseOffsetX, TMP_InputField doseOffsetY, TMP_InputField doseOffsetZ, TMP_InputField dosePosX, TMP_InputField dosePosY, TMP_InputField dosePosZ, IconChanger iconChanger, Button dosePinSwitchDisplayBtn, Button doseDeleteBtn)
    {
        this._doseNameInputField = doseNameInputField;
        this._doseAverageInputField = doseAverageInputField;
        this._doseMaxInputField = doseMaxInputField;
        this._doseMinInputField = doseMinInputField;
        this._dosePrefixDropdown = dosePrefixDropdown;
        this._doseUnitDropdown = doseUnitDropdown;
        this._doseUnit2Dropdown = doseUnit2Dropdown;
        this._doseOffsetX = doseOffsetX;
        this._doseOffsetY = doseOffsetY;
        this._doseOffsetZ = doseOffsetZ;
        this._dosePosX = dosePosX;
        this._dosePosY = dosePosY;
        this._dosePosZ = dosePosZ;
        this._iconChanger = iconChanger;
        this._dosePinSwitchDisplayBtn = dosePinSwitchDisplayBtn;
        this._doseDeleteBtn = doseDeleteBtn;
    }

    public void ResetDosePanel()
    {
        _doseNameInputField.text = "";
        _doseAverageInputField.text = "";
        _doseMaxInputField.text = "";
        _doseMinInputField.text = "";
        _dosePrefixDropdown.value = 0;
        _doseUnitDropdown.value = 0;
        _doseUnit2Dropdown.value = 0;
        _doseOffsetX.text = "0.000";
        _doseOffsetY.text = "0.000";
        _doseOffsetZ.text = "0.000";
        _dosePosX.text = "0.000";
        _dosePosY.text = "0.000";
        _dosePosZ.text = "0.000";
        _iconChanger.ResetIcon();
        // After a reset the switch-display button is usable again while the delete button stays
        // disabled.
        SetDoseSwitchBtnInteractible(true);

        //髱櫁｡ｨ遉ｺ荳薙・豌ｸ邯壼喧繝懊ち繝ｳ縺ｯ鬨ｨ螻区ｶ育悉縺吶ｋ
        _doseDeleteBtn.interactable = false;

    }

    /// <summary>
    /// 邱ｨ髮・凾縺ｯ蛻､螳壹・陦後ｏ縺ｪ縺・ｉ縺・↓縺〒縺阪↑縺・◆繧・
    /// </summary>
    public void SetDoseOffsetUI(Vector3 p)
    {
        // F3 rounds to three decimals: 1.23456 shows as 1.235, and doseOffsetVector3 then returns
        // 1.235, not the original value.
        _doseOffsetX.text = p.x.ToString("F3");
        _doseOffsetY.text = p.y.ToString("F3");
        _doseOffsetZ.text = p.z.ToString("F3");
    }

    /// <summary>
    /// Position fields are only written here and in ResetDosePanel; nothing in this class reads
    /// them back.
    /// </summary>
    public void SetDosePosUI(Vector3 p)
    {
        _dosePosX.text = p.x.ToString("F3");
        _dosePosY.text = p.y.ToString("F3");
        _dosePosZ.text = p.z.ToString("F3");
    }

    public void SetDoseSwitchBtnInteractible(bool interactable)
    {
        _dosePinSwitchDisplayBtn.interactable = interactable;
    }
}

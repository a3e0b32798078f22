/*
 * Resets either the memo pin panel or the dose panel through the two setters passed in. After each
 * reset it turns the other panel's switch button back on.
 */
using UnityEngine;

public class PPanelSetter : MonoBehaviour
{
    private PDosePanelSetter _pDosePanelSetter;
    private PPinPanelSetter _pPinPanelSetter;

    public PPanelSetter(PDosePanelSetter pDosePanelSetter , PPinPanelSetter pPinPanelSetter)
    {
        _pDosePanelSetter = pDosePanelSetter;
        _pPinPanelSetter = pPinPanelSetter;
    }

    public void ResetMemoPanel()
    {
        _pPinPanelSetter.ResetPinPanel();
        _pDosePanelSetter.SetDoseSwitchBtnInteractible(true); //ResetPinPanelでもフラグがなぜか変わらないのでここで設定.

    }

    public void ResetDosePanel()
    {
        _pDosePanelSetter.ResetDosePanel();
        _pPinPanelSetter.SetPinSwitchBtnInteractible(true);//ResetDosePanelでもフラグがなぜか変わらないのでここで設定.
    }
}

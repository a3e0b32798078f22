/*
 * Builds one toggle per configured name under this object and keeps each toggle's state mirrored
 * in the matching index of the play controller's bSearchList. The first toggle starts on, and the
 * last toggle that is on cannot be turned off.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RadioBtnService : MonoBehaviour
{
    [SerializeField]
    PsPlayController _psPlayController;
    
    public List<GameObject> _radioBtns { get; set; } = new List<GameObject>();

    [SerializeField]
    List<string> _radioBtnName;

    [SerializeField]
    GameObject _radioBtnPrefab;

    private void Start()
    {
        SetRadioBtn();
        AddListenerToRadioBtns();
    }

    private void SetRadioBtn()
    {
        foreach(string name in _radioBtnName)
        {
            GameObject radioBtn = Instantiate(_radioBtnPrefab, this.gameObject.transform);
            radioBtn.GetComponentInChildren<Text>().text = name;
            // This runs before the listeners are attached in Start, so turning the first toggle on
            // here does not write to bSearchList.
            if(_radioBtns.Count == 0) { radioBtn.GetComponent<Toggle>().isOn = true; }
            _radioBtns.Add(radioBtn);
        }
    }

    private void AddListenerToRadioBtns()
    {
        foreach (GameObject item in _radioBtns)
        {
            // The flag is written before SetToggle checks whether any flag is still on.
            item.GetComponent<Toggle>().onValueChanged.AddListener((bool v) =>
            {
                
                SetSearchFlag(item, v);
                SetToggle(v, item);
            });
        }
    }

    /// <summary>
    /// If turning a toggle off leaves no flag on, the toggle is forced back on. Setting isOn raises
    /// onValueChanged again with true, which sets the flag back to true. For example, with only
    /// toggle 0 on, unticking it gives false, then isOn = true, then the flag is true again.
    /// </summary>
    private void SetToggle(bool isOn, GameObject radioBtn)
    {
        bool anySearchOn = false;
        foreach (bool searchOn in _psPlayController.bSearchList)
        {
            if (searchOn)
            {
                anySearchOn = true;
            }
        }
        if (anySearchOn)
        {
            radioBtn.GetComponent<Toggle>().isOn = isOn;
        }
        else
        {
            radioBtn.GetComponent<Toggle>().isOn = true;
        }
    }

    private void SetSearchFlag(GameObject item, bool isOn)
    {
        // The button's index in _radioBtns is used as the list index, so bSearchList needs at
        // least as many entries as there are buttons.
        _psPlayController.bSearchList[_radioBtns.IndexOf(item)] = isOn;
    }
}

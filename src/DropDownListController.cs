/*
 * Fills a Dropdown with the user ID of each child of _users, read from that child's
 * UserUISwitcher, and sizes the list template at 40 units per option. The label shows ID until a
 * selection closes the list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DropDownListController : MonoBehaviour, ISelectHandler
{
    [SerializeField] Canvas PasswordCanvas;
    [SerializeField] private GameObject DropDownList;
    [SerializeField] GameObject _users;
    [SerializeField] Dropdown _dropDown;
    [SerializeField] Text _labelText;
    [SerializeField] GameObject _template;

    bool isListOn;

    // Start is called before the first frame update
    void Start()
    {
        _labelText.text = "ID";
        SetUsers();
    }

    public void OnSelect(BaseEventData eventData)
    {
        // Each select of this object flips isListOn. On every second select the list counts as
        // closed, and the label takes the chosen option's text.
        if (eventData.selectedObject == gameObject)
        {
            isListOn = !isListOn;
            if (!isListOn)
            {
                _labelText.text = _dropDown.options[_dropDown.value].text;
            }
        }
    }

    private void SetUsers()
    {
        foreach (Transform item in _users.transform)
        {
            SetUser(item);
        }
    }

    void SetUser(Transform item)
    {
        var userId = item.GetComponent<UserUISwitcher>()._userID;
        _dropDown.options.Add(new Dropdown.OptionData(userId));
        SetHight(_template);
    }

    private void SetHight(GameObject obj)
    {
        var oldSize = obj.GetComponent<RectTransform>().sizeDelta;
        // Uses the full option count, existing entries included. For example, three users added to
        // an empty list end at a height of 120.
        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(oldSize.x, 40 * _dropDown.options.Count);
    }
}

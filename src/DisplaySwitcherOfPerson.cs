/*
 * Lets the user place a person marker at the point the raycast getter returns. The menu button
 * toggles both person mode and the menu; turning the mode on replaces the children of
 * _personParent with a fresh person and preview and starts a coroutine. While the mode lasts, that
 * coroutine moves the preview to the current hit each frame and, on left mouse release, puts the
 * person there and writes its coordinates into the position fields. The three offset fields move
 * the person's first child locally, falling back to 0 on empty or unparsable input.
 */
using CommonUtility;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VContainer;

public class DisplaySwitcherOfPerson : MonoBehaviour
{
    [SerializeField] private GameObject _personMenu;
    [SerializeField] private Button _menuBtn;
    [SerializeField] private GameObject _clippingBox;
    /// <summary>
    /// personMode is the coroutine's loop condition: clearing it, here or through
    /// DisActivatePerson, ends the loop at its next check.
    /// </summary>
    private bool personMode;
    private GameObject person;
    private GameObject personReview;

    [SerializeField] private Button _changeModeBtn;
    [SerializeField] private GameObject _personPrefab;
    [SerializeField] private GameObject _personParent;
    [SerializeField] private Text _position;
    [SerializeField] private TMP_InputField _posXInputField;
    [SerializeField] private TMP_InputField _posYInputField;
    [SerializeField] private TMP_InputField _posZInputField;


    [SerializeField] private TMP_InputField _offsetXInputField;
    [SerializeField] private TMP_InputField _offsetYInputField;
    [SerializeField] private TMP_InputField _offsetZInputField;

    [SerializeField] private GameObject _personReview;
    [SerializeField] private GameObject _personReviewParent;

    [SerializeField] private List<Sprite> icons;
    /// <summary>
    /// Set by VContainer through Construct; the placement code needs it before the mode is first
    /// turned on.
    /// </summary>
    private PRaycastHitGetter pRaycastHitGetter;

    public bool GetPersonMode()
    {
        return personMode;
    }

    [Inject]
    public void Construct(PRaycastHitGetter aPRaycastHitGetter)
    {
        pRaycastHitGetter = aPRaycastHitGetter;
    }

    public void ChangeMode()
    {
        personMode = !personMode;

        if (personMode)
        {
            // Clearing the parent first keeps just one person and one preview, since each
            // activation instantiates a new pair.
            BaseScript.DeleteChildrenOf(_personParent.transform);
            person = Instantiate(_personPrefab, _personParent.transform);
            personReview = Instantiate(_personReview, _personParent.transform);
            StartCoroutine(PersonEnumerator());
        }
        else
        {
            if (personReview)//生成されていない起動直後対策
            {
                // Turning the mode off hides only the preview; the placed person stays in the
                // scene until the next activation clears it.
                personReview.SetActive(false);
            }

        }
    }
    /// <summary>
    /// Only the flag changes; the menu, icon and preview are left as they are.
    /// </summary>
    public void DisActivatePerson()
    {
        personMode = false;
    }
    private IEnumerator PersonEnumerator()
    {
        while (personMode)
        {
            yield return null;
            // The first check runs on the frame after activation; while either Alt key is held,
            // neither the person nor the preview moves.
            if (!Input.GetKey(KeyCode.LeftAlt) && !Input.GetKey(KeyCode.RightAlt))
            {
                SetPerson();
                SetReviewPerson();
            }
        }
    }
    private void SetReviewPerson()
    {
        // The preview follows the pointer only while the person menu is active in the hierarchy.
        if (_personMenu.activeInHierarchy == true)
        {
            Vector3 _point = pRaycastHitGetter.GetRaycastHit(_clippingBox).point;
            Image _image = personReview.GetComponentInChildren<Image>();

            if (_image != null)
            {
                // A zero point is treated as no hit: when the preview has an Image, it is hidden
                // and the preview keeps its last position.
                if (_point == Vector3.zero)
                {
                    _image.enabled = false;
                    return;
                }

                if (_image.enabled == false)
                {
                    _image.enabled = true;
                }
            }
            personReview.transform.position = _point;
        }
    }

    private void SetPerson()
    {
        // Acts only on the frame the left button is released, so holding or dragging does not
        // place the person.
        if (!Input.GetMouseButtonUp(0)) return;

        Vector3 _point = pRaycastHitGetter.GetRaycastHit(_clippingBox).point;

        // Releases over the UI are ignored, as are zero points, which are treated as no hit.
        if (BaseScript.OnPointerEnteredInUI(5)) return;
       
        if (_point == Vector3.zero) return;

        person.transform.position = _point;

        UpdatePosition(_point);
    }
    private void UpdatePosition(Vector3 _rayPoint)
    {
        // F3 keeps three decimals, so 1.23456 becomes 1.235.
        _posXInputField.text = _rayPoint.x.ToString("F3");
        _posYInputField.text = _rayPoint.y.ToString("F3");
        _posZInputField.text = _rayPoint.z.ToString("F3");
    }
    void Start()
    {
        AddListenerToMenuBtn();
        AddListenersToOffsetInputFields();
        _personMenu.SetActive(false);
    }
    private void AddListenersToOffsetInputFields()
    {
        _offsetXInputField.onEndEdit.AddListener((string v) =>
        {
            // These handlers read person, which exists only after ChangeMode has turned the mode
            // on, and its first child must carry a RectTransform.
            GameObject personComponent = person.transform.GetChild(0).gameObject;
            Vector3 currentPosition = personComponent.GetComponent<RectTransform>().localPosition;
            try
            {
                // An empty field resets the X offset to 0 and writes 0.000 back; text that
                // float.Parse rejects, such as abc, lands in the catch with the same result, while
                // Y and Z keep their current values.
                if (_offsetXInputField.text == "")
                {
                    personComponent.GetComponent<RectTransform>().localPosition = new Vector3(0, currentPosition.y, currentPosition.z);
                    _offsetXInputField.text = 0.ToString("F3");
                }
                else
                {
                    personComponent.GetComponent<RectTransform>().localPosition = new Vector3(float.Parse(_offsetXInputField.text), currentPosition.y, currentPosition.z);
                }

            }
            catch (FormatException)
            {
                personComponent.GetComponent<RectTransform>().localPosition = new Vector3(0, currentPosition.y, currentPosition.z);
                _offsetXInputField.text = 0.ToString("F3");
            }
        });
        // Same rules as the X handler, applied to the Y component only.
        _offsetYInputField.onEndEdit.AddListener((string v) =>
        {
            GameObject personComponent = person.transform.GetChild(0).gameObject;
            Vector3 currentPosition = personComponent.GetComponent<RectTransform>().localPosition;
            try
            {
                if (_offsetYInputField.text == "")
                {
                    personComponent.GetComponent<RectTransform>().localPosition = new Vector3(currentPosition.x, 0, currentPosition.z);
                    _offsetYInputField.text = 0.ToString("F3");
                }
                else
                {
                    personComponent.GetComponent<RectTransform>().localPosition = new Vector3(currentPosition.x, float.Parse(_offsetYInputField.text), currentPosition.z);
                }

            }
            catch(FormatException)
            {
                personComponent.GetComponent<RectTransform>().localPosition = new Vector3(currentPosition.x, 0, currentPosition.z);
                _offsetYInputField.text = 0.ToString("F3");
            }

        });
        // Same rules as the X handler, applied to the Z component only.
        _offsetZInputField.onEndEdit.AddListener((string v) =>
        {
            GameObject personComponent = person.transform.GetChild(0).gameObject;
            Vector3 currentPosition = personComponent.GetComponent<RectTransform>().localPosition;
            try
            {
                if (_offsetZInputField.text == "")
                {
                    personComponent.GetComponent<RectTransform>().localPosition = new Vector3(currentPosition.x, currentPosition.y, 0);
                    _offsetZInputField.text = 0.ToString("F3");
                }
                else
                {
                    personComponent.GetComponent<RectTransform>().localPosition = new Vector3(currentPosition.x, currentPosition.y, float.Parse(_offsetZInputField.text));
                }
            }
            catch (FormatException)
            {
                personComponent.GetComponent<RectTransform>().localPosition = new Vector3(currentPosition.x, currentPosition.y, 0);
                _offsetZInputField.text = 0.ToString("F3");
            }

        });
    }

    private void AddListenerToMenuBtn()
    {
        // The mode flag and the menu's visibility are toggled separately here, and ShowOffMenu and
        // DisActivatePerson each change only one of them.
        _menuBtn.onClick.AddListener(() =>
        {
            ChangeMode();
            SwitchDisplayOfSelectMenu();
        });
    }

    private void SwitchDisplayOfSelectMenu()
    {
        _personMenu.SetActive(!_personMenu.activeInHierarchy);
        // Index 1 is the icon for the open menu and 0 for the closed one, so icons needs at least
        // two sprites.
        int iconIndex = _personMenu.activeInHierarchy ? 1 : 0;
        ChangeSprite(iconIndex);
    }

    private void ChangeSprite(int iconIndex)
    {
        gameObject.GetComponent<Image>().sprite = icons[iconIndex];
    }

    public GameObject GetPersonMenu()
    {
        return _personMenu;
    }

    public void ShowOffMenu()
    {
        _personMenu.SetActive(false);
        // activeInHierarchy is false right after SetActive(false), so this always selects icon 0.
        int iconIndex = _personMenu.activeInHierarchy ? 1 : 0;
        ChangeSprite(iconIndex);
    }
}

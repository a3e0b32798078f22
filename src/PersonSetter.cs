/*
 * Places a single person object where the user clicks. Switching the mode on clears _personParent,
 * spawns a new prefab instance and starts a coroutine. On each left click while the mode lasts,
 * the coroutine raycasts from the mouse, moves the person to the hit point and shows its
 * coordinates with two decimals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CommonUtility;
using TMPro;

public class PersonSetter : MonoBehaviour
{
    private bool personMode = false;
    private GameObject person;
    [SerializeField] private Button _changeModeBtn;
    [SerializeField] private GameObject _personPrefab;
    [SerializeField] private GameObject _personParent;
    [SerializeField] private Text _position;

    [SerializeField] private TMP_InputField _offsetXInputField;
    [SerializeField] private TMP_InputField _offsetYInputField;
    [SerializeField] private TMP_InputField _offsetZInputField;

    public void ChangeMode()
    {
        // Switching off only clears the flag; the placed person stays until the next switch-on
        // deletes it.
        personMode = !personMode;
        if (personMode == true)
        {
            BaseScript.DeleteChildrenOf(_personParent.transform);
            person = Instantiate(_personPrefab, _personParent.transform);
            StartCoroutine(PersonEnumerator());
        }
    }

    private void Start()
    {
    }

    public void DisActivatePerson()
    {
        personMode = false;
    }

    private IEnumerator PersonEnumerator()
    {
        while (personMode)
        {
            // Yielding first means the frame in which ChangeMode runs is skipped, so a click that
            // switched the mode on does not also place the person.
            yield return null;
            SetPerson();
        }
    }

    private void SetPerson()
    {
        if (Input.GetMouseButtonDown(0) == false) return;

        var hit = GetRaycasthit();

        var pos = hit.point;

        // Raycast leaves hit at its default when nothing is struck, so a zero point counts as a
        // miss, and a real hit at the origin is ignored too.
        if (pos == Vector3.zero) return;

        person.transform.position = pos;
        UpdatePosition(pos);
    }

    private RaycastHit GetRaycasthit()
    {
        Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit);
        return hit;
    }
    private void UpdatePosition(Vector3 _rayPoint)
    {
        _position.text =
            _rayPoint.x.ToString("F2") + "   "
          + _rayPoint.y.ToString("F2") + "   "
          + _rayPoint.z.ToString("F2");
    }
}

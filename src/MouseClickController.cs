/*
 * CheckMouseClick polls the left mouse button each frame while isOn is true. A press calls
 * SetTimer, which starts CountTime, and CountTime adds Time.deltaTime to time every frame until
 * isOn turns false.
 */
using System.Collections;
using UnityEngine;

public class MouseClickController : MonoBehaviour
{
    [SerializeField] private HighLightModel _highLightModel;
    [SerializeField] private WalkThroughController _walkThroughController;
    private bool isOn = true;

    private float time;
    private bool timeStarted;

    bool isSet;

    IEnumerator CheckMouseClick()
    {
        while (isOn)
        {
            if (Input.GetMouseButtonDown(0))
            {
                SetTimer();
            }
            if (Input.GetMouseButtonUp(0))
            {


            }
            yield return null;
        }

    }

    private void InitMode()
    {

    }

    /// <summary>
    /// タイマースタート
    /// </summary>
    void SetTimer()
    {
        // timeStarted is only ever set true, so later presses start no second counter and time
        // keeps growing from the first press.
        if (!timeStarted)
        {
            timeStarted = true;
            StartCoroutine(CountTime());
        }
    }

    IEnumerator CountTime()
    {
        while (isOn)
        {
            time += Time.deltaTime;
            yield return null;
        }
    }

    private void ChangeState()
    {
    }

    void SetHightLightMode()
    {

    }

    void SetWalkThroughMode()
    {

    }
}

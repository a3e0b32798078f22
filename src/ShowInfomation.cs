/*
 * Toggles an operation help canvas from a button; the canvas is shown exactly while the button is
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowInfomation : MonoBehaviour
{
    [SerializeField]
    GameObject _operationExpCanvas;

    [SerializeField]
    Button _btn;

    public void ShowCanvas()
    {
        // After the flip, an interactable button means the canvas is hidden, and a disabled button
        // means it is shown.
        _btn.interactable = !_btn.interactable;
        _operationExpCanvas.SetActive(!_btn.interactable);

    }

    public void ShowOffCanvas()
    {
        _btn.interactable = true;
        _operationExpCanvas.SetActive(false);
    }
}

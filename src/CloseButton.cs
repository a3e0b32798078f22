/*
 * On each click of the close button, hides the canvas and makes the information button clickable
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseButton : MonoBehaviour
{
    [SerializeField] Button _button;
    [SerializeField] Button _information;
    [SerializeField] GameObject _canvas;
    void Start()
    {
        _button.onClick.AddListener(() =>
        {
            _information.interactable = true;
            _canvas.SetActive(false);
        });
        
    }

    void Update()
    {
        
    }
}

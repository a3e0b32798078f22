/*
 * Makes this button select a display mode. On click, every Person under the person canvas switches
 * to tile mode or person mode according to _isTile, and every Image there gets the unselected
 * sprite. The selected frame then moves to this button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPersonSprite : MonoBehaviour
{
    [SerializeField] private Sprite _unSelectedSprite;
    [SerializeField] private Sprite _selectedSprite;
    [SerializeField] private SetPersonSprite _setPersonSprite;
    [SerializeField] private GameObject _personCanvas;
    [SerializeField] private Button _btn;
    [SerializeField] private GameObject _selectedFrame;
    [SerializeField] private bool _isTile;

    void Start()
    {
        _btn.onClick.AddListener(() =>
        {
            foreach (Person p in _personCanvas.GetComponentsInChildren<Person>())
            {
                if (_isTile)
                {
                    p.SetTileMode();
                }
                else
                {
                    p.SetPersonMode();
                }
            }

            foreach (Image image in _personCanvas.GetComponentsInChildren<Image>())
            {
                image.sprite = _unSelectedSprite;
            }

            // The parent's children include this object, so its own frame is hidden here and shown
            // again just below.
            foreach (SetPersonSprite sibling in gameObject.transform.parent.GetComponentsInChildren<SetPersonSprite>())
            {
                sibling.SetUnSelectedSprite();
            }

            SetSelectedSprite();
        });
    }

    public void SetSelectedSprite()
    {
        _selectedFrame.SetActive(true);
    }

    public void SetUnSelectedSprite()
    {
        _selectedFrame.SetActive(false);
    }
}

/*
 * Opens and closes the pin-scale menu from its button and swaps this object's Image sprite to
 * match. The sprite is index 1 of _icons while the menu is active in the hierarchy and index 0
 * otherwise, so _icons needs at least two sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DisplaySwitcherOfPinScaleMenu : MonoBehaviour
{
    [SerializeField] Button _menuBtn;
    [SerializeField] GameObject _pinScaleMenu;
    [SerializeField] List<Sprite> _icons;
    void Start()
    {
        AddListenerToMenuBtn();
    }

    private void AddListenerToMenuBtn()
    {
        _menuBtn.onClick.AddListener(() =>
        {
            SwitchDisplayOfSelectMenu();
        });
    }
    
    private void SwitchDisplayOfSelectMenu()
    {
        _pinScaleMenu.SetActive(!_pinScaleMenu.activeInHierarchy);
        // Reads activeInHierarchy, not the flag just set: if a parent is inactive, the menu stays
        // hidden and the icon stays at index 0.
        int iconIndex = _pinScaleMenu.activeInHierarchy ? 1 : 0;
        ChangeSprite(iconIndex);
    }
    
    public void ShowOffMenu()
    {
        _pinScaleMenu.SetActive(false);
        int iconIndex = _pinScaleMenu.activeInHierarchy ? 1 : 0;
        ChangeSprite(iconIndex);
    }
    
    private void ChangeSprite(int iconIndex)
    {
        gameObject.GetComponent<Image>().sprite = _icons[iconIndex];
    }
}

/*
 * Swaps an Image's sprite among three serialized sprites at indices 0, 1 and 2: add or clear
 * becomes OK, anything else becomes clear, and ResetIcon puts add back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IconChanger : MonoBehaviour
{
    [SerializeField] private List<Sprite> _icons;

    public Sprite AddAreaIcon => _icons[0];
    public Sprite OKIcon => _icons[1];
    public Sprite ClearIcon => _icons[2];

    public void SetIconImage(Image _img)
    {
        if (_img.sprite == AddAreaIcon || _img.sprite == ClearIcon)
        {
            _img.sprite = OKIcon;
        }
        else
        {
            _img.sprite = ClearIcon;
        }
    }

    public void ResetIcon()
    {
        this.gameObject.GetComponent<Image>().sprite = AddAreaIcon;
    }
}

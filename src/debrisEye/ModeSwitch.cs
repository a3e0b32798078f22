/*
 * Holds a desktop-or-VR flag for a button, starting in desktop mode. The label text stays "VR" in
 * both modes; the state shows only as color, red in desktop and gray in VR. The Button and label
 * are looked up again on each access.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace debrisEye
{
    [RequireComponent(typeof(Button))]
    public class ModeSwitch : MonoBehaviour
    {
        bool _isDesktopMode = true;

        public bool IsDesktopMode => _isDesktopMode;
        public Button Button => GetComponent<Button>();
        TextMeshProUGUI _label => GetComponentInChildren<TextMeshProUGUI>();

        public void SetVRMode()
        {
            _isDesktopMode = false;
            _label.text = "VR";
            _label.color = Color.gray;
        }
        
        public void SetDesktopMode()
        {
            _isDesktopMode = true;
            _label.text = "VR";
            _label.color = Color.red;
        }
    }
}

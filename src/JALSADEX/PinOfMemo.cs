/*
 * A memo pin that stores its name and, when clicked outside edit mode, sends itself to the parent
 * JALSADEXMgr's panel UI. ApplyPinData copies a pin table row into id, name, offset, position,
 * colour and scale, in the same way as the dose pin.
 */
using UnityEngine;
using UnityEngine.UI;
using VContainer;

namespace JALSADEX
{
    public class PinOfMemo : Pin
    {
        [SerializeField] private Button _button;
        private string _name;
        public string Name => _name;

        private void Start()
        {
            // Requires a JALSADEXMgr above this pin in the hierarchy.
            JALSADEXMgr mgr = GetComponentInParent<JALSADEXMgr>();

            _button.onClick.AddListener(() =>
            {
                // The manager is looked up once in Start and captured here, so a pin moved under
                // another manager later keeps the first one.
                if (mgr.InEditMode) { return; } 
                SelectPin();
            });
        }

        /// <summary>
        /// The name is kept in _name for the Name property, in addition to whatever the base class
        /// does with it.
        /// </summary>
        public override void SetName(string s)
        {
            base.SetName(s);
            _name = s;
            
        }

        public override void SelectPin()
        {
            // Selection needs an active object named "Panel", because GameObject.Find skips
            // inactive objects.
            if (!GameObject.Find("Panel")) { return; }
            base.SelectPin();
            GetComponentInParent<JALSADEXMgr>().SetMemoPinValueToPanelUI(this);
        }

        public void ApplyPinData(PinTableAccessor pin, float allpinScale)
        {
            SetId(pin.pin_id);
            SetName(pin.name);
            SetOffset(new Vector3(pin.ox, pin.oy, pin.oz));
            SetPosition(new Vector3(pin.x, pin.y, pin.z));
            SetColorType(pin.color);
            SetPinScale(pin.pin_scale);
            
            // The scale is allpinScale times pin_scale on every axis, for example 1.5 × 2 = 3.
            gameObject.GetComponent<RectTransform>().localScale = allpinScale*pin.pin_scale*Vector3.one;
        }
    }
}

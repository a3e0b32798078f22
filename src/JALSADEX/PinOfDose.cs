/*
 * A dose pin that owns a polygon controller and passes its show, hide, draw and clear calls on to
 * it. VContainer injects the manager and the polygon factory, then Init must run before any method
 * that touches _polygonController. Clicking the pin outside edit mode selects it and sends its
 * values to the manager's panel UI. ConveyPinInfoTo copies a dose table row into the pin's id,
 * name, offset, position, colour and scale.
 */
using System;
using debrisEye;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VContainer;

namespace JALSADEX
{
    public class PinOfDose : Pin
    {
        [SerializeField] private Button _button;
        private PolygonController _polygonController;
        private PolygonControllerFactory _polygonControllerFactory;
        private JALSADEXMgr _jalsadexMgr;

        public PolygonController PolygonController => _polygonController;
        public String Name => this.name;

        
        /// <summary>
        /// Called by VContainer when the pin is built through the resolver, for example by
        /// PinFactory; Init depends on the factory set here.
        /// </summary>
        [Inject]
        public void Construct(JALSADEXMgr jalsadexMgr, PolygonControllerFactory polygonControllerFactory)
        {
            _jalsadexMgr = jalsadexMgr;
            _polygonControllerFactory = polygonControllerFactory;
        }

        /// <summary>
        /// Each call creates a new polygon controller under polygonParent and sets colour type 3.
        /// </summary>
        public void Init(Transform polygonParent)
        {
            _polygonController = _polygonControllerFactory.Create(polygonParent);

            SetColorType(3);
        }

        private void Start()
        {
            _button.onClick.AddListener(() =>
            {
                // While the manager is in edit mode, clicks do not select the pin.
                if (_jalsadexMgr.InEditMode) { return; } 
                SelectPin();
            });
        }

        public override void SelectPin()
        {
            // GameObject.Find only returns active objects, so selection does nothing unless an
            // active object named "Panel" exists.
            if (!GameObject.Find("Panel"))
            { return; }
            base.SelectPin();

            SelectDosePin();
        }

        public void SelectDosePin()
        {
            _jalsadexMgr.SetDosePinValueToPanelUI(this);
        }

        /// <summary>
        /// Besides the base name, this renames both this GameObject and the polygon controller's
        /// object, so Init must already have created the controller.
        /// </summary>
        public override void SetName(string s)
        {
            base.SetName(s);
            name = s;
            _polygonController.name = s;
        }

        public void SetVisible(bool visible)
        {
            base.SetVisible(visible);
        }

        public virtual void ConveyPinInfoTo(DoseTableAccessor pin, float allpinScale)
        {
            SetId(pin.dose_id);
            SetName(pin.name);
            SetOffset(new Vector3(pin.ox, pin.oy, pin.oz));
            SetPosition(new Vector3(pin.x, pin.y, pin.z));
            SetColorType(pin.color);
            SetPinScale(pin.pin_scale);

            // The final scale multiplies the global pin scale by the row's own scale: allpinScale
            // 2 and pin_scale 0.5 give a localScale of (1,1,1). This needs a RectTransform on the
            // pin.
            gameObject.GetComponent<RectTransform>().localScale = Vector3.one*allpinScale* pin.pin_scale;
        }
        
        public void RemovePolygon()
        {
            _polygonController.Clear();
        }

        public bool HasPolygon()
        {
            return _polygonController.HasVertices();
        }

        public void StartDrawPolygon()
        {
            _polygonController.StartDrawPolygon();
        }

        public void StopDrawPolygon()
        {
            _polygonController.StopDrawPolygon();
        }

        /// <summary>
        /// Returns true only for more than three vertices: three vertices give false, four give
        /// true.
        /// </summary>
        public bool IsCollectPolygon()
        {
            return _polygonController.VertexController.Vertices.Count > 3;
        }

        public override void Show()
        {
            SetVisible(true);
            _polygonController.Show();
        }

        public override void Hide()
        {
            SetVisible(false);
            _polygonController.Hide();
        }
    }
}

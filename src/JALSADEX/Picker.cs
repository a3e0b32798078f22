/*
 * Moves a 3D probe to the point under the mouse each frame while picking is on. Holding Shift
 * snaps the probe to the nearest mesh vertex. A left click outside the given UI panels reports the
 * point and object name as a PickInfo. A one-shot callback, when set, takes that click instead of
 * the persistent callback and is then cleared. DisableCallbackScope sets DisableCallBack while a
 * using block is open, so the probe keeps following the mouse but no callback fires. Construct
 * must be called by injection before picking is switched on.
 */
using System;
using UnityEngine;
using VContainer;
using debrisEye.VR;

namespace JALSADEX
{
    public class DisableCallbackScope : IDisposable
    {
        readonly Picker _picker;
        
        public DisableCallbackScope(Picker picker)
        {
            _picker = picker;
            // Scopes do not count nesting: disposing an inner scope clears the flag while an outer
            // scope is still open.
            _picker.DisableCallBack = true;
        }
        
        public void Dispose()
        {
            _picker.DisableCallBack = false;
        }
    }
    
    public class Picker : MonoBehaviour
    {
        [SerializeField] RectTransform _pineditPanelRect;
        [SerializeField] RectTransform _btnmenu;
        [SerializeField] UnityEngine.Formats.Alembic.Importer.AlembicClippingBox _clippingBox;
        
        bool _pickable = false;
        public void SetPickable(bool v)
        {
            _pickable = v;
        }
        
        Action<PickInfo> _onPickEnd;
        Action<PickInfo> _onPickEndOneShot;
        public bool DisableCallBack { get; set; } = false;
        /// <summary>
        /// Assigning replaces any earlier handler rather than adding one. The handler passed in is
        /// also returned.
        /// </summary>
        public Action<PickInfo> OnPickEnd(Action<PickInfo> func) => _onPickEnd = func;
        public Action<PickInfo> OnPickEndOneshot(Action<PickInfo> func) => _onPickEndOneShot = func;

        PRaycastHitGetter RaycastHitGetter;
        debrisEye.Probe3D _probe3DBall;
        LaserPointer _laserPointer;
        
        [Inject]
        public void Construct(PRaycastHitGetter aPRaycastHitGetter, debrisEye.Probe3D probe3DBall, debrisEye.VR.LaserPointer laserPointer)
        {
            RaycastHitGetter = aPRaycastHitGetter;
            _probe3DBall = probe3DBall;
            _laserPointer = laserPointer;
        }
        
        public void ShowProbe(bool b)
        {
            _probe3DBall.Visible(b);
        }
        
        public Vector3 GetPosition()
        {
            return _probe3DBall.GetPosition();
        }
        
        bool GetInPanel(RectTransform rectTransform)
        {
            Vector3 mousePosition = Input.mousePosition;
            // A null camera is what RectTransformUtility expects for a screen-space overlay
            // canvas. The panel test then checks the local point against the rect's bounds.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, mousePosition, null, out var localMousePosition);
            return rectTransform.rect.Contains(localMousePosition);
        }
        
        private void Update()
        {
            if(_pickable)
            {
                // One raycast per frame; clicks over either panel fire no callback.
                AvoidRayOf(_pineditPanelRect, _btnmenu);
            }
        }
        
        void AvoidRayOf(params RectTransform[] rectTransforms)
        {
            // On a miss the RaycastHit has no transform, which the two lines below turn into zero
            // and empty values.
            RaycastHit rcastHit = RaycastHitGetter.GetRaycastHit(_clippingBox.gameObject);
            Vector3 hitPoint = (rcastHit.transform) ? rcastHit.point : Vector3.zero;
            string hitObjName = (rcastHit.transform) ? rcastHit.transform.name : "";
            // A hit at exactly the world origin is treated the same as no hit, so the probe stays
            // where it was.
            if (hitPoint == Vector3.zero) return;
            if (hitObjName == "") return;
        
            if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                // Needs a MeshFilter on the hit collider's object. Each vertex is taken to world
                // space before its distance is measured.
                var verts = rcastHit.collider.GetComponent<MeshFilter>().mesh.vertices;
                Vector3 nearVertPos = Vector3.zero;
                float minDis = float.PositiveInfinity;
                foreach (var vert in verts)
                {
                    var vertWorldPos = rcastHit.collider.transform.TransformPoint(vert);
                    var dist = (hitPoint - vertWorldPos).magnitude;
                    if ((hitPoint - vertWorldPos).magnitude < minDis)
                    {
                        minDis = dist;
                        nearVertPos = vertWorldPos;
                    }
                }
                
                Vector3 vertWorldPos_onScreen = Camera.main.WorldToScreenPoint(nearVertPos);
                Vector3 onScreen = Camera.main.WorldToScreenPoint(hitPoint);
                // Snaps only if the vertex lies within 50 screen pixels of the hit. For example, a
                // vertex drawn 30 px away replaces hitPoint, while one 80 px away leaves the hit
                // point and turns snapping off.
                if ((vertWorldPos_onScreen - onScreen).magnitude < 50f)
                {
                    hitPoint = nearVertPos;
                    _probe3DBall.Snapping(true);
                }
                else
                {
                    _probe3DBall.Snapping(false);
                }
            }
            else
            {
                _probe3DBall.Snapping(false);
            }
            
            // Worked out before the probe moves, and used only to block the click below.
            bool mousePosInTargetRect = Array.Exists(rectTransforms, GetInPanel);
            _probe3DBall.SetPosition(hitPoint);

            // The probe has already been moved, so this flag and Left Alt suppress only the click
            // callbacks.
            if (DisableCallBack) return;
            if (Input.GetKey(KeyCode.LeftAlt)) return;
            
            if (Input.GetMouseButtonDown(0) && !mousePosInTargetRect)
            {
                var info = new PickInfo { Pos = hitPoint, Name = hitObjName };
                if (_onPickEndOneShot != null)
                {
                    // The one-shot handler is consumed and the method returns, so the persistent
                    // handler does not see this click.
                    _onPickEndOneShot(info);
                    _onPickEndOneShot = null;
                    return;
                }

                _onPickEnd?.Invoke(info);
            }
        }
    }
}

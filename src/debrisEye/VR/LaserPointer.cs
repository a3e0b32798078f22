/*
 * Draws a thin laser beam from its parent and drives the UI buttons it points at. Each frame
 * Update sizes the beam and rebuilds a ray from the parent's position along the beam's forward
 * axis. It casts that ray against the UI layer only, sends pointer-enter to a button it hits and
 * pointer-exit to the previous button when the target changes. Two R3 streams sample SteamVR
 * actions every frame to find press edges. A UI press clicks the current button or, with none
 * under the beam, raises the push flag that Push exposes and that tints the beam. The cancel edge
 * raises the cancel flag.
 */
using UnityEngine;
using R3;
using Valve.VR;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

namespace debrisEye.VR
{
    public class LaserPointer : MonoBehaviour
    {
        /// <summary>
        /// Thickness and length become the beam's local scale on x/y and z.
        /// </summary>
        [SerializeField] float _thickness = 0.002f;
        [SerializeField] Color _color = default;
        [SerializeField] Color _clickColor = Color.green;
        [SerializeField] float _length = 100f;
        [SerializeField] TextMeshProUGUI _state;
        [SerializeField] SteamVR_Action_Boolean _interactWithUI = default;
        [SerializeField] SteamVR_Action_Boolean _interactCancel = default;
        [SerializeField] SteamVR_Action_Boolean _interactGrip = default;

        Button _current;

        Button _previous;

        Material _material;

        Ray _ray;

        public Ray PointerRay => _ray;

        bool _active;

        public bool Active => _active;

        bool _isPush;
        bool _isCancel;
        bool _isGrip;

        public bool Push()
        {
            return _isPush;
        }

        public bool Cancel()
        {
            return _isCancel;
        }

        public bool Grip()
        {
            try
            {
                // Reads the live grip state instead of a press edge. Any exception from the action
                // is reported as not gripping.
                return _interactGrip.GetState(SteamVR_Input_Sources.Any);
            }
            catch
            {
                return false;
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            // A kinematic body gives the beam a Rigidbody that physics does not move.
            gameObject.AddComponent<Rigidbody>().isKinematic = true;

            _material = new Material(Shader.Find("Unlit/Color"));

            _material.SetColor("_Color", _color);

            GetComponent<MeshRenderer>().material = _material;

            // Pairwise pairs each frame's state with the frame before, so a press is the change
            // from false to true. _isPush is cleared on every sample, so it stays true for one
            // frame only, and only when no button is targeted.
            Observable.EveryUpdate().Select(_ => _interactWithUI.state).Pairwise().Subscribe(p =>
            {
                _isPush = false;

                if (!p.Previous && p.Current)
                {
                    if(_current!=null)
                    {
                        
                        ExecuteEvents.Execute(_current.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

                        return;
                    }
                    _isPush = true; 
                }

            }).AddTo(this);


            Observable.EveryUpdate().Select(_ => _interactCancel.state).Pairwise().Subscribe(p =>
            {
                // True only on the frame the cancel action goes down.
                _isCancel = !p.Previous && p.Current;

            }).AddTo(this);




        }

        // Update is called once per frame
        void Update()
        {
            // The click colour shows only on the single frame that _isPush is set.
            _material.SetColor("_Color", _isPush ? _clickColor : _color);

            transform.localScale = new Vector3(_thickness, _thickness, _length);
            // Centering at half the length puts the near end at the parent when the mesh is one
            // unit long. For example, a length of 100 gives z = 50.
            transform.localPosition = new Vector3(0, 0, _length / 2);
            _ray.origin = transform.parent.position;
            // A Vector3 multiplied by a Matrix4x4 becomes a Vector4 with w = 0, so translation is
            // ignored. Normalising then removes the z scale of the length.
            _ray.direction = (transform.localToWorldMatrix * Vector3.forward).normalized;
            // Cleared first so a button counts as current only on frames the ray hits it.
            _current = null;


            var mask= 1 << LayerMask.NameToLayer("UI");
            // The cast distance is unlimited, so hits are not bounded by the drawn beam length.
            if (Physics.Raycast(_ray, out var hit, float.PositiveInfinity, mask))
            {
                if (hit.collider.gameObject.TryGetComponent<Button>(out var cur))
                {
                    ExecuteEvents.Execute(cur.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
                    _current = cur;
                }
            }

            // Exit is sent only when the target changes, while enter is sent on every frame the
            // ray hovers.
            if (_previous != _current)
            {
                if (_previous != null)
                {
                    ExecuteEvents.Execute(_previous.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
                }
                _previous = _current;
            }

        }
    }
}

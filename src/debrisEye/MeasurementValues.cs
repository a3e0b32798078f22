/*
 * Shows one measurement readout, such as a length, an angle or an area, as text with two decimals
 * and a unit, and can also show the X, Y and Z parts of a length in three MeasurementElementValue
 * rows. Callers set the value and a world position. LateUpdate then places the readout at that
 * position every frame, turns it to match the main camera, and scales it by the camera distance so
 * it stays about the same size on screen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace debrisEye
{
    /// <summary>
    /// One axis row of a readout, turned on or off through its GameObject by MeasurementValues.
    /// </summary>
    public class MeasurementElementValue : MonoBehaviour
    {
        [SerializeField] private Text _value;

        public void Visible(bool b)
        {
            gameObject.SetActive(b);
        }

        /// <summary>
        /// 辺の長さを表示する
        /// </summary>
        /// <param name="v"></param>
        public void SetValue(float v)
        {
            // Plain number with no unit, e.g. 1.234f shows as "1.23".
            _value.text = string.Format("{0:F2}", v);
        }
    }

    public class MeasurementValues : MonoBehaviour
    {
        [SerializeField] private Text _length;
        [SerializeField] MeasurementElementValue _elemX;
        [SerializeField] MeasurementElementValue _elemY;
        [SerializeField] MeasurementElementValue _elemZ;

        /// <summary>
        /// Scale for each unit of camera distance, e.g. at a distance of 4 the scale is 4 × 0.0025
        /// = 0.01.
        /// </summary>
        [SerializeField] private float _orgSize = 0.0025f;
        Vector3 _position = Vector3.zero;
        Vector3 _offset = Vector3.zero;

        public void SetPosition(Vector3 v)
        {
            // Stored only; the transform moves in the next LateUpdate.
            _position = v;
        }


        public void Visible(bool b)
        {
            gameObject.SetActive(b);
        }

        void VisibleElem(bool b)
        {
            _elemX.Visible(b);
            _elemY.Visible(b);
            _elemZ.Visible(b);
        }

        /// <summary>
        /// 辺の長さを表示する
        /// </summary>
        /// <param name="v"></param>
        public void SetLength(float v)
        {
            _length.text = string.Format("{0:F2}[m]", v);
            // A single value has no axis parts, so the rows are hidden.
            VisibleElem(false);
        }

        public void SetLength(float v, Vector3 elem)
        {
            // Order matters: SetLength hides the rows and SetElements shows them again, so the
            // other way round would leave them hidden.
            SetLength(v);
            SetElements(elem);
        }

        /// <summary>
        /// 頂点の角度を表示する
        /// </summary>
        /// <param name="v"></param>
        public void SetAngle(float v)
        {
            _length.text = string.Format("{0:F2}[°]", v);
            VisibleElem(false);
        }
        /// <summary>
        /// 平面の面積を表示する
        /// </summary>
        /// <param name="v"></param>
        public void SetArea(float v)
        {
            _length.text = string.Format("{0:F2}[m²]", v);
            VisibleElem(false);
        }

        public void SetPivot(float slope)
        {
            // CommonScript.GetCanvasSlope で見た時に角度が正なら pivot は ( 0f, 1f )
            (this.gameObject.transform as RectTransform).pivot =
                new Vector2(0, slope > 0 ? 1 : 0);
        }

        void SetElements(Vector3 e)
        {
            VisibleElem(true);
            _elemX.SetValue(e.x);
            _elemY.SetValue(e.y);
            _elemZ.SetValue(e.z);
        }
        void LateUpdate()
        {
            var dist = (Camera.main.transform.position - transform.position).magnitude;
            // The clamp keeps the scale within the camera's clip range, e.g. a distance of 0 with
            // a near plane of 0.3 still gives a scale of 0.00075.
            dist = Mathf.Clamp(dist, Camera.main.nearClipPlane, Camera.main.farClipPlane);
            transform.localScale = Vector3.one * _orgSize * dist;

            transform.position = _position + _offset;
            // Copying the camera rotation keeps the text facing the viewer.
            transform.rotation = Camera.main.transform.rotation;

        }
    }
}

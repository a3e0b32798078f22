/*
 * Screen-space marker. Each LateUpdate places it at the main camera's screen projection of the
 * world position plus the offset; it is square, and blue or red shows whether snapping is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProbeImage : MonoBehaviour
{
    [SerializeField] private Image _image;
    Vector3 _position = Vector3.zero;
    Vector3 _offset = Vector3.zero;

    public void SetSize(float v) => (transform as RectTransform).sizeDelta = new Vector2(v, v);
    public void SetPosition(Vector3 v) => _position = v;
    public void SetOffset(Vector3 v) => _offset = v;
    public void SetSnapping(bool b) => _image.color = (b) ? Color.blue : Color.red;

    public void LateUpdate()
    {
        transform.position = Camera.main.WorldToScreenPoint(_position + _offset);
    }

}

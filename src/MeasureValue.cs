/*
 * Moves this object every LateUpdate to the last position given, plus an offset that stays zero.
 */
using UnityEngine;

public class MeasureValue : MonoBehaviour
{
    private Vector3 _position = Vector3.zero;
    private Vector3 _offset = Vector3.zero;

    public void SetPosition(Vector3 v)
    {
        _position = v;
    }

    void LateUpdate()
    {
        this.transform.position = _position + _offset;
    }
}

/*
 * Moves _target by each drag event's pointer delta in x and y, so dragging this element carries
 * _target along; z is unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 浮動しているモデルパネルの処理
/// </summary>
public class PsFloatingModelPanel : MonoBehaviour, IDragHandler
{
    [SerializeField] private Transform _target;
    public void OnDrag(PointerEventData eventData)
    {
        _target.transform.position += new Vector3(eventData.delta.x, eventData.delta.y, 0);
    }
}

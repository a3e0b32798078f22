/*
 * Removes the menu by destroying its own GameObject as soon as the pointer leaves its area.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EditMenu : MonoBehaviour, IPointerExitHandler
{
    public string _numForDelete;
    public GameObject _objForDelete;

    public void OnPointerExit(PointerEventData eventData)
    {
        Destroy(this.gameObject);
    }

}

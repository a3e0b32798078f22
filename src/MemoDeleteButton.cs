/*
 * A delete button placed by RightClickButton. Clicking it deletes the owning memo's database row
 * and destroys the memo object; moving the pointer off it destroys only the button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using JALSADEX;

public class MemoDeleteButton : MonoBehaviour,IPointerExitHandler
{
    [SerializeField]
    Button btn;
    private void Start()
    {
        // The memo with its MemoComponent must be the grandparent, since RightClickButton creates
        // this button as a child of its own object.
        Transform memoprefab = this.transform.parent.parent;
        MemoComponent MemoCmp = memoprefab.gameObject.GetComponent<MemoComponent>();
        DBaccessManager DBaccessMgr = GameObject.Find("JALSADEX").GetComponent<DBaccessManager>();
        btn.onClick.AddListener(() =>
        {
            DBaccessMgr.DeleteMemo(MemoCmp.memoId);
            Destroy(memoprefab.gameObject);
        });
    }
    /// <summary>
    /// The button exists only while the pointer stays over it.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        Destroy(gameObject);
    }
}

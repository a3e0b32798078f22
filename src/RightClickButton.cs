/*
 * On any click, removes an existing delete button under this object. Then, for a non-left click in
 * edit mode, places a new one at the pointer.
 */
using JALSADEX;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class RightClickButton : MonoBehaviour, IPointerClickHandler
{
    public GameObject buttonPrefab; //ボタンのプレハブ

    public void OnPointerClick(PointerEventData eventData) //ポインタをクリックした時
    {
        //削除ボタンが存在するなら消す
        JALSADEXMgr mgr = GameObject.Find("JALSADEX").GetComponent<JALSADEXMgr>();
        // Instantiate adds "(Clone)" to the prefab name, so this finds the button placed by an
        // earlier click; there is never more than one.
        Transform t = transform.Find("MemoDeleteButtonPrefab(Clone)");
        if (t != null)
        {
            Destroy(t.gameObject);
        }

        // Left clicks, and any click outside edit mode, only remove the old button.
        if (eventData.button == PointerEventData.InputButton.Left || !mgr.InEditMode)
        {
            return;
        }


        //マウスの位置に削除ボタンを生成
        Vector2 mausePos = eventData.position;
        Instantiate(buttonPrefab, mausePos, Quaternion.identity, transform);
    }
}

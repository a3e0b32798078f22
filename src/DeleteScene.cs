/*
 * On a click of this button, deletes the capture row whose id the parent EditMenu holds, then
 * destroys that menu's target object and this button's parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeleteScene : MonoBehaviour
{
    [SerializeField] Button _btnForDelete;
    // Start is called before the first frame update
    void Start()
    {
        DBaccessManager DBaccessMgr = GameObject.Find("JALSADEX").GetComponent<DBaccessManager>();
        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            DBaccessMgr.DeleteCapture(this.gameObject.GetComponentInParent<EditMenu>()._numForDelete);
            Destroy(gameObject.GetComponentInParent<EditMenu>()._objForDelete);
            Destroy(gameObject.transform.parent.gameObject);
        });
    }
}

/*
 * Opens and closes the scene registration menu from a button. Each toggle removes the SetScene
 * entries, asks the manager to load scene data from the database, rebuilds the layouts, swaps the
 * button icon and sets whether the menu's buttons can be clicked.
 */
using CommonUtility;
using JALSADEX;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VContainer;

public class RegisterMenu : MonoBehaviour
{
    [SerializeField]
    GameObject _menu;

    [SerializeField]
    Button _btn;

    [SerializeField]
    List<Sprite> _icons;

    private JALSADEXMgr _jalsadexMgr;

    [Inject]
    public void Construct(
        JALSADEXMgr jalsadexMgr)
    {
        _jalsadexMgr = jalsadexMgr;
    }

    // Start is called before the first frame update
    void Start()
    {

        _btn.onClick.AddListener(() =>
        {
            ShowMenuForRegister();
        });
    }

    public void ShowMenuForRegister()
    {

        // The menu's new state decides everything below: the icon index, and whether the buttons
        // can be clicked.
        _menu.SetActive(!_menu.activeInHierarchy);
        // Destroy takes effect at the end of the frame, so the old entries still exist while the
        // scene data is loaded below. Without includeInactive, GetComponentsInChildren finds
        // nothing in a menu that was just hidden.
        foreach(SetScene button in _menu.GetComponentsInChildren<SetScene>())
        {
            Destroy(button.gameObject);
        }

        _jalsadexMgr.SetSceneDataFromDB();
        
        foreach(GameObject obj in BaseScript.GetAllChildrenOf(_menu))
        {
            BaseScript.UpdateLayOut(obj.transform);
        }

        // Index 1 is the open icon and 0 is the closed one, so _icons needs at least two sprites.
        int iconIndex = _menu.activeInHierarchy?1:0;
        ChangeSprite(iconIndex);

        //ボタン内部の処理を有効無効

        foreach (Button btn in _menu.GetComponentsInChildren<Button>())
        {
            btn.interactable = _menu.activeInHierarchy ? true : false;
        }

        
    }

    /// <summary>
    /// 1:open    0:close
    /// </summary>
    /// <param name="iconIndex"></param>
    void ChangeSprite(int iconIndex)
    {
        gameObject.GetComponent<Image>().sprite = _icons[iconIndex];
    }

    public void ResetMenu()
    {
        // Hides the menu and shows the closed icon without reloading any scene data.
        _menu?.SetActive(false);
        ChangeSprite(0);
    }
}

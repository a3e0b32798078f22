/*
 * Drives a two-tab pin screen. InitPinTabPanel pairs TabBtns[0], Panels[0] and _memoIcons as the
 * memo tab, and TabBtns[1], Panels[1] and _doseIcons as the dose tab, hooks each button to
 * ChangeTab, then hides both panels and shows the memo one. ChangeTab does nothing while the
 * manager is in edit or add mode. Otherwise it clears highlighting on every child of _pins and
 * _doses, has the parent JALSADEXMgr reset its panels, swaps the active panel and icon, and
 * relayouts the panels. InitPinTabPanel must run before ChangeToMemoTab or ChangeToDoseTab, since
 * both index _pintabs.
 */
using JALSADEX;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CommonUtility;

/// <summary>
/// ピンに関するタブ画面を取り扱う
/// </summary>

public class PinTabController : MonoBehaviour
{
    /// <summary>
    /// Only its InEditMode and InAddMode flags are read here, and either one blocks tab switching.
    /// </summary>
    [SerializeField] private JALSADEXMgr jalsadexMgrClass;

    /// <summary> ピンの格納場所 </summary>
    [Header("ForInitializingPinsUI")]
    [SerializeField] private GameObject _pins;

    /// <summary> ドーズピンの格納場所 </summary>
    [SerializeField] private GameObject _doses;

    [Header("ForChangingPanelBtnUI")]
    /// <summary> タブボタン </summary>
    [SerializeField] private List<Button> TabBtns;

    /// <summary> タブに関連するパネル </summary>
    [SerializeField] private List<GameObject> Panels;

    /// <summary> メモ用アイコン </summary>
    [SerializeField] private List<Sprite> _memoIcons;

    /// <summary> ドーズ用アイコン </summary>
    [SerializeField] private List<Sprite> _doseIcons;

    /// <summary> パネルを格納するリスト </summary>
    private List<PinTabPanel> _pintabs = new List<PinTabPanel>();


    /// <summary>
    /// ボタンとパネルを紐づけしてリストに格納する、リスナーの設定等を行う
    /// </summary>
    public void InitPinTabPanel()
    {
        // Index 0 and 1 of TabBtns, Panels and each icon list must exist, and each icon list holds
        // the selected sprite first and the unselected one second.
        var memopanel = new PinTabPanel(TabBtns[0], Panels[0], _memoIcons);
        _pintabs.Add(memopanel);
        var dosepanel = new PinTabPanel(TabBtns[1], Panels[1], _doseIcons);
        _pintabs.Add(dosepanel);

        AddListenerToTabBtns();
        SetDisActivePanels();
        // Hiding both before showing one leaves the memo panel as the only active one of the two.
        SetActivePanel(_pintabs[0]);
    }

    /// <summary>
    /// パネルを切り替えるボタンにリスナーを追加
    /// </summary>
    private void AddListenerToTabBtns()
    {
        foreach (var pintab in _pintabs)
        {
            AddListenerToBtn(pintab);
        }
    }

    private void AddListenerToBtn(PinTabPanel pintab)
    {
        // Each call has its own pintab parameter, so every lambda captures its own tab rather than
        // a shared loop variable.
        pintab._tabBtn.onClick.AddListener(() => ChangeTab(pintab));
    }

    /// <summary>
    /// メモタブに切り替える機能
    /// </summary>
    public void ChangeToMemoTab()
    {
        ChangeTab(_pintabs[0]);
    }

    /// <summary>
    /// ドーズタブに切り替える機能
    /// </summary>
    public void ChangeToDoseTab()
    {
        ChangeTab(_pintabs[1]);
    }

    /// <summary>
    /// パネルへの切り替え機能
    /// </summary>
    /// <param name="pintab"></param>
    private void ChangeTab(PinTabPanel pintab)
    {
        // Returning early leaves the current tab, highlights and panels as they were.
        if (jalsadexMgrClass.InEditMode || jalsadexMgrClass.InAddMode)
        {
            return;
        }

        // Highlights and panels are cleared before the switch, so nothing selected on the old tab
        // carries over.
        ResetPins();
        ResetPanel();
        SetDisActivePanels();
        SetActivePanel(pintab);

        // パネル内の全要素のレイアウトを更新
        foreach (var TabContents in Panels)
        {
            // Relayouts each object GetAllChildrenOf returns for every panel, hidden ones
            // included.
            foreach (var ChildrenObj in CommonUtility.BaseScript.GetAllChildrenOf(TabContents))
            {
                CommonUtility.BaseScript.UpdateLayOut(ChildrenObj.transform);
            }
        }
    }

    private void ResetPanel()
    {
        // JALSADEXMgr is looked up among the parents on each call, not taken from jalsadexMgrClass.
        var jalsadexMgr = GetComponentInParent<JALSADEXMgr>();
        jalsadexMgr.SwitchInteractable(false);
        jalsadexMgr.ResetPanelOfDose(); 
        jalsadexMgr.ResetPanelOfMemo();
    }

    private void ResetPins()
    {
        HighlightOffOfPins();
        HighlightOffOfDoses();
    }

    private void HighlightOffOfPins()
    {
        if (_pins.transform.childCount == 0) // ピンの格納場所が空ならリターン
        {
            return;
        }

        for (int i = 0; i < _pins.transform.childCount; i++)
        {
            // Each child of _pins is read as a PinOfMemo.
            _pins.transform.GetChild(i).GetComponent<PinOfMemo>().Highlight(false);
        }
    }
    
    private void HighlightOffOfDoses()
    {
        if (_doses.transform.childCount == 0) // ピンの格納場所が空ならリターン
        {
            return;
        }

        for (int i = 0; i < _doses.transform.childCount; i++)
        {
            _doses.transform.GetChild(i).GetComponent<PinOfDose>().Highlight(false);
        }
    }

    private void SetActivePanel(PinTabPanel pintab)
    {
        pintab._panel.SetActive(true);
        pintab.SetSelectedIcon();
    }

    private void SetDisActivePanels()
    {
        foreach (var pintab in _pintabs)
        {
            pintab._panel.SetActive(false);
            pintab.SetUnSelectedIcon();
        }
    }
}

/// <summary>
/// Bundles one tab's button, panel and two sprites; the sprite is swapped on the Image of the
/// button itself.
/// </summary>
internal class PinTabPanel
{
    public Button _tabBtn { get; set; }
    public GameObject _panel { get; set; }
    public Sprite _selectedIcon { get; set; }
    public Sprite _unselectedIcon { get; set; }
    public Image _tabIcon { get; set; }
    
    public PinTabPanel(Button tabbtn,GameObject panel,List<Sprite> icons)
    {
        _tabBtn = tabbtn;
        _panel = panel;
        _selectedIcon = icons[0];
        _unselectedIcon = icons[1];
        _tabIcon = tabbtn.GetComponent<Image>();
    }

    public void SetSelectedIcon()
    {
        _tabIcon.sprite = _selectedIcon;
    }

    public void SetUnSelectedIcon()
    {
        _tabIcon.sprite = _unselectedIcon;
    }
}

/*
 * One memo entry in the pin panel. It holds the memo text, URL, attachment name and database id.
 * Start finds the object named "JALSADEX" for database access and the shared memo editor, then
 * wires the delete, open-URL, edit and field-change handlers. AddMemo inserts the memo and hands
 * the new id to the thumbnails; EditMemo updates it; DeleteMemoFromDB removes the thumbnails and
 * then the memo. ExpandField and ShrinkField resize the text and URL fields together.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using JALSADEX;

public class MemoComponent : MonoBehaviour
{

    [SerializeField]
    InputField _memoInputField;

    [SerializeField]
    Text _memoText;

    [SerializeField]
    Button _memoBtn;

    [SerializeField]
    InputField _URLInputField;

    [SerializeField]
    InputField _AttachInputField;

    [SerializeField]
    AttachController _AttachController;

    [SerializeField]
    DeleteBtn _DeleteBtn;

    [SerializeField]
    Text _attachimage;

    [SerializeField]
    Button _deleteNoteBtn;

    [SerializeField]
    Button _openUrlBtn;

    [SerializeField]
    Button _viewBtn;

    [SerializeField]
    RectTransform _ParentUrlRect;

    [SerializeField]
    GameObject _addImage;

    RectTransform memoIFRect, urlIFRect;

    public string memoText { get; set; } = "";

    public string memoURL = "";

    public string memoAttachName = "";

    public string memoAttachName0 = "";

    public string memoId;


    //サムネ画像管理のリスト
    List<ThumbnailComponent> thumbNails = new List<ThumbnailComponent>();


    /// <summary>
    /// True while the memo exists only in the UI and has no database row; AddMemo clears it after
    /// the insert.
    /// </summary>
    public bool addFlg = false;

    /// <summary>
    /// ShrinkField uses this width; the URL field is 40 narrower, so 207 gives 167.
    /// </summary>
    float RectDef = 207; //inputfieldの文字横幅のデフォルト

    public DBaccessManager _dbAccessMgr;//インスペクター上でアタッチ
    PFileController pFileController = new PFileController();

    public string MemoText()
    {
        return _memoText.text;
    }

    public void SetId(string id)
    {
        memoId = id;
    }

    public string getId()
    {
        return memoId;
    }

    public GameObject _memoEditor { get; set; }
    public GameObject _memoEditorBackGround { get; set; }


    void Start()
    {

        // Needs a scene object named exactly "JALSADEX" carrying DBaccessManager and JALSADEXMgr;
        // without it the lookups below fail.
        GameObject jalsadex = GameObject.Find("JALSADEX");
        _dbAccessMgr = jalsadex.GetComponent<DBaccessManager>();
        var jaeamgr = jalsadex.GetComponent<JALSADEXMgr>();
        _memoEditor = jaeamgr.GetMemoEditor();
        _memoEditorBackGround = jaeamgr.GetMemoEditorBackGround();

        // A memo still flagged as unsaved is only destroyed; a saved one is deleted from the
        // database first, using memoId.
        _deleteNoteBtn.onClick.AddListener(() => {
            if (!addFlg)
            {
                _dbAccessMgr.DeleteMemo(memoId);
            }
            Destroy(this.gameObject);
        });

        _openUrlBtn.onClick.AddListener(() => {
            // An empty URL does nothing; any other value goes to Application.OpenURL as it is.
            if (memoURL == "")
            { return;}
            Application.OpenURL(memoURL);
        });

        // The editor and its background are shown, and _memoText is handed over as Context, so
        // pressing OK in the editor writes straight into this memo's Text.
        _memoBtn.onClick.AddListener(() => {
            memoText = _memoText.text;
            _memoEditor.SetActive(true);
            _memoEditorBackGround.SetActive(true);
            _memoEditor.GetComponent<MemoEditor>().Context = _memoText;
        });

        // memoURL and memoAttachName follow every edit of their fields, so AddMemo and EditMemo
        // save what is shown at that moment.
        _URLInputField.onValueChanged.AddListener((string v) => {
            memoURL = _URLInputField.text;
        });

        _AttachInputField.onValueChanged.AddListener((string v) => {
            memoAttachName = _AttachInputField.text;
        });

        memoIFRect = _memoText.gameObject.GetComponent<RectTransform>();
        urlIFRect = _URLInputField.gameObject.GetComponent<RectTransform>();

        // When the manager is in expanded mode, new memos start wide: a parentRectXExp of 400
        // gives fields of 380 and 340.
        if (jaeamgr.ExpandBtnFlg)
        {
            ExpandField(jaeamgr.parentRectXExp - 20);
        }
    }

    /// <summary>
    /// The id returned by the insert is kept as memoId and handed to every thumbnail under child
    /// index 2, so that child must hold the thumbnails.
    /// </summary>
    public void AddMemo(string pinId)
    {
        // The insert uses the current text of _memoText, not the memoText property, which is only
        // refreshed when the memo button is clicked.
        string newMemoId = _dbAccessMgr.InsertMemo(MemoText(), memoURL, pinId, "");
        memoId = newMemoId;
        this.addFlg = false;
        for (int i = 0; i < transform.GetChild(2).childCount; i++)
        {
            if (transform.GetChild(2).transform.GetChild(i).GetComponent<ThumbnailComponent>())
            {
                transform.GetChild(2).transform.GetChild(i).GetComponent<ThumbnailComponent>().SetThumbnail(newMemoId);
            }
        }

    }

    public void EditMemo()
    {
        _dbAccessMgr.UpdateMemo(memoId, MemoText(), memoURL,"");
        for (int i = 0; i < transform.GetChild(2).childCount; i++)
        {
            if (transform.GetChild(2).transform.GetChild(i).GetComponent<ThumbnailComponent>())
            {
                transform.GetChild(2).transform.GetChild(i).GetComponent<ThumbnailComponent>().SetThumbnail(memoId);
            }
        }
    }

    public void DeleteMemoFromDB()
    {
        // Thumbnails are removed before the memo row, using the same child index 2 as AddMemo.
        for (int i = 0; i < transform.GetChild(2).childCount; i++)
        {
            if (transform.GetChild(2).transform.GetChild(i).GetComponent<ThumbnailComponent>())
            {
                transform.GetChild(2).transform.GetChild(i).GetComponent<ThumbnailComponent>().DeleteThumbnailFromDB();
            }
        }
        _dbAccessMgr.DeleteMemo(memoId);
    }

    public void SetMemoToTextfield()
    {
        // Setting the URL and attachment fields raises their onValueChanged handlers, which write
        // the same values back into memoURL and memoAttachName.
        _memoText.text = memoText;
        _URLInputField.text = memoURL;
        _AttachInputField.text = memoAttachName;
    }

    public void OpenView()
    {
        OpenView(_AttachInputField.text);
    }

    public void OpenView(string name)
    {
        // A path with no file name part, such as one that is empty or ends in a separator, is
        // ignored, and so is a path to a file that does not exist.
        if (Path.GetFileName(name) != ""){
            if (File.Exists(name)){
                // Through the shell, so the desktop opens it with its application.
                Process.Start(new ProcessStartInfo(name) { UseShellExecute = true });
            }
        }
    }


    /// <summary>
    /// Rebuilds the layout of the given RectTransform and of each parent in turn, waiting 5 ms
    /// between rebuilds, until it reaches an object tagged "MemoContent".
    /// </summary>
    public async void UpdateLayOut(Transform transForm)
    {
        int cnt = 0;
        RectTransform rt = transForm as RectTransform;
        while (!rt.CompareTag("MemoContent"))
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
            await System.Threading.Tasks.Task.Delay(5);
            rt = rt.parent as RectTransform;
            cnt++;
            // cnt is counted after each rebuild, so at most 11 rebuilds happen before it gives up
            // without reaching the tag.
            if (cnt > 10)
            { return; }
        }
    }

    /// <summary>
    /// The memo and URL parent rects take parentX as their width; the URL field is 40 narrower, so
    /// a parentX of 300 gives 260.
    /// </summary>
    public void ExpandField(float parentX)
    {
        memoIFRect.sizeDelta = new Vector2(parentX, memoIFRect.sizeDelta.y);
        urlIFRect.sizeDelta = new Vector2(parentX - 40, urlIFRect.sizeDelta.y);
        _ParentUrlRect.sizeDelta = new Vector2(parentX, _ParentUrlRect.sizeDelta.y);
    }

    public void ShrinkField()
    {
        // Restores the default widths by the same rule as ExpandField, with RectDef in place of
        // parentX.
        memoIFRect.sizeDelta = new Vector2(RectDef, memoIFRect.sizeDelta.y);
        urlIFRect.sizeDelta = new Vector2(RectDef - 40, urlIFRect.sizeDelta.y);
        _ParentUrlRect.sizeDelta = new Vector2(RectDef, _ParentUrlRect.sizeDelta.y);
    }
}

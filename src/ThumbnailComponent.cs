/*
 * Shows one file attached to a memo and keeps it in step with the database and storage. _filePath
 * holds the current file and _filePath0 the file that was loaded. SetThumbnailToTextField sets
 * both, and the delete button clears the current one. SetThumbnail later compares the two paths to
 * remove the old file or to register and save a new one. SetThumbnailEnable loads the image and
 * fits it to its container.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using JALSADEX;
using UnityEngine;
using UnityEngine.UI;

public class ThumbnailComponent: MonoBehaviour
{
    [SerializeField] private Image _imgThumbnail;
    [SerializeField] private Text _viewBtnName;
    [SerializeField] private Button _viewBtn;
    [SerializeField] private Button _deleteBtn;
    
    private string _fileId = ""; 
    public string _filePath = ""; 
    public string _filePath0 = "";

    public bool addFlg;
    private PFileController pFileController = new PFileController();
    public DBaccessManager _dbAccessMgr;

    public void SetFileId(string fileId){
        _fileId = fileId;
    }
    
    public string filePath{
        get => _filePath;
        set => _filePath = value;
    }
    
    public string filePath0{
        get => _filePath0;
        set => _filePath0 = value;
    }
    
    /// <summary>
    /// Each call adds another listener, and the action receives the string given here, not a value
    /// read at click time.
    /// </summary>
    public void SetBtnAction(Action<string> action, string str) { 
        _viewBtn.onClick.AddListener(() => {
            action(str);
        });
    }

    //data base connection
    public void DeleteThumbnailFromDB(){
        _dbAccessMgr.DeleteFiles(_fileId);
        pFileController.DeleteThumbnail(filePath);
    }

    public void SetThumbnailEnable(string path)
    {
        if (!File.Exists(path))
        {
            Debug.LogError($"{path} not exists");
            return;
        }
        // The extension check is case-sensitive, so a file ending in .JPG hides the image and its
        // container like any other type.
        var knownExt = new HashSet<string>{ ".jpeg", ".jpg", ".png" };
        if (!knownExt.Contains(Path.GetExtension(path)))
        {
            _imgThumbnail.gameObject.SetActive(false);
            _imgThumbnail.transform.parent.gameObject.SetActive(false);
            return;
        }
        _imgThumbnail.sprite = CommonUtility.BaseScript.LoadSprite(path);

        var x = _imgThumbnail.sprite.texture.width;
        var y = _imgThumbnail.sprite.texture.height;
        var xy = (float)x / y;
        var containerSizeDelta = _imgThumbnail.gameObject.transform.parent.GetComponent<RectTransform>().sizeDelta;
        var containerXY = containerSizeDelta.x / containerSizeDelta.y;
        // Fits the whole image inside the container and keeps its ratio. For example, an 800x400
        // image in a 200x200 container gives 200x100, while a taller image is sized by height
        // instead.
        if (xy > containerXY)
        {
            var sdx = containerSizeDelta.x;
            var sdy = containerSizeDelta.x / x * y;
            _imgThumbnail.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(sdx, sdy);
        }
        else
        {
            var sdx = containerSizeDelta.y / y * x;
            var sdy = containerSizeDelta.y;
            _imgThumbnail.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(sdx, sdy);
        }
    }
    
    public void SetThumbnailToTextField(string filePath)
    {
        // Setting both paths equal marks the file as unchanged, so SetThumbnail does nothing until
        // the delete button clears _filePath.
        _filePath = filePath;
        _filePath0 = filePath;
        _viewBtnName.text = pFileController.GetRealName(Path.GetFileName(filePath) ?? "");
    }
    

    void Start(){
        // Requires an active object named JALSADEX that carries a DBaccessManager; the lookup
        // replaces any manager assigned in the inspector.
        var jalsadex = GameObject.Find("JALSADEX");
        _dbAccessMgr = jalsadex.GetComponent<DBaccessManager>();
        _deleteBtn.onClick.AddListener(() => {
            DeleteAttachedData();
            if (addFlg != true)
            {
               Debug.Log(_fileId);
            }
            // Clearing the path makes the next SetThumbnail delete the stored file and its
            // database row.
            _filePath = "";
        });
        
    }
    
    /// <summary>
    /// Rebuilds each RectTransform from the given one upward, stopping before the first ancestor
    /// tagged MemoContent and waiting 20 ms between steps. Each parent is rebuilt after its child,
    /// and an ancestor with that tag must exist.
    /// </summary>
    async private void UpdateLayOut(Transform transForm){
        var rt = transForm as RectTransform;
        while (rt.tag != "MemoContent")
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate (rt);
            await Task.Delay (20);
            rt = rt.parent as RectTransform;
        }
    }

    public void DeleteAttachedData(){
        _deleteBtn.GetComponent<Image>().enabled = false;
        _deleteBtn.GetComponent<Button>().enabled = false;
        _viewBtnName.color = new Color(1f,1f,1f,0);
        _viewBtnName.enabled = false;
        _viewBtn.transform.parent.gameObject.SetActive(false);
        // Clears the path on the ThumbnailComponent of the delete button's parent object.
        _deleteBtn.transform.parent.GetComponent<ThumbnailComponent>()._filePath = "";
        UpdateLayOut(this.gameObject.transform.parent.parent.transform);
    }

    public void SetThumbnail(string memoId){
        Debug.Log("deleteTest" + memoId + "," + filePath + "," + filePath0);
        
        //if there is no thumbnail file added from user, there also is no file name in the text field.
        if(filePath == ""){
            Debug.Log("deleteTest");
            
            pFileController.DeleteThumbnail(filePath0);
            _dbAccessMgr.DeleteFile(_fileId);
            return;
        } 
        // In the second case a file was chosen where none was loaded, so it gets a new id and row
        // and is saved. When both paths are set, nothing is done.
        if(filePath != "" && filePath0 == ""){
            Debug.Log("deleteTest");
            //file added a user, so the file should be registered.
            var fileId = Util.GetUUID();
            var filename = Path.GetFileName(filePath);
            _dbAccessMgr.InsertFile(fileId, pFileController.MakeUniqueFileName(memoId, fileId, filename), memoId);
            
            //file added a user, so the file should be saved at the PC storage.
            EditThumbnailFile(memoId, fileId);
            return;
        }
    }

    public void DeleteOldThumbnail(){

        // The original file is removed only when the path has changed.
        if(filePath != filePath0){
            pFileController.DeleteThumbnail(filePath0);
        }
    }
    
    //file added new select  
    public void EditThumbnailFile(string memoId, string fileId){

        //if there is no thumbnail file added from user, there also is no file name in the text field.
        if(System.IO.Path.GetFileName(filePath) == ""){
            pFileController.DeleteThumbnail(filePath0);
            return;
        }
        //if the file name is another from the one that was shown before, the old thumbnail is deleted.
        if(filePath != filePath0){
            
            pFileController.DeleteThumbnail(filePath0);
            
        }

        pFileController.SaveThumbnail(memoId, filePath, fileId);
    }
    
    
}

/*
 * Drives the save-as dialog for camera captures. AddCapture or RenameCapture sets the mode and
 * shows the object. The OK listener then reads the clipping toggle, both slider values and the
 * model lists, and either inserts a new capture with a fresh id and the main camera's pose or
 * updates the stored capture. OK and close both hide the save-as panel and reset the register
 * menu. Close and SetCameraOff disable both buttons, while OK turns them back on.
 */
using UnityEngine;
using UnityEngine.UI;
using VContainer;
using JALSADEX;

public class CreateSceneBtn : MonoBehaviour{
    [SerializeField] private InputField _inputFieldSaveAsName;
    [SerializeField] private Button _btn;
    [SerializeField] private Button _closeBtn;
    [SerializeField] private Transform _menu;
    [SerializeField] GameObject _saveAs;
    [SerializeField] RegisterMenu _registerMenu;
    public GameObject _sceneBtn;
    string mode = "newname";
    string _renameId;
    

    private JALSADEX.JALSADEXMgr _jalsadexMgr;
    private PsPlayController _psPlayController;
    private DBaccessManager _dbAccessMgr;

    private enum Mode
    {
        ADD,
        RENAME,
    }

    private Mode _mode;

    /// <summary>
    /// VContainer calls this when it injects the object. The listeners added in Start dereference
    /// all three managers, so injection must happen before either button is clicked.
    /// </summary>
    [Inject]
    public void Construct(JALSADEX.JALSADEXMgr jalsadexMgr, DBaccessManager dbAccessMgr, PsPlayController psPlayController) {
        _jalsadexMgr = jalsadexMgr;
        _dbAccessMgr = dbAccessMgr;
        _psPlayController = psPlayController;
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
    
    public void Show() {
        gameObject.SetActive(true);
    }

    public void AddCapture() {
        _mode = Mode.ADD;
        Show();
    }

    public void RenameCapture(string id, string oldName) {
        _renameId = id;
        // The field starts with the current name, so pressing OK without editing keeps that name.
        _inputFieldSaveAsName.text = oldName;
        _mode = Mode.RENAME;
        Show();
    }
    
    void Start()
    {
        _btn.onClick.AddListener(() => {
         // The toggle state is stored as 1 or 0. Passing true to GetComponentInChildren also finds
         // sliders on inactive objects.
         int clippingBool = _jalsadexMgr.ClippingCheckBox.GetComponent<UnityEngine.UI.Toggle>().isOn?1:0;
         float axisX = _jalsadexMgr.SliderX.GetComponentInChildren<Slider>(true).value;
         float axisY = _jalsadexMgr.SliderY.GetComponentInChildren<Slider>(true).value;
         var unclippedModels = _psPlayController.GetUnclippedModels();
         var hideModels = _psPlayController.GetHideModels();
         var captureName = _inputFieldSaveAsName.text;
         _btn.interactable = true;
         _closeBtn.interactable = true;
         if (_mode == Mode.ADD)
         {
             _dbAccessMgr.InsertCapture(
                 Util.GetUUID(), captureName, Camera.main.transform.position, Camera.main.transform.eulerAngles,
                 _jalsadexMgr.MemopinDisplayState,
                 _jalsadexMgr.DosepinDisplayState,
                 clippingBool,
                 axisX,
                 axisY,
                 new ModelsJson(unclippedModels).ToModelsJson(),
                 new ModelsJson(hideModels).ToModelsJson()
             );
         }else if (_mode == Mode.RENAME)
         {
             // A rename writes only the name and the display settings; the camera pose and model
             // lists saved at insert are kept.
             _dbAccessMgr.UpdateCapture(
                 _renameId,
                 captureName,
                 _jalsadexMgr.MemopinDisplayState,
                 _jalsadexMgr.DosepinDisplayState,
                 clippingBool,
                 axisX,
                 axisY
                 );
         }

         _saveAs.SetActive(false);
         _registerMenu.ResetMenu();
        });

        _closeBtn.onClick.AddListener(() =>
        {
            _closeBtn.interactable = false;
            _btn.interactable = false;
            _saveAs.SetActive(false);
            _registerMenu.ResetMenu();
        });
        
    }

    public void SetCameraOff(){
        _closeBtn.interactable = false;
        _btn.interactable = false;
        _saveAs.SetActive(false);
    }
}

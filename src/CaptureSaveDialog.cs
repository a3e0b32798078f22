/*
 * Show and Hide activate or deactivate the dialog's own GameObject; deactivating it also hides its
 * children and stops Unity from calling its Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaptureSaveDialog : MonoBehaviour {
    [SerializeField] private RectTransform register;
    [SerializeField] private GameObject saveAs;
    [SerializeField] private Button closeBtn;

    [SerializeField] private Button okBtn;

    [SerializeField] private InputField saveAsName;
    [SerializeField] private CreateSceneBtn createSceneBtn;
    [SerializeField] private JALSADEX.JALSADEXMgr jalsadexMgr;
	
    void Start(){
    }

    void Update()
    {
        
    }

    public void Show() {
        gameObject.SetActive(true);
    }
    
    public void Hide() {
        gameObject.SetActive(false);
    }
}

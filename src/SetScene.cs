/*
 * Represents one entry in the capture list. The setters store the capture's name, id, pose and
 * display settings, and InitSetScene wires the entry's buttons. Rename opens the CreateSceneBtn
 * dialog in rename mode with the current label. Delete removes the stored capture through the
 * DBaccessManager on the manager's object and destroys this entry. The main button asks
 * JALSADEXMgr to restore the capture.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetScene : MonoBehaviour {
    [SerializeField] private Text _text;
    [SerializeField] private Button _btn;
    [SerializeField] private Button _renameBtn;
    [SerializeField] private Button _deleteBtn;

    private JALSADEX.JALSADEXMgr _jalsadexMgr;
    private PsPlayController _psPlayController;
    private CreateSceneBtn _captureDialog;
    private string _captureId;
    public Vector3 Pos { get; set; }
    public Vector3 Rot { get; set; }
    public int MemoPinDisplayNum { get; set; }
    public int DosePinDisplayNum { get; set; }
    public int ClippingBool { get; set; }
    public float AxisX { get; set; }
    public float AxisY { get; set; }

    public void SetPsPlayController(PsPlayController ppc) {
        _psPlayController = ppc;
    }

    public void SetCaptureId(string captureId) {
        _captureId = captureId;
    }

    /// <summary>
    /// Adds listeners each time it runs, so calling it twice makes each click act twice. The
    /// listeners read _captureId and the label at click time, so the id may be set before or after
    /// this call.
    /// </summary>
    public void InitSetScene(JALSADEX.JALSADEXMgr jalsadexMgr, CreateSceneBtn captureDialog) {
        _jalsadexMgr = jalsadexMgr;
        _captureDialog = captureDialog;
        _renameBtn.onClick.AddListener(() => {
            _captureDialog.RenameCapture(_captureId, _text.text);
        });
        _deleteBtn.onClick.AddListener(() => {
            _jalsadexMgr.GetComponent<DBaccessManager>().DeleteCapture(_captureId);
            Destroy(this.gameObject);
        });
        _btn.onClick.AddListener(() => {
            _jalsadexMgr.RestoreCaptureStatus(_captureId);
        });
    }

    /// <summary>
    /// Also enables the label and the main button, unlike SetName, which changes only the text.
    /// </summary>
    public void SetSceneWith(string str) {
        _text.text = str;
        _text.enabled = true;
        _btn.enabled = true;
    }

    public void SetName(string str) {
        _text.text = str;
    }

    public void SetPos(float posx, float posy, float posz) {
        Pos = new Vector3(posx, posy, posz);
    }

    public void SetRot(float rotx, float roty, float rotz) {
        Rot = new Vector3(rotx, roty, rotz);
    }

    /// <summary>
    /// Writes the same field as SetCaptureId.
    /// </summary>
    public void SetSceneId(string id) {
        _captureId = id;
    }

    public void SetMemoPinDisplayNum(int num) {
        MemoPinDisplayNum = num;
    }

    public void SetDosePinDisplayNum(int num) {
        DosePinDisplayNum = num;
    }

    public void SetClippingBool(int num) {
        ClippingBool = num;
    }

    public void SetAxisX(float num) {
        AxisX = num;
    }

    public void SetAxisY(float num) {
        AxisY = num;
    }
}

/*
 * Keeps the toolbar's tools mutually exclusive. In Start it adds a click listener to each tool
 * button that closes every other tool, and a listener to each pin add or edit button that closes
 * all six tools. Each private Reset method fetches the tool's own component from the serialized
 * button object and calls its hide routine, so each button object must carry that component. A
 * click never resets the tool that was clicked; that tool's own script handles its state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This Start runs before scripts at the default order 0, and UnityEvent calls listeners in the
/// order they were added. So on a button that also gets a listener from one of those scripts in its
/// Start, these resets run first.
/// </summary>
[DefaultExecutionOrder(-50)]
public class ButtonController : MonoBehaviour
{
    [SerializeField] private JALSADEX.JALSADEXMgr _jalsadexMgr;

    [SerializeField] private GameObject _showPersonBtn;
    [SerializeField] private GameObject _pinScaleBtn;
    [SerializeField] private GameObject _informationBtn;
    [SerializeField] private GameObject _gradientBtn;
    [SerializeField] private GameObject _measureBtn;
    [SerializeField] private GameObject _cameraBtn;

    [SerializeField] private GameObject _addDosePinBtn;
    [SerializeField] private GameObject _editDosePinBtn;
    [SerializeField] private GameObject _addMemoPinBtn;
    [SerializeField] private GameObject _editMemoPinBtn;
    [SerializeField] private GameObject _memoTabBtn;
    [SerializeField] private GameObject _doseTabBtn;
    void Start()
    {
        _showPersonBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            ResetPinScaleBtn();
            ResetInformationBtn();
            ResetGradientBtn();
            ResetMeasureBtn();
            ResetCamera();
        });

        _pinScaleBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            ResetPersonBtn();
            ResetInformationBtn();
            ResetGradientBtn();
            ResetMeasureBtn();
            ResetCamera();
        });

        _informationBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            ResetPersonBtn();
            ResetPinScaleBtn();
            ResetGradientBtn();
            ResetMeasureBtn();
            ResetCamera();
        });

        _gradientBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            ResetPersonBtn();
            ResetPinScaleBtn();
            ResetInformationBtn();
            ResetMeasureBtn();
            ResetCamera();
        });

        _measureBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            ResetPersonBtn();
            ResetPinScaleBtn();
            ResetInformationBtn();
            ResetGradientBtn();
            ResetCamera();
        });

        // GetComponentInChildren checks the object and its children but returns only components on
        // active objects, so the camera tool's Button must be active when Start runs.
        _cameraBtn.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            ResetPersonBtn();
            ResetPinScaleBtn();
            ResetInformationBtn();
            ResetGradientBtn();
            ResetMeasureBtn();
        });
        
        // Starting to add or edit a pin closes all six tools, the camera tool included.
        _addDosePinBtn.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            ResetPersonBtn();
            ResetPinScaleBtn();
            ResetInformationBtn();
            ResetGradientBtn();
            ResetMeasureBtn();
            ResetCamera();
        });
        
        _addMemoPinBtn.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            ResetPersonBtn();
            ResetPinScaleBtn();
            ResetInformationBtn();
            ResetGradientBtn();
            ResetMeasureBtn();
            ResetCamera();
        });
        
        _editDosePinBtn.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            ResetPersonBtn();
            ResetPinScaleBtn();
            ResetInformationBtn();
            ResetGradientBtn();
            ResetMeasureBtn();
            ResetCamera();
        });
        
        _editMemoPinBtn.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            ResetPersonBtn();
            ResetPinScaleBtn();
            ResetInformationBtn();
            ResetGradientBtn();
            ResetMeasureBtn();
            ResetCamera();
        });
    }
    
    /// <summary>
    /// Each Reset method looks the component up at call time and does not cache it, so it acts on
    /// whatever component the button object carries at that moment.
    /// </summary>
    private void ResetPinScaleBtn()
    {
        _pinScaleBtn.GetComponent<DisplaySwitcherOfPinScaleMenu>().ShowOffMenu();
    }

    private void ResetPersonBtn()
    {
        _showPersonBtn.GetComponent<DisplaySwitcherOfPerson>().ShowOffMenu();
        _showPersonBtn.GetComponent<DisplaySwitcherOfPerson>().DisActivatePerson();
    }

    private void ResetInformationBtn()
    {
        _informationBtn.GetComponent<ShowInfomation>().ShowOffCanvas();
    }

    private void ResetGradientBtn()
    {
        _gradientBtn.GetComponent<GradientController>().ShowOffGradientCursol();
    }

    private void ResetMeasureBtn()
    {
        _measureBtn.GetComponent<MeasureController>().ShowOffMeasureMenu();
    }

    /// <summary>
    /// Each lookup searches active objects only, and ?. skips a component that is not found. Once
    /// the VerticalLayoutGroup's object is deactivated, later calls find nothing and skip that
    /// step.
    /// </summary>
    private void ResetCamera()
    {
        _cameraBtn.GetComponentInChildren<RegisterMenu>()?.ResetMenu();
        _cameraBtn.GetComponentInChildren<CreateSceneBtn>()?.SetCameraOff();
        _cameraBtn.GetComponentInChildren<VerticalLayoutGroup>()?.gameObject.SetActive(false);
    }
}

/*
 * Holds the user interface references: the general buttons, the dose panel controls and the memo
 * panel controls, all assigned in the inspector. Start hands the whole set to each UserUISwitcher
 * among the active children. SetUserUI then picks a switcher by child index and tells it to switch
 * the interface. The order of the child objects therefore decides which index selects which
 * switcher.
 */
using UnityEngine;
using UnityEngine.UI;
using debrisEye;

[CreateAssetMenu(fileName = "UserController", menuName = "Set UI")]
public class UserController : MonoBehaviour
{
    /// <summary>
    /// The underscore headers only draw separator lines in the inspector; they carry no data.
    /// </summary>
    [Header("_______________________________________________________________________________________________________________________________")]
    [Header("UIs(Btn and Text)")]
    [Header("_______________________________________________________________________________________________________________________________")]

    [SerializeField] Button _debrisWikiBtn;
    [SerializeField] Button _personBtn;
    [SerializeField] Button _pinScaleBtn;
    [SerializeField] Button _informationBtn;
    [SerializeField] Button _gradientBtn;
    [SerializeField] GameObject _measureBtn;
    [SerializeField] Button _cameraBtn;
    [SerializeField] GameObject _goLength;
    [SerializeField] GameObject _goHeight;
    [SerializeField] GameObject _goArea;

    #region Dose UI serializeField
    /// <summary>
    /// Dose panel controls: value, max and min fields, seven colour buttons, offset fields, and the
    /// add-polygon, OK, cancel and trash buttons.
    /// </summary>
    [Header("UIs(Dose)")]
    [SerializeField] Button _doseexpansionBtn;
    [SerializeField] Button _dosetabBtn;
    [SerializeField] Button _dosepinswitchBtn;
    [SerializeField] Button _doseaddpinBtn;
    [SerializeField] Button _doseeditpinBtn;
    [SerializeField] InputField _dosevalueText;
    [SerializeField] InputField _dosemaxText;
    [SerializeField] InputField _doseminText;
    [SerializeField] Button _dosecolorBlueBtn;
    [SerializeField] Button _dosecolorRedBtn;
    [SerializeField] Button _dosecolorGreenBtn;
    [SerializeField] Button _dosecolorYellowBtn;
    [SerializeField] Button _dosecolorLightBlueBtn;
    [SerializeField] Button _dosecolorWhiteBtn;
    [SerializeField] Button _dosecolornavyBtn;
    [SerializeField] TMPro.TMP_InputField _doseoffsetXText;
    [SerializeField] TMPro.TMP_InputField _doseoffsetYText;
    [SerializeField] TMPro.TMP_InputField _doseoffsetZText;
    [SerializeField] Button _doseaddpolygonBtn;
    [SerializeField] Button _doseokBtn;
    [SerializeField] Button _dosecancelBtn;
    [SerializeField] Button _dosetrashboxBtn;
    #endregion

    #region Memo UI serializeField
    /// <summary>
    /// The memo panel mirrors the dose set, with a name field in place of the three value fields
    /// and an add button in place of the add-polygon button.
    /// </summary>
    [Header("UIs(Memo)")]
    [SerializeField] Button _memoexpansionBtn;
    [SerializeField] Button _memotabBtn;
    [SerializeField] Button _memopinswitchBtn;
    [SerializeField] Button _memoaddpinBtn;
    [SerializeField] Button _memoeditpinBtn;
    [SerializeField] InputField _memonameText;
    [SerializeField] Button _memocolorBlueBtn;
    [SerializeField] Button _memocolorRedBtn;
    [SerializeField] Button _memocolorGreenBtn;
    [SerializeField] Button _memocolorYellowBtn;
    [SerializeField] Button _memocolorLightBlueBtn;
    [SerializeField] Button _memocolorWhiteBtn;
    [SerializeField] Button _memocolornavyBtn;
    [SerializeField] TMPro.TMP_InputField _memooffsetXText;
    [SerializeField] TMPro.TMP_InputField _memooffsetYText;
    [SerializeField] TMPro.TMP_InputField _memooffsetZText;
    [SerializeField] Button _memoaddBtn;
    [SerializeField] Button _memookBtn;
    [SerializeField] Button _memocancelBtn;
    [SerializeField] Button _memotrashboxBtn;
    #endregion

    /// <summary>
    /// GetComponentsInChildren without includeInactive returns only switchers on active objects,
    /// including one on this object itself. A switcher that is inactive at Start never receives
    /// these references.
    /// </summary>
    private void Start()
    {
        foreach (UserUISwitcher switcher in gameObject.GetComponentsInChildren<UserUISwitcher>())
        {
            // Arguments are passed by position, so this order must match the parameter order of
            // AddDictionary exactly. Swapped buttons of the same type would not be caught. The
            // three measurement result objects come last.
            switcher.AddDictionary(_debrisWikiBtn, _personBtn, _pinScaleBtn, _informationBtn, _gradientBtn, _measureBtn, _cameraBtn, 
                                   _doseexpansionBtn, _dosetabBtn, _dosepinswitchBtn, _doseaddpinBtn, _doseeditpinBtn, 
                                   _dosevalueText, _dosemaxText, _doseminText, _dosecolorBlueBtn, _dosecolorRedBtn,
                                   _dosecolorGreenBtn, _dosecolorYellowBtn, _dosecolorLightBlueBtn, _dosecolorWhiteBtn,
                                   _dosecolornavyBtn, _doseoffsetXText, _doseoffsetYText, _doseoffsetZText, _doseaddpolygonBtn, _doseokBtn,
                                   _dosecancelBtn, _dosetrashboxBtn, 
                                   _memoexpansionBtn, _memotabBtn, _memopinswitchBtn, _memoaddpinBtn, _memoeditpinBtn, _memonameText,
                                   _memocolorBlueBtn, _memocolorRedBtn, _memocolorGreenBtn, _memocolorYellowBtn,
                                   _memocolorLightBlueBtn, _memocolorWhiteBtn, _memocolornavyBtn, _memooffsetXText, _memooffsetYText,
                                   _memooffsetZText, _memoaddBtn, _memookBtn, _memocancelBtn, _memotrashboxBtn,
                                   _goLength, _goHeight, _goArea
                                   );
        }
    }
    /// <summary>
    /// loginUser is a direct child index, for example 0 for the first child. It must be below the
    /// child count, and that child needs a UserUISwitcher, or the call throws.
    /// </summary>
    public void SetUserUI(int loginUser)
    {
        gameObject.transform.GetChild(loginUser).GetComponent<UserUISwitcher>().SwitchUIWith();
    }
}

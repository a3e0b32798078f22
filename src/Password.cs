using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Password : MonoBehaviour
{
    [SerializeField] private TMP_InputField inputField;
    [SerializeField] private Button loginBtn;
    [SerializeField] private Toggle toggleisOn;
    [SerializeField] private HighLightModel _highlightMode;
    [SerializeField] private Dropdown _user;

    [SerializeField] private GameObject _userController;

    public string password = "PLACEHOLDER_PASSWORD";


    private void Start()
    {
        inputField.onEndEdit.AddListener((a) =>
        {
            OnInputFieldEndEdit();
        });

        loginBtn.onClick.AddListener(() =>
        {
            OnInputFieldEndEdit();
        });
    }

    /// <summary>
    /// The dropdown index selects a child of _userController, so both lists must stay in the same
    /// order. The UI is switched to that user before the check, and the panel hides only when the
    /// text matches and the toggle is on; model highlighting starts then.
    /// </summary>
    void OnInputFieldEndEdit()
    {
        string inputPass = inputField.text;
        password = _userController.transform.GetChild(_user.value).GetComponent<UserUISwitcher>()._userPass;
        _userController.transform.GetChild(_user.value).GetComponent<UserUISwitcher>().SwitchUIWith();

        if (inputPass == password && toggleisOn.isOn == true)
        {
            this.gameObject.SetActive(false);
            _highlightMode.StartHighLight();
        }
    }
}

// The users part of the example scene: the login panel (roles, password, terms of use), the expiry
// notice, the operation help, the toolbar buttons and ButtonController, the search-scope and
// "check all" toggles, the FPS counter, the compass, preset views and the small UI helpers.
using System.Collections.Generic;
using JALSADEX;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class ExampleScene
{
    /// <summary>The login panel "PasswordCanvas" (Password), shown at start.</summary>
    public Password Login;
    /// <summary>The roles: its children, in dropdown order, each carry a UserUISwitcher.</summary>
    public UserController Users;
    /// <summary>Keeps the toolbar menus exclusive (the toolbar is the Pins part's ButtonMenu).</summary>
    public ButtonController Toolbar;
    /// <summary>
    /// Toolbar buttons (Image and Button) in ButtonMenu; the Tools part adds DisplaySwitcherOfPerson,
    /// DisplaySwitcherOfPinScaleMenu and MeasureController to them.
    /// </summary>
    public Button PersonBtn;
    public Button PinScaleBtn;
    public Button MeasureBtn;
    /// <summary>The help button (ShowInfomation) for JALSADEXMgr's operation help canvas.</summary>
    public Button InformationBtn;
    /// <summary>The measure menu (inactive) with the length, height and area buttons the roles can hide.</summary>
    public GameObject MeasureMenu;
    public Button MeasureLengthBtn;
    public Button MeasureHeightBtn;
    public Button MeasureAreaBtn;
    /// <summary>Search scope toggles (memo, dose, object) feeding PsPlayController.bSearchList.</summary>
    public RadioBtnService SearchScope;
    /// <summary>The "check all" toggle of the model list.</summary>
    public CheckService CheckAll;

    private void BuildUsers()
    {
        // Toolbar buttons beside the Pins part's camera button and the Playback part's exposure button.
        PersonBtn = UsersButton("PersonBtn", ButtonMenu);
        PinScaleBtn = UsersButton("PinScaleBtn", ButtonMenu);
        InformationBtn = UsersButton("InformationBtn", ButtonMenu);
        MeasureBtn = UsersButton("MeasureBtn", ButtonMenu);
        MeasureMenu = UsersUI<RectTransform>("MeasureMenu", ButtonMenu).gameObject;
        MeasureLengthBtn = UsersButton("LengthBtn", MeasureMenu.transform);
        MeasureHeightBtn = UsersButton("HeightBtn", MeasureMenu.transform);
        MeasureAreaBtn = UsersButton("AreaBtn", MeasureMenu.transform);
        MeasureMenu.SetActive(false);
        // Locked with the other menu buttons while a pin is added or edited.
        var gradientBtn = Get<Button>(Gradient, "_gradientBtn");
        Get<List<Button>>(Mgr, "_menuBtn").AddRange(new[] { PersonBtn, PinScaleBtn, InformationBtn, gradientBtn, MeasureBtn });

        var tabs = Get<List<Button>>(PinTabs, "TabBtns");
        Toolbar = Add<ButtonController>("ButtonController", ButtonMenu);
        Set(Toolbar, "_jalsadexMgr", Mgr);
        Set(Toolbar, "_showPersonBtn", PersonBtn.gameObject);
        Set(Toolbar, "_pinScaleBtn", PinScaleBtn.gameObject);
        Set(Toolbar, "_informationBtn", InformationBtn.gameObject);
        Set(Toolbar, "_gradientBtn", Gradient.gameObject);
        Set(Toolbar, "_measureBtn", MeasureBtn.gameObject);
        Set(Toolbar, "_cameraBtn", CameraButton);
        Set(Toolbar, "_addDosePinBtn", Get<Button>(Mgr, "_doseAddPinBtn").gameObject);
        Set(Toolbar, "_editDosePinBtn", Get<Button>(Mgr, "_doseEditPinBtn").gameObject);
        Set(Toolbar, "_addMemoPinBtn", Get<Button>(Mgr, "_memoAddPinBtn").gameObject);
        Set(Toolbar, "_editMemoPinBtn", Get<Button>(Mgr, "_memoEditPinBtn").gameObject);
        Set(Toolbar, "_memoTabBtn", tabs[0].gameObject);
        Set(Toolbar, "_doseTabBtn", tabs[1].gameObject);

        // Operation help: JALSADEXMgr's help canvas, opened by the help button, closed by its own button.
        var helpCanvas = Get<GameObject>(Mgr, "_OperationExpCanvas");
        var help = InformationBtn.gameObject.AddComponent<ShowInfomation>();
        Set(help, "_operationExpCanvas", helpCanvas);
        Set(help, "_btn", InformationBtn);
        InformationBtn.onClick.AddListener(help.ShowCanvas); // Inspector OnClick entry
        var closeHelp = UsersButton("CloseBtn", helpCanvas.transform).gameObject.AddComponent<CloseButton>();
        Set(closeHelp, "_button", closeHelp.GetComponent<Button>());
        Set(closeHelp, "_information", InformationBtn);
        Set(closeHelp, "_canvas", helpCanvas);

        BuildLogin();

        // Expiry notice: checked at start against the deadline, shown once it has passed.
        var expiry = UsersUI<ExpirationDataController>("ExpirationNotice", Canvas);
        Set(expiry, "_timeExpirationImg", UsersUI<Image>("ExpirationImage", expiry.transform));
        var title = UsersUI<Text>("Title", expiry.transform);
        title.text = "The period of use has expired.";
        Set(expiry, "_title", title);
        Set(expiry, "_date", "2026-03-31 23:59:59");
        Set(expiry, "enabled", true);

        // Search scope toggles in the search tab and the "check all" toggle above the model list.
        var radio = UsersUI<Toggle>("RadioBtn", null);
        UsersUI<Text>("Label", radio.transform);
        SearchScope = UsersUI<RadioBtnService>("SearchScope", SearchTab);
        Set(SearchScope, "_psPlayController", Play);
        Set(SearchScope, "_radioBtnName", new List<string> { "Memo", "Dose", "Object" });
        Set(SearchScope, "_radioBtnPrefab", Prefab(radio).gameObject);
        int model = (int)PsPlayController.ScrollViewTab.Model;
        CheckAll = UsersUI<CheckService>("CheckAll", Get<GameObject[]>(Play, "scrollViews")[model].transform);
        Set(CheckAll, "_toggle", CheckAll.gameObject.AddComponent<Toggle>());
        Get<Toggle>(CheckAll, "_toggle").isOn = true; // every model row starts checked
        Set(CheckAll, "_content", Get<GameObject[]>(Play, "scrollViewContents")[model]);
        // The model row prefab is the ModelCell that "check all" walks (its first toggle: visible).
        var cell = RootScope._modelCheckBoxPrefab.gameObject.AddComponent<ModelCell>();
        Set(cell, "_title", RootScope._modelCheckBoxPrefab.TitleText);
        Set(cell, "_titleBtn", RootScope._modelCheckBoxPrefab.TitleBtn);

        // HUD: FPS counter (its button shows and hides it), compass, preset views.
        var fps = UsersUI<FpsDisplay>("FpsDisplay", Canvas);
        UsersUI<Text>("Text", fps.transform);
        var fpsBtn = UsersButton("FpsBtn", Canvas).gameObject.AddComponent<Activator>();
        Set(fpsBtn, "_target", fps.gameObject);
        UsersUI<Image>("Compass", Canvas).gameObject.AddComponent<CompassController>();
        var views3D = UsersUI<RectTransform>("Views", Canvas);
        UsersView("FrontView", views3D, new Vector3(0f, 3f, -10f), Vector3.zero);
        UsersView("TopView", views3D, new Vector3(0f, 15f, 0f), new Vector3(90f, 0f, 0f));

        // Marker image kept by JALSADEXMgr; the memo editor grows with its text.
        var probe = UsersUI<ProbeImage>("ProbeImage", Canvas);
        Set(probe, "_image", probe.gameObject.AddComponent<Image>());
        Set(Mgr, "_tmpProbeImage", probe.gameObject);
        var editor = Get<GameObject>(Mgr, "_memoEditor");
        var scaler = editor.AddComponent<ContentScaler>();
        Set(scaler, "_inputField", Get<InputField>(editor.GetComponent<MemoEditor>(), "_inputField"));
        Set(scaler, "_memoEditor", editor);

        var mouse = UsersUI<MouseClickController>("MouseClickController", Canvas);
        Set(mouse, "_highLightModel", Highlight);
    }

    /// <summary>
    /// The login panel: role dropdown, password field, terms-of-use toggle and viewer, and the
    /// role list whose children line up with the dropdown options.
    /// </summary>
    private void BuildLogin()
    {
        Login = UsersUI<Password>("PasswordCanvas", Canvas);
        Login.gameObject.AddComponent<Canvas>();
        // Drawn over the rest of the canvas.
        Set(Login.gameObject.AddComponent<SetSiblingIndex>(), "index", 99);

        Users = UsersUI<UserController>("UserController", Login.transform);
        UsersRole("Administrator", new UserUISwitcher.User());
        UsersRole("Viewer", new UserUISwitcher.User { cameraBtn = BtnMode.Hidden, dosetabBtn = BtnMode.Hidden });
        UsersRefs();

        var dropdown = UsersUI<Dropdown>("UserDropdown", Login.transform);
        var list = dropdown.gameObject.AddComponent<DropDownListController>();
        var template = UsersUI<RectTransform>("Template", dropdown.transform);
        template.sizeDelta = new Vector2(160f, 0f);
        template.gameObject.SetActive(false);
        Set(list, "PasswordCanvas", Login.GetComponent<Canvas>());
        Set(list, "DropDownList", dropdown.gameObject);
        Set(list, "_users", Users.gameObject);
        Set(list, "_dropDown", dropdown);
        Set(list, "_labelText", UsersUI<Text>("Label", dropdown.transform));
        Set(list, "_template", template.gameObject);

        // Terms of use: the agreement toggle (its hint shows while it is off) and the viewer.
        var agree = UsersUI<Toggle>("TermsToggle", Login.transform);
        var terms = agree.gameObject.AddComponent<TermsOfUse>();
        Set(terms, "image", UsersUI<Image>("AgreeHint", agree.transform));
        agree.onValueChanged.AddListener(_ => terms.togglebtn()); // Inspector OnValueChanged entry
        var showTerms = UsersButton("ShowTermsBtn", Login.transform);
        var termsView = showTerms.gameObject.AddComponent<TermsViewController>();
        var termsScreen = UsersUI<RectTransform>("TermsOfUseScr", Login.transform).gameObject;
        UsersUI<Text>("Text", termsScreen.transform).text = "Terms of use";
        var closeTerms = UsersButton("CloseBtn", termsScreen.transform);
        closeTerms.interactable = false;
        var termsClose = closeTerms.gameObject.AddComponent<CloseTermsOfUseScr>();
        Set(termsView, "_termsOfUseScr", termsScreen);
        Set(termsView, "_closeBtn", closeTerms.gameObject);
        Set(termsClose, "_termsOfUseScr", termsScreen);
        Set(termsClose, "_showTermsBtn", showTerms.gameObject);
        showTerms.onClick.AddListener(termsView.ShowTermsOfUse); // Inspector OnClick entry
        closeTerms.onClick.AddListener(termsClose.CloseScr); // Inspector OnClick entry
        termsScreen.SetActive(false);

        Set(Login, "inputField", UsersUI<TMP_InputField>("PasswordInput", Login.transform));
        Set(Login, "loginBtn", UsersButton("LoginBtn", Login.transform));
        Set(Login, "toggleisOn", agree);
        Set(Login, "_highlightMode", Highlight);
        Set(Login, "_user", dropdown);
        Set(Login, "_userController", Users.gameObject);
        // Highlighting waits for the login when this panel is up at start.
        Set(Highlight, "_loginCanvas", Login.gameObject);
    }

    /// <summary>
    /// A role under the UserController. The ID is the dropdown label; the password is the Inspector
    /// value, which the repository does not hold: the code's own placeholder stands for it.
    /// </summary>
    private void UsersRole(string id, UserUISwitcher.User modes)
    {
        var role = Add<UserUISwitcher>(id, Users.transform);
        role._userID = id;
        role._userPass = "PLACEHOLDER_PASSWORD";
        role._uiBtnsAndTexts = modes;
    }

    /// <summary>
    /// Every UserController reference (all are set, so Fill adds no child under it: its children
    /// must be the roles only). The toolbar, measure and tab buttons are the ones the roles switch;
    /// the others are JALSADEXMgr's pin panel controls, which AddDictionary does not read.
    /// </summary>
    private void UsersRefs()
    {
        var tabs = Get<List<Button>>(PinTabs, "TabBtns");
        Set(Users, "_personBtn", PersonBtn);
        Set(Users, "_pinScaleBtn", PinScaleBtn);
        Set(Users, "_informationBtn", InformationBtn);
        Set(Users, "_gradientBtn", Get<Button>(Gradient, "_gradientBtn"));
        Set(Users, "_measureBtn", MeasureBtn.gameObject);
        Set(Users, "_cameraBtn", SceneMenuButton.GetComponent<Button>());
        Set(Users, "_goLength", MeasureLengthBtn.gameObject);
        Set(Users, "_goHeight", MeasureHeightBtn.gameObject);
        Set(Users, "_goArea", MeasureAreaBtn.gameObject);
        Set(Users, "_memotabBtn", tabs[0]);
        Set(Users, "_dosetabBtn", tabs[1]);
        string[] shared =
        {
            "_debrisWikiBtn", "_commonDebrisWikiBtn",
            "_doseexpansionBtn", "_doseExpandBtn", "_dosepinswitchBtn", "_dosePinSwitchDisplayBtn",
            "_doseaddpinBtn", "_doseAddPinBtn", "_doseeditpinBtn", "_doseEditPinBtn",
            "_dosevalueText", "_doseAverageInputField", "_dosemaxText", "_doseMaxInputField", "_doseminText", "_doseMinInputField",
            "_doseoffsetXText", "_doseOffsetX", "_doseoffsetYText", "_doseOffsetY", "_doseoffsetZText", "_doseOffsetZ",
            "_doseaddpolygonBtn", "_doseAddPolygonBtn", "_doseokBtn", "_doseOKBtn", "_dosecancelBtn", "_doseCancelBtn",
            "_dosetrashboxBtn", "_doseDeleteBtn",
            "_memoexpansionBtn", "_memoExpandBtn", "_memopinswitchBtn", "_memoPinSwitchDisplayBtn",
            "_memoaddpinBtn", "_memoAddPinBtn", "_memoeditpinBtn", "_memoEditPinBtn", "_memonameText", "_memoNameInputField",
            "_memooffsetXText", "_memoOffsetX", "_memooffsetYText", "_memoOffsetY", "_memooffsetZText", "_memoOffsetZ",
            "_memoaddBtn", "_memoAddMemoBtn", "_memookBtn", "_memoOKBtn", "_memocancelBtn", "_memoCancelBtn",
            "_memotrashboxBtn", "_memoDeleteBtn",
        };
        for (int i = 0; i < shared.Length; i += 2)
        {
            Set(Users, shared[i], Get<object>(Mgr, shared[i + 1]));
        }
        // Colour buttons by JALSADEXMgr's colour types (0 white, 1 blue, 2 red, 3 green, 4 purple,
        // 5 orange, 6 blue); yellow, light blue and navy have no exact match there.
        string[] colours = { "White", "Blue", "Red", "Green", "navy", "Yellow", "LightBlue" };
        foreach (string panel in new[] { "dose", "memo" })
        {
            var buttons = Get<Button[]>(Mgr, "_" + panel + "ColorBtn");
            for (int i = 0; i < colours.Length; i++)
            {
                Set(Users, "_" + panel + "color" + colours[i] + "Btn", buttons[i]);
            }
        }
    }

    /// <summary>A preset view button: ViewController on the main camera, run by its OnClick entry.</summary>
    private void UsersView(string name, Transform parent, Vector3 position, Vector3 rotation)
    {
        var button = UsersButton(name, parent);
        var view = button.gameObject.AddComponent<ViewController>();
        Set(view, "_targetCamera", MainCamera);
        Set(view, "_cameraPos", position);
        Set(view, "_cameraRot", rotation);
        button.onClick.AddListener(view.ChangeView);
    }

    /// <summary>A UI object (RectTransform) with a component of type T.</summary>
    private static T UsersUI<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>A button with its Image as target graphic.</summary>
    private static Button UsersButton(string name, Transform parent)
    {
        var button = UsersUI<Button>(name, parent);
        button.targetGraphic = button.gameObject.AddComponent<Image>();
        return button;
    }
}

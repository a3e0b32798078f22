// The pins part of the example scene: JALSADEXMgr with its memo and dose panels on the "JALSADEX"
// object, the pin tabs, the pin canvas and parents, the picker and its probe, the saved-view menu
// with the capture dialog, and the prefabs the factories clone (pins, memo rows, thumbnails, saved
// views, outlines, measurement labels).
using System.Collections.Generic;
using debrisEye;
using JALSADEX;
using TMPro;
using UnityEngine;
using UnityEngine.Formats.Alembic.Importer;
using UnityEngine.UI;

public partial class ExampleScene
{
    /// <summary>Panel controller for memo and dose pins, on the object named "JALSADEX".</summary>
    public JALSADEXMgr Mgr;
    /// <summary>The memo/dose tab bar, named "PinTabs".</summary>
    public PinTabController PinTabs;
    /// <summary>The pin edit panel, named "Panel" (pin clicks are ignored while it is hidden).</summary>
    public RectTransform PinEditPanel;
    /// <summary>The canvas named "PinCanvas" that holds the pins (VertexController finds it by name).</summary>
    public RectTransform PinCanvas;
    /// <summary>Parents of the memo pins and the dose pins (the global pin scale walks them).</summary>
    public RectTransform MemoPinsParent;
    public RectTransform DosePinsParent;
    /// <summary>Parent of the dose outlines (PolygonController and VertexController clones).</summary>
    public GameObject PolygonParent;
    public Picker PinPicker;
    /// <summary>The picker's probe ball; Probe3DFactory clones it.</summary>
    public Probe3D PickProbe;
    /// <summary>The scene PolygonController, on the dose panel's Add Area button.</summary>
    public PolygonController ScenePolygonController;
    /// <summary>Global pin scale (JALSADEXMgr.allForscale), value 1.</summary>
    public Slider AllPinScale;
    /// <summary>Per-panel pin scale services above the memo and dose sliders.</summary>
    public PinScaleService MemoPinScale;
    public PinScaleService DosePinScale;
    /// <summary>Toolbar rect (the picker ignores clicks over it); holds CameraButton.</summary>
    public RectTransform ButtonMenu;
    /// <summary>Toolbar camera button: RegisterMenu, the saved-view list and the capture dialog in its children.</summary>
    public GameObject CameraButton;
    public RegisterMenu SceneMenuButton;
    public SceneRegister SceneAddButton;
    /// <summary>The capture name dialog (inactive until opened).</summary>
    public CreateSceneBtn CaptureDialog;
    /// <summary>Search result row (PinButton, tagged "ButtonPrefab"), for PsPlayController._btnPrefab.</summary>
    public GameObject PinButtonPrefab;
    public PinOfMemo PinOfMemoPrefab;
    public PinOfDose PinOfDosePrefab;
    public MemoComponent MemoComponentPrefab;
    public GameObject ThumbnailPrefab;
    public GameObject MemoDeleteButtonPrefab;
    public SetScene SetScenePrefab;
    public VertexController VertexControllerPrefab;
    public PolygonController PolygonControllerPrefab;
    public MeasurementValues MeasurementValuesPrefab;

    private void BuildPins()
    {
        BuildPinPrefabs();

        // Pins, outlines and the probe are not plant models: PsModel skips this tree.
        Jalsadex.tag = "ExceptTarget";
        Mgr = Jalsadex.AddComponent<JALSADEXMgr>();
        T M<T>(string field, T value)
        {
            Set(Mgr, field, value);
            return value;
        }

        PinCanvas = PinsUI<RectTransform>("PinCanvas", Jalsadex.transform);
        PinCanvas.gameObject.AddComponent<Canvas>();
        MemoPinsParent = M("_memoPinsParent", PinsUI<RectTransform>("MemoPins", PinCanvas));
        DosePinsParent = M("_dosePinsParent", PinsUI<RectTransform>("DosePins", PinCanvas));
        PolygonParent = M("_polygonParent", Child("Polygons", Jalsadex.transform));

        var pick = Child("Pick", Jalsadex.transform);
        PickProbe = Add<Probe3D>("Probe3D", pick.transform);
        PickProbe.gameObject.AddComponent<MeshFilter>().sharedMesh = BoxMesh(1f);
        PickProbe.gameObject.AddComponent<MeshRenderer>();
        PinPicker = M("_picker", Add<Picker>("Picker", pick.transform));

        var ui = PinsUI<RectTransform>("PinUI", Jalsadex.transform);
        ui.gameObject.AddComponent<Canvas>();
        AllPinScale = M("_allForScale", PinsSlider("AllPinScale", ui));
        M("_dbAccessMgr", Db);
        M("_clippingBox", ClippingBox);
        M("BtnImage", Blanks("MemoPinDisplay", 3));
        M("DoseBtnImage", Blanks("DosePinDisplay", 3));
        M("_commonDebrisWikiBtn", PinsButton("DebrisWikiBtn", ui));
        M("_othersPinPanelOnOffBtn", PinsButton("PinPanelOnOffBtn", ui));
        M("_othersInactivePanel", PinsUI<RectTransform>("InactivePanel", ui).gameObject);
        M("_OperationExpCanvas", PinsUI<RectTransform>("OperationExpCanvas", ui).gameObject).SetActive(false);

        PinEditPanel = PinsUI<RectTransform>("Panel", ui);
        M("_othersPinEditPanel", PinEditPanel.gameObject);
        PinEditPanel.sizeDelta = new Vector2(260f, 720f);
        var background = M("_goPanelBackGround", PinsUI<RectTransform>("PanelBackGround", PinEditPanel).gameObject);
        background.GetComponent<RectTransform>().sizeDelta = new Vector2(252.6f, 720f);
        var memoPanel = M("_memoPanel", PinsUI<RectTransform>("MemoPanel", PinEditPanel).gameObject).transform;
        var dosePanel = M("_dosePanel", PinsUI<RectTransform>("DosePanel", PinEditPanel).gameObject).transform;

        // Memo panel.
        M("_memoPinSwitchDisplayBtn", PinsButton("PinSwitchDisplayBtn", memoPanel)).image.sprite = Get<Sprite[]>(Mgr, "BtnImage")[0];
        M("_memoAddPinBtn", PinsButton("AddPinBtn", memoPanel));
        M("_memoEditPinBtn", PinsButton("EditPinBtn", memoPanel));
        M("_memoNameInputField", PinsSwitch(PinsUI<InputField>("NameInputField", memoPanel)));
        M("_memoColorBtn", PinsColorButtons(memoPanel));
        M("_memoFrame", PinsUI<Image>("ColorFrame", memoPanel).gameObject);
        MemoPinScale = PinsUI<PinScaleService>("PinScale", memoPanel);
        PinsScaleRow(MemoPinScale, M("_memoSlider", PinsSwitch(PinsSlider("Slider", MemoPinScale.transform))),
            M("_scaleValue", PinsSwitch(PinsNumber("ScaleValue", MemoPinScale.transform, "1.000"))));
        var memoPos = M("_memoCurrentPos", PinsUI<Text>("CurrentPos", memoPanel));
        PinsPosition(memoPos, M("_memoPosX", PinsNumber("PosX", memoPos.transform, "0.000")),
            M("_memoPosY", PinsNumber("PosY", memoPos.transform, "0.000")),
            M("_memoPosZ", PinsNumber("PosZ", memoPos.transform, "0.000")));
        M("_memoOffsetX", PinsSwitch(PinsNumber("OffsetX", memoPanel, "0.000")));
        M("_memoOffsetY", PinsSwitch(PinsNumber("OffsetY", memoPanel, "0.000")));
        M("_memoOffsetZ", PinsSwitch(PinsNumber("OffsetZ", memoPanel, "0.000")));
        // The memo rows sit in the scroll view's content, tagged MemoContent (the layout walks stop there).
        var scrollView = M("_memoScrollView", PinsUI<RectTransform>("ScrollView", memoPanel).gameObject);
        scrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(227f, 300f);
        var memos = M("_memosParent", PinsUI<RectTransform>("Content", PinsUI<RectTransform>("Viewport", scrollView.transform)));
        memos.gameObject.tag = "MemoContent";
        M("_memoAddMemoBtn", PinsSwitch(PinsButton("AddMemoBtn", memoPanel)));
        M("_memoOKBtn", PinsSwitch(PinsButton("OKBtn", memoPanel)));
        M("_memoCancelBtn", PinsSwitch(PinsButton("CancelBtn", memoPanel)));
        M("_memoDeleteBtn", PinsButton("DeleteBtn", memoPanel));
        M("_memoExpandBtn", PinsButton("ExpandBtn", memoPanel));
        M("_thumbnailPrefab", ThumbnailPrefab);

        // Dose panel.
        M("_dosePinSwitchDisplayBtn", PinsButton("PinSwitchDisplayBtn", dosePanel)).image.sprite = Get<Sprite[]>(Mgr, "DoseBtnImage")[0];
        M("_doseAddPinBtn", PinsButton("AddPinBtn", dosePanel));
        M("_doseEditPinBtn", PinsButton("EditPinBtn", dosePanel));
        M("_doseNameInputField", PinsSwitch(PinsUI<InputField>("NameInputField", dosePanel)));
        M("_doseAverageInputField", PinsSwitch(PinsUI<InputField>("AverageInputField", dosePanel)));
        M("_doseMaxInputField", PinsSwitch(PinsUI<InputField>("MaxInputField", dosePanel)));
        M("_doseMinInputField", PinsSwitch(PinsUI<InputField>("MinInputField", dosePanel)));
        M("_dosePrefixDropdown", PinsSwitch(PinsDropdown("PrefixDropdown", dosePanel, "", "k", "m", "\u03bc", "n")));
        M("_doseUnitDropdown", PinsSwitch(PinsDropdown("UnitDropdown", dosePanel, "Sv", "Gy", "Bq")));
        M("_doseUnit2Dropdown", PinsSwitch(PinsDropdown("Unit2Dropdown", dosePanel, "/h", "/s", "")));
        M("_doseColorBtn", PinsColorButtons(dosePanel));
        M("_doseFrame", PinsUI<Image>("ColorFrame", dosePanel).gameObject);
        DosePinScale = PinsUI<PinScaleService>("PinScale", dosePanel);
        PinsScaleRow(DosePinScale, M("_doseSlider", PinsSwitch(PinsSlider("Slider", DosePinScale.transform))),
            M("_dosescaleValue", PinsSwitch(PinsNumber("ScaleValue", DosePinScale.transform, "1.000"))));
        var dosePos = M("_doseCurrentPos", PinsUI<Text>("CurrentPos", dosePanel));
        PinsPosition(dosePos, M("_dosePosX", PinsNumber("PosX", dosePos.transform, "0.000")),
            M("_dosePosY", PinsNumber("PosY", dosePos.transform, "0.000")),
            M("_dosePosZ", PinsNumber("PosZ", dosePos.transform, "0.000")));
        M("_doseOffsetX", PinsSwitch(PinsNumber("OffsetX", dosePanel, "0.000")));
        M("_doseOffsetY", PinsSwitch(PinsNumber("OffsetY", dosePanel, "0.000")));
        M("_doseOffsetZ", PinsSwitch(PinsNumber("OffsetZ", dosePanel, "0.000")));
        M("_doseOKBtn", PinsSwitch(PinsButton("OKBtn", dosePanel)));
        M("_doseCancelBtn", PinsSwitch(PinsButton("CancelBtn", dosePanel)));
        M("_doseDeleteBtn", PinsButton("DeleteBtn", dosePanel));
        M("_doseExpandBtn", PinsButton("ExpandBtn", dosePanel));
        // Add Area button: its icon (add area / OK / clear) and the scene PolygonController.
        var addArea = M("_doseAddPolygonBtn", PinsButton("AddPolygonBtn", dosePanel));
        var areaIcons = addArea.gameObject.AddComponent<IconChanger>();
        Set(areaIcons, "_icons", new List<Sprite>(Blanks("AreaIcon", 3)));
        addArea.image.sprite = areaIcons.AddAreaIcon;
        PinsUI<Text>("Label", addArea.transform).text = "Add Area";
        ScenePolygonController = addArea.gameObject.AddComponent<PolygonController>();

        // Shared memo text editor (opened by a memo row), hidden until used.
        var editorBackGround = M("_memoEditorBackGround", PinsUI<Image>("MemoEditorBackGround", ui).gameObject);
        var editor = PinsUI<MemoEditor>("MemoEditor", ui);
        M("_memoEditor", editor.gameObject);
        Set(editor, "_editor", editor.gameObject);
        Set(editor, "_backGround", editorBackGround);
        Set(editor, "_inputField", PinsUI<InputField>("InputField", editor.transform));
        Set(editor, "_okBtn", PinsButton("OKBtn", editor.transform));
        Set(editor, "_closeBtn", PinsButton("CloseBtn", editor.transform));
        editor.gameObject.SetActive(false);
        editorBackGround.SetActive(false);

        // Tab bar: index 0 memo, 1 dose; icons selected then unselected.
        PinTabs = M("_pinTabController", PinsUI<PinTabController>("PinTabs", ui));
        Set(PinTabs, "jalsadexMgrClass", Mgr);
        Set(PinTabs, "_pins", MemoPinsParent.gameObject);
        Set(PinTabs, "_doses", DosePinsParent.gameObject);
        Set(PinTabs, "TabBtns", new List<Button> { PinsButton("MemoTab", PinTabs.transform), PinsButton("DoseTab", PinTabs.transform) });
        Set(PinTabs, "Panels", new List<GameObject> { memoPanel.gameObject, dosePanel.gameObject });
        Set(PinTabs, "_memoIcons", new List<Sprite>(Blanks("MemoTabIcon", 2)));
        Set(PinTabs, "_doseIcons", new List<Sprite>(Blanks("DoseTabIcon", 2)));

        BuildSavedViews();
        M("_captureDialog", CaptureDialog);
        M("_othersSceneParent", Get<GameObject>(SceneMenuButton, "_menu").transform);
        // Menu buttons locked while a pin is added or edited; other parts add their toolbar buttons.
        M("_menuBtn", new List<Button> { Get<Button>(SceneMenuButton, "_btn") });

        Set(PinPicker, "_pineditPanelRect", PinEditPanel);
        Set(PinPicker, "_btnmenu", ButtonMenu);
        Set(PinPicker, "_clippingBox", ClippingBox.GetComponent<AlembicClippingBox>());

        RootScope._JALSADEXMgr = Mgr;
        RootScope._polygonController = ScenePolygonController;
        RootScope._probe3D = PickProbe;
        RootScope._captureDialog = CaptureDialog;
        RootScope._picker = PinPicker;
        RootScope._memoComponentPrefab = MemoComponentPrefab;
        RootScope._pinOfDosePrefab = PinOfDosePrefab;
        RootScope._pinOfMemoPrefab = PinOfMemoPrefab;
        RootScope._setScenePrefab = SetScenePrefab;
        RootScope._vertexControllerPrefab = VertexControllerPrefab;
        RootScope._polygonControllerPrefab = PolygonControllerPrefab;
        RootScope._measurementValuesPrefab = MeasurementValuesPrefab;
        RootScope.autoInjectGameObjects.Add(SceneMenuButton.gameObject);
        RootScope.autoInjectGameObjects.Add(SceneAddButton.gameObject);
    }

    /// <summary>
    /// Toolbar camera button: the register button (RegisterMenu), the saved-view list it opens
    /// (a VerticalLayoutGroup holding the add button and the SetScene rows) and the capture dialog.
    /// </summary>
    private void BuildSavedViews()
    {
        ButtonMenu = PinsUI<RectTransform>("ButtonMenu", Canvas);
        CameraButton = PinsUI<RectTransform>("CameraBtn", ButtonMenu).gameObject;

        SceneMenuButton = PinsButton("RegisterBtn", CameraButton.transform).gameObject.AddComponent<RegisterMenu>();
        var menu = PinsUI<VerticalLayoutGroup>("SceneMenu", CameraButton.transform).gameObject;
        Set(SceneMenuButton, "_btn", SceneMenuButton.GetComponent<Button>());
        Set(SceneMenuButton, "_menu", menu);
        Set(SceneMenuButton, "_icons", new List<Sprite>(Blanks("RegisterIcon", 2)));
        SceneMenuButton.GetComponent<Image>().sprite = Get<List<Sprite>>(SceneMenuButton, "_icons")[0];

        CaptureDialog = PinsUI<CreateSceneBtn>("SaveAsDialog", CameraButton.transform);
        var nameField = PinsUI<InputField>("NameInputField", CaptureDialog.transform);
        var ok = PinsButton("OKBtn", CaptureDialog.transform);
        var close = PinsButton("CloseBtn", CaptureDialog.transform);
        Set(CaptureDialog, "_inputFieldSaveAsName", nameField);
        Set(CaptureDialog, "_btn", ok);
        Set(CaptureDialog, "_closeBtn", close);
        Set(CaptureDialog, "_menu", menu.transform);
        Set(CaptureDialog, "_saveAs", CaptureDialog.gameObject);
        Set(CaptureDialog, "_registerMenu", SceneMenuButton);

        SceneAddButton = PinsButton("AddSceneBtn", menu.transform).gameObject.AddComponent<SceneRegister>();
        Set(SceneAddButton, "_psMainCamera", MainCamera.gameObject);
        Set(SceneAddButton, "_btn", SceneAddButton.GetComponent<Button>());
        Set(SceneAddButton, "_registerMenu", menu);
        Set(SceneAddButton, "_closeBtn", close);
        Set(SceneAddButton, "_okBtn", ok);
        Set(SceneAddButton, "_saveAsName", nameField);

        menu.SetActive(false);
        CaptureDialog.gameObject.SetActive(false);
    }

    /// <summary>Prefabs the factories and scripts clone; each is built before anything refers to it.</summary>
    private void BuildPinPrefabs()
    {
        PinOfMemoPrefab = PinsPinPrefab<PinOfMemo>("PinOfMemo");
        PinOfDosePrefab = PinsPinPrefab<PinOfDose>("PinOfDose");

        // Search result row.
        var row = PinsButton("PinButton", null);
        row.gameObject.tag = "ButtonPrefab";
        var pinButton = row.gameObject.AddComponent<PinButton>();
        Set(pinButton, "_button", row);
        Set(pinButton, "_name", PinsUI<Text>("Name", row.transform));
        PinButtonPrefab = Prefab(pinButton).gameObject;

        // Attachment row: view button (its label first), delete button (its parent is the row), image frame.
        var thumbnail = PinsUI<ThumbnailComponent>("ThumbnailPrefab", null);
        var view = PinsButton("ViewBtn", thumbnail.transform);
        var viewName = PinsUI<Text>("ViewBtnName", view.transform);
        var delete = PinsButton("DeleteBtn", thumbnail.transform);
        Set(delete.gameObject.AddComponent<DeleteBtn>(), "_viewBtn", viewName.gameObject);
        var frame = PinsUI<RectTransform>("ImageFrame", thumbnail.transform);
        frame.sizeDelta = new Vector2(100f, 100f);
        Set(thumbnail, "_viewBtn", view);
        Set(thumbnail, "_viewBtnName", viewName);
        Set(thumbnail, "_deleteBtn", delete);
        Set(thumbnail, "_imgThumbnail", PinsUI<Image>("Thumbnail", frame));
        ThumbnailPrefab = Prefab(thumbnail).gameObject;

        // Spawned by a right click under the memo row's text button (its grandparent is the row).
        var deleteMemo = PinsButton("MemoDeleteButtonPrefab", null);
        Set(deleteMemo.gameObject.AddComponent<MemoDeleteButton>(), "btn", deleteMemo);
        MemoDeleteButtonPrefab = Prefab(deleteMemo).gameObject;

        // Memo row: child 0 text button, 1 URL, 2 attachments (AttachController, then thumbnails), 3 attach name.
        var memo = PinsUI<MemoComponent>("MemoComponent", null);
        var memoBtn = PinsButton("MemoBtn", memo.transform);
        memoBtn.gameObject.AddComponent<RightClickButton>().buttonPrefab = MemoDeleteButtonPrefab;
        var url = PinsUI<RectTransform>("Url", memo.transform);
        var attachments = PinsUI<RectTransform>("Attachments", memo.transform);
        var attachName = PinsUI<InputField>("AttachInputField", memo.transform);
        var attach = PinsButton("AttachBtn", attachments).gameObject.AddComponent<AttachController>();
        Set(attach, "_thumbnailPrefab", ThumbnailPrefab);
        Set(attach, "_attachName", attachName);
        Set(attach, "_addBtn", attach.GetComponent<Button>());
        Set(memo, "_memoBtn", memoBtn);
        Set(memo, "_memoText", PinsUI<Text>("MemoText", memoBtn.transform));
        Set(memo, "_ParentUrlRect", url);
        Set(memo, "_URLInputField", PinsUI<InputField>("URLInputField", url));
        Set(memo, "_openUrlBtn", PinsButton("OpenUrlBtn", url));
        Set(memo, "_AttachInputField", attachName);
        Set(memo, "_AttachController", attach);
        Set(memo, "_deleteNoteBtn", PinsButton("DeleteNoteBtn", memo.transform));
        MemoComponentPrefab = Prefab(memo);

        // Saved-view row.
        var setScene = PinsButton("SetScene", null).gameObject.AddComponent<SetScene>();
        Set(setScene, "_btn", setScene.GetComponent<Button>());
        Set(setScene, "_text", PinsUI<Text>("Name", setScene.transform));
        Set(setScene, "_renameBtn", PinsButton("RenameBtn", setScene.transform));
        Set(setScene, "_deleteBtn", PinsButton("DeleteBtn", setScene.transform));
        SetScenePrefab = Prefab(setScene);

        // Measurement label: the value and three per-axis labels.
        var values = PinsUI<MeasurementValues>("MeasurementValues", null);
        Set(values, "_length", PinsUI<Text>("Length", values.transform));
        foreach (string axis in new[] { "X", "Y", "Z" })
        {
            var elem = PinsUI<MeasurementElementValue>("Elem" + axis, values.transform);
            Set(elem, "_value", PinsUI<Text>("Value", elem.transform));
            Set(values, "_elem" + axis, elem);
        }
        MeasurementValuesPrefab = Prefab(values);

        // Outline: six line meshes and a filled polygon.
        VertexControllerPrefab = Add<VertexController>("VertexController", null);
        foreach (string line in new[] { "_edgeLine", "_guideLine", "_elemLineX", "_elemLineY", "_elemLineZ", "_arcLine" })
        {
            var mesh = Add<MeshedLine>(line.TrimStart('_'), VertexControllerPrefab.transform);
            mesh.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Colored(Color.yellow);
            Set(VertexControllerPrefab, line, mesh);
        }
        var polygon = Add<Polygon>("Polygon", VertexControllerPrefab.transform);
        polygon.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Colored(new Color(1f, 1f, 0f, 0.3f));
        Set(VertexControllerPrefab, "_polygon", polygon);
        Prefab(VertexControllerPrefab);

        PolygonControllerPrefab = Prefab(Add<PolygonController>("PolygonController", null));
    }

    /// <summary>A pin: root RectTransform, the pin image (button, outline) and its label.</summary>
    private static T PinsPinPrefab<T>(string name) where T : Pin
    {
        var pin = PinsUI<T>(name, null);
        var icon = PinsButton("Pin", pin.transform);
        var outline = icon.gameObject.AddComponent<Outline>();
        outline.enabled = false;
        var label = PinsUI<Text>("Label", pin.transform);
        Set(pin, "_button", icon);
        Set(pin, "_pin", icon.image);
        Set(pin, "_outline", outline);
        Set(pin, "_pinLabeltext", label);
        Set(pin, "_nameText", label);
        return Prefab(pin);
    }

    /// <summary>A UI object (RectTransform) with a component of type T.</summary>
    private static T PinsUI<T>(string name, Transform parent) where T : Component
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
    private static Button PinsButton(string name, Transform parent)
    {
        var button = PinsUI<Button>(name, parent);
        button.targetGraphic = button.gameObject.AddComponent<Image>();
        return button;
    }

    /// <summary>Tags a panel control "SwitchTarget": JALSADEXMgr.SwitchInteractable locks and unlocks it.</summary>
    private static T PinsSwitch<T>(T control) where T : Component
    {
        control.gameObject.tag = "SwitchTarget";
        return control;
    }

    private static TMP_InputField PinsNumber(string name, Transform parent, string text)
    {
        var field = PinsUI<TMP_InputField>(name, parent);
        field.text = text;
        return field;
    }

    /// <summary>A pin scale slider, 0.1 to 5, at 1.</summary>
    private static Slider PinsSlider(string name, Transform parent)
    {
        var slider = PinsUI<Slider>(name, parent);
        slider.minValue = 0.1f;
        slider.maxValue = 5f;
        slider.value = 1f;
        return slider;
    }

    private static TMP_Dropdown PinsDropdown(string name, Transform parent, params string[] options)
    {
        var dropdown = PinsUI<TMP_Dropdown>(name, parent);
        foreach (string option in options)
        {
            dropdown.options.Add(new TMP_Dropdown.OptionData(option));
        }
        return dropdown;
    }

    /// <summary>The seven colour buttons of a panel (colour types 0 to 6), in a row 30 apart.</summary>
    private static Button[] PinsColorButtons(Transform panel)
    {
        var row = PinsUI<RectTransform>("ColorBtns", panel);
        var buttons = new Button[7];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = PinsSwitch(PinsButton("ColorBtn" + i, row));
            buttons[i].transform.localPosition = new Vector3(30f * i, 0f, 0f);
        }
        return buttons;
    }

    private void PinsScaleRow(PinScaleService service, Slider slider, TMP_InputField value)
    {
        Set(service, "_pinScaleSlider", slider);
        Set(service, "_pinScaleInputField", value);
        Set(service, "_allForScale", AllPinScale);
    }

    private static void PinsPosition(Text position, TMP_InputField x, TMP_InputField y, TMP_InputField z)
    {
        var controller = position.gameObject.AddComponent<PositionUIController>();
        Set(controller, "_posX", x);
        Set(controller, "_posY", y);
        Set(controller, "_posZ", z);
    }
}

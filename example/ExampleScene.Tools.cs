// The tools part of the example scene: the measure menu and its world-space label canvas, the
// camera tools (walk-through, projection, desktop/VR switch, camera input lock), the person figure
// (menu, figure canvas and prefabs), the pin scale menu, and the SteamVR camera rig (inactive at
// start) with its laser pointer, hand menu and mini-map.
using System.Collections.Generic;
using debrisEye;
using debrisEye.VR;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.Management;
using Valve.VR;

public partial class ExampleScene
{
    /// <summary>The measure toolbar button's MeasureController.</summary>
    public MeasureController Measure;
    /// <summary>World-space canvas of the measurement labels ("Value" holds them).</summary>
    public Canvas MeasurementCanvas;
    /// <summary>The person toolbar button's switcher, its menu and the canvas the figures go under.</summary>
    public DisplaySwitcherOfPerson PersonSwitcher;
    public GameObject PersonMenu;
    public RectTransform PersonCanvas;
    /// <summary>Prefabs: the person figure (child 0 the figure, child 1 the tile) and its preview.</summary>
    public Person PersonPrefab;
    public GameObject PersonReviewPrefab;
    /// <summary>The pin scale menu (inactive) and its controller over the global pin scale slider.</summary>
    public GameObject PinScaleMenu;
    public PinScaleController PinScale;
    /// <summary>Camera tool buttons.</summary>
    public WalkThroughController WalkThrough;
    public CameraProjectionSwitcher Projection;
    public CameraModeSwitcher CameraMode;
    public ModeSwitch VRSwitch;
    /// <summary>The SteamVR camera rig (inactive at start), its camera and the right-hand laser pointer.</summary>
    public GameObject CameraRig;
    public Camera VRCamera;
    public LaserPointer LaserPointerR;
    /// <summary>The left-hand menu (inactive) and its selectors; the mini-map regions.</summary>
    public VRMenu HandMenu;
    public MeasurementSelector VRMeasurement;
    public CompareSelector VRCompare;
    public CompareObjectSelector VRPersonCompare;
    public MapSearch MapRegions;

    private void BuildTools()
    {
        BuildToolPrefabs();
        BuildMeasure();
        BuildPerson();
        BuildPinScale();
        BuildVRRig();
        BuildCameraTools();
    }

    /// <summary>The person figure prefab and its preview prefab.</summary>
    private void BuildToolPrefabs()
    {
        PersonPrefab = ToolsUI<Person>("Person", null);
        var figure = ToolsUI<Image>("Figure", PersonPrefab.transform);
        ((RectTransform)figure.transform).sizeDelta = new Vector2(0.5f, 1.7f);
        var tile = ToolsUI<Image>("Tile", PersonPrefab.transform);
        ((RectTransform)tile.transform).sizeDelta = new Vector2(1f, 1f);
        tile.gameObject.SetActive(false);
        Set(PersonPrefab, "_person", figure.gameObject);
        Set(PersonPrefab, "_tile", tile.gameObject);
        Prefab(PersonPrefab);

        var review = ToolsUI<RectTransform>("PersonReview", null);
        ToolsUI<Image>("Image", review).sprite = Blank("PersonReview");
        PersonReviewPrefab = Prefab(review).gameObject;
    }

    /// <summary>
    /// MeasureController on the measure toolbar button: the mode buttons in the measure menu (the
    /// Users part made length, height and area), the label canvas, the plotted geometry parents.
    /// </summary>
    private void BuildMeasure()
    {
        MeasurementCanvas = ToolsUI<Canvas>("MeasurementCanvas", null);
        MeasurementCanvas.gameObject.tag = "ExceptTarget";
        var value = ToolsUI<Text>("Value", MeasurementCanvas.transform);
        value.enabled = false;
        var heightCube = Child("HeightCube", MeasurementCanvas.transform);
        heightCube.AddComponent<MeshFilter>().sharedMesh = BoxMesh(0.1f);
        var heightRenderer = heightCube.AddComponent<MeshRenderer>();
        heightRenderer.sharedMaterial = Colored(Color.cyan);
        heightRenderer.enabled = false;

        Measure = MeasureBtn.gameObject.AddComponent<MeasureController>();
        Set(Measure, "measurebtn", MeasureBtn);
        Set(Measure, "_measureMenu", MeasureMenu);
        Set(Measure, "_lengthBtn", MeasureLengthBtn);
        Set(Measure, "_heightBtn", MeasureHeightBtn);
        Set(Measure, "_areaBtn", MeasureAreaBtn);
        Set(Measure, "_pointLineBtn", ToolsButton("PointLineBtn", MeasureMenu.transform));
        Set(Measure, "_angleBtn", ToolsButton("AngleBtn", MeasureMenu.transform));
        Set(Measure, "_clearBtn", ToolsButton("ClearBtn", MeasureMenu.transform));
        Set(Measure, "_value", value.gameObject);
        Set(Measure, "_vertexParent", Child("Vertices", MeasurementCanvas.transform).transform);
        Set(Measure, "_triangles", Child("Triangles", MeasurementCanvas.transform).transform);
        Set(Measure, "_vertexGroup", Child("VertexControllers", MeasurementCanvas.transform).transform);
        Set(Measure, "heightcube", heightCube);
        Set(Measure, "_pins", MemoPinsParent.gameObject);
        Set(Measure, "_doses", DosePinsParent.gameObject);
        Set(Measure, "_picker", PinPicker);
        Set(Measure, "_icons", new List<Sprite>(Blanks("MeasureIcon", 2)));
        MeasureBtn.image.sprite = Get<List<Sprite>>(Measure, "_icons")[0];
        RootScope._measureController = Measure;

        // Screen-space marker and GL line helpers kept beside the labels (no code starts them).
        ToolsUI<MeasureValue>("MeasureValue", MeasurementCanvas.transform);
        Child("GLLineRenderer", MeasurementCanvas.transform).AddComponent<GLLineRenderer>();
        Child("GLGuideLine", MeasurementCanvas.transform).AddComponent<GLLineRendererGuideLine>();
    }

    /// <summary>
    /// DisplaySwitcherOfPerson on the person toolbar button, its menu (position, offset, figure
    /// style), the canvas the figures go under, and the older PersonSetter.
    /// </summary>
    private void BuildPerson()
    {
        PersonCanvas = ToolsUI<RectTransform>("PersonCanvas", null);
        PersonCanvas.gameObject.AddComponent<Canvas>();
        PersonCanvas.gameObject.tag = "ExceptTarget";

        PersonMenu = ToolsUI<RectTransform>("PersonMenu", ButtonMenu).gameObject;
        var position = ToolsUI<Text>("Position", PersonMenu.transform);
        PersonSwitcher = PersonBtn.gameObject.AddComponent<DisplaySwitcherOfPerson>();
        Set(PersonSwitcher, "_personMenu", PersonMenu);
        Set(PersonSwitcher, "_menuBtn", PersonBtn);
        Set(PersonSwitcher, "_clippingBox", ClippingBox);
        Set(PersonSwitcher, "_personPrefab", PersonPrefab.gameObject);
        Set(PersonSwitcher, "_personParent", PersonCanvas.gameObject);
        Set(PersonSwitcher, "_personReview", PersonReviewPrefab);
        Set(PersonSwitcher, "_personReviewParent", PersonCanvas.gameObject);
        Set(PersonSwitcher, "_position", position);
        foreach (string axis in new[] { "X", "Y", "Z" })
        {
            Set(PersonSwitcher, "_pos" + axis + "InputField", ToolsNumber("Pos" + axis, PersonMenu.transform));
            Set(PersonSwitcher, "_offset" + axis + "InputField", ToolsNumber("Offset" + axis, PersonMenu.transform));
        }
        Set(PersonSwitcher, "icons", new List<Sprite>(Blanks("PersonIcon", 2)));
        PersonBtn.image.sprite = Get<List<Sprite>>(PersonSwitcher, "icons")[0];
        RootScope.autoInjectGameObjects.Add(PersonBtn.gameObject);
        if (RootScope._highlightModel != null)
        {
            Set(RootScope._highlightModel, "_personSetter", PersonSwitcher);
        }

        // Figure style buttons: person (selected) and tile, siblings under one row.
        var styles = ToolsUI<RectTransform>("Styles", PersonMenu.transform);
        var unselected = Blank("StyleUnselected");
        var selected = Blank("StyleSelected");
        var personStyle = ToolsStyle("PersonStyle", styles, false, unselected, selected);
        var tileStyle = ToolsStyle("TileStyle", styles, true, unselected, selected);
        Set(personStyle, "_setPersonSprite", tileStyle);
        Set(tileStyle, "_setPersonSprite", personStyle);
        Get<GameObject>(tileStyle, "_selectedFrame").SetActive(false);

        var setter = ToolsUI<PersonSetter>("PersonSetter", PersonMenu.transform);
        Set(setter, "_changeModeBtn", ToolsButton("ChangeModeBtn", setter.transform));
        Set(setter, "_personPrefab", PersonPrefab.gameObject);
        Set(setter, "_personParent", PersonCanvas.gameObject);
        Set(setter, "_position", position);
        foreach (string axis in new[] { "X", "Y", "Z" })
        {
            Set(setter, "_offset" + axis + "InputField", Get<TMP_InputField>(PersonSwitcher, "_offset" + axis + "InputField"));
        }
        PersonMenu.SetActive(false);
    }

    /// <summary>
    /// DisplaySwitcherOfPinScaleMenu on the pin scale toolbar button; PinScaleController in its menu
    /// drives the global pin scale slider (JALSADEXMgr's and the pin panels' _allForScale).
    /// </summary>
    private void BuildPinScale()
    {
        PinScaleMenu = ToolsUI<RectTransform>("PinScaleMenu", ButtonMenu).gameObject;
        var menuSwitch = PinScaleBtn.gameObject.AddComponent<DisplaySwitcherOfPinScaleMenu>();
        Set(menuSwitch, "_menuBtn", PinScaleBtn);
        Set(menuSwitch, "_pinScaleMenu", PinScaleMenu);
        Set(menuSwitch, "_icons", new List<Sprite>(Blanks("PinScaleIcon", 2)));
        PinScaleBtn.image.sprite = Get<List<Sprite>>(menuSwitch, "_icons")[0];

        PinScale = PinScaleMenu.AddComponent<PinScaleController>();
        AllPinScale.transform.SetParent(PinScaleMenu.transform, false);
        Set(PinScale, "_pinScaleSlider", AllPinScale);
        Set(PinScale, "_pinScaleInputField", ToolsNumber("PinScaleValue", PinScaleMenu.transform));
        Set(PinScale, "_dosePins", DosePinsParent.gameObject);
        Set(PinScale, "_memoPins", MemoPinsParent.gameObject);
        PinScaleMenu.SetActive(false);
    }

    /// <summary>
    /// The SteamVR [CameraRig]: head camera, left controller with the hand menu and mini-map,
    /// right controller with the laser pointer. Action fields hold the registered default actions,
    /// named by path as the Inspector holds them.
    /// </summary>
    private void BuildVRRig()
    {
        // The XR plug-in settings list one loader (the OpenVR loader in the project).
        XRGeneralSettings.Instance.Manager = new XRManagerSettings();
        XRGeneralSettings.Instance.Manager.TryAddLoader(new XRLoader());

        CameraRig = new GameObject("[CameraRig]");
        CameraRig.tag = "ExceptTarget";
        VRCamera = Add<Camera>("Camera", CameraRig.transform);
        VRCamera.gameObject.tag = "MainCamera";
        VRCamera.transform.localPosition = new Vector3(0f, 1.6f, 0f);
        var left = Child("Controller (left)", CameraRig.transform);
        var right = Child("Controller (right)", CameraRig.transform);

        var move = CameraRig.AddComponent<CameraMove>();
        Set(move, "_cameraRig", CameraRig.transform);
        Set(move, "_camera", VRCamera);
        Set(move, "_dir", VRCamera.transform);
        Set(move, "_speed", 0.05f);
        Set(move, "_turnSpeed", 1f);
        Set(move, "_move", SteamVR_Input.GetAction<SteamVR_Action_Vector2>("/actions/default/in/Move"));
        Set(move, "_turn", SteamVR_Input.GetAction<SteamVR_Action_Vector2>("/actions/default/in/Turn"));

        LaserPointerR = Add<LaserPointer>("LaserPointer", right.transform);
        LaserPointerR.gameObject.AddComponent<MeshFilter>().sharedMesh = BoxMesh(1f);
        LaserPointerR.gameObject.AddComponent<MeshRenderer>();
        Set(LaserPointerR, "_color", Color.red);
        Set(LaserPointerR, "_state", ToolsUI<TextMeshProUGUI>("State", right.transform));
        Set(LaserPointerR, "_interactWithUI", SteamVR_Input.GetAction<SteamVR_Action_Boolean>("/actions/default/in/InteractUI"));
        Set(LaserPointerR, "_interactCancel", SteamVR_Input.GetAction<SteamVR_Action_Boolean>("/actions/default/in/CancelRight"));
        Set(LaserPointerR, "_interactGrip", SteamVR_Input.GetAction<SteamVR_Action_Boolean>("/actions/default/in/GripRight"));
        RootScope._laserPointerR = LaserPointerR;

        // Mini-map regions stay in world space: a root whose children are region cubes (not pickable).
        MapRegions = new GameObject("MapSearch").AddComponent<MapSearch>();
        MapRegions.gameObject.tag = "ExceptTarget";
        var region = Child("MapRegion", MapRegions.transform).AddComponent<MapRegionCube>();
        region.gameObject.layer = 2;
        var regionBox = region.GetComponent<BoxCollider>();
        regionBox.size = new Vector3(20f, 20f, 20f);
        regionBox.isTrigger = true;
        Set(region, "_mapImage", new Texture2D(4, 4));

        // Left hand: the hand menu (shown while OpenMenu is held) and the map (while OpenMap is held).
        HandMenu = left.AddComponent<VRMenu>();
        var menu = ToolsUI<Canvas>("HandMenu", left.transform);
        menu.transform.localPosition = new Vector3(0f, 0.1f, 0.1f);
        var map = ToolsUI<Canvas>("Map", left.transform);
        map.transform.localPosition = new Vector3(0f, 0.3f, 0.1f);
        var mapImage = ToolsUI<MapInfo>("MapImage", map.transform);
        mapImage.GetComponent<Image>().material = Colored(Color.white);
        Set(HandMenu, "_menuObject", menu.gameObject);
        Set(HandMenu, "_mapObject", map.gameObject);
        Set(HandMenu, "_mapSearch", MapRegions);
        Set(HandMenu, "_vrCamera", VRCamera);
        Set(HandMenu, "_mapInfo", mapImage);
        HandMenu._openMenu = SteamVR_Input.GetAction<SteamVR_Action_Boolean>("/actions/default/in/OpenMenu");
        HandMenu._openMap = SteamVR_Input.GetAction<SteamVR_Action_Boolean>("/actions/default/in/OpenMap");

        // Button rows 5 cm apart: measure modes, comparison figures, person preview.
        VRMeasurement = ToolsUI<MeasurementSelector>("MeasurementSelector", menu.transform);
        VRMeasurement.transform.localPosition = new Vector3(0f, 0.1f, 0f);
        foreach (string button in new[] { "_length", "_lines", "_area", "_angle" })
        {
            Set(VRMeasurement, button, ToolsVRButton(button.TrimStart('_'), VRMeasurement.transform));
        }

        var compare3D = ToolsUI<Compare3D>("Compare3D", null);
        Set(compare3D, "_billboard", ToolsUI<Image>("Billboard", compare3D.transform).gameObject);
        Set(compare3D, "_floor", ToolsUI<Image>("Floor", compare3D.transform).gameObject);
        VRCompare = ToolsUI<CompareSelector>("CompareSelector", menu.transform);
        VRCompare.transform.localPosition = new Vector3(0f, 0.05f, 0f);
        Set(VRCompare, "_comparePrefab", Prefab(compare3D));
        foreach (string button in new[] { "_woman", "_black", "_floor", "_sitting" })
        {
            Set(VRCompare, button, ToolsVRButton(button.TrimStart('_'), VRCompare.transform));
        }

        VRPersonCompare = ToolsUI<CompareObjectSelector>("CompareObjectSelector", menu.transform);
        var personMenu = ToolsUI<RectTransform>("PersonMenu", VRPersonCompare.transform).gameObject;
        personMenu.SetActive(false);
        Set(VRPersonCompare, "_personMenu", personMenu);
        Set(VRPersonCompare, "_clippingBox", ClippingBox);
        Set(VRPersonCompare, "_personPrefab", PersonPrefab.gameObject);
        Set(VRPersonCompare, "_personParent", PersonCanvas.gameObject);
        Set(VRPersonCompare, "_personReviewPrefab", PersonReviewPrefab);
        Set(VRPersonCompare, "_personReviewParent", PersonCanvas.gameObject);
        var compareBtn = ToolsVRButton("CompareBtn", VRPersonCompare.transform);
        compareBtn.onClick.AddPersistentListener(VRPersonCompare, "StartCompare"); // Inspector OnClick entry
        // The preview's menu, a row below: its stop button ends the preview.
        personMenu.transform.localPosition = new Vector3(0f, -0.05f, 0f);
        ToolsVRButton("StopBtn", personMenu.transform).onClick.AddPersistentListener(VRPersonCompare, "StopCompare"); // Inspector OnClick entry
        Set(HandMenu, "_compareObjectSelector", VRPersonCompare);

        RootScope.autoInjectGameObjects.Add(VRMeasurement.gameObject);
        RootScope.autoInjectGameObjects.Add(VRCompare.gameObject);
        RootScope.autoInjectGameObjects.Add(VRPersonCompare.gameObject);
        CameraRig.SetActive(false);
    }

    /// <summary>
    /// Camera tool buttons: walk-through, projection (injected from the child scope), the VR switch
    /// with CameraModeSwitcher; the capture dialog holds the camera input lock.
    /// </summary>
    private void BuildCameraTools()
    {
        var tools = ToolsUI<RectTransform>("CameraTools", Canvas);
        var unityCamera = PlayScope._unityCamera;

        WalkThrough = ToolsButton("WalkThroughBtn", tools).gameObject.AddComponent<WalkThroughController>();
        Set(WalkThrough, "_unityCamera", unityCamera);
        Set(WalkThrough, "_walkThroughBtn", WalkThrough.GetComponent<Button>());

        Projection = ToolsButton("ProjectionBtn", tools).gameObject.AddComponent<CameraProjectionSwitcher>();
        Set(Projection, "persp", Blank("Perspective"));
        Set(Projection, "ortho", Blank("Orthographic"));
        Projection.GetComponent<Image>().sprite = Get<Sprite>(Projection, "persp");
        PlayScope.autoInjectGameObjects.Add(Projection.gameObject);

        VRSwitch = ToolsButton("VRBtn", tools).gameObject.AddComponent<ModeSwitch>();
        ToolsUI<TextMeshProUGUI>("Label", VRSwitch.transform).text = "VR";
        CameraMode = tools.gameObject.AddComponent<CameraModeSwitcher>();
        Set(CameraMode, "_unityCamera", MainCamera.gameObject);
        Set(CameraMode, "_cameraRig", CameraRig);
        Set(CameraMode, "_modeSwitch", VRSwitch);
        Set(CameraMode, "_measurementCanvas", MeasurementCanvas);

        // The camera stays still while the capture name dialog is open.
        Set(CaptureDialog.gameObject.AddComponent<CameraViewInputController>(), "_unityCamera", unityCamera);

        var mouse = Canvas.GetComponentInChildren<MouseClickController>(true);
        if (mouse != null)
        {
            Set(mouse, "_walkThroughController", WalkThrough);
        }
    }

    /// <summary>A figure style button with its selection frame.</summary>
    private SetPersonSprite ToolsStyle(string name, Transform parent, bool isTile, Sprite unselected, Sprite selected)
    {
        var button = ToolsButton(name, parent);
        var style = button.gameObject.AddComponent<SetPersonSprite>();
        Set(style, "_unSelectedSprite", unselected);
        Set(style, "_selectedSprite", selected);
        Set(style, "_personCanvas", PersonCanvas.gameObject);
        Set(style, "_btn", button);
        Set(style, "_selectedFrame", ToolsUI<Image>("SelectedFrame", button.transform).gameObject);
        Set(style, "_isTile", isTile);
        return style;
    }

    /// <summary>
    /// A world-space VR button: UI layer, an 8 x 4 cm BoxCollider target for the laser pointer,
    /// placed in its row 10 cm right of the sibling before it.
    /// </summary>
    private static Button ToolsVRButton(string name, Transform parent)
    {
        float x = -0.15f + 0.1f * parent.childCount;
        var button = ToolsButton(name, parent);
        button.transform.localPosition = new Vector3(x, 0f, 0f);
        button.gameObject.layer = 5;
        button.gameObject.AddComponent<UIElement>();
        button.GetComponent<BoxCollider>().size = new Vector3(0.08f, 0.04f, 0.01f);
        button.gameObject.AddComponent<VRButton>();
        return button;
    }

    /// <summary>A UI object (RectTransform) with a component of type T.</summary>
    private static T ToolsUI<T>(string name, Transform parent) where T : Component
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
    private static Button ToolsButton(string name, Transform parent)
    {
        var button = ToolsUI<Button>(name, parent);
        button.targetGraphic = button.gameObject.AddComponent<Image>();
        return button;
    }

    private static TMP_InputField ToolsNumber(string name, Transform parent)
    {
        var field = ToolsUI<TMP_InputField>(name, parent);
        field.text = "0.000";
        return field;
    }
}

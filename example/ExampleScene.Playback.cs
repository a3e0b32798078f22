// The playback part of the example scene: the simulation (PsModel with its timeline, one Alembic
// point cloud, one Alembic surface), the playback panel (PsPlayController with its 7 tabs, row
// prefabs and colour bars, memo and dose views, model tree rows), model picking (HighLightModel),
// the material switch and the exposure volumes. Listeners added to scene buttons and sliders stand
// for the scene's persistent UnityEvent calls; the prefabs' input fields carry Inspector entries
// (AddPersistentListener), which their copies keep.
using System.Collections.Generic;
using debrisEye;
using UnityEngine;
using UnityEngine.Formats.Alembic.Importer;
using UnityEngine.Rendering;
using UnityEngine.Rendering.HighDefinition;
using UnityEngine.Timeline;
using UnityEngine.UI;

public partial class ExampleScene
{
    /// <summary>The playback panel's controller, on its own root (PsModel skips that root).</summary>
    public PsPlayController Play;
    /// <summary>The simulation: PsModel with its PlayableDirector (a 10 s timeline) and PsRecorder.</summary>
    public PsModel PlayModel;
    /// <summary>Model picking and highlighting.</summary>
    public HighLightModel Highlight;
    /// <summary>The exposure toolbar button (Image, Button, GradientController) in ButtonMenu.</summary>
    public GradientController Gradient;
    /// <summary>The colour-coded/default material switch with its two buttons, in ButtonMenu.</summary>
    public ChangeAllMaterial MaterialChanger;
    /// <summary>The Alembic point cloud's renderer (child of the root "PointCloud").</summary>
    public AlembicPointsRenderer Points;
    /// <summary>The Alembic surface mesh (child of the root "Surface").</summary>
    public GameObject Surface;
    /// <summary>The search tab's view (tab 6): search field, search button, result list.</summary>
    public RectTransform SearchTab;

    private void BuildPlayback()
    {
        var rainbow = new Texture2D(4, 4) { name = "rainbow" };
        var coolWarm = new Texture2D(4, 4) { name = "coolWarm" };

        // ---- prefabs ----
        var checkBox = Prefab(PlayToggle("CheckBox", null));
        var indentCheckBox = Prefab(PlayToggle("IndentCheckBox", null));
        var dropdown = Prefab(PlayUI<Dropdown>("Dropdown", null));
        var indentDropdown = PlayUI<RectTransform>("IndentDropdown", null);
        PlayUI<Dropdown>("Dropdown", indentDropdown);
        var indentText = PlayUI<RectTransform>("IndentText", null);
        PlayUI<Text>("Text", indentText);
        var frameRow = PlayUI<RectTransform>("Frame", null);
        PlayToggle("Toggle", frameRow).GetComponentInChildren<Text>().text = "Frame";
        PlayUI<Dropdown>("Style", frameRow).options.AddRange(new[] { new Dropdown.OptionData("Frame"), new Dropdown.OptionData("Time") });
        var space = Prefab(PlayUI<RectTransform>("Space", null));

        var clippingSlider = PlayUI<PsClippingBoxRotation>("ClippingSlider", null);
        Set(clippingSlider, "axisText", PlayUI<Text>("AxisText", clippingSlider.transform).gameObject);
        var typedAngle = PlayUI<InputField>("Input", clippingSlider.transform);
        typedAngle.onEndEdit.AddPersistentListener(clippingSlider, "Input"); // Inspector OnEndEdit entry
        Set(clippingSlider, "inputField", typedAngle.gameObject);
        var angle = PlayUI<Slider>("Slider", clippingSlider.transform);
        angle.minValue = -90f;
        angle.maxValue = 90f;
        Set(clippingSlider, "slider", angle.gameObject);

        // Colour bar: a tick's second child is its label, an input field's first child its placeholder.
        var tick = PlayUI<RectTransform>("Tick", null);
        PlayUI<Image>("Line", tick);
        PlayUI<Text>("Label", tick);
        var colorBar = PlayUI<PsColorBar>("ColorBar", null);
        ((RectTransform)colorBar.transform).sizeDelta = new Vector2(80f, 300f);
        Set(colorBar, "dataName", PlayUI<Text>("DataName", colorBar.transform).gameObject);
        Set(colorBar, "parameter", PlayUI<Text>("Parameter", colorBar.transform).gameObject);
        Set(colorBar, "barImage", PlayUI<RawImage>("Bar", colorBar.transform).gameObject);
        Set(colorBar, "minTick", PlayUI<Text>("MinTick", colorBar.transform).gameObject);
        Set(colorBar, "minInputField", PlayRangeInput("MinInput", colorBar, "InputMin"));
        Set(colorBar, "maxTick", PlayUI<Text>("MaxTick", colorBar.transform).gameObject);
        Set(colorBar, "maxInputField", PlayRangeInput("MaxInput", colorBar, "InputMax"));
        Set(colorBar, "prefabTick", Prefab(tick).gameObject);

        // Model tree row: the expand arrow is an Image with a Button; rows start with clipping on.
        var modelRow = PlayUI<PsModelCheckBox>("PsModelCheckBox", null);
        var expand = PlayUI<Image>("Expand", modelRow.transform).gameObject.AddComponent<Button>();
        Set(modelRow, "_expandButton", expand);
        Set(modelRow, "_viewToggle", PlayUI<Toggle>("Visible", modelRow.transform));
        var clipping = PlayUI<Toggle>("Clipping", modelRow.transform);
        clipping.isOn = true;
        Set(modelRow, "_clippingToggle", clipping);
        Set(modelRow, "_indent", PlayUI<Text>("Indent", modelRow.transform));
        var title = PlayUI<Button>("Title", modelRow.transform);
        Set(modelRow, "_titleBtn", title);
        Set(modelRow, "_text", PlayUI<Text>("Text", title.transform));
        Prefab(modelRow);

        var memoCell = PlayUI<PsMemoListCell>("PsMemoListCell", null);
        Set(memoCell, "_text", PlayUI<Text>("Text", memoCell.transform));
        Set(memoCell, "_url", PlayUI<Text>("Url", memoCell.transform));
        Prefab(memoCell);

        // ---- models: the core's Debris gets its material list and colour-coded materials ----
        var debrisMaterial = PlayNamed(Model.GetComponent<MeshRenderer>().sharedMaterial, "Debris");
        debrisMaterial.SetFloat("_Clipping", 1f);
        var debrisSelector = Model.AddComponent<PsMaterialSelector>();
        Set(debrisSelector, "materials", new[] { PlayNamed(Colored(new Color(0.8f, 0.7f, 0.5f, 1f)), "Sand") });
        debrisSelector.Materials = new List<Material>();
        Model.AddComponent<MaterialStore>()._colorMaterials = new[] { PlayNamed(Colored(new Color(1f, 0.5f, 0f, 1f)), "Dose") };

        // ---- the simulation; PsModel.Start and PsMaterialSelector.Start must run before
        // PsPlayController.Start, which here follows from building them first ----
        PlayModel = Add<PsModel>("PsModel", null);
        PlayModel.Director.playableAsset = new TimelineAsset { name = "Simulation", fixedDuration = 10.0 };

        var cloudRoot = Add<AlembicStreamPlayer>("PointCloud", null);
        cloudRoot.gameObject.AddComponent<PsParticle>();
        cloudRoot.transform.position = new Vector3(-4f, 0f, 0f);
        var cloud = Add<AlembicPointsCloud>("Points", cloudRoot.transform);
        for (int i = 0; i < 8; i++)
        {
            cloud.Positions.Add(new Vector3(i % 2, i / 2 % 2, i / 4) * 0.5f);
            cloud.ScalarField0.Add(i / 7f);
            cloud.ScalarField1.Add(1f - i / 7f);
            cloud.VectorField0.Add(Vector3.up);
            cloud.Widths.Add(0.05f);
        }
        Points = cloud.gameObject.AddComponent<AlembicPointsRenderer>();
        var particleCS = new ComputeShader { name = "ParticleCS" };
        particleCS.AddKernel("ParticleCS", 8, 8, 1);
        Set(Points, "m_particleCS", particleCS);
        Set(Points, "m_meshCone", BoxMesh(0.1f));
        Set(Points, "m_meshLine", BoxMesh(0.02f));
        Set(Points, "m_materialPoint", Colored(Color.white));
        Set(Points, "m_materialCone", Colored(Color.white));
        Set(Points, "m_materialLine", Colored(Color.white));
        Set(Points, "m_defaultColorMap", rainbow);
        // As the Alembic import does: two scalar fields, one vector field, a width per point.
        Points.Initialize(new[] { 2, 1 }, true);

        var surfaceRoot = Add<AlembicStreamPlayer>("Surface", null);
        surfaceRoot.transform.position = new Vector3(4f, 0f, 0f);
        Surface = Child("SurfaceMesh", surfaceRoot.transform);
        Surface.AddComponent<MeshFilter>().sharedMesh = BoxMesh(1f);
        var surfaceMaterial = PlayNamed(Colored(new Color(0.5f, 0.6f, 0.8f, 1f)), "Surface");
        surfaceMaterial.SetFloat("_Clipping", 1f);
        Surface.AddComponent<MeshRenderer>().sharedMaterial = surfaceMaterial;
        Surface.AddComponent<AlembicMeshFieldsRenderer>().fields = new[]
        {
            new AlembicMeshFieldsRenderer.Field { parameter = "Field 0", colorMap = rainbow, range = new Vector2(0f, 1f) },
            new AlembicMeshFieldsRenderer.Field { parameter = "Field 1", colorMap = coolWarm, range = new Vector2(-1f, 1f) }
        };
        var surfaceSelector = Surface.AddComponent<PsMaterialSelector>();
        Set(surfaceSelector, "materials", new[] { PlayNamed(Colored(new Color(0.9f, 0.9f, 0.9f, 1f)), "White") });
        surfaceSelector.Materials = new List<Material>();

        // ---- the playback panel ----
        Play = Add<PsPlayController>("PsPlayController", null);
        var canvas = PlayUI<RectTransform>("PlayCanvas", Play.transform);
        canvas.gameObject.AddComponent<Canvas>();
        Set(Play, "psModel", PlayModel);
        Set(Play, "_models", Models);
        Set(Play, "JALSADEXMgr", Mgr);
        Set(Play, "prefabCheckBox", checkBox.gameObject);
        Set(Play, "prefabIndentCheckBox", indentCheckBox.gameObject);
        Set(Play, "prefabDropdown", dropdown.gameObject);
        Set(Play, "prefabIndentDropdown", Prefab(indentDropdown).gameObject);
        Set(Play, "prefabIndentText", Prefab(indentText).gameObject);
        Set(Play, "prefabFrame", Prefab(frameRow).gameObject);
        Set(Play, "prefabClippingSlider", Prefab(clippingSlider).gameObject);
        Set(Play, "prefabSpace", space.gameObject);
        Set(Play, "prefabColorBar", Prefab(colorBar).gameObject);
        Set(Play, "_modelCheckBoxPrefab", modelRow.gameObject);

        var player = PlayUI<RectTransform>("Player", canvas);
        Set(Play, "player", player.gameObject);
        Set(Play, "playerButton", PlayUI<Toggle>("PlayButton", player).gameObject);
        Set(Play, "playerSlider", PlayUI<Slider>("PlaySlider", player).gameObject);
        var frame = PlayUI<RectTransform>("Frame", canvas);
        PlayUI<Text>("Text", frame);
        Set(Play, "frame", frame.gameObject);
        var speed = PlayUI<RectTransform>("Speed", canvas);
        PlayUI<Text>("Text", speed);
        Set(Play, "speed", speed.gameObject);
        Set(Play, "colorBars", PlayUI<RectTransform>("ColorBars", canvas).gameObject);
        var cameraMode = PlayUI<Dropdown>("CameraMode", canvas);
        cameraMode.options.AddRange(new[] { new Dropdown.OptionData("Mouse"), new Dropdown.OptionData("Fixed") });
        Set(Play, "cameraModePullDown", cameraMode.gameObject);
        Set(Play, "_ScrollViewShowHideBtn", PlayUI<Button>("ShowHideButton", canvas));
        var inactivePanel = PlayUI<Image>("InactivePanel", canvas).gameObject;
        inactivePanel.SetActive(false);
        Set(Play, "_inactivePanel", inactivePanel);

        // The floating panel: 7 tab buttons (each an Image) and 7 views, each with a content.
        var panel = PlayUI<RectTransform>("ScrollViewParent", canvas);
        Set(Play, "scrollViewParent", panel.gameObject);
        Set(PlayUI<PsFloatingModelPanel>("Header", panel), "_target", panel.transform);
        string[] tabNames = { "Particle", "Surface", "Model", "Setting", "Memo", "Dose", "Search" };
        var views = new GameObject[7];
        var contents = new GameObject[7];
        var tabs = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            int tab = i;
            var tabButton = PlayUI<Image>(tabNames[i] + "Tab", panel).gameObject.AddComponent<Button>();
            tabButton.onClick.AddListener(() => Play.onClickScrollViewTab(tab));
            tabs[i] = tabButton.gameObject;
            views[i] = PlayUI<RectTransform>(tabNames[i] + "View", panel).gameObject;
            contents[i] = PlayUI<RectTransform>("Content", PlayUI<RectTransform>("Viewport", views[i].transform)).gameObject;
        }
        Set(Play, "scrollViews", views);
        Set(Play, "scrollViewContents", contents);
        Set(Play, "scrollViewTabs", tabs);
        Set(views[4].AddComponent<PsPlayController_MemoView>(), "_content", contents[4].transform);
        Set(views[5].AddComponent<PsPlayController_DoseView>(), "_text", PlayUI<Text>("DoseText", contents[5].transform));

        // Search tab: field, button (SearchResults), results (the pins part's PinButton rows) in the content.
        SearchTab = (RectTransform)views[6].transform;
        Set(Play, "_textFieldName", PlayUI<InputField>("SearchField", SearchTab));
        PlayUI<Button>("SearchButton", SearchTab).onClick.AddListener(Play.SearchResults);
        Set(Play, "_btnParent", contents[6]);
        Set(Play, "_btnPrefab", PinButtonPrefab);

        // ---- picking and highlighting ----
        Highlight = Add<HighLightModel>("HighLightModel", null);
        Set(Highlight, "_psPlayController", Play);
        Set(Highlight, "motherModel", Models);
        Set(Highlight, "_listScrollView", panel.gameObject);
        Set(Highlight, "_unityCamera", PlayScope._unityCamera);
        Set(Highlight, "_jalsadexMgr", Mgr);
        Set(Highlight, "_clippingBox", ClippingBox);
        Set(Highlight, "_noRaycastTargets", new List<GameObject>());
        Set(Highlight, "_keyCodes", new List<KeyCode>());

        // ---- exposure of two HDRP volumes, and the material switch ----
        var gray = PlayVolume("GrayVolume", 8f);
        var light = PlayVolume("Volume", 10f);
        var gradientButton = PlayUI<Image>("GradientButton", ButtonMenu);
        Gradient = gradientButton.gameObject.AddComponent<GradientController>();
        Set(Gradient, "_gradientBtn", gradientButton.gameObject.AddComponent<Button>());
        var gradientMenu = PlayUI<RectTransform>("GradientMenu", gradientButton.transform);
        var graySlider = PlaySlider("GraySlider", gradientMenu);
        graySlider.onValueChanged.AddListener(_ => Gradient.Slide());
        var lightSlider = PlaySlider("LightSlider", gradientMenu);
        lightSlider.onValueChanged.AddListener(_ => Gradient.SlideVolume());
        gradientMenu.gameObject.SetActive(false);
        Set(Gradient, "_gray", gray.gameObject);
        Set(Gradient, "_volume", light.gameObject);
        Set(Gradient, "_gradientCursolMenu", gradientMenu.gameObject);
        Set(Gradient, "_slider", graySlider.gameObject);
        Set(Gradient, "_lightSlider", lightSlider.gameObject);
        Set(Gradient, "icons", new List<Sprite>(Blanks("GradientIcon", 2)));

        MaterialChanger = PlayUI<ChangeAllMaterial>("MaterialButtons", ButtonMenu);
        Set(MaterialChanger, "psModel", PlayModel);
        Set(MaterialChanger, "index", ButtonMenu.childCount - 1);
        Set(MaterialChanger, "materials", new Material[0]);
        MaterialChanger.Materials = new List<Material>();
        PlayUI<Button>("ColorMaterials", MaterialChanger.transform).onClick.AddListener(MaterialChanger.ChageMaterialAll);
        PlayUI<Button>("DefaultMaterials", MaterialChanger.transform).onClick.AddListener(MaterialChanger.ChageMaterialAllDefult);

        // ---- scopes ----
        RootScope._psPlayController = Play;
        RootScope._highlightModel = Highlight;
        RootScope._modelCheckBoxPrefab = modelRow;
        PlayScope._memoListCell = memoCell;
        PlayScope.autoInjectGameObjects.Add(views[4]);
        PlayScope.autoInjectGameObjects.Add(views[5]);
    }

    /// <summary>A new UI object (RectTransform) with a component of type T, under parent (null: a root).</summary>
    private static T PlayUI<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>A Toggle with a label Text child.</summary>
    private static Toggle PlayToggle(string name, Transform parent)
    {
        var toggle = PlayUI<Toggle>(name, parent);
        PlayUI<Text>("Label", toggle.transform);
        return toggle;
    }

    /// <summary>A colour bar's range input: first child the placeholder, second the text; its end of edit calls the bar's method.</summary>
    private static GameObject PlayRangeInput(string name, PsColorBar bar, string method)
    {
        var input = PlayUI<InputField>(name, bar.transform);
        input.onEndEdit.AddPersistentListener(bar, method); // Inspector OnEndEdit entry
        PlayUI<Text>("Placeholder", input.transform);
        PlayUI<Text>("Text", input.transform);
        return input.gameObject;
    }

    /// <summary>A root Volume whose profile holds an Exposure override.</summary>
    private static Volume PlayVolume(string name, float exposure)
    {
        var volume = Add<Volume>(name, null);
        volume.profile = new VolumeProfile { name = name + "Profile" };
        volume.profile.Add<Exposure>().fixedExposure.value = exposure;
        return volume;
    }

    /// <summary>An exposure slider (EV 0 to 16).</summary>
    private static Slider PlaySlider(string name, Transform parent)
    {
        var slider = PlayUI<Slider>(name, parent);
        slider.maxValue = 16f;
        return slider;
    }

    /// <summary>Names a material (the dropdowns list material names).</summary>
    private static Material PlayNamed(Material material, string name)
    {
        material.name = name;
        return material;
    }
}

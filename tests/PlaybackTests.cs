/*
 * Drives the playback panel of a built test scene through its public UI, covering timeline
 * playback, the settings, particle, surface, model, memo, dose and search tabs, model picking, the
 * material switch and exposure sliders. Each test builds or restarts a scene, either from its own
 * temporary data folder or from the one TestScene supplies, and reaches private controller fields
 * by name through ExampleScene.Get. Small helpers locate a tab's row, a colour bar or a label by
 * child name, so the tests depend on the panel's hierarchy names. Every test ends with
 * User.AssertCleanLog.
 */
using System;
using System.IO;
using System.Linq;
using JALSADEX;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Formats.Alembic.Importer;
using UnityEngine.Rendering;
using UnityEngine.Rendering.HighDefinition;
using UnityEngine.UI;
using Xunit;
using static PsPlayController.ScrollViewTab;

/// <summary>The playback panel (PsPlayController's tabs), model picking, the material switch and exposure.</summary>
public class PlaybackTests
{
    /// <summary>
    /// Each call yields a fresh GUID folder ending in "Assets" under the temp path, so files
    /// written by one test never reach another.
    /// </summary>
    private static string NewDataPath() =>
        Path.Combine(Path.GetTempPath(), "debrisEye-tests", Guid.NewGuid().ToString("N"), "Assets");

    /// <summary>
    /// Reads a private GameObject array from the play controller by field name. The array is
    /// indexed by the ScrollViewTab value.
    /// </summary>
    private static GameObject[] Views(ExampleScene s, string field) => ExampleScene.Get<GameObject[]>(s.Play, field);

    /// <summary>
    /// Looks up the named child of the tab's content object and returns its first T, searching
    /// inactive children too so hidden rows still resolve.
    /// </summary>
    private static T Row<T>(ExampleScene s, PsPlayController.ScrollViewTab tab, string name) where T : Component =>
        Views(s, "scrollViewContents")[(int)tab].transform.Find(name).GetComponentInChildren<T>(true);

    /// <summary>
    /// Fetches a single private GameObject field of the play controller by name.
    /// </summary>
    private static GameObject Ui(ExampleScene s, string field) => ExampleScene.Get<GameObject>(s.Play, field);

    /// <summary>
    /// Returns the first Text found under that object, which holds the label's whole string, such
    /// as "Frame : 0030".
    /// </summary>
    private static string Label(ExampleScene s, string field) => Ui(s, field).GetComponentInChildren<Text>().text;

    /// <summary>Shows the panel with its show/hide button and clicks the tab.</summary>
    private static void Open(ExampleScene s, PsPlayController.ScrollViewTab tab)
    {
        // The show/hide button toggles the panel, so it is clicked only while the panel is hidden;
        // clicking it unconditionally would close an open panel.
        if (!Ui(s, "scrollViewParent").activeSelf)
        {
            s.Click(ExampleScene.Get<Button>(s.Play, "_ScrollViewShowHideBtn"));
        }
        s.Click(Views(s, "scrollViewTabs")[(int)tab].GetComponent<Button>());
    }

    /// <summary>
    /// Colour bars are children of the colorBars object, named after their data, such as
    /// "PointCloud" or "Surface".
    /// </summary>
    private static PsColorBar Bar(ExampleScene s, string name) =>
        Ui(s, "colorBars").transform.Find(name).GetComponent<PsColorBar>();

    private static Text Child(Component c, string name) => c.transform.Find(name).GetComponent<Text>();

    /// <summary>
    /// Time.csv has 300 data rows where row i holds i*0.25 seconds, so frame 61 shows "Time :
    /// 15.250". The assertions imply 30 frames per second: time 1.0 is frame 30, and a slider value
    /// of 2.05 (61.5 frames) lands on 2.0333, which is 61/30, so the expected result drops the half
    /// frame.
    /// </summary>
    [Fact]
    public void TimelinePlaysPausesScrubsChangesSpeedAndShowsTime()
    {
        string data = NewDataPath();
        Directory.CreateDirectory(Path.Combine(data, "Resources"));
        // A header line counts as a row of its own (0); frame n is row n.
        File.WriteAllText(Path.Combine(data, "Resources", "Time.csv"), // the name the code's comment gives
            "seconds,step\n" + string.Join("\n", Enumerable.Range(1, 300).Select(i => (i * 0.25f).ToString() + "," + i)));
        var scene = TestScene.Restart(data);
        var director = scene.PlayModel.Director;
        var play = Ui(scene, "playerButton").GetComponent<Toggle>();

        // The play toggle starts playback here, and the second click on it pauses, which the
        // unchanged time after ten more frames confirms.
        scene.Click(play);
        scene.Run(28);
        Assert.Equal(1.0, director.time, 3);
        Assert.Equal("Frame : 0030", Label(scene, "frame"));
        scene.Click(play);
        scene.Run(10);
        Assert.Equal(1.0, director.time, 3);

        // Setting the slider value directly raises its change event, so one frame is enough for
        // the director and label to follow.
        Ui(scene, "playerSlider").GetComponent<Slider>().value = 2.05f;
        scene.Run(1);
        Assert.Equal(2.0333, director.time, 3);
        Assert.Equal("Frame : 0061", Label(scene, "frame"));

        Open(scene, Setting);
        var style = Row<Dropdown>(scene, Setting, "Frame");
        Assert.True(style.interactable);
        // Option 1 of the Frame dropdown switches the label from frame number to the CSV's seconds
        // column. The dropdown is interactable only because a time CSV exists.
        style.value = 1;
        scene.Run(1);
        Assert.Equal("Time : 15.250", Label(scene, "frame"));

        // X doubles the speed. Each Z then halves it, so x2 goes to x1 and then to x1/2.
        scene.Press(KeyCode.X);
        Assert.Equal("Speed : x2", Label(scene, "speed"));
        scene.Press(KeyCode.Z);
        scene.Press(KeyCode.Z);
        Assert.Equal("Speed : x1/2", Label(scene, "speed"));
        scene.Click(play);
        scene.Run(18);
        Assert.Equal(2.0333 + 10 / 30.0, director.time, 3); // 20 frames at x1/2
        User.AssertCleanLog();
    }

    [Fact]
    public void SettingsTabTogglesDisplaysClipsRotatesTheBoxAndSwitchesCameraMode()
    {
        // The three Setting toggles hide the seek bar, frame label and speed label together. The
        // Frame style dropdown stays disabled because this scene has no time CSV.
        var scene = TestScene.Start();
        Open(scene, Setting);
        scene.Click(Row<Toggle>(scene, Setting, "SeekBar"));
        scene.Click(Row<Toggle>(scene, Setting, "Frame"));
        scene.Click(Row<Toggle>(scene, Setting, "Speed"));
        Assert.False(Ui(scene, "player").activeSelf || Ui(scene, "frame").activeSelf || Ui(scene, "speed").activeSelf);
        Assert.False(Row<Dropdown>(scene, Setting, "Frame").interactable); // no time CSV

        var clipping = Row<Toggle>(scene, Setting, "ClippingCheckBox");
        scene.Click(clipping);
        Assert.True(scene.ClippingBox.activeSelf);
        scene.Click(Row<Toggle>(scene, Setting, "ReverseClippingCheckBox"));
        Assert.True(scene.ClippingBox.GetComponent<AlembicClippingBox>().IsReverseClip);

        Row<Slider>(scene, Setting, "ClippingSliderX").value = 30f;
        var typedY = Row<InputField>(scene, Setting, "ClippingSliderY");
        // Input outside the range is clamped and shown with two decimals, so -120 becomes -90.00
        // and the matching slider follows. Text that is not a number is rejected and the last
        // value stays.
        scene.Type(typedY, "-120");
        Assert.Equal("-90.00", typedY.text);
        Assert.Equal(-90f, Row<Slider>(scene, Setting, "ClippingSliderY").value);
        scene.Type(typedY, "abc");
        Assert.Equal("-90.00", typedY.text);
        // Unity reports localEulerAngles in 0 to 360, so the typed Y of -90 reads back as 270.
        Assert.True(Vector3.Distance(new Vector3(30f, 270f, 0f), scene.ClippingBox.transform.localEulerAngles) < 0.01f);
        // Turning clipping off hides the box and deactivates its rotation sliders.
        scene.Click(clipping);
        Assert.False(scene.ClippingBox.activeSelf);
        Assert.False(Row<Slider>(scene, Setting, "ClippingSliderX").gameObject.activeInHierarchy);

        var mode = Ui(scene, "cameraModePullDown").GetComponent<Dropdown>();
        // Camera mode 1 disables the plain Unity camera, and mode 0 enables it again.
        mode.value = 1;
        Assert.False(scene.PlayScope._unityCamera.enabled);
        mode.value = 0;
        Assert.True(scene.PlayScope._unityCamera.enabled);
        User.AssertCleanLog();
    }

    [Fact]
    public void ParticleTabSetsThePointsRendererAndItsColourBar()
    {
        // Unchecking the particle box disables the points renderer. The rendering dropdown offers
        // Vector here, and the orientation dropdown lists only vector fields.
        var scene = TestScene.Start();
        Open(scene, Particle);
        scene.Click(Row<Toggle>(scene, Particle, "ParticleCheckBox0"));
        Assert.False(scene.Points.enabled);
        var type = Row<Dropdown>(scene, Particle, "RenderingTypeDropdown0");
        Assert.Equal(new[] { "Point", "Vector", "Sphere" }, type.options.Select(o => o.text));
        type.value = 1;
        Assert.Equal(AlembicPointsRenderer.RenderingType.Vector, scene.Points.renderingType);
        var orientation = Row<Dropdown>(scene, Particle, "FieldsOrientationDropdown0");
        Assert.True(orientation.interactable);
        Assert.Single(orientation.options); // the vector fields only

        var coloring = Row<Dropdown>(scene, Particle, "FieldsColoringDropdown0");
        Assert.Equal(4, coloring.options.Count); // Solid Color and three fields
        // Coloring option 0 is Solid Color, so option 2 selects field index 1 and every later
        // option is offset by one.
        coloring.value = 2;
        Assert.Equal(1, scene.Points.coloringField);
        scene.Click(Row<Toggle>(scene, Particle, "ColorBarCheckBox0"));
        var bar = Bar(scene, "PointCloud");
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal("PointCloud", Child(bar, "DataName").text);
        var min = bar.transform.Find("MinInput").GetComponent<InputField>();
        // A typed minimum writes the field's range.x, and the placeholder shows it in scientific
        // form with three decimals: 0.25 becomes "2.500e-01".
        scene.Type(min, "0.25");
        Assert.Equal(0.25f, scene.Points.fields[1].range.x);
        Assert.Equal("2.500e-01", Child(min, "Placeholder").text);
        scene.Type(min, "low"); // not a number: the range stays
        Assert.Equal(new Vector2(0.25f, 1f), scene.Points.fields[1].range);
        Assert.Same(scene.Points.fields[1].colorMap, bar.transform.Find("Bar").GetComponent<RawImage>().texture);

        // Starting a drag 30 units above the bar's position moves the whole bar by the pointer's
        // offset, here to (100, 50).
        var pointer = new PointerEventData(EventSystem.current) { position = bar.transform.position + new Vector3(5f, 30f, 0f) };
        ExecuteEvents.Execute(bar.gameObject, pointer, ExecuteEvents.beginDragHandler);
        pointer.position = (Vector3)pointer.position + new Vector3(100f, 50f, 0f);
        ExecuteEvents.Execute(bar.gameObject, pointer, ExecuteEvents.dragHandler);
        Assert.Equal(new Vector3(100f, 50f, 0f), bar.transform.position);
        // Starting the drag 295 units up instead resizes the bar, and a 60-unit upward delta
        // leaves its height at 360. The bar then shows five "Label" texts.
        pointer.position = bar.transform.position + new Vector3(5f, 295f, 0f);
        ExecuteEvents.Execute(bar.gameObject, pointer, ExecuteEvents.beginDragHandler);
        pointer.delta = new Vector2(0f, 60f);
        ExecuteEvents.Execute(bar.gameObject, pointer, ExecuteEvents.dragHandler);
        Assert.Equal(360f, ((RectTransform)bar.transform).sizeDelta.y);
        Assert.Equal(5, bar.GetComponentsInChildren<Text>().Count(t => t.name == "Label"));

        // Option 2 is Sphere. It drops the colouring field to -1 and hides the colour bar.
        type.value = 2;
        Assert.Equal(-1, scene.Points.coloringField);
        Assert.False(bar.gameObject.activeSelf);
        // Edits still open in the bar's fields end as it hides: solid colour has no field to take them.
        scene.Type(min, "0.5");
        scene.Type(bar.transform.Find("MaxInput").GetComponent<InputField>(), "2");
        Assert.Equal(new Vector2(0.25f, 1f), scene.Points.fields[1].range);
        User.AssertCleanLog();
    }

    [Fact]
    public void PointCloudWithoutVectorFieldsOffersNoVectorRendering()
    {
        // Built without TestScene's start so the points can be set up by hand before the panel
        // reads them. Initialize runs before the three frames in which the Particle tab is filled.
        var scene = ExampleScene.Build(NewDataPath());
        scene.Points.Initialize(new[] { 2, 0 }, true); // as imported from a file with scalar fields only
        scene.Run(3);
        var type = Row<Dropdown>(scene, Particle, "RenderingTypeDropdown0");
        // Without vector fields the Vector option is left out and no orientation dropdown is
        // created. Dropdown index 1 then maps to Sphere, so the dropdown index is not the enum
        // value.
        Assert.Equal(new[] { "Point", "Sphere" }, type.options.Select(o => o.text));
        Assert.Null(Views(scene, "scrollViewContents")[0].transform.Find("FieldsOrientationDropdown0"));
        type.value = 1;
        Assert.Equal(AlembicPointsRenderer.RenderingType.Sphere, scene.Points.renderingType);
        // Choosing Sphere also sets the colouring field to -1.
        Assert.Equal(-1, scene.Points.coloringField);
        User.AssertCleanLog();
    }

    [Fact]
    public void SurfaceTabSetsVisibilityMaterialAndFieldWithItsColourBar()
    {
        var scene = TestScene.Start();
        Open(scene, Surface);
        var renderer = scene.Surface.GetComponent<MeshRenderer>();
        var visible = Row<Toggle>(scene, Surface, "SurfaceCheckBox0");
        // Hiding the surface disables both its renderer and its collider. The second click
        // restores them so the later material checks run on a visible mesh.
        scene.Click(visible);
        Assert.False(renderer.enabled || scene.Surface.GetComponent<Collider>().enabled);
        scene.Click(visible);

        var materials = Row<Dropdown>(scene, Surface, "MaterialsDropdown0");
        Assert.Equal(new[] { "Surface", "White" }, materials.options.Select(o => o.text));
        materials.value = 1;
        Assert.Equal("White", renderer.sharedMaterial.name);

        // Unlike particle colouring, surface field option 1 selects field 1 with no offset.
        // Choosing a field also sets the material's colorMap texture, named "coolWarm".
        Row<Dropdown>(scene, Surface, "FieldsDropdown0").value = 1;
        var fields = scene.Surface.GetComponent<AlembicMeshFieldsRenderer>();
        Assert.Equal(1, fields.renderField);
        Assert.Equal("coolWarm", renderer.material.GetTexture("colorMap").name);
        scene.Click(Row<Toggle>(scene, Surface, "ColorBarCheckBox0"));
        var bar = Bar(scene, "Surface");
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal("Field 1", Child(bar, "Parameter").text);
        // The typed maximum updates the field range, and the material's fieldRange vector carries
        // min and max in x and y with z and w zero.
        scene.Type(bar.transform.Find("MaxInput").GetComponent<InputField>(), "2");
        Assert.Equal(new Vector2(-1f, 2f), fields.fields[1].range);
        Assert.Equal(new Vector4(-1f, 2f, 0f, 0f), renderer.material.GetVector("fieldRange"));
        User.AssertCleanLog();
    }

    [Fact]
    public void WithoutATimelineAssetThePlayerStaysIdle()
    {
        var scene = ExampleScene.Build(NewDataPath());
        // Clearing the playable asset before the first frame makes play requests log the error
        // checked below instead of starting. The director stays paused at time 0.
        scene.PlayModel.Director.playableAsset = null;
        scene.Run(3);
        scene.Click(Ui(scene, "playerButton").GetComponent<Toggle>());
        scene.Run(5);
        Assert.Contains(EngineLoop.Log, l => l.Contains("Timeline Asset isn't attached to Playable Director"));
        Assert.Equal(UnityEngine.Playables.PlayState.Paused, scene.PlayModel.Director.state);
        Assert.Equal(0.0, scene.PlayModel.Director.time);
        User.AssertCleanLog();
    }

    [Fact]
    public void ModelTreeListsModelsWithExpandVisibilityClippingMaterialAndHighlight()
    {
        // A child "Bolt" box is added under the model before the first frames, so the model tree
        // lists it as a nested row. Its shared material starts with _Clipping at 0.
        var scene = ExampleScene.Build(NewDataPath());
        var bolt = new GameObject("Bolt");
        bolt.transform.SetParent(scene.Model.transform, false);
        bolt.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        bolt.AddComponent<MeshFilter>().sharedMesh = ExampleScene.BoxMesh(0.5f);
        bolt.AddComponent<MeshRenderer>().sharedMaterial = ExampleScene.Colored(Color.gray);
        bolt.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_Clipping", 0f);
        scene.Run(3);
        Open(scene, Model);
        var rows = scene.Play.GetModelDictionary();
        Assert.Equal(new[] { "Debris", "Bolt" }, rows.Keys.Select(k => k.name));
        var content = Views(scene, "scrollViewContents")[(int)Model].transform;
        // Content order shows that the root row's material label and dropdown sit right after it,
        // ahead of its child row.
        Assert.Equal(new[] { "Debris", "TextMaterials0", "MaterialsDropdown0", "Bolt" },
            Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).name));
        PsModelCheckBox debris = rows[scene.Model], boltRow = rows[bolt];
        Assert.Equal("     ", boltRow.Indent.text);
        // The row sets clipping to 1 on the bolt's own material at start-up, although the shared
        // material was created with 0.
        Assert.Equal(1f, bolt.GetComponent<MeshRenderer>().material.GetFloat("_Clipping"));

        // The expand button collapses the child rows and a second click shows them again. Hiding
        // the root deactivates the model and clears the child's visible state, and showing it
        // restores both.
        scene.Click(debris.ExpandBtn);
        Assert.False(boltRow.gameObject.activeSelf);
        scene.Click(debris.ExpandBtn);
        Assert.True(boltRow.gameObject.activeSelf);
        scene.Click(debris.VisibleToggle);
        Assert.False(scene.Model.activeSelf || boltRow.IsVisible);
        scene.Click(debris.VisibleToggle);
        Assert.True(scene.Model.activeSelf && bolt.activeSelf && bolt.GetComponent<MeshRenderer>().enabled);
        // Unchecking the bolt's clipping sets its _Clipping back to 0, and GetUnclippedModels
        // reports it by hierarchy path.
        scene.Click(boltRow.ClippingToggle);
        Assert.Equal(0f, bolt.GetComponent<MeshRenderer>().material.GetFloat("_Clipping"));
        Assert.Equal(new[] { "Debris/Bolt" }, scene.Play.GetUnclippedModels());

        Row<Dropdown>(scene, Model, "MaterialsDropdown0").value = 1;
        Assert.Equal("Sand", scene.Model.GetComponent<MeshRenderer>().sharedMaterial.name);
        // Clicking a row title tints the model's material with Highlighted and turns the title
        // red.
        scene.Click(boltRow.TitleBtn);
        Assert.Equal(Highlighted, bolt.GetComponent<MeshRenderer>().material.GetColor("_Color"));
        Assert.Equal(Color.red, boltRow.TitleText.color);
        // The bounds cover both models: the bolt sits at y 1.5 and the box built with 0.5 reaches
        // y 1.75, above the root's extent of 1.
        Assert.Equal(new Vector3(-1f, -1f, -1f), scene.Play.AABBMin);
        Assert.Equal(new Vector3(1f, 1.75f, 1f), scene.Play.AABBMax);
        User.AssertCleanLog();
    }

    /// <summary>
    /// Colour channels are byte values over 255 with alpha 0.5. Tests compare a highlighted model's
    /// _Color against it.
    /// </summary>
    internal static readonly Color Highlighted = new Color(0x6E / 255f, 0xD1 / 255f, 0xA7 / 255f, 0.5f);

    /// <summary>The scene restarted on a DB holding a memo pin (with a memo) and a dose pin.</summary>
    private static ExampleScene WithPins()
    {
        // Pins and the memo are written straight into the database of a started scene. The restart
        // on the same data path makes the new scene load them, and the memo joins its pin through
        // pin_id.
        var first = TestScene.Start();
        first.Sql("INSERT INTO pin(pin_id, x, y, z, ox, oy, oz, name, color, pin_scale, visible) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
            "memo1", 1f, 1f, 0f, 0f, 0f, 0f, "crack", 1, 1f, 1);
        first.Sql("INSERT INTO memo(memo_id, text, url, pin_id, attach_name) VALUES(?, ?, ?, ?, ?)", "m1", "Debris tip", "http://a", "memo1", "");
        first.Sql("INSERT INTO dose_pin(dose_id, average, max_value, min_value, prefix, unit, unit2, x, y, z, ox, oy, oz, color, name, pin_scale, visible) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
            "dose1", 1.5f, 2f, 1f, 0, 0, 0, -1f, 1f, 0f, 0f, 0f, 0f, 2, "Debris hot spot", 1f, 1);
        return TestScene.Restart(first.DataPath);
    }

    [Fact]
    public void MemoAndDoseTabsShowTheSelectedPinAndThePanelShowsAndHides()
    {
        var scene = WithPins();
        scene.Click(ExampleScene.Get<Button>(scene.Mgr.GetPinById("memo1"), "_button"));
        Open(scene, Memo);
        var views = Views(scene, "scrollViews");
        // Only scrollViews[4], the memo view, is active after opening the Memo tab, and tab 4
        // takes the selected tint.
        Assert.Equal(new[] { false, false, false, false, true, false, false }, views.Select(v => v.activeSelf));
        Assert.Equal(new Color(0.9f, 0.9f, 0.9f, 0.4f), Views(scene, "scrollViewTabs")[4].GetComponent<Image>().color);
        var cell = Assert.Single(views[4].GetComponentsInChildren<debrisEye.PsMemoListCell>());
        Assert.Equal(new[] { "Debris tip", "http://a" }, cell.GetComponentsInChildren<Text>().Select(t => t.text));

        scene.Click(ExampleScene.Get<Button>(scene.Mgr.GetDosePinById("dose1"), "_button"));
        Open(scene, Dose);
        // The dose view's text begins with the pin name, a newline, then the average.
        Assert.StartsWith("Debris hot spot" + Environment.NewLine + "Average : 1.5", views[5].GetComponentInChildren<Text>().text);

        var panel = Ui(scene, "scrollViewParent");
        scene.Click(ExampleScene.Get<Button>(scene.Play, "_ScrollViewShowHideBtn"));
        Assert.False(panel.activeSelf);
        scene.Press(KeyCode.LeftAlt, KeyCode.I);
        Assert.True(panel.activeSelf);
        User.AssertCleanLog();
    }

    [Fact]
    public void SearchFindsPinsAndModelsPerScopeAndEachHitGoesThere()
    {
        // Scope 0 is already on, so clicking it leaves it on. Scopes 1 and 2 are then added, so
        // the search covers both pins and models.
        var scene = WithPins();
        Open(scene, Search);
        var scopes = scene.SearchScope._radioBtns.Select(b => b.GetComponent<Toggle>()).ToArray();
        scene.Click(scopes[0]); // the last scope on cannot be turned off
        Assert.True(scopes[0].isOn && scene.Play.bSearchList[0]);
        scene.Click(scopes[1]);
        scene.Click(scopes[2]);
        var field = ExampleScene.Get<InputField>(scene.Play, "_textFieldName");
        var search = scene.SearchTab.Find("SearchButton").GetComponent<Button>();
        scene.Type(field, "Debris");
        // Searching twice still yields three hits, so a repeat search replaces the list instead of
        // appending to it. Pin hits come before model hits.
        scene.Click(search);
        scene.Click(search);
        var hits = Views(scene, "scrollViewContents")[6].GetComponentsInChildren<PinButton>();
        Assert.Equal(new[] { "crack", "Debris hot spot", "Debris" }, hits.Select(h => h.GetComponentInChildren<Text>().text));

        // A model hit highlights the model and puts the camera at (20, 0, 0). A pin hit selects
        // the pin and places the camera 20 units along +x from it, turned -90 degrees about y so
        // it faces back along -x toward the pin.
        scene.Click(hits[2].Button);
        Assert.Equal(Highlighted, scene.Model.GetComponent<MeshRenderer>().material.GetColor("_Color"));
        Assert.Equal(new Vector3(20f, 0f, 0f), Camera.main.transform.position);
        scene.Click(hits[0].Button);
        Assert.True(scene.Mgr.GetPinById("memo1").IsSelected);
        Assert.Equal(scene.Mgr.GetPinById("memo1").GetWorldPosition() + new Vector3(20f, 0f, 0f), Camera.main.transform.position);
        Assert.Equal(Quaternion.Euler(0f, -90f, 0f), Camera.main.transform.rotation);
        User.AssertCleanLog();
    }

    private static void LogIn(ExampleScene s)
    {
        // Types the password, clicks the login form's toggle and the login button, then runs 90
        // frames for the login to finish.
        s.Type(ExampleScene.Get<TMP_InputField>(s.Login, "inputField"), "PLACEHOLDER_PASSWORD");
        s.Click(ExampleScene.Get<Toggle>(s.Login, "toggleisOn"));
        s.Click(ExampleScene.Get<Button>(s.Login, "loginBtn"));
        s.Run(90);
    }

    [Fact]
    public void ClickingAModelHighlightsAndSelectsItsRowAndALongPressWalksThrough()
    {
        var scene = TestScene.Start();
        LogIn(scene);
        var material = scene.Model.GetComponent<MeshRenderer>().material;
        var row = scene.Play.GetModelDictionary()[scene.Model];
        // A click on the model at the origin highlights it, reddens its row title and scrolls the
        // list so the row's parent sits at y -66. A second click on the same spot clears the
        // highlight back to black.
        scene.ClickAt(Vector3.zero);
        Assert.Equal(Highlighted, material.GetColor("_Color"));
        Assert.Equal(Color.red, row.TitleText.color);
        Assert.Equal(-66f, row.transform.parent.localPosition.y); // focused: scrolled to the row
        scene.ClickAt(Vector3.zero);
        Assert.Equal(Color.black, material.GetColor("_Color"));

        scene.Click(ExampleScene.Get<Button>(scene.Play, "_ScrollViewShowHideBtn"));
        scene.ClickAt(Vector3.zero); // within a second of a UI button: ignored
        Assert.Equal(Color.black, material.GetColor("_Color"));

        // The 80 frames let the one-second UI window lapse. Holding the button for 50 frames then
        // starts walk-through, moving the camera forward past z -9.9.
        scene.Run(80);
        Input.SetMouseButton(0, true);
        scene.Run(50);
        Assert.True(scene.Highlight._isWalkThrough);
        Assert.True(Camera.main.transform.position.z > -9.9f);
        Input.SetMouseButton(0, false);
        scene.Run(2);
        float z = Camera.main.transform.position.z;
        // A five-frame press after release leaves the camera where it was, so a short press does
        // not walk.
        Input.SetMouseButton(0, true);
        scene.Run(5);
        Assert.Equal(z, Camera.main.transform.position.z);
        Input.SetMouseButton(0, false);
        scene.Run(1);
        User.AssertCleanLog();
    }

    [Fact]
    public void MaterialSwitchAndExposureSliders()
    {
        var scene = TestScene.Start();
        var renderer = scene.Model.GetComponent<MeshRenderer>();
        var defaults = scene.Model.GetComponent<MaterialStore>().defaultMaterials;
        // ColorMaterials swaps in the material named "Dose". DefaultMaterials restores the exact
        // instance held in the model's MaterialStore.
        scene.Click(scene.MaterialChanger.transform.Find("ColorMaterials").GetComponent<Button>());
        Assert.Equal("Dose", renderer.sharedMaterial.name);
        scene.Click(scene.MaterialChanger.transform.Find("DefaultMaterials").GetComponent<Button>());
        Assert.Same(defaults[0], renderer.sharedMaterial);

        var menu = ExampleScene.Get<GameObject>(scene.Gradient, "_gradientCursolMenu");
        // The gradient button opens the cursor menu and changes the button's sprite. The gray and
        // light sliders write fixed exposure to the volumes named GrayVolume and Volume.
        scene.Click(ExampleScene.Get<Button>(scene.Gradient, "_gradientBtn"));
        Assert.True(menu.activeSelf);
        Assert.Equal("GradientIcon1", scene.Gradient.GetComponent<Image>().sprite.name);
        menu.transform.Find("GraySlider").GetComponent<Slider>().value = 4f;
        menu.transform.Find("LightSlider").GetComponent<Slider>().value = 12f;
        Assert.Equal(4f, Exposure("GrayVolume"));
        Assert.Equal(12f, Exposure("Volume"));
        User.AssertCleanLog();
    }

    private static float Exposure(string volume)
    {
        // Looks up the volume by scene name and reads the fixed exposure from its profile's
        // Exposure override.
        GameObject.Find(volume).GetComponent<Volume>().profile.TryGet<Exposure>(out var exposure);
        return exposure.fixedExposure.value;
    }
}

/*
 * Takes dose pins through the pin panel: adding with a pick, drawing an outline, saving,
 * selecting, editing, cancelling, deleting, cycling the display and reloading after a restart. M,
 * B and Text read the pin manager's private UI fields by name, while Doses and Polygons query the
 * dose_pin and polygon tables, so each test checks both the stored rows and the scene objects.
 * Saved inserts a pin with its outline directly into the database and then restarts. AddDose,
 * PickAndFill and Draw repeat the panel's clicks in the order the panel requires. Outlines are
 * stored as JSON vertex lists made with JsonToVertices.
 */
using System.Collections.Generic;
using System.Linq;
using debrisEye;
using JALSADEX;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Dose pins and their outlines: added, drawn, selected, edited, cancelled, deleted, shown and reloaded from the dose panel.</summary>
public class DosePinTests
{
    /// <summary>
    /// Every helper here reads from the pin manager, s.Mgr.
    /// </summary>
    static T M<T>(ExampleScene s, string field) => ExampleScene.Get<T>(s.Mgr, field);
    static Button B(ExampleScene s, string field) => M<Button>(s, field);
    static string Text(ExampleScene s, string field) => M<InputField>(s, field).text;
    /// <summary>
    /// Queries the table on every call, so the rows reflect the state after the last click.
    /// </summary>
    static DoseTableAccessor[] Doses(ExampleScene s) => s.Sql.Query<DoseTableAccessor>("SELECT * FROM dose_pin").ToArray();
    static PolygonTableAccessor[] Polygons(ExampleScene s) => s.Sql.Query<PolygonTableAccessor>("SELECT * FROM polygon").ToArray();
    /// <summary>
    /// The outline's Polygon is reached through the vertex controller's private _polygon field.
    /// </summary>
    static Polygon Mesh(PinOfDose pin) => ExampleScene.Get<Polygon>(pin.PolygonController.VertexController, "_polygon");
    /// <summary>
    /// The dose view is the scroll view at index 5 of the playback panel.
    /// </summary>
    static string DoseTab(ExampleScene s) =>
        ExampleScene.Get<Text>(ExampleScene.Get<GameObject[]>(s.Play, "scrollViews")[5].GetComponent<PsPlayController_DoseView>(), "_text").text;

    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 1e-4f, $"{expected:F4} != {actual:F4}");

    /// <summary>
    /// The counts are compared first because Zip stops at the shorter list; after that the points
    /// are matched in order.
    /// </summary>
    static void Near(IEnumerable<Vector3> expected, IEnumerable<Vector3> actual)
    {
        Assert.Equal(expected.Count(), actual.Count());
        foreach (var (e, a) in expected.Zip(actual))
        {
            Near(e, a);
        }
    }

    /// <summary>
    /// Up is the 0.5 y offset typed in PickAndFill, so a pin stands at its point plus Up.
    /// </summary>
    static readonly Vector3 Picked = new Vector3(0.5f, 0.25f, -1f);
    static readonly Vector3 Up = new Vector3(0f, 0.5f, 0f);
    // Unit squares on the model's front face (z = -1), centred at (0,0,-1) and (-0.25,-0.25,-1).
    static readonly Vector3[] Square = { new(-0.5f, -0.5f, -1f), new(0.5f, -0.5f, -1f), new(0.5f, 0.5f, -1f), new(-0.5f, 0.5f, -1f) };
    /// <summary>
    /// Shifting Square by (-0.25,-0.25) moves its centroid to (-0.25,-0.25,-1).
    /// </summary>
    static readonly Vector3[] Square2 = Square.Select(v => v - new Vector3(0.25f, 0.25f, 0f)).ToArray();

    /// <summary>
    /// Tab button 1 is the dose tab; button 0 is the memo tab.
    /// </summary>
    static void DoseTabClick(ExampleScene s) => s.Click(ExampleScene.Get<List<Button>>(s.PinTabs, "TabBtns")[1]);

    /// <summary>Dose tab → Add → <see cref="PickAndFill"/>.</summary>
    static void AddDose(ExampleScene s)
    {
        DoseTabClick(s);
        s.Click(B(s, "_doseAddPinBtn"));
        PickAndFill(s);
    }

    /// <summary>Pick → name, max 2.5, min 1.25 (no average), mGy/s, colour 5, offset y 0.5, scale 2.</summary>
    static void PickAndFill(ExampleScene s)
    {
        // The pick comes first: until then OK is disabled. The average field is left empty, so the
        // average is stored as null.
        s.ClickAt(Picked);
        s.Type(M<InputField>(s, "_doseNameInputField"), "hot spot");
        s.Type(M<InputField>(s, "_doseMaxInputField"), "2.5");
        s.Type(M<InputField>(s, "_doseMinInputField"), "1.25");
        // Dropdown indexes 2, 1 and 1 are stored as the strings "2", "1" and "1".
        M<TMP_Dropdown>(s, "_dosePrefixDropdown").value = 2;
        M<TMP_Dropdown>(s, "_doseUnitDropdown").value = 1;
        M<TMP_Dropdown>(s, "_doseUnit2Dropdown").value = 1;
        s.Click(M<Button[]>(s, "_doseColorBtn")[5]);
        s.Type(M<TMP_InputField>(s, "_doseOffsetY"), "0.5");
        M<Slider>(s, "_doseSlider").value = 2f;
    }

    /// <summary>Add Area → a click on each point → the same button again to finish.</summary>
    static void Draw(ExampleScene s, Vector3[] points)
    {
        // The same button starts and ends drawing, with one pick per vertex in between.
        s.Click(B(s, "_doseAddPolygonBtn"));
        foreach (var p in points)
        {
            s.ClickAt(p);
        }
        s.Click(B(s, "_doseAddPolygonBtn"));
    }

    /// <summary>A saved dose pin "stored" (average 1.5, kSv/h, colour 4, offset (ox, oy, 0), scale 0.5) with the Square outline, then a restart.</summary>
    static ExampleScene Saved(float ox = 0f, float oy = 1f)
    {
        var first = TestScene.Start(1);
        // Max and min are null, and prefix, unit and unit2 are stored as strings; the pin sits at
        // (0,0,-1) with offset (ox, oy, 0).
        first.Sql("INSERT INTO dose_pin(dose_id, average, max_value, min_value, prefix, unit, unit2, x, y, z, ox, oy, oz, color, name, pin_scale, visible) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
            "dose1", 1.5f, null, null, "1", "0", "0", 0f, 0f, -1f, ox, oy, 0f, 4, "stored", 0.5f, 1);
        // The outline row is linked to the pin through dose_id.
        first.Sql("INSERT INTO polygon(polygon_id, vertex, dose_id) VALUES(?, ?, ?)", "poly1",
            new JsonToVertices(Square.ToList()).ToVerticesJson(), "dose1");
        return TestScene.Restart(first.DataPath);
    }

    static PinOfDose Select(ExampleScene s)
    {
        var pin = s.Mgr.GetDosePinById("dose1");
        // Selecting is a click on the pin's own button.
        s.Click(ExampleScene.Get<Button>(pin, "_button"));
        return pin;
    }

    [Fact]
    public void AddADosePin()
    {
        var s = TestScene.Start();
        DoseTabClick(s);
        s.Click(B(s, "_doseAddPinBtn"));
        // OK stays disabled until a point has been picked.
        Assert.False(B(s, "_doseOKBtn").interactable);
        PickAndFill(s);
        s.Click(B(s, "_doseOKBtn"));

        User.AssertCleanLog();
        var d = Assert.Single(Doses(s));
        Assert.Equal(("hot spot", (float?)null, (float?)2.5f, (float?)1.25f, "2", "1", "1", 5, 2f),
            (d.name, d.average, d.max_value, d.min_value, d.prefix, d.unit, d.unit2, d.color, d.pin_scale));
        Near(Picked, new Vector3(d.x, d.y, d.z));
        Near(Up, new Vector3(d.ox, d.oy, d.oz));
        var pin = s.Mgr.GetDosePinById(d.dose_id);
        // The pin stands at the picked point plus its offset.
        Near(Picked + Up, pin.transform.position);
        Assert.True(pin.gameObject.activeSelf);
        Assert.Equal("hot spot", pin.Name);
        Assert.Equal("hot spot", Text(s, "_doseNameInputField"));
        Assert.StartsWith("hot spot", DoseTab(s));
    }

    [Fact]
    public void DrawAnOutlineForANewDosePin()
    {
        var s = TestScene.Start();
        AddDose(s);
        Draw(s, Square);
        s.Click(B(s, "_doseOKBtn"));

        User.AssertCleanLog();
        var d = Assert.Single(Doses(s));
        var polygon = Assert.Single(Polygons(s));
        Assert.Equal(d.dose_id, polygon.dose_id);
        Assert.StartsWith("{\"vertex\":[", polygon.vertex);
        Near(Square, JsonToVertices.Convert(polygon.vertex).vertex);
        // With an outline, the stored point becomes the outline's centroid (0,0,-1) instead of the
        // picked point, and the pin stands at the centroid plus Up.
        Near(new Vector3(0f, 0f, -1f), new Vector3(d.x, d.y, d.z));
        var pin = s.Mgr.GetDosePinById(d.dose_id);
        Near(new Vector3(0f, 0f, -1f) + Up, pin.transform.position);
        // The unit square gives an area of 1 and the same centroid.
        Assert.Equal(1f, Mesh(pin).Area, 3);
        Near(new Vector3(0f, 0f, -1f), Mesh(pin).Centroid);
    }

    [Fact]
    public void SelectADosePinShowsItsStoredValues()
    {
        var s = Saved();
        var pin = Select(s);

        User.AssertCleanLog();
        // Empty max and min are shown as empty text; the average is shown as "1.5".
        Assert.Equal(("stored", "1.5", "", ""), (Text(s, "_doseNameInputField"), Text(s, "_doseAverageInputField"),
            Text(s, "_doseMaxInputField"), Text(s, "_doseMinInputField")));
        Assert.Equal((1, 0, 0), (M<TMP_Dropdown>(s, "_dosePrefixDropdown").value, M<TMP_Dropdown>(s, "_doseUnitDropdown").value,
            M<TMP_Dropdown>(s, "_doseUnit2Dropdown").value));
        // Position fields are shown without padding, while the offset is shown with three
        // decimals.
        Assert.Equal(("0", "0", "-1"), (M<TMP_InputField>(s, "_dosePosX").text, M<TMP_InputField>(s, "_dosePosY").text, M<TMP_InputField>(s, "_dosePosZ").text));
        Assert.Equal("1.000", M<TMP_InputField>(s, "_doseOffsetY").text);
        Assert.Equal(0.5f, M<Slider>(s, "_doseSlider").value);
        var area = B(s, "_doseAddPolygonBtn");
        // When the pin has an outline, the area button shows the IconChanger's ClearIcon.
        Assert.Same(area.GetComponent<IconChanger>().ClearIcon, area.image.sprite);
        Near(Square, pin.PolygonController.VertexController.Vertices);
        Assert.True(B(s, "_doseEditPinBtn").interactable);
        Assert.StartsWith("stored", DoseTab(s));
    }

    [Fact]
    public void EditADosePinAndItsOutline()
    {
        var s = Saved();
        var pin = Select(s);
        s.Click(B(s, "_doseEditPinBtn"));
        s.Type(M<InputField>(s, "_doseNameInputField"), "edited");
        s.Type(M<InputField>(s, "_doseAverageInputField"), "0.75");
        s.Click(M<Button[]>(s, "_doseColorBtn")[1]);
        s.Type(M<TMP_InputField>(s, "_doseOffsetY"), "2");
        Draw(s, Square2);
        s.Click(B(s, "_doseOKBtn"));

        User.AssertCleanLog();
        var d = Assert.Single(Doses(s));
        Assert.Equal(("edited", (float?)0.75f, 1, 2f), (d.name, d.average, d.color, d.oy));
        // The new outline moves the pin to the centroid of Square2; with the new y offset of 2,
        // the pin stands at (-0.25, 1.75, -1).
        Near(new Vector3(-0.25f, -0.25f, -1f), new Vector3(d.x, d.y, d.z));
        var polygon = Assert.Single(Polygons(s));
        // The outline row is updated in place and keeps its id, poly1.
        Assert.Equal("poly1", polygon.polygon_id);
        Near(Square2, JsonToVertices.Convert(polygon.vertex).vertex);
        Near(new Vector3(-0.25f, 1.75f, -1f), pin.transform.position);
        Assert.Equal("edited", pin.Name);
        Assert.Equal("edited", ExampleScene.Get<Text>(pin, "_pinLabeltext").text);
    }

    [Fact]
    public void RenamingADosePinKeepsItsFractionalOffset()
    {
        // A fractional offset (0.2, 0.8) must survive an edit that changes only the name.
        var s = Saved(0.2f, 0.8f);
        var pin = Select(s);
        s.Click(B(s, "_doseEditPinBtn"));
        s.Type(M<InputField>(s, "_doseNameInputField"), "renamed");
        s.Click(B(s, "_doseOKBtn"));

        User.AssertCleanLog();
        var d = Assert.Single(Doses(s));
        Assert.Equal("renamed", d.name);
        Near(new Vector3(0.2f, 0.8f, 0f), new Vector3(d.ox, d.oy, d.oz));
        Near(new Vector3(0.2f, 0.8f, -1f), pin.transform.position);
    }

    [Fact]
    public void EditedDosePinIsStoredWhereNumbersTakeADecimalComma()
    {
        // Inside this scope numbers use a decimal comma, so "0,75" is read as 0.75 while the
        // stored offsets and scale keep their values.
        using (TestScene.CommaDecimals())
        {
            var s = Saved(0.2f, 0.8f);
            Select(s);
            s.Click(B(s, "_doseEditPinBtn"));
            s.Type(M<InputField>(s, "_doseAverageInputField"), "0,75");
            s.Click(B(s, "_doseOKBtn"));

            User.AssertCleanLog();
            var d = Assert.Single(Doses(s));
            Assert.Equal(((float?)0.75f, null, 0.5f), (d.average, d.max_value, d.pin_scale));
            Near(new Vector3(0.2f, 0.8f, 0f), new Vector3(d.ox, d.oy, d.oz));
        }
    }

    [Fact]
    public void CancelAnAddThenAnEdit()
    {
        var s = Saved();
        DoseTabClick(s);
        s.Click(B(s, "_doseAddPinBtn"));
        s.ClickAt(Picked);
        Draw(s, Square2);
        // Cancelling an add touches no stored row: the database still has one pin and one outline.
        s.Click(B(s, "_doseCancelBtn"));
        Assert.False(s.Mgr.InAddMode);
        Assert.Single(Doses(s));
        Assert.Single(Polygons(s));
        // The half-built pin, its outline and the yellow probe are gone.
        Assert.Single(s.DosePinsParent.gameObject.GetComponentsInChildren<PinOfDose>(true));
        // Only one Polygon mesh still has vertices, the one of the stored outline.
        Assert.Single(s.PolygonParent.GetComponentsInChildren<MeshFilter>(true), f => f.GetComponent<Polygon>() && f.sharedMesh.vertexCount > 0);
        // == null rather than Assert.Null, so that a destroyed Unity object also counts as gone.
        Assert.True(M<Probe3D>(s, "_tempProbe") == null);

        var pin = Select(s);
        s.Click(B(s, "_doseEditPinBtn"));
        s.Type(M<InputField>(s, "_doseNameInputField"), "edited");
        s.Type(M<TMP_InputField>(s, "_doseOffsetY"), "2");
        // Cancelling the edit puts back the stored name and offset text, leaves the memo offset
        // field at "0.000" and moves the pin back to (0,1,-1).
        s.Click(B(s, "_doseCancelBtn"));

        User.AssertCleanLog();
        Assert.False(s.Mgr.InEditMode);
        Assert.Equal("stored", Assert.Single(Doses(s)).name);
        Assert.Equal("stored", Text(s, "_doseNameInputField"));
        Assert.Equal("1.000", M<TMP_InputField>(s, "_doseOffsetY").text);
        Assert.Equal("0.000", M<TMP_InputField>(s, "_memoOffsetY").text);
        Near(new Vector3(0f, 1f, -1f), pin.transform.position);

        // The pin can be selected again after the cancel, with its outline.
        Select(s);
        Select(s);
        User.AssertCleanLog();
        Assert.Equal("stored", Text(s, "_doseNameInputField"));
        Near(Square, pin.PolygonController.VertexController.Vertices);
    }

    [Fact]
    public void DrawingStoppedAfterItsOutlineWasCancelledEndsOnThePlottedOutline()
    {
        var s = TestScene.Start();
        AddDose(s);
        s.Click(B(s, "_doseAddPolygonBtn"));
        // A single pick already gives the guide line three vertices.
        s.ClickAt(Square[0]);
        var polygon = M<PinOfDose>(s, "_targetDosePin").PolygonController;
        var guide = ExampleScene.Get<MeshedLine>(polygon.VertexController, "_guideLine");
        Assert.Equal(3, guide.VertexCount);

        // The cancel comes before the stop; two frames later the guide line is empty.
        polygon.CancelAddPolygon();
        polygon.StopDrawPolygon();
        s.Run(2);

        User.AssertCleanLog();
        Assert.Equal(0, guide.VertexCount);
    }

    [Fact]
    public void CancelBeforeAnyPickLeavesNoDosePin()
    {
        var s = TestScene.Start();
        DoseTabClick(s);
        s.Click(B(s, "_doseAddPinBtn"));
        // Cancelling right after Add, before any pick, leaves the manager out of add mode with Add
        // enabled again.
        s.Click(B(s, "_doseCancelBtn"));

        User.AssertCleanLog();
        Assert.False(s.Mgr.InAddMode);
        Assert.True(B(s, "_doseAddPinBtn").interactable);
        // The memo tab's Add then picks a memo point, not a dose pin.
        s.Click(ExampleScene.Get<List<Button>>(s.PinTabs, "TabBtns")[0]);
        s.Click(B(s, "_memoAddPinBtn"));
        s.ClickAt(Picked);
        User.AssertCleanLog();
        Assert.True(B(s, "_memoOKBtn").interactable);
        // The memo pick creates no dose pin, even one that is inactive.
        Assert.Empty(s.DosePinsParent.gameObject.GetComponentsInChildren<PinOfDose>(true));
    }

    [Fact]
    public void DeleteADosePin()
    {
        var s = Saved();
        var pin = Select(s);
        s.Click(B(s, "_doseDeleteBtn"));

        User.AssertCleanLog();
        Assert.Empty(Doses(s));
        // The deleted pin's object compares equal to null, and the manager no longer finds the id.
        Assert.True(pin == null);
        Assert.Null(s.Mgr.GetDosePinById("dose1"));
        // No vertex controller keeps vertices from the deleted outline.
        Assert.DoesNotContain(s.PolygonParent.GetComponentsInChildren<VertexController>(true), v => v.Vertices.Count > 0);
    }

    [Fact]
    public void CycleTheDosePinDisplayAndExpandThePanel()
    {
        var s = Saved();
        var pin = s.Mgr.GetDosePinById("dose1");
        DoseTabClick(s);
        var display = B(s, "_dosePinSwitchDisplayBtn");
        var label = ExampleScene.Get<Text>(pin, "_pinLabeltext").gameObject;
        var sprites = M<Sprite[]>(s, "DoseBtnImage");

        // The first click hides the pin and its outline and shows sprite 1; the second shows the
        // pin without its label, with the outline hidden; the third shows everything and sets the
        // state back to 0.
        s.Click(display);
        Assert.Equal((false, false, sprites[1]), (pin.gameObject.activeSelf, Mesh(pin).gameObject.activeSelf, display.image.sprite));
        s.Click(display);
        Assert.Equal((true, false, true), (pin.gameObject.activeSelf, label.activeSelf, Mesh(pin).gameObject.activeSelf));
        s.Click(display);
        Assert.Equal((true, true, 0), (pin.gameObject.activeSelf, label.activeSelf, s.Mgr.DosepinDisplayState));

        var average = M<InputField>(s, "_doseAverageInputField").GetComponent<RectTransform>();
        float width = average.sizeDelta.x;
        s.Click(B(s, "_doseExpandBtn"));
        // Expanding widens the average field to 870; a second click restores its original width.
        Assert.Equal(870f, average.sizeDelta.x);
        s.Click(B(s, "_doseExpandBtn"));
        Assert.Equal(width, average.sizeDelta.x);
        User.AssertCleanLog();
    }

    [Fact]
    public void RestartKeepsAddedDosePinsAndOutlines()
    {
        var first = TestScene.Start();
        AddDose(first);
        Draw(first, Square);
        first.Click(B(first, "_doseOKBtn"));

        // The restart reads the same data path, so the pin comes only from what OK stored.
        var s = TestScene.Restart(first.DataPath);

        User.AssertCleanLog();
        var pin = s.Mgr.GetDosePinById(Assert.Single(Doses(s)).dose_id);
        Near(new Vector3(0f, 0f, -1f) + Up, pin.transform.position);
        Assert.Equal("hot spot", ExampleScene.Get<Text>(pin, "_pinLabeltext").text);
        Assert.Equal(5, pin.GetColorType());
        Assert.Equal(2f, pin.PinScale);
        Near(Square, pin.PolygonController.VertexController.Vertices);
        Near(new Vector3(0f, 0f, -1f), Mesh(pin).Centroid);
        // After the reload there is exactly one vertex controller.
        Assert.Single(s.PolygonParent.GetComponentsInChildren<VertexController>(true));
    }

    [Fact]
    public void ColourButtonsMoveTheirOwnPanelsFrame()
    {
        var s = TestScene.Start();
        var memoFrame = M<GameObject>(s, "_memoFrame").transform;
        var doseFrame = M<GameObject>(s, "_doseFrame").transform;
        // The dose frame's position is recorded before the memo colour click, to show that the
        // click leaves it in place.
        Vector3 doseAt = doseFrame.position;
        s.Click(B(s, "_memoAddPinBtn"));
        s.Click(M<Button[]>(s, "_memoColorBtn")[2]);

        User.AssertCleanLog();
        Near(M<Button[]>(s, "_memoColorBtn")[2].transform.position, memoFrame.position);
        Near(doseAt, doseFrame.position);
    }

    [Fact]
    public void ADosePickAfterAMemoAddIsNoMemoPick()
    {
        var s = TestScene.Start();
        // A memo add is started and cancelled before the dose add.
        s.Click(B(s, "_memoAddPinBtn"));
        s.Click(B(s, "_memoCancelBtn"));
        AddDose(s);
        // The earlier memo add's pick handler neither takes the dose pick nor freezes the outline's probe.
        Assert.False(B(s, "_memoOKBtn").interactable);
        Draw(s, Square);
        s.Click(B(s, "_doseOKBtn"));

        User.AssertCleanLog();
        // Every pick in Draw went to the outline, which was stored as Square.
        Near(Square, JsonToVertices.Convert(Assert.Single(Polygons(s)).vertex).vertex);
    }
}

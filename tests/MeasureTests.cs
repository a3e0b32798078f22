/*
 * Drives the measure tool in a started test scene by clicking the toolbar, a mode button and
 * points on the box's front face. It then reads back the tool's label, vertices, lines, arc and
 * fill through ExampleScene.Get. StartIn opens the menu and picks a mode. Plot, Label, Text and
 * Leg reach into the measure controller for what each mode drew. Each test ends with
 * User.AssertCleanLog, so a measurement that logs an error fails even when its numbers match. The
 * VR test drives the same tool through SteamVR actions and the hand menu.
 */
using debrisEye;
using JALSADEX;
using UnityEngine;
using UnityEngine.UI;
using Valve.VR;
using Xunit;

/// <summary>Measurements from the measure menu (and the VR hand menu) on the 2 m box at the origin.</summary>
public class MeasureTests
{
    // Points on the box's front face (z = -1), seen by the camera at (0,3,-10): a right triangle
    // with legs 1.2 (along x) and 1.6 (along y) and its right angle at (-0.8,-0.8).
    private static readonly Vector3 A = F(0.4f, -0.8f), B = F(-0.8f, -0.8f), C = F(-0.8f, 0.8f);

    /// <summary>
    /// Every test point lies on the plane z = -1, the box's front face, so only x and y vary
    /// between them.
    /// </summary>
    private static Vector3 F(float x, float y) => new Vector3(x, y, -1f);

    /// <summary>
    /// The mode buttons are reached through the measure menu, so the menu is opened first and then
    /// the mode button named by its field, such as "_lengthBtn", is clicked.
    /// </summary>
    private static ExampleScene StartIn(string mode)
    {
        var scene = TestScene.Start();
        scene.Click(scene.MeasureBtn);
        scene.Click(ExampleScene.Get<Button>(scene.Measure, mode));
        return scene;
    }

    /// <summary>
    /// The vertex controller holds the clicked vertices and the lines, arc and fill drawn between
    /// them.
    /// </summary>
    private static VertexController Plot(ExampleScene scene) => ExampleScene.Get<VertexController>(scene.Measure, "_vertexController");

    /// <summary>
    /// Children are searched including inactive ones, so tests can also assert that the label is
    /// hidden.
    /// </summary>
    private static MeasurementValues Label(ExampleScene scene) =>
        ExampleScene.Get<GameObject>(scene.Measure, "_value").GetComponentInChildren<MeasurementValues>(true);

    /// <summary>
    /// The label's total, as a value followed by its unit in brackets, such as "1.85[m]".
    /// </summary>
    private static string Text(MeasurementValues label) => ExampleScene.Get<Text>(label, "_length").text;

    /// <summary>
    /// The axis letter completes the field name, so "X" reads the value text of "_elemX".
    /// </summary>
    private static string Leg(MeasurementValues label, string axis) =>
        ExampleScene.Get<Text>(ExampleScene.Get<MeasurementElementValue>(label, "_elem" + axis), "_value").text;

    /// <summary>
    /// Positions come from float geometry and raycasts, so they are compared by distance within
    /// 1e-3 rather than exactly.
    /// </summary>
    private static void AssertNear(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);

    [Fact]
    public void MeasureMenuOpensAndClosesWithItsIcon()
    {
        var scene = TestScene.Start();
        // Icon 0 marks the closed menu and icon 1 the open one, as the asserts below check.
        var icons = ExampleScene.Get<System.Collections.Generic.List<Sprite>>(scene.Measure, "_icons");

        scene.Click(scene.MeasureBtn);
        Assert.True(scene.MeasureMenu.activeSelf);
        Assert.Same(icons[1], scene.MeasureBtn.image.sprite);

        scene.Click(scene.MeasureBtn);
        Assert.False(scene.MeasureMenu.activeSelf);
        Assert.Same(icons[0], scene.MeasureBtn.image.sprite);
        User.AssertCleanLog();
    }

    [Fact]
    public void LengthShowsDistanceAtMidpointWithAxisLegsAndAThirdClickStartsOver()
    {
        var scene = StartIn("_lengthBtn");
        // The top-face point and the front-face point differ by 1, 1 and 1.2 along x, y and z, so
        // the length is sqrt(1 + 1 + 1.44) = sqrt(3.44) ≈ 1.855, shown as "1.85[m]".
        var top = new Vector3(-0.5f, 1f, 0.2f);
        var front = new Vector3(0.5f, 0f, -1f);

        scene.ClickAt(top);
        scene.ClickAt(front);

        var label = Label(scene);
        Assert.True(label.gameObject.activeSelf);
        Assert.Equal("1.85[m]", Text(label));
        Assert.Equal(new[] { "1.00", "1.00", "1.20" }, new[] { Leg(label, "X"), Leg(label, "Y"), Leg(label, "Z") });
        AssertNear((top + front) / 2f, label.transform.position);
        // The x leg starts at the first point and runs 1 along x, so it ends at (-0.5 + 1, 1,
        // 0.2).
        AssertNear(new Vector3(0.5f, 1f, 0.2f), ExampleScene.Get<MeshedLine>(Plot(scene), "_elemLineX").Vertices[1]);

        // A third click in length mode keeps only the new point and hides the label until a second
        // point is clicked.
        scene.ClickAt(A);
        Assert.Single(Plot(scene).Vertices);
        Assert.False(label.gameObject.activeSelf);
        User.AssertCleanLog();
    }

    [Fact]
    public void PolylineSumsItsSegmentsAndARightClickTakesTheLastPointBack()
    {
        var scene = StartIn("_pointLineBtn");

        // A to B is 1.2 and B to C is 1.6, so the polyline totals 2.80 and its label sits at the
        // last point.
        scene.ClickAt(A);
        scene.ClickAt(B);
        scene.ClickAt(C);
        Assert.Equal("2.80[m]", Text(Label(scene)));
        AssertNear(C, Label(scene).transform.position);

        // The extra argument 1 makes this a right click, which drops C and leaves only A to B at
        // 1.20.
        scene.ClickAt(C, 1);
        Assert.Equal(2, Plot(scene).Vertices.Count);
        Assert.Equal("1.20[m]", Text(Label(scene)));
        User.AssertCleanLog();
    }

    [Fact]
    public void AreaOfAClickedTriangleIsShownOnTheCameraSideOfItsFillUntilAPointIsTakenBack()
    {
        var scene = StartIn("_areaBtn");

        // Two points enclose no area, so the label stays hidden until the third point.
        scene.ClickAt(A);
        scene.ClickAt(B);
        Assert.False(Label(scene).gameObject.activeSelf);
        scene.ClickAt(C);

        // Legs of 1.2 and 1.6 give 1.2 × 1.6 / 2 = 0.96, and the fill is one triangle of three
        // indices.
        Assert.Equal("0.96[m²]", Text(Label(scene)));
        var fill = ExampleScene.Get<Polygon>(Plot(scene), "_polygon");
        Assert.Equal(3, fill.GetComponent<MeshFilter>().mesh.triangles.Length);
        // The label sits at the centroid, moved 0.1 toward the camera at z = -10 so that it is not
        // buried in the fill.
        AssertNear((A + B + C) / 3f + new Vector3(0f, 0f, -0.1f), Label(scene).transform.position);

        // Taking C back leaves two points, so the fill mesh is emptied and the label is hidden
        // again.
        scene.ClickAt(C, 1);
        Assert.Equal(2, Plot(scene).Vertices.Count);
        Assert.Empty(fill.GetComponent<MeshFilter>().mesh.triangles);
        Assert.False(Label(scene).gameObject.activeSelf);
        User.AssertCleanLog();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AreaOfAConcaveLoopIsTheSameClickedEitherWay(bool clockwise)
    {
        var scene = StartIn("_areaBtn");
        // An L shape: the 1.6 × 1.6 square (2.56) minus its 0.8 × 0.8 top-right corner (0.64)
        // gives 1.92, whichever way it is wound.
        var loop = new[] { F(-0.8f, -0.8f), F(0.8f, -0.8f), F(0.8f, 0f), F(0f, 0f), F(0f, 0.8f), F(-0.8f, 0.8f) };
        if (clockwise)
        {
            System.Array.Reverse(loop);
        }

        foreach (var p in loop)
        {
            scene.ClickAt(p);
        }

        Assert.Equal("1.92[m²]", Text(Label(scene)));
        Assert.Equal(1.92f, ExampleScene.Get<Polygon>(Plot(scene), "_polygon").Area, 3);
        User.AssertCleanLog();
    }

    [Fact]
    public void AngleAtTheSecondPointWithItsArcAtHalfTheShorterLeg()
    {
        var scene = StartIn("_angleBtn");

        // First leg 1.6 (C to B), second leg 1.2 (B to A): the arc's radius is 0.6.
        scene.ClickAt(C);
        scene.ClickAt(B);
        scene.ClickAt(A);

        Assert.Equal("90.00[°]", Text(Label(scene)));
        AssertNear(B, Label(scene).transform.position);
        var arc = ExampleScene.Get<MeshedLine>(Plot(scene), "_arcLine").Vertices;
        // The 45 arc points run from the first leg, straight up from B, to the second leg,
        // straight right, each 0.6 from B.
        Assert.Equal(45, arc.Count);
        Assert.All(arc, p => Assert.Equal(0.6f, Vector3.Distance(B, p), 3));
        AssertNear(B + new Vector3(0f, 0.6f, 0f), arc[0]);
        AssertNear(B + new Vector3(0.6f, 0f, 0f), arc[44]);

        // A fourth click starts a new angle, so one vertex remains and the arc is cleared.
        scene.ClickAt(C);
        Assert.Single(Plot(scene).Vertices);
        Assert.Empty(arc);
        User.AssertCleanLog();
    }

    [Fact]
    public void ANarrowAngleOfOneArcStepGetsAnArcPointOnItsFirstLeg()
    {
        var scene = StartIn("_angleBtn");

        // Legs 1.6 up from B and 1.6 up, 0.07 across: about 2.5°, one 2° step.
        scene.ClickAt(C);
        scene.ClickAt(B);
        // The third point lies (0.07, 1.6) from B, so the angle is atan(0.07 / 1.6) ≈ 2.505°,
        // shown as "2.51[°]". The shorter leg is C to B at 1.6, so the single arc point lies 0.8
        // up the first leg.
        scene.ClickAt(F(-0.73f, 0.8f));

        Assert.Equal("2.51[°]", Text(Label(scene)));
        var arc = ExampleScene.Get<MeshedLine>(Plot(scene), "_arcLine").Vertices;
        AssertNear(B + new Vector3(0f, 0.8f, 0f), Assert.Single(arc));
        User.AssertCleanLog();
    }

    [Fact]
    public void HeightOfAPickedPointPlacesTheHeightCubeAndTogglingOffHidesIt()
    {
        var scene = StartIn("_heightBtn");
        var cube = ExampleScene.Get<GameObject>(scene.Measure, "heightcube");
        var point = new Vector3(0.2f, 0.35f, -1f);

        // The height label shows the picked point's y, 0.35, and the cube is moved to the pick.
        scene.ClickAt(point);

        Assert.Equal("0.35[m]", Text(Label(scene)));
        AssertNear(point, cube.transform.position);
        Assert.True(cube.GetComponent<MeshRenderer>().enabled);

        // Clicking the height button again leaves height mode, turning off the cube's renderer and
        // setting the mode back to NONE.
        scene.Click(scene.MeasureHeightBtn);
        Assert.False(cube.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(MeasureController.MeasureMode.NONE, ExampleScene.Get<MeasureController.MeasureMode>(scene.Measure, "_currentMeasureMode"));
        User.AssertCleanLog();
    }

    [Fact]
    public void ClearStopsTheModeRemovesTheMeasurementAndGivesPickingBackToThePins()
    {
        var scene = TestScene.Start();
        // A stored pin, loaded by the restart, provides a pin button whose interactable state
        // measuring must switch off and clear must restore.
        scene.Sql("INSERT INTO pin(pin_id, x, y, z, ox, oy, oz, name, color, pin_scale, visible) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
            "memo1", 1f, 1f, 0f, 0f, 0.5f, 0f, "crack", 1, 1f, 1);
        scene = TestScene.Restart(scene.DataPath);
        var pinButton = scene.MemoPinsParent.GetComponentInChildren<Button>();
        var picker = ExampleScene.Get<Picker>(scene.Measure, "_picker");
        scene.Click(scene.MeasureBtn);
        scene.Click(ExampleScene.Get<Button>(scene.Measure, "_lengthBtn"));
        scene.ClickAt(A);
        scene.ClickAt(B);
        // While measuring, the pin buttons are not interactable and the picker's callback is
        // disabled, so clicks go to the measurement rather than to the pins.
        Assert.False(pinButton.interactable);
        Assert.True(picker.DisableCallBack);

        scene.Click(ExampleScene.Get<Button>(scene.Measure, "_clearBtn"));
        // After clear, this click must add nothing, which the empty vertex group below confirms.
        scene.ClickAt(C);

        Assert.Equal(MeasureController.MeasureMode.NONE, ExampleScene.Get<MeasureController.MeasureMode>(scene.Measure, "_currentMeasureMode"));
        Assert.Equal(0, ExampleScene.Get<Transform>(scene.Measure, "_vertexGroup").childCount);
        var value = ExampleScene.Get<GameObject>(scene.Measure, "_value");
        Assert.Equal(0, value.transform.childCount);
        Assert.False(value.GetComponent<Text>().enabled);
        Assert.True(pinButton.interactable);
        Assert.False(picker.DisableCallBack);
        User.AssertCleanLog();
    }

    [Fact]
    public void HoldingAltMovesThePointerWithoutPlacingPoints()
    {
        var scene = StartIn("_pointLineBtn");
        scene.ClickAt(A);

        // With left Alt held, the click only moves the pointer, so A stays the only vertex.
        Input.SetKey(KeyCode.LeftAlt, true);
        scene.ClickAt(B);
        Input.SetKey(KeyCode.LeftAlt, false);

        Assert.Single(Plot(scene).Vertices);
        User.AssertCleanLog();
    }

    [Fact]
    public void VRButtonsStartModesThatTheLaserPushPlotsAndACancelEndsAnArea()
    {
        var scene = TestScene.Start();
        scene.Click(scene.VRSwitch.Button);
        // Frames run after switching to VR so that the rig and laser pointers exist before aiming.
        scene.Run(2);
        var hand = scene.LaserPointerR.transform.parent;
        var push = SteamVR_Actions.default_InteractUI;
        // The right hand is aimed at the point, then the interact action is pressed and released
        // with frames in between, so the press and the release are each seen in their own frame.
        void PushAt(Vector3 p)
        {
            hand.rotation = Quaternion.LookRotation(p - hand.position);
            scene.Run(2);
            push.SetState(SteamVR_Input_Sources.RightHand, true);
            scene.Run(2);
            push.SetState(SteamVR_Input_Sources.RightHand, false);
            scene.Run(2);
        }
        // The left hand's menu action is held so that the VR measurement menu stays open while the
        // laser pushes the named button.
        void ClickInMenu(string button)
        {
            SteamVR_Actions.default_OpenMenu.SetState(SteamVR_Input_Sources.LeftHand, true);
            scene.Run(1);
            PushAt(ExampleScene.Get<Button>(scene.VRMeasurement, button).transform.position);
            SteamVR_Actions.default_OpenMenu.SetState(SteamVR_Input_Sources.LeftHand, false);
            scene.Run(1);
        }

        ClickInMenu("_length");
        PushAt(A);
        PushAt(C);
        // A to C spans 1.2 along x and 1.6 along y, so the distance is 2.00.
        Assert.Equal("2.00[m]", Text(Label(scene)));

        ClickInMenu("_area");
        PushAt(A);
        // After the right hand's cancel during an area, a further push must leave a single vertex
        // and a guide line with no vertices.
        SteamVR_Actions.default_CancelRight.SetState(SteamVR_Input_Sources.RightHand, true);
        scene.Run(2);
        PushAt(B);
        Assert.Single(Plot(scene).Vertices);
        Assert.Equal(0, ExampleScene.Get<MeshedLine>(Plot(scene), "_guideLine").VertexCount);
        User.AssertCleanLog();
    }
}

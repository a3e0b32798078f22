/*
 * Drives the example scene through its Alembic point-cloud renderer, clipping box and surface
 * field colouring, and checks what reaches the graphics layer. Each test starts a fresh scene with
 * TestScene.Start, steps frames with Run, and then reads back the recorded draws in
 * Graphics.Draws, compute dispatches, shader globals and the data last uploaded to compute
 * buffers. Private state is reached by field name through ExampleScene.Get. Cloud builds a small
 * cloud that borrows the scene cloud's shaders, meshes and materials, and Open and Row reach the
 * playback panel's tabs. Every test ends on User.AssertCleanLog.
 */
using System;
using JALSADEX;
using UnityEngine;
using UnityEngine.Formats.Alembic.Importer;
using UnityEngine.UI;
using UnityEngine.VFX;
using Xunit;
using static UnityEngine.Formats.Alembic.Importer.AlembicPointsRenderer;

/// <summary>The Alembic point-cloud renderer, the clipping box and the surface field colouring.</summary>
public class AlembicTests
{
    /// <summary>
    /// Reads a field by its name through ExampleScene.Get, so the tests can see private state; a
    /// renamed field fails only when the test runs, not when it compiles.
    /// </summary>
    static T F<T>(object o, string field) => ExampleScene.Get<T>(o, field);

    /// <summary>The data last uploaded to one of the renderer's compute buffers.</summary>
    static T[] Data<T>(AlembicPointsRenderer r, string buffer) => (T[])F<Array>(F<ComputeBuffer>(r, buffer), "m_Data");

    /// <summary>
    /// The 1e-3 tolerance lets points that went through matrix products, with their rounding, still
    /// match; the message prints both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{expected} != {actual}");

    /// <summary>
    /// A small point cloud as the Alembic import makes it: one point per value on the x axis, the
    /// values as scalar field 0 and (times up) vector field 0, the scene cloud's assets, then
    /// Initialize. The scene's own cloud is hidden so that every draw is this cloud's.
    /// </summary>
    static AlembicPointsRenderer Cloud(ExampleScene s, int[] numFields, bool widths, params float[] values)
    {
        // Hiding the parent of the scene's own point renderer keeps its draws out of
        // Graphics.Draws, so Draws[^1] is always the test cloud's draw.
        s.Points.transform.parent.gameObject.SetActive(false);
        var cloud = new GameObject("TestCloud").AddComponent<AlembicPointsCloud>();
        foreach (var v in values)
        {
            // The x coordinate is the count of points so far, so values 0.2, 0.4 and 0.8 give
            // points (0,0,0), (1,0,0) and (2,0,0), as the first test reads back from m_cbPoints.
            cloud.Positions.Add(new Vector3(cloud.Positions.Count, 0f, 0f));
            cloud.ScalarField0.Add(v);
            // The vector field is the value times up, e.g. 0.4 gives (0, 0.4, 0); the vector test
            // reads these back as m_cbOrientationVectorFields.
            cloud.VectorField0.Add(Vector3.up * v);
            // Every point gets width 0.1, which is what m_cbWidths holds once per-point widths are
            // switched on.
            cloud.Widths.Add(0.1f);
        }
        var r = cloud.gameObject.AddComponent<AlembicPointsRenderer>();
        // AddComponent leaves the renderer's serialized assets unset, so each one is copied by
        // field name from the scene's cloud; this has to happen before Initialize.
        foreach (var f in new[] { "m_particleCS", "m_meshCone", "m_meshLine", "m_materialPoint", "m_materialCone", "m_materialLine", "m_defaultColorMap" })
        {
            ExampleScene.Set(r, f, F<object>(s.Points, f));
        }
        // numFields and widths go straight to Initialize: { 1, 1 } gives one scalar field and then
        // one vector field, in that order, and widths switches per-point widths.
        r.Initialize(numFields, widths);
        return r;
    }

    /// <summary>Shows the playback panel and clicks one of its tabs.</summary>
    static void Open(ExampleScene s, PsPlayController.ScrollViewTab tab)
    {
        // The show/hide button toggles the panel, so it is only clicked while the panel is hidden;
        // clicking it again would hide the panel.
        if (!F<GameObject>(s.Play, "scrollViewParent").activeSelf)
        {
            s.Click(F<Button>(s.Play, "_ScrollViewShowHideBtn"));
        }
        // The tab's enum value indexes scrollViewTabs, so the enum order has to match the order of
        // that array.
        s.Click(F<GameObject[]>(s.Play, "scrollViewTabs")[(int)tab].GetComponent<Button>());
    }

    /// <summary>
    /// Finds the named row under the tab's content and returns the first T below it, inactive
    /// objects included.
    /// </summary>
    static T Row<T>(ExampleScene s, PsPlayController.ScrollViewTab tab, string name) where T : Component =>
        F<GameObject[]>(s.Play, "scrollViewContents")[(int)tab].transform.Find(name).GetComponentInChildren<T>(true);

    [Fact]
    public void PointCloudIsDrawnColouredByItsScalarFieldAndClippedByTheActiveBox()
    {
        var s = TestScene.Start();
        // The scene's own box is switched off so that the test box is the only active clipping
        // box.
        s.ClippingBox.SetActive(false);
        var box = new GameObject("TestBox").AddComponent<AlembicClippingBox>().transform;
        // The box is at (1,0,0), turned 30° about y and scaled (2,4,6). The checks below show that
        // worldToBoxMatrix takes the box position to the origin and box.forward to
        // Vector3.forward, and that the size travels separately as boxScale (1,2,3), half of each
        // scale.
        box.SetPositionAndRotation(new Vector3(1f, 0f, 0f), Quaternion.Euler(0f, 30f, 0f));
        box.localScale = new Vector3(2f, 4f, 6f);
        var r = Cloud(s, new[] { 1, 1 }, false, 0.2f, 0.4f, 0.8f);
        // Two frames are run so the draw in Draws[^1] comes from a frame after Initialize.
        s.Run(2);

        Assert.Equal(new[] { FieldType.Scalar, FieldType.Vector }, Array.ConvertAll(r.fields, f => f.fieldType));
        var draw = Graphics.Draws[^1];
        // One procedural point draw with a vertex per point: three values give three vertices.
        Assert.Equal(("DrawProcedural", MeshTopology.Points, 3), (draw.Method, draw.Topology, draw.VertexCount));
        Assert.Equal(new[] { 0.2f, 0.4f, 0.8f }, Data<float>(r, "m_cbColoringScalarFields"));
        Assert.Equal(new[] { Vector3.zero, Vector3.right, Vector3.right * 2f }, Data<Vector3>(r, "m_cbPoints"));
        var p = draw.Properties;
        // coloringType 1 colours by the scalar field, widthType 0 follows from widths being false,
        // and clipping 1 comes from the active box.
        Assert.Equal((1f, 0f, 1f), (p.GetFloat("coloringType"), p.GetFloat("widthType"), p.GetFloat("clipping")));
        // The expected range is 0 to 1, not the 0.2 to 0.8 that the values span.
        Assert.Equal(new Vector4(0f, 1f, 0f, 0f), p.GetVector("fieldRange"));
        Assert.Equal(F<Texture2D>(s.Points, "m_defaultColorMap"), p.GetTexture("colorMap"));
        Near(Vector3.zero, p.GetMatrix("worldToBoxMatrix").MultiplyPoint3x4(box.position));
        Near(Vector3.forward, p.GetMatrix("worldToBoxMatrix").MultiplyPoint3x4(box.position + box.forward));
        Assert.Equal(new Vector4(1f, 2f, 3f, 0f), p.GetVector("boxScale"));
        // The scene's shaders get the same box through the globals.
        Assert.Equal(new Vector4(1f, 2f, 3f, 0f), Shader.GetGlobalVector("BoxScale"));
        // The per-draw matrix and the global matrix must be equal, so the cloud and the scene's
        // shaders clip against one box.
        Assert.Equal(p.GetMatrix("worldToBoxMatrix"), Shader.GetGlobalMatrix("worldToBoxMatrix"));
        User.AssertCleanLog();
    }

    [Fact]
    public void PickSkipsWhatTheBoxClipsAndKeepsTheOutsideWhenReversed()
    {
        var s = TestScene.Start();
        // A plate in front of the model, outside the scene's box (4 m at the origin).
        var plate = new GameObject("Plate");
        plate.AddComponent<BoxCollider>();
        plate.transform.position = new Vector3(0f, 1f, -3f);
        plate.transform.localScale = new Vector3(1f, 1f, 0.1f);
        // The plate's front face is at z = -3.05, its centre minus half its 0.1 depth; onModel is
        // on the model's face at z = -1, behind the plate.
        var onPlate = new Vector3(0f, 1.014f, -3.05f);
        var onModel = new Vector3(0f, 3f / 7f, -1f);
        // Starting a memo add puts the picker in pick mode, so each Hover moves PinPicker to
        // whatever the ray hits first.
        s.Click(F<Button>(s.Mgr, "_memoAddPinBtn"));

        s.Hover(plate.transform.position);
        Near(onPlate, s.PinPicker.GetPosition());
        // With clipping off, the global box scale is 1e8 on every axis, so no pick is clipped and
        // the plate is hit.
        Assert.Equal((Vector4)(Vector3.one * 1e8f), Shader.GetGlobalVector("BoxScale"));

        Open(s, PsPlayController.ScrollViewTab.Setting);
        // With clipping on, the box half-size is 2 and the plate, outside it, is clipped, so the
        // same ray now reaches the model.
        s.Click(s.Mgr.ClippingCheckBox.GetComponent<Toggle>());
        s.Hover(plate.transform.position);
        Near(onModel, s.PinPicker.GetPosition());
        Assert.Equal(new Vector4(2f, 2f, 2f, 0f), Shader.GetGlobalVector("BoxScale"));

        // Reverse clipping keeps the outside of the box, so the plate is hit again.
        s.Click(Row<Toggle>(s, PsPlayController.ScrollViewTab.Setting, "ReverseClippingCheckBox"));
        s.Hover(plate.transform.position);
        Near(onPlate, s.PinPicker.GetPosition());
        Assert.True(s.ClippingBox.GetComponent<AlembicClippingBox>().IsReverseClip);
        User.AssertCleanLog();
    }

    [Fact]
    public void SurfaceIsColouredByTheChosenFieldAndItsEditedRange()
    {
        var s = TestScene.Start();
        Open(s, PsPlayController.ScrollViewTab.Surface);
        // The dropdown value is set directly, and one frame is run to let the change reach the
        // material.
        Row<Dropdown>(s, PsPlayController.ScrollViewTab.Surface, "FieldsDropdown0").value = 1;
        s.Run(1);
        var material = s.Surface.GetComponent<MeshRenderer>().material;
        // renderField follows the dropdown index; choosing field 1 gives the coolWarm map and a
        // range of -1 to 1.
        Assert.Equal(1f, material.GetFloat("renderField"));
        Assert.Equal("coolWarm", material.GetTexture("colorMap").name);
        Assert.Equal(new Vector4(-1f, 1f, 0f, 0f), material.GetVector("fieldRange"));

        s.Click(Row<Toggle>(s, PsPlayController.ScrollViewTab.Surface, "ColorBarCheckBox0"));
        var bar = F<GameObject>(s.Play, "colorBars").GetComponentInChildren<PsColorBar>();
        // Typing -2 as the minimum changes only the first component of fieldRange; the maximum
        // stays at 1.
        s.Type(F<GameObject>(bar, "minInputField").GetComponent<InputField>(), "-2");
        Assert.Equal(new Vector4(-2f, 1f, 0f, 0f), material.GetVector("fieldRange"));
        User.AssertCleanLog();
    }

    [Fact]
    public void VectorsDrawArrowsAlongTheirFieldAndSpheresGoThroughTheComputeShader()
    {
        var s = TestScene.Start();
        var r = Cloud(s, new[] { 1, 1 }, false, 0.2f, 0.4f, 0.8f);
        // Vector rendering with the default shape draws two instanced meshes per frame: the cone
        // and then the line.
        r.renderingType = RenderingType.Vector;
        s.Run(1);
        var (cone, line) = (Graphics.Draws[^2], Graphics.Draws[^1]);
        // Each mesh is drawn once per point (three instances), with the vertex count taken from
        // its index count.
        Assert.Equal((r.meshCone, 3, (int)r.meshCone.GetIndexCount(0)), (cone.Mesh, cone.InstanceCount, cone.VertexCount));
        Assert.Equal((r.meshLine, 3, (int)r.meshLine.GetIndexCount(0)), (line.Mesh, line.InstanceCount, line.VertexCount));
        Assert.Equal(new[] { Vector3.up * 0.2f, Vector3.up * 0.4f, Vector3.up * 0.8f }, Data<Vector3>(r, "m_cbOrientationVectorFields"));
        Assert.Equal(new Vector4(0f, 2f, 0f, 0f), cone.Properties.GetVector("move"));
        Assert.Equal(new Vector4(0.1f, 2f, 0.1f, 0f), line.Properties.GetVector("scale"));

        // With the Cone shape, each frame adds exactly one draw, and that draw uses the cone mesh.
        r.vectorShape = VectorShape.Cone;
        int before = Graphics.Draws.Count;
        s.Run(1);
        Assert.Equal((before + 1, r.meshCone), (Graphics.Draws.Count, Graphics.Draws[^1].Mesh));

        // Sphere rendering makes no mesh draw; instead the ParticleCS kernel is dispatched with 13
        // × 13 thread groups and the VisualEffect is enabled with a 100-pixel-wide position map.
        r.renderingType = RenderingType.Sphere;
        s.Run(1);
        var cs = F<ComputeShader>(r, "m_particleCS");
        var dispatch = cs.Dispatches[^1];
        Assert.Equal(("ParticleCS", 13, 13), (dispatch.Kernel, dispatch.ThreadGroupsX, dispatch.ThreadGroupsY));
        var vfx = r.GetComponent<VisualEffect>();
        Assert.True(vfx.enabled);
        Assert.Equal(100, vfx.GetTexture("positionMap").width);
        User.AssertCleanLog();
    }

    [Fact]
    public void MismatchedFieldSkipsTheDrawAndNoFieldsFallBackToSolidColourAndWidths()
    {
        var s = TestScene.Start();
        s.ClippingBox.SetActive(false);
        var r = Cloud(s, new[] { 1 }, false, 0.2f, 0.4f, 0.8f);
        // Removing one value leaves two scalar values for three points, and no draw is made in the
        // next two frames.
        r.GetComponent<AlembicPointsCloud>().ScalarField0.RemoveAt(0);
        int before = Graphics.Draws.Count;
        s.Run(2);
        Assert.Equal(before, Graphics.Draws.Count);

        // With no scalar field and per-point widths, coloringField is -1, the colour is solid blue
        // (coloringType 0) and widthType is 1.
        r.Initialize(new[] { 0 }, true);
        s.Run(1);
        var p = Graphics.Draws[^1].Properties;
        Assert.Equal((-1, 0f, 1f, 0f), (r.coloringField, p.GetFloat("coloringType"), p.GetFloat("widthType"), p.GetFloat("clipping")));
        Assert.Equal(Color.blue, p.GetColor("color"));
        Assert.Equal(new[] { 0.1f, 0.1f, 0.1f }, Data<float>(r, "m_cbWidths"));

        // Per-point widths with a scaling field chosen: the widths alone size the points.
        r.Initialize(new[] { 1 }, true);
        // Choosing scalar field 0 for scaling leaves widthType at 1 and sets scalingType to 0.
        r.scalingField = 0;
        s.Run(1);
        p = Graphics.Draws[^1].Properties;
        Assert.Equal((1f, 0f), (p.GetFloat("widthType"), p.GetFloat("scalingType")));
        User.AssertCleanLog();
    }
}

/*
 * Checks the desktop camera controls, the projection switch, the desktop/VR switch, the person
 * figure and pin scaling in the example scene. Drag produces mouse gestures frame by frame through
 * the Input setters and Run, and AssertFramed and Px measure the results through the camera's
 * projections. PinsScene writes a memo pin and a dose pin into the database with Sql, then
 * restarts on the same data path so that both pins are loaded as they are at startup. The VR tests
 * replace the loader list in XRGeneralSettings to reach the paths where no loader works or a
 * loader fails once.
 */
using System.Collections.Generic;
using System.Linq;
using debrisEye;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.Management;
using Xunit;

/// <summary>Desktop camera, views, desktop/VR switch, person figure and pin scale.</summary>
public class CameraPersonTests
{
    /// <summary>
    /// Reads a private field by name through ExampleScene.Get.
    /// </summary>
    static T F<T>(object o, string field) => ExampleScene.Get<T>(o, field);

    /// <summary>
    /// Vectors count as equal when they are less than 1e-3 apart; the message prints both.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, $"{expected} != {actual}");

    static Transform Cam(ExampleScene s) => s.MainCamera.transform;

    /// <summary>Drags the mouse by (dx, dy) pixels with a button held, keys held too.</summary>
    static void Drag(ExampleScene s, int button, float dx, float dy, params KeyCode[] keys)
    {
        // The pointer is placed and one frame is run before any button goes down, so the gesture
        // starts from (900, 500).
        Input.SetMousePosition(new Vector3(900f, 500f, 0f));
        s.Run(1);
        // Keys are held before the button is pressed, so the gesture is seen with Alt down from
        // its first frame.
        foreach (var k in keys) Input.SetKey(k, true);
        Input.SetMouseButton(button, true);
        s.Run(1);
        // The whole move of (dx, dy) happens in a single frame, so the gesture reads it as one
        // delta.
        Input.SetMousePosition(new Vector3(900f + dx, 500f + dy, 0f));
        s.Run(1);
        // The button is released before the keys, and a last frame lets the release be read.
        Input.SetMouseButton(button, false);
        foreach (var k in keys) Input.SetKey(k, false);
        s.Run(1);
    }

    [Fact]
    public void AltDragsOrbitZoomAndPanTheView()
    {
        var s = TestScene.Start();
        // An Alt+left drag of 100 px orbits the camera 20° about the pivot (0,3,0) and keeps it 10
        // units from the pivot, looking straight at it.
        Drag(s, 0, 100f, 0f, KeyCode.LeftAlt);
        var pivot = new Vector3(0f, 3f, 0f);
        Assert.Equal(20f, Cam(s).eulerAngles.y, 3);
        Assert.Equal(10f, (Cam(s).position - pivot).magnitude, 3);
        Near(pivot, Cam(s).position + Cam(s).forward * 10f);

        // An Alt+right drag of 100 px zooms the camera from 10 units to 8 units from the pivot.
        Drag(s, 1, 100f, 0f, KeyCode.LeftAlt);
        Assert.Equal(8f, (Cam(s).position - pivot).magnitude, 3);
        var before = Cam(s).position;
        // An Alt+middle drag of 50 px pans the camera 0.8 units to its left.
        Drag(s, 2, 50f, 0f, KeyCode.LeftAlt);
        Near(Cam(s).right * -0.8f, Cam(s).position - before);
        before = Cam(s).position;
        // A drag without Alt leaves the camera where it is.
        Drag(s, 0, 100f, 0f);
        Assert.Equal(before, Cam(s).position);
        User.AssertCleanLog();
    }

    [Fact]
    public void WalkThroughButtonLetsTheMouseTurnAndWalk()
    {
        var s = TestScene.Start();
        var walk = s.WalkThrough.GetComponent<Button>();
        // The pointer is set before the click, so the later move of 50 px is a delta from here; 50
        // px turns the camera 10°.
        Input.SetMousePosition(new Vector3(900f, 500f, 0f));
        s.Click(walk);
        Input.SetMousePosition(new Vector3(950f, 500f, 0f));
        s.Run(1);
        Assert.Equal(10f, Cam(s).eulerAngles.y, 3);
        var before = Cam(s).position;
        // Holding the left button for 30 frames walks the camera exactly one unit forward.
        Input.SetMouseButton(0, true);
        s.Run(30);
        Near(before + Cam(s).forward, Cam(s).position);
        Input.SetMouseButton(0, false);
        s.Run(2);
        // The release ends walk-through; two more clicks turn it on and off.
        s.Click(walk);
        s.Click(walk);
        // After walk-through is switched on and off again, a further 50 px move turns nothing.
        Input.SetMousePosition(new Vector3(1000f, 500f, 0f));
        s.Run(2);
        Assert.Equal(10f, Cam(s).eulerAngles.y, 3);
        User.AssertCleanLog();
    }

    /// <summary>Asserts that every corner of the models' box is in view.</summary>
    static void AssertFramed(ExampleScene s)
    {
        // The three low bits of i choose min or max on x, y and z in turn, so i from 0 to 7 gives
        // all eight corners; a corner is in view when its viewport x and y are within 0 to 1 and z
        // is positive.
        Vector3 min = s.Play.AABBMin, max = s.Play.AABBMax;
        for (int i = 0; i < 8; i++)
        {
            var v = s.MainCamera.WorldToViewportPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z));
            Assert.True(v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f && v.z > 0f, $"corner {i} at {v}");
        }
    }

    [Fact]
    public void ProjectionButtonFramesTheModelsAndSwapsItsIcon()
    {
        var s = TestScene.Start();
        var image = s.Projection.GetComponent<Image>();
        // The zoom-out before each projection switch shows that the switch frames the models
        // whatever the current distance.
        Drag(s, 1, -300f, 0f, KeyCode.LeftAlt);
        s.Click(s.Projection.GetComponent<Button>());
        // The button's sprite changes to match the projection: the ortho icon here, the persp icon
        // after the switch back.
        Assert.Equal((true, F<Sprite>(s.Projection, "ortho")), (s.MainCamera.orthographic, image.sprite));
        AssertFramed(s);
        Drag(s, 1, 300f, 0f, KeyCode.LeftAlt);
        s.Click(s.Projection.GetComponent<Button>());
        Assert.Equal((false, F<Sprite>(s.Projection, "persp")), (s.MainCamera.orthographic, image.sprite));
        AssertFramed(s);
        User.AssertCleanLog();
    }

    /// <summary>On-screen height in pixels of an object one local unit high.</summary>
    static float Px(ExampleScene s, Component o) =>
        (s.MainCamera.WorldToScreenPoint(o.transform.position + Cam(s).up * o.transform.localScale.y) - s.MainCamera.WorldToScreenPoint(o.transform.position)).magnitude;

    [Fact]
    public void ZoomKeepsTheProbeSizeOnScreenInBothProjectionsAndTheLabelInPerspective()
    {
        var s = TestScene.Start();
        // Measuring a length between two points on the model creates the measurement label whose
        // on-screen size is checked.
        s.Click(s.MeasureBtn);
        s.Click(s.MeasureLengthBtn);
        s.ClickAt(new Vector3(-0.5f, 0.5f, -1f));
        s.ClickAt(new Vector3(0.5f, 0.5f, -1f));
        var label = Object.FindObjectOfType<MeasurementValues>();
        float labelPx = Px(s, label), probePx = Px(s, s.PickProbe);
        Drag(s, 1, 150f, 0f, KeyCode.LeftAlt);
        // In perspective both the label and the probe keep their pixel height within 10% after
        // zooming.
        Assert.InRange(Px(s, label) / labelPx, 0.9f, 1.1f);
        Assert.InRange(Px(s, s.PickProbe) / probePx, 0.9f, 1.1f);

        s.Click(s.Projection.GetComponent<Button>());
        probePx = Px(s, s.PickProbe);
        Drag(s, 1, 150f, 0f, KeyCode.LeftAlt);
        // In orthographic projection only the probe is checked, and its pixel height stays within
        // 1%.
        Assert.InRange(Px(s, s.PickProbe) / probePx, 0.99f, 1.01f);
        User.AssertCleanLog();
    }

    [Fact]
    public void CaptureDialogHoldsTheCameraStill()
    {
        var s = TestScene.Start();
        s.Click(s.SceneMenuButton.GetComponent<Button>());
        // Opening the capture dialog from the scene menu disables UnityCamera, so the Alt drag
        // below leaves the camera in place.
        s.Click(s.SceneAddButton.GetComponent<Button>());
        var unityCamera = s.MainCamera.GetComponent<UnityCamera>();
        Assert.True(s.CaptureDialog.gameObject.activeInHierarchy);
        Assert.False(unityCamera.enabled);
        var before = Cam(s).position;
        Drag(s, 1, 100f, 0f, KeyCode.LeftAlt);
        Assert.Equal(before, Cam(s).position);
        // Closing the dialog enables the camera controls again.
        s.Click(F<Button>(s.CaptureDialog, "_closeBtn"));
        Assert.True(unityCamera.enabled);
        User.AssertCleanLog();
    }

    [Fact]
    public void PresetViewMovesTheCameraTheCompassFollowsAndFpsShows()
    {
        var s = TestScene.Start();
        s.Click(GameObject.Find("TopView").GetComponent<Button>());
        // The top view puts the camera at (0,15,0) looking straight down.
        Assert.Equal(new Vector3(0f, 15f, 0f), Cam(s).position);
        Assert.Equal(Quaternion.Euler(90f, 0f, 0f), Cam(s).rotation);
        var compass = Object.FindObjectOfType<CompassController>().transform;
        // The compass rotation is the inverse of the camera's rotation.
        Assert.Equal(Quaternion.Inverse(Cam(s).rotation), compass.rotation);
        // After 20 frames the FPS display reads exactly "FPS : 60.0".
        s.Run(20);
        Assert.Equal("FPS : 60.0", Object.FindObjectOfType<FpsDisplay>().GetComponentInChildren<Text>().text);
        User.AssertCleanLog();
    }

    [Fact]
    public void VRButtonSwapsTheDesktopCameraForTheRigAndBack()
    {
        var s = TestScene.Start();
        var label = s.VRSwitch.GetComponentInChildren<TextMeshProUGUI>();
        // The first active loader is kept so the test can check that it starts and stops with the
        // switch.
        var loader = XRGeneralSettings.Instance.Manager.activeLoaders[0];
        s.Click(s.VRSwitch.GetComponent<Button>());
        s.Run(2);
        Assert.True(s.CameraRig.activeSelf);
        Assert.False(s.MainCamera.gameObject.activeSelf);
        // The rig is placed at (0,3,-10); the label reads "VR" in gray while in VR and turns red
        // back on the desktop.
        Assert.Equal(new Vector3(0f, 3f, -10f), s.CameraRig.transform.position);
        Assert.True(loader.isRunning);
        Assert.Equal(("VR", Color.gray), (label.text, label.color));
        // The measurement canvas draws with whichever camera is currently active.
        Assert.Equal(s.VRCamera, s.MeasurementCanvas.worldCamera);

        s.Click(s.VRSwitch.GetComponent<Button>());
        Assert.False(s.CameraRig.activeSelf);
        Assert.True(s.MainCamera.gameObject.activeSelf);
        Assert.False(loader.isRunning);
        Assert.Equal(Color.red, label.color);
        Assert.Equal(s.MainCamera, s.MeasurementCanvas.worldCamera);
        User.AssertCleanLog();
    }

    [Fact]
    public void VRButtonStaysOnTheDesktopWithoutAWorkingLoaderAndRetries()
    {
        var s = TestScene.Start();
        // A new manager has no loaders, so the switch stays on the desktop.
        XRGeneralSettings.Instance.Manager = new XRManagerSettings();
        s.Click(s.VRSwitch.GetComponent<Button>());
        s.Run(2);
        Assert.True(s.MainCamera.gameObject.activeSelf && s.VRSwitch.IsDesktopMode);
        var loader = new FailingOnceLoader();
        XRGeneralSettings.Instance.Manager.TryAddLoader(loader);
        s.Click(s.VRSwitch.GetComponent<Button>());
        s.Run(2);
        // The loader's first Initialize fails, so this click leaves the desktop active as well.
        Assert.False(s.CameraRig.activeSelf || !s.VRSwitch.IsDesktopMode);

        // Clicking again retries: the second Initialize succeeds and the rig takes over.
        s.Click(s.VRSwitch.GetComponent<Button>());
        s.Run(2);
        Assert.True(s.CameraRig.activeSelf && loader.isRunning && !s.VRSwitch.IsDesktopMode);
        User.AssertCleanLog();
    }

    /// <summary>A device loader whose first Initialize fails (the headset not ready yet).</summary>
    class FailingOnceLoader : XRLoader
    {
        /// <summary>
        /// Set on the first call, so every later call reaches the base Initialize.
        /// </summary>
        bool _tried;

        public override bool Initialize()
        {
            // The first call returns false without calling the base loader.
            if (!_tried)
            {
                _tried = true;
                return false;
            }
            return base.Initialize();
        }
    }

    [Fact]
    public void PersonFigureIsPlacedWhereTheButtonIsReleased()
    {
        var s = TestScene.Start();
        s.Click(s.PersonBtn);
        Assert.True(s.PersonMenu.activeSelf);
        // While the person menu is open, the button shows icon 1.
        Assert.Equal(F<List<Sprite>>(s.PersonSwitcher, "icons")[1], s.PersonBtn.image.sprite);
        var hit = new Vector3(0.5f, 0.5f, -1f);
        // Hovering over the model shows the preview image at the hit point.
        s.Hover(hit);
        var preview = F<GameObject>(s.PersonSwitcher, "personReview").GetComponentInChildren<Image>();
        Assert.True(preview.enabled);
        Near(hit, preview.transform.position);
        s.ClickAt(hit);
        var person = s.PersonCanvas.GetComponentInChildren<Person>();
        Near(hit, person.transform.position);
        string[] pos = { "X", "Y", "Z" };
        // Each position field shows the placed point with three decimals.
        Assert.Equal(new[] { "0.500", "0.500", "-1.000" }, pos.Select(a => F<TMP_InputField>(s.PersonSwitcher, "_pos" + a + "InputField").text));
        // The Y offset moves the figure (child 0) inside the person; the person itself stays at
        // the hit point.
        s.Type(F<TMP_InputField>(s.PersonSwitcher, "_offsetYInputField"), "0.25");
        Assert.Equal(new Vector3(0f, 0.25f, 0f), person.transform.GetChild(0).localPosition);
        var look = Cam(s).position - person.transform.position;
        // The figure turns toward the camera on the horizontal plane only: the look vector has its
        // y removed.
        Assert.Equal(Quaternion.LookRotation(new Vector3(look.x, 0f, look.z)), person.transform.GetChild(0).rotation);

        var tile = GameObject.Find("TileStyle").GetComponent<SetPersonSprite>();
        var figure = GameObject.Find("PersonStyle").GetComponent<SetPersonSprite>();
        // The tile style hides child 0 and shows child 1, and the selection frame moves from the
        // figure button to the tile button.
        s.Click(tile.GetComponent<Button>());
        Assert.Equal((false, true), (person.transform.GetChild(0).gameObject.activeSelf, person.transform.GetChild(1).gameObject.activeSelf));
        Assert.Equal((false, true), (F<GameObject>(figure, "_selectedFrame").activeSelf, F<GameObject>(tile, "_selectedFrame").activeSelf));
        User.AssertCleanLog();
    }

    /// <summary>A memo pin of scale 0.5 and a dose pin of scale 2 stored, the program restarted on them, the pin scale menu opened.</summary>
    static ExampleScene PinsScene()
    {
        var first = TestScene.Start();
        // The memo pin is stored with scale 0.5 and the dose pin with scale 2; the other values
        // are those of the column lists.
        first.Sql("INSERT INTO pin(pin_id, x, y, z, ox, oy, oz, name, color, pin_scale, visible) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
            "memo1", 1f, 1f, 0f, 0f, 0f, 0f, "crack", 1, 0.5f, 1);
        first.Sql("INSERT INTO dose_pin(dose_id, average, max_value, min_value, prefix, unit, unit2, x, y, z, ox, oy, oz, color, name, pin_scale, visible) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
            "dose1", 1.5f, 2f, 1f, 0, 0, 0, -1f, 1f, 0f, 0f, 0f, 0f, 2, "hot spot", 2f, 1);
        // Restarting on first.DataPath loads both pins as they are at startup; the last click
        // opens the pin scale menu.
        var s = TestScene.Restart(first.DataPath);
        s.Click(s.PinScaleBtn);
        return s;
    }

    [Fact]
    public void GlobalPinScaleScalesEveryPinByItsOwnScale()
    {
        var s = PinsScene();
        var icons = F<List<Sprite>>(s.PinScaleBtn.GetComponent<DisplaySwitcherOfPinScaleMenu>(), "_icons");
        Assert.Equal((true, icons[1]), (s.PinScaleMenu.activeSelf, s.PinScaleBtn.image.sprite));
        // Each pin's scale is its own scale times the global scale: 0.5 × 2 = 1 for the memo pin
        // and 2 × 2 = 4 for the dose pin.
        s.Type(F<TMP_InputField>(s.PinScale, "_pinScaleInputField"), "2");
        Assert.Equal(2f, s.AllPinScale.value);
        Assert.Equal(Vector3.one, s.Mgr.GetPinById("memo1").transform.localScale);
        Assert.Equal(4f * Vector3.one, s.Mgr.GetDosePinById("dose1").transform.localScale);
        // A second click closes the menu and puts icon 0 back.
        s.Click(s.PinScaleBtn);
        Assert.Equal((false, icons[0]), (s.PinScaleMenu.activeSelf, s.PinScaleBtn.image.sprite));
        User.AssertCleanLog();
    }

    static TMP_InputField Offset(ExampleScene s, string axis) => F<TMP_InputField>(s.PersonSwitcher, "_offset" + axis + "InputField");

    [Fact]
    public void NoFigureIsPlacedOffTheModelOrWithAltHeld()
    {
        var s = TestScene.Start();
        s.Click(s.PersonBtn);
        var person = s.PersonCanvas.GetComponentInChildren<Person>();
        var preview = F<GameObject>(s.PersonSwitcher, "personReview").GetComponentInChildren<Image>();
        // x = 3 is off the model, so the preview is hidden and the person stays at the origin.
        s.ClickAt(new Vector3(3f, 0.5f, -1f));
        Assert.False(preview.enabled);
        Assert.Equal(Vector3.zero, person.transform.position);
        // A click with Alt held is a camera gesture, so no figure is placed and the X field still
        // reads "0.000".
        Input.SetKey(KeyCode.LeftAlt, true);
        s.ClickAt(new Vector3(0.5f, 0.5f, -1f));
        Input.SetKey(KeyCode.LeftAlt, false);
        Assert.Equal(Vector3.zero, person.transform.position);
        Assert.Equal("0.000", F<TMP_InputField>(s.PersonSwitcher, "_posXInputField").text);
        User.AssertCleanLog();
    }

    [Fact]
    public void EmptyOrUnreadableOffsetResetsThatAxisToZero()
    {
        var s = TestScene.Start();
        s.Click(s.PersonBtn);
        var figure = s.PersonCanvas.GetComponentInChildren<Person>().transform.GetChild(0);
        s.Type(Offset(s, "X"), "0.5");
        s.Type(Offset(s, "Z"), "-1");
        // Both an empty offset and an unreadable one reset only their own axis to 0 and rewrite
        // the field as "0.000".
        s.Type(Offset(s, "X"), "");
        s.Type(Offset(s, "Z"), "abc");
        Assert.Equal(Vector3.zero, figure.localPosition);
        Assert.Equal(("0.000", "0.000"), (Offset(s, "X").text, Offset(s, "Z").text));
        User.AssertCleanLog();
    }

    [Fact]
    public void PickingPausesWhilePlacingAndAnotherToolEndsPlacing()
    {
        var s = TestScene.Start();
        // Logs in with the remember toggle set and then runs 90 frames before the model's material
        // is read.
        s.Type(F<TMP_InputField>(s.Login, "inputField"), "PLACEHOLDER_PASSWORD");
        s.Click(F<Toggle>(s.Login, "toggleisOn"));
        s.Click(F<Button>(s.Login, "loginBtn"));
        s.Run(90);
        var material = s.Model.GetComponent<MeshRenderer>().materials[0];
        s.Click(s.PersonBtn);
        s.Run(90);
        s.ClickAt(new Vector3(0.5f, 0.5f, -1f));
        // While a figure is being placed, a click on the model leaves the material alpha at 1.
        Assert.Equal(1f, material.GetColor("_Color").a);

        // Opening the pin scale tool ends placing: the person menu closes and the button shows
        // icon 0.
        s.Click(s.PinScaleBtn);
        s.Run(90);
        Assert.False(s.PersonMenu.activeSelf);
        Assert.False(s.PersonSwitcher.GetPersonMode());
        Assert.Equal(F<List<Sprite>>(s.PersonSwitcher, "icons")[0], s.PersonBtn.image.sprite);
        s.ClickAt(new Vector3(0.5f, 0.5f, -1f));
        // Once placing has ended, the same click sets the model material's alpha to 0.5.
        Assert.Equal(0.5f, material.GetColor("_Color").a);
        User.AssertCleanLog();
    }

    [Fact]
    public void EditedPinFollowsThePanelScaleTimesTheGlobalScale()
    {
        var s = PinsScene();
        s.Type(F<TMP_InputField>(s.PinScale, "_pinScaleInputField"), "2");
        var memo = s.Mgr.GetPinById("memo1");
        s.Click(F<Button>(memo, "_button"));
        // The edit panel shows the pin's own scale (0.500), not the scale after the global factor
        // is applied.
        Assert.Equal("0.500", F<TMP_InputField>(s.Mgr, "_scaleValue").text);
        // Typing 1.5 moves the slider to 1.5 and scales the memo pin to 1.5 × 2 = 3; the dose pin
        // stays at 4.
        s.Type(F<TMP_InputField>(s.Mgr, "_scaleValue"), "1.5");
        Assert.Equal(1.5f, F<Slider>(s.Mgr, "_memoSlider").value);
        Assert.Equal(3f * Vector3.one, memo.transform.localScale);
        Assert.Equal(4f * Vector3.one, s.Mgr.GetDosePinById("dose1").transform.localScale);
        User.AssertCleanLog();
    }

    [Fact]
    public void EmptyGlobalScaleFallsToTheMinimumAndUnreadableTextIsRestored()
    {
        var s = PinsScene();
        var field = F<TMP_InputField>(s.PinScale, "_pinScaleInputField");
        // An empty field falls to the minimum of 0.1, shown as "0.100", and the memo pin becomes
        // 0.5 × 0.1 = 0.05.
        s.Type(field, "");
        Assert.Equal((0.1f, "0.100"), (s.AllPinScale.value, field.text));
        Assert.Equal(0.05f * Vector3.one, s.Mgr.GetPinById("memo1").transform.localScale);
        // Unreadable text keeps the value at 0.1 and puts the previous text back.
        s.Type(field, "big");
        Assert.Equal((0.1f, "0.100"), (s.AllPinScale.value, field.text));
        User.AssertCleanLog();
    }
}

/*
 * Drives the VR side by setting SteamVR actions and tracked transforms, and runs frames after each
 * change so the scripts see it. StartVR starts a scene, optionally logs in, and clicks the VR
 * switch. Hold sets a boolean action for one hand; PointAt places and aims the right controller;
 * Trigger and PressAt pull the right trigger. The tests then check the rig's pose, the pointer
 * events, the model highlight and visibility, the hand menu and map, the measure mode and the
 * person figure, each ending with a clean-log check.
 */
using System.Linq;
using debrisEye.VR;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Valve.VR;
using Xunit;

/// <summary>
/// VR on the SteamVR stand-in: the action registry, locomotion, the laser pointer, the hand menu and
/// mini-map, the VR measure buttons and the person preview. The device state is set as a headset
/// and controllers would: buttons and sticks through the actions, poses on the tracked transforms.
/// </summary>
public class VRTests
{
    const SteamVR_Input_Sources Left = SteamVR_Input_Sources.LeftHand;
    const SteamVR_Input_Sources Right = SteamVR_Input_Sources.RightHand;
    /// <summary>
    /// A point on the model that the laser hits, which the highlight and person preview tests rely
    /// on.
    /// </summary>
    static readonly Vector3 OnModel = new Vector3(0.3f, 1f, 0.2f);

    [Fact]
    public void SteamVRStartRegistersTheGeneratedActionsAndTheRigHoldsThem()
    {
        var scene = TestScene.Start();

        // Four action sets must be registered, checked by full path in this order.
        Assert.Equal(new[] { "/actions/default", "/actions/platformer", "/actions/buggy", "/actions/mixedreality" },
            SteamVR_Input.actionSets.Select(set => set.fullPath));
        // The counts are all actions, then input, output, boolean and Vector2 ones. Input plus
        // output gives 26.
        Assert.Equal((26, 25, 1, 15, 4), (SteamVR_Input.actions.Length, SteamVR_Input.actionsIn.Length,
            SteamVR_Input.actionsOut.Length, SteamVR_Input.actionsBoolean.Length, SteamVR_Input.actionsVector2.Length));
        Assert.Equal(19, SteamVR_Actions._default.allActions.Length);
        // Each read of default_Move yields a new object, so the rig's action is compared by
        // fullPath instead of by reference.
        Assert.NotSame(SteamVR_Actions.default_Move, SteamVR_Actions.default_Move);
        Assert.Equal("/actions/default/in/Move", ExampleScene.Get<SteamVR_Action_Vector2>(scene.CameraRig.GetComponent<CameraMove>(), "_move").fullPath);
        // Setting InteractUI for the right hand through SteamVR_Actions must show in the laser
        // pointer's own action object, so both read one shared state.
        SteamVR_Actions.default_InteractUI.SetState(Right, true);
        Assert.True(ExampleScene.Get<SteamVR_Action_Boolean>(scene.LaserPointerR, "_interactWithUI").state);
        User.AssertCleanLog();
    }

    [Fact]
    public void RightStickMovesTheRigAlongTheViewAndLeftStickTurnsIt()
    {
        var scene = StartVR();
        var rig = scene.CameraRig.transform;
        var start = rig.position;

        SteamVR_Actions.default_Move.SetAxis(Right, new Vector2(0f, 1f));
        scene.Run(10);
        // The right stick held full forward for 10 frames moves the rig 0.5 along +z. Unity's ==
        // on Vector3 allows a tiny tolerance.
        Assert.True(start + new Vector3(0f, 0f, 0.5f) == rig.position);
        SteamVR_Actions.default_Move.SetAxis(Right, Vector2.zero);
        SteamVR_Actions.default_Turn.SetAxis(Left, new Vector2(1f, 0f));
        scene.Run(90);
        SteamVR_Actions.default_Turn.SetAxis(Left, Vector2.zero);
        // The left stick held full right for 90 frames turns the rig 90 degrees about y, checked
        // to two decimals.
        Assert.Equal(90f, rig.eulerAngles.y, 2);
        SteamVR_Actions.default_Move.SetAxis(Right, new Vector2(0f, 1f));
        scene.Run(10);

        // After the turn, forward points along +x, so the rig ends at start + (0.5, 0, 0.5).
        Assert.True(Vector3.Distance(start + new Vector3(0.5f, 0f, 0.5f), rig.position) < 1e-3f);
        User.AssertCleanLog();
    }

    [Fact]
    public void SticksOfTheOtherHandNeitherMoveNorTurnTheRig()
    {
        var scene = StartVR();
        var rig = scene.CameraRig.transform;
        var start = rig.position;

        SteamVR_Actions.default_Move.SetAxis(Left, new Vector2(1f, 1f));
        SteamVR_Actions.default_Turn.SetAxis(Right, new Vector2(1f, 0f));
        // Move on the left hand and Turn on the right hand must both be ignored.
        scene.Run(10);

        Assert.True(start == rig.position);
        Assert.Equal(0f, rig.eulerAngles.y);
        User.AssertCleanLog();
    }

    [Fact]
    public void LaserHoversAndClicksAHandMenuButton()
    {
        var scene = StartVR();
        Hold(scene, SteamVR_Actions.default_OpenMenu, Left, true);
        // The probe counts the pointer events that reach the _woman button.
        var woman = ExampleScene.Get<Button>(scene.VRCompare, "_woman").gameObject.AddComponent<PointerProbe>();

        PointAt(scene, woman.transform.position);
        // Aiming at the button gives these enter, exit and click counts.
        Assert.Equal((2, 0, 0), (woman.Enters, woman.Exits, woman.Clicks));
        Trigger(scene);
        PointAt(scene, ExampleScene.Get<Button>(scene.VRCompare, "_black").transform.position);

        // After the trigger and the move onto _black, the counts grow to 6 enters, 1 exit and 1
        // click.
        Assert.Equal((6, 1, 1), (woman.Enters, woman.Exits, woman.Clicks));
        User.AssertCleanLog();
    }

    [Fact]
    public void LaserPushOverTheModelHighlightsItAndGripHidesIt()
    {
        // Picking works only when logged in, hence login: true.
        var scene = StartVR(login: true);
        var renderer = scene.Model.GetComponent<MeshRenderer>();

        PointAt(scene, OnModel);
        Trigger(scene);
        // A trigger push over the model sets its first material's alpha to 0.5.
        Assert.Equal(0.5f, renderer.materials[0].GetColor("_Color").a);
        // Holding the right grip hides the renderer, and releasing it shows the renderer again.
        Hold(scene, SteamVR_Actions.default_GripRight, Right, true);
        Assert.False(renderer.enabled);
        Hold(scene, SteamVR_Actions.default_GripRight, Right, false);
        Assert.True(renderer.enabled);
        PointAt(scene, new Vector3(0f, 10f, 0f)); // a push at the sky clears the highlight
        Trigger(scene);

        // A push at the empty sky restores black.
        Assert.Equal(Color.black, renderer.materials[0].GetColor("_Color"));
        User.AssertCleanLog();
    }

    [Fact]
    public void LeftHandMenuAndMapShowWhileHeldAndTheMapIsTheHeadsetsRegion()
    {
        var scene = StartVR();
        var menu = scene.VRMeasurement.transform.parent.gameObject;
        var map = scene.HandMenu.GetComponentInChildren<MapInfo>(true);
        var region = scene.MapRegions.GetComponentInChildren<MapRegionCube>();

        Hold(scene, SteamVR_Actions.default_OpenMenu, Right, true);
        // OpenMenu on the right hand does not open the menu; on the left hand the menu shows only
        // while held.
        Assert.False(menu.activeSelf);
        Hold(scene, SteamVR_Actions.default_OpenMenu, Left, true);
        Assert.True(menu.activeSelf);
        Hold(scene, SteamVR_Actions.default_OpenMenu, Left, false);
        Assert.False(menu.activeSelf);
        var image = map.GetComponent<Image>();
        image.material = null; // the default UI material, with a placeholder sprite
        // The 4 by 4 sprite gives the image a texture of its own, so the test can tell when the
        // map replaces it.
        image.sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
        scene.VRCamera.transform.localPosition += Vector3.forward; // the user steps 1 m into the region
        Hold(scene, SteamVR_Actions.default_OpenMap, Left, true);
        Assert.True(map.isActiveAndEnabled);
        // While the map is held inside the region, the image shows that region's _mapImage.
        Assert.Same(ExampleScene.Get<Texture>(region, "_mapImage"), image.mainTexture);
        Assert.Null(Graphic.defaultGraphicMaterial.mainTexture); // other images keep theirs
        // The headset moved +1 and then -2, so it ends 1 m behind where it started, outside the
        // region; one frame later the map has no texture.
        scene.VRCamera.transform.localPosition -= 2f * Vector3.forward; // and 1 m out of it
        scene.Run(1);

        Assert.Null(map.GetComponent<Image>().material.mainTexture);
        Hold(scene, SteamVR_Actions.default_OpenMap, Left, false);
        // The hand menu is destroyed before OpenMenu is held again, and the menu stays hidden.
        Object.Destroy(scene.HandMenu); // a destroyed hand menu no longer answers the buttons
        scene.Run(1);
        Hold(scene, SteamVR_Actions.default_OpenMenu, Left, true);
        Assert.False(menu.activeSelf);
        User.AssertCleanLog();
    }

    [Fact]
    public void VRMeasureButtonsStartSwitchAndStopModes()
    {
        var scene = StartVR();
        var value = scene.MeasurementCanvas.transform.Find("Value").GetComponent<Text>();
        var group = scene.MeasurementCanvas.transform.Find("VertexControllers");
        Hold(scene, SteamVR_Actions.default_OpenMenu, Left, true);

        PressAt(scene, ExampleScene.Get<Button>(scene.VRMeasurement, "_length"));
        // LENGTH adds one vertex controller and shows the value. AREA makes two controllers.
        // Pressing AREA again returns to NONE, with no controllers and the value hidden.
        Assert.Equal(("LENGTH", 1, true), (Mode(scene), group.childCount, value.enabled));
        PressAt(scene, ExampleScene.Get<Button>(scene.VRMeasurement, "_area"));
        Assert.Equal(("AREA", 2), (Mode(scene), group.childCount));
        PressAt(scene, ExampleScene.Get<Button>(scene.VRMeasurement, "_area"));

        Assert.Equal(("NONE", 0, false), (Mode(scene), group.childCount, value.enabled));
        User.AssertCleanLog();
    }

    [Fact]
    public void PersonPreviewFollowsTheLaserHidesOffTheModelAndStops()
    {
        var scene = StartVR();
        Hold(scene, SteamVR_Actions.default_OpenMenu, Left, true);

        PressAt(scene, scene.VRPersonCompare.transform.Find("CompareBtn"));
        // CompareBtn puts the figure in as the first child of PersonCanvas.
        var figure = scene.PersonCanvas.GetChild(0);
        var image = figure.GetComponentInChildren<Image>();
        PointAt(scene, OnModel);
        // Over the model, the figure moves to the hit point and its image shows.
        Assert.True(Vector3.Distance(OnModel, figure.position) < 1e-4f && image.enabled);
        PointAt(scene, new Vector3(0f, 10f, 0f)); // at the sky: no hit
        // At the sky, the figure keeps its last position but its image is hidden.
        Assert.True(Vector3.Distance(OnModel, figure.position) < 1e-4f && !image.enabled);
        PressAt(scene, scene.VRPersonCompare.transform.Find("CompareBtn"));
        // CompareBtn again hides the figure, and a third press shows it once more.
        Assert.False(figure.gameObject.activeSelf);
        PressAt(scene, scene.VRPersonCompare.transform.Find("CompareBtn")); // reopened: the figure shows again
        Assert.True(figure.gameObject.activeSelf);
        PressAt(scene, scene.VRPersonCompare.transform.Find("PersonMenu/StopBtn"));

        // StopBtn destroys the figure; Unity's == treats a destroyed object as null, and the
        // canvas is left with no children.
        Assert.True(figure == null);
        Assert.Equal(0, scene.PersonCanvas.childCount);
        User.AssertCleanLog();
    }

    /// <summary>Starts the scene (logged in: model picking is on) and switches to VR.</summary>
    static ExampleScene StartVR(bool login = false)
    {
        var scene = TestScene.Start();
        if (login)
        {
            scene.Click(ExampleScene.Get<Toggle>(scene.Login, "toggleisOn"));
            // The text is set directly rather than through Type, so onEndEdit does not fire and
            // the login button is what logs in.
            ExampleScene.Get<TMP_InputField>(scene.Login, "inputField").text = "PLACEHOLDER_PASSWORD";
            scene.Click(ExampleScene.Get<Button>(scene.Login, "loginBtn"));
        }
        // The VR switch is clicked after any login, and frames run before the scene is returned.
        scene.Click(scene.VRSwitch.Button);
        // Picking skips the second after a UI click.
        scene.Run(login ? 90 : 2);
        return scene;
    }

    static void Hold(ExampleScene scene, SteamVR_Action_Boolean action, SteamVR_Input_Sources hand, bool held)
    {
        // Sets the action for one hand, then runs 2 frames so the scripts read the new state.
        action.SetState(hand, held);
        scene.Run(2);
    }

    /// <summary>Aims the right controller at a point from 0.7 m above and behind it.</summary>
    static void PointAt(ExampleScene scene, Vector3 target)
    {
        var hand = scene.LaserPointerR.transform.parent;
        // The hand sits 0.5 above and 0.5 behind the target, about 0.71 m away, and LookRotation
        // points its forward at the target.
        hand.position = target + new Vector3(0f, 0.5f, -0.5f);
        hand.rotation = Quaternion.LookRotation(target - hand.position);
        scene.Run(2);
    }

    /// <summary>Pulls and releases the right trigger (InteractUI).</summary>
    static void Trigger(ExampleScene scene)
    {
        Hold(scene, SteamVR_Actions.default_InteractUI, Right, true);
        Hold(scene, SteamVR_Actions.default_InteractUI, Right, false);
    }

    static void PressAt(ExampleScene scene, Component button)
    {
        PointAt(scene, button.transform.position);
        Trigger(scene);
    }

    /// <summary>
    /// Reads the private _currentMeasureMode and compares by the enum's name.
    /// </summary>
    static string Mode(ExampleScene scene) => ExampleScene.Get<object>(scene.Measure, "_currentMeasureMode").ToString();

    /// <summary>Counts the pointer events a button receives.</summary>
    class PointerProbe : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        /// <summary>
        /// Each handler increments its counter once per event it receives.
        /// </summary>
        public int Enters, Exits, Clicks;

        public void OnPointerEnter(PointerEventData eventData) => Enters++;

        public void OnPointerExit(PointerEventData eventData) => Exits++;

        public void OnPointerClick(PointerEventData eventData) => Clicks++;
    }
}

/*
 * Exercises the login panel, roles, the terms of use, the expiry notice, the help panel, small
 * helpers and the toolbar, through clicks and typing on fresh scenes. Login needs both the role
 * password and the terms toggle on. The chosen role then shows or hides controls, and highlighting
 * and model picking start. Some tests build the scene without running frames, so they can change a
 * component's field before its first frames read it. Each test ends by asserting a clean log.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Login and roles, terms of use, the expiry notice, the help panel and the toolbar.</summary>
public class UserTests
{
    // The role password the example's roles hold (the code's own literal).
    private const string Pass = "PLACEHOLDER_PASSWORD";

    [Fact]
    public void LoggingInWithTheButtonHidesThePanelAppliesTheRoleAndStartsHighlighting()
    {
        var scene = TestScene.Start();
        // The role dropdown offers two roles in this order, so index 1 is Viewer.
        var roles = ExampleScene.Get<Dropdown>(scene.Login, "_user");
        Assert.Equal(new[] { "Administrator", "Viewer" }, roles.options.Select(o => o.text));
        // The value is set while the dropdown is selected; it is then deselected and selected
        // again. After that, the DropDownListController's label must read Viewer.
        EventSystem.current.SetSelectedGameObject(roles.gameObject);
        roles.value = 1;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(roles.gameObject);
        Assert.Equal("Viewer", ExampleScene.Get<Text>(roles.GetComponent<DropDownListController>(), "_labelText").text);
        scene.Type(ExampleScene.Get<TMP_InputField>(scene.Login, "inputField"), Pass);
        scene.Click(ExampleScene.Get<Toggle>(scene.Login, "toggleisOn"));

        // Both the password and the terms toggle are in place before the button is clicked.
        scene.Click(ExampleScene.Get<Button>(scene.Login, "loginBtn"));

        Assert.False(scene.Login.gameObject.activeSelf);
        // As Viewer, the scene menu button and the dose tab button are hidden, while the person
        // and measure buttons show.
        Assert.False(scene.SceneMenuButton.gameObject.activeSelf);
        Assert.False(ExampleScene.Get<Button>(scene.Users, "_dosetabBtn").gameObject.activeSelf);
        Assert.True(scene.PersonBtn.gameObject.activeSelf && scene.MeasureBtn.gameObject.activeSelf);
        // isHighLight being true means model highlighting has started.
        Assert.True(ExampleScene.Get<bool>(scene.Highlight, "isHighLight"));
        User.AssertCleanLog();
    }

    [Fact]
    public void ARoleThatHidesTheAddMemoButtonHidesItOnLogin()
    {
        // Build runs no frames, so the switcher's field below is set before the first frames read
        // it.
        var scene = ExampleScene.Build(Path.Combine(Path.GetTempPath(), "debrisEye-tests", Guid.NewGuid().ToString("N"), "Assets"));
        scene.Users.GetComponentInChildren<UserUISwitcher>()._uiBtnsAndTexts.memoaddBtn = BtnMode.Hidden; // the Administrator's Inspector value
        scene.Run(3);
        scene.Type(ExampleScene.Get<TMP_InputField>(scene.Login, "inputField"), Pass);
        scene.Click(ExampleScene.Get<Toggle>(scene.Login, "toggleisOn"));

        // No role was chosen, so the first option, Administrator, applies with its memoaddBtn set
        // to Hidden.
        scene.Click(ExampleScene.Get<Button>(scene.Login, "loginBtn"));

        Assert.False(scene.Login.gameObject.activeSelf);
        Assert.False(ExampleScene.Get<Button>(scene.Mgr, "_memoAddMemoBtn").gameObject.activeSelf);
        User.AssertCleanLog();
    }

    [Fact]
    public void AWrongPasswordOrTheTermsToggleOffKeepsThePanelUpAndEnterLogsIn()
    {
        var scene = TestScene.Start();
        var field = ExampleScene.Get<TMP_InputField>(scene.Login, "inputField");
        scene.Type(field, Pass);
        // Typing the right password with the terms toggle still off leaves the panel up.
        Assert.True(scene.Login.gameObject.activeSelf);
        scene.Click(ExampleScene.Get<Toggle>(scene.Login, "toggleisOn"));
        scene.Type(field, "wrong");
        scene.Click(ExampleScene.Get<Button>(scene.Login, "loginBtn"));
        // With the terms on, a wrong password also leaves the panel up.
        Assert.True(scene.Login.gameObject.activeSelf);

        // Type fires onEndEdit. With the terms on and the right password, that alone logs in,
        // without the button.
        scene.Type(field, Pass);

        Assert.False(scene.Login.gameObject.activeSelf);
        // As Administrator, the scene menu button stays shown.
        Assert.True(scene.SceneMenuButton.gameObject.activeSelf);
        User.AssertCleanLog();
    }

    [Fact]
    public void ModelPickingStartsOnceLoggedInAfterAFailedClickOrThroughTheFieldAlone()
    {
        var scene = TestScene.Start();
        var login = ExampleScene.Get<Button>(scene.Login, "loginBtn");
        // The first click fails with nothing entered. Picking must still start after the later
        // successful login.
        scene.Click(login);
        scene.Type(ExampleScene.Get<TMP_InputField>(scene.Login, "inputField"), Pass);
        scene.Click(ExampleScene.Get<Toggle>(scene.Login, "toggleisOn"));
        scene.Click(login);
        // Ninety frames pass before the click on the model, because picking pauses for a while
        // after a UI click.
        scene.Run(90);
        scene.ClickAt(Vector3.zero);
        // The click at the origin lands on the model, whose color must then equal
        // PlaybackTests.Highlighted.
        Assert.Equal(PlaybackTests.Highlighted, scene.Model.GetComponent<MeshRenderer>().material.GetColor("_Color"));

        scene = TestScene.Start();
        // On a second scene, the terms are turned on first, and typing the password alone then
        // logs in.
        scene.Click(ExampleScene.Get<Toggle>(scene.Login, "toggleisOn"));
        scene.Type(ExampleScene.Get<TMP_InputField>(scene.Login, "inputField"), Pass);
        scene.Run(90);
        scene.ClickAt(Vector3.zero);
        Assert.Equal(PlaybackTests.Highlighted, scene.Model.GetComponent<MeshRenderer>().material.GetColor("_Color"));
        User.AssertCleanLog();
    }

    [Fact]
    public void TheTermsOfUseOpenAndCloseAndTheAgreementHintFollowsTheToggle()
    {
        var scene = TestScene.Start();
        var view = UnityEngine.Object.FindObjectOfType<TermsViewController>();
        var screen = ExampleScene.Get<GameObject>(view, "_termsOfUseScr");
        var close = ExampleScene.Get<GameObject>(view, "_closeBtn").GetComponent<Button>();
        var agree = ExampleScene.Get<Toggle>(scene.Login, "toggleisOn");
        var hint = ExampleScene.Get<Image>(agree.GetComponent<TermsOfUse>(), "image");

        scene.Click(view.GetComponent<Button>());
        // Opening the terms shows the screen, makes the close button interactable and disables the
        // opening button; closing reverses all three.
        Assert.True(screen.activeSelf && close.interactable && !view.GetComponent<Button>().interactable);
        scene.Click(close);
        Assert.False(screen.activeSelf || close.interactable || !view.GetComponent<Button>().interactable);
        // The agree toggle starts off with its hint image shown. Turning it on hides the hint, and
        // turning it off shows the hint again.
        scene.Click(agree);
        Assert.False(hint.enabled);
        scene.Click(agree);
        Assert.True(hint.enabled);
        User.AssertCleanLog();
    }

    [Fact]
    public void TheExpiryNoticeShowsOnlyOnceItsDeadlineHasPassed()
    {
        var expired = TestScene.Start();
        // The stored deadline has already passed, so a plain start shows the notice.
        Assert.True(Notice(expired).enabled);

        var scene = ExampleScene.Build(Path.Combine(Path.GetTempPath(), "debrisEye-tests", Guid.NewGuid().ToString("N"), "Assets"));
        var expiry = UnityEngine.Object.FindObjectOfType<ExpirationDataController>();
        // _date is set as text, 30 days ahead in yyyy-MM-dd HH:mm:ss form, before any frame runs.
        ExampleScene.Set(expiry, "_date", DateTime.Now.AddDays(30).ToString("yyyy-MM-dd HH:mm:ss"));
        scene.Run(3);

        // With the deadline ahead, both the notice image and the title stay hidden.
        Assert.False(Notice(scene).enabled || ExampleScene.Get<Text>(expiry, "_title").enabled);
        User.AssertCleanLog();
    }

    [Fact]
    public void TheHelpPanelAndTheSmallHelpersWork()
    {
        var scene = TestScene.Start();
        var help = ExampleScene.Get<GameObject>(scene.Mgr, "_OperationExpCanvas");
        scene.Click(scene.InformationBtn);
        // Opening help disables the information button; the panel's CloseButton hides the panel
        // and enables the button again.
        Assert.True(help.activeSelf && !scene.InformationBtn.interactable);
        scene.Click(help.GetComponentInChildren<CloseButton>().GetComponent<Button>());
        Assert.False(help.activeSelf || !scene.InformationBtn.interactable);

        var fps = UnityEngine.Object.FindObjectOfType<FpsDisplay>().gameObject;
        scene.Click(GameObject.Find("FpsBtn").GetComponent<Button>());
        // FpsBtn hides the FPS display.
        Assert.False(fps.activeSelf);

        // The login panel is the canvas's last child. Later siblings draw over earlier ones in
        // Unity UI, so the panel sits above the rest.
        Assert.Same(scene.Login.transform, scene.Canvas.GetChild(scene.Canvas.childCount - 1));

        // Adds a pin at a clicked point, attaches a memo to it, and opens the memo editor through
        // the memo's own button.
        scene.Click(ExampleScene.Get<Button>(scene.Mgr, "_memoAddPinBtn"));
        scene.ClickAt(new Vector3(0.5f, 0.5f, -1f));
        scene.Click(ExampleScene.Get<Button>(scene.Mgr, "_memoAddMemoBtn"));
        scene.Click(ExampleScene.Get<Button>(UnityEngine.Object.FindObjectOfType<MemoComponent>(), "_memoBtn"));
        var editor = ExampleScene.Get<GameObject>(scene.Mgr, "_memoEditor");
        var text = ExampleScene.Get<InputField>(editor.GetComponent<ContentScaler>(), "_inputField");
        // The text field is sized to 200 by 90 before typing, and the editor's height must then
        // follow it to 90.
        text.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 90f);
        scene.Type(text, "a longer note");
        Assert.Equal(90f, editor.GetComponent<RectTransform>().sizeDelta.y);
        User.AssertCleanLog();
    }

    [Fact]
    public void OpeningAToolbarMenuClosesTheOthers()
    {
        var scene = TestScene.Start();
        // Each click opens its own menu and closes the one before. The clicks run in a ring: help,
        // person, scene menu, capture dialog, pin scale, exposure, measure, then help again.
        var help = ExampleScene.Get<GameObject>(scene.Mgr, "_OperationExpCanvas");
        var sceneMenu = ExampleScene.Get<GameObject>(scene.SceneMenuButton, "_menu");
        var exposure = ExampleScene.Get<GameObject>(scene.Gradient, "_gradientCursolMenu");
        scene.Click(scene.InformationBtn);

        scene.Click(scene.PersonBtn);
        Assert.Equal((false, true), (help.activeSelf, scene.PersonMenu.activeSelf));
        scene.Click(scene.SceneMenuButton.GetComponent<Button>());
        Assert.Equal((false, true), (scene.PersonMenu.activeSelf, sceneMenu.activeSelf));
        // The scene add button opens the capture dialog, which the pin scale button must then
        // close.
        scene.Click(scene.SceneAddButton.GetComponent<Button>());
        scene.Click(scene.PinScaleBtn);
        Assert.Equal((false, true), (scene.CaptureDialog.gameObject.activeSelf, scene.PinScaleMenu.activeSelf));
        scene.Click(ExampleScene.Get<Button>(scene.Gradient, "_gradientBtn"));
        Assert.Equal((false, true), (scene.PinScaleMenu.activeSelf, exposure.activeSelf));
        scene.Click(scene.MeasureBtn);
        Assert.Equal((false, true), (exposure.activeSelf, scene.MeasureMenu.activeSelf));
        scene.Click(scene.InformationBtn);
        Assert.Equal((false, true), (scene.MeasureMenu.activeSelf, help.activeSelf));
        User.AssertCleanLog();
    }

    [Fact]
    public void TheSearchScopeTogglesFeedTheSearchListAndKeepOneOn()
    {
        var scene = TestScene.Start();
        OpenTab(scene, PsPlayController.ScrollViewTab.Search);
        var toggles = scene.SearchScope._radioBtns.Select(b => b.GetComponent<Toggle>()).ToArray();

        scene.Click(toggles[1]);
        scene.Click(toggles[0]);
        // After toggles 1 and then 0 are clicked, only index 1 of bSearchList is set.
        Assert.Equal(new[] { false, true, false }, scene.Play.bSearchList);
        // Clicking the lit toggle 1 again leaves it on and leaves the list unchanged.
        scene.Click(toggles[1]);

        Assert.Equal(new[] { false, true, false }, scene.Play.bSearchList);
        Assert.True(toggles[1].isOn);
        User.AssertCleanLog();
    }

    [Fact]
    public void CheckAllSetsEveryModelsToggle()
    {
        var scene = TestScene.Start();
        OpenTab(scene, PsPlayController.ScrollViewTab.Model);
        var row = scene.Play.GetModelDictionary()[scene.Model];

        // One click on check-all clears every model's visible toggle. With the one model here, its
        // row turns invisible and the model turns inactive.
        scene.Click(ExampleScene.Get<Toggle>(scene.CheckAll, "_toggle"));

        Assert.False(row.IsVisible || scene.Model.activeSelf);
        User.AssertCleanLog();
    }

    private static Image Notice(ExampleScene scene) =>
        ExampleScene.Get<Image>(UnityEngine.Object.FindObjectOfType<ExpirationDataController>(), "_timeExpirationImg");

    /// <summary>
    /// The show/hide button toggles the panel, and here it is clicked unconditionally. The panel
    /// must therefore be closed when this is called, as it is on a fresh scene.
    /// </summary>
    private static void OpenTab(ExampleScene scene, PsPlayController.ScrollViewTab tab)
    {
        scene.Click(ExampleScene.Get<Button>(scene.Play, "_ScrollViewShowHideBtn"));
        scene.Click(ExampleScene.Get<GameObject[]>(scene.Play, "scrollViewTabs")[(int)tab].GetComponent<Button>());
    }
}

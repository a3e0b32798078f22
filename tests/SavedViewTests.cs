/*
 * Drives the saved-view flow through the controls a user clicks, then checks both the capture
 * table and the scene. Each test starts a fresh scene. It either seeds capture rows with the
 * Insert statement or saves through the menu and the name dialog. It then reads rows back with
 * SelectCapture, or inspects the camera, the pin states, the clipping and the model's row. The
 * private helpers find the menu button, the name field, the menu's entries and the model's row.
 * Every test ends by asserting that no script logged an error.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Saved views (captures): save, list, restore, rename, delete from the scene menu.</summary>
public class SavedViewTests
{
    /// <summary>
    /// Column order matters: the last two values go to unclipped_models and then hide_models. A row
    /// seeded with None, Debris therefore has an empty unclipped list and a hidden list holding
    /// Debris.
    /// </summary>
    private const string Insert = "INSERT INTO capture(capture_id, capture_name, px, py, pz, rx, ry, rz, memo_display_num, dose_display_num, clipping, x_axis, y_axis, unclipped_models, hide_models) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
    /// <summary>
    /// Model lists are stored as a JSON object with a models array. Debris is the name of the model
    /// that scene.Model refers to, as the restore test shows by deactivating it.
    /// </summary>
    private const string Debris = "{\"models\":[\"Debris\"]}";
    private const string None = "{\"models\":[]}";

    [Fact]
    public void SavingStoresTheCameraPinStatesClippingAndModelLists()
    {
        var scene = TestScene.Start();
        scene.Click(GameObject.Find("TopView").GetComponent<Button>());
        scene.Click(ExampleScene.Get<Button>(scene.Mgr, "_memoPinSwitchDisplayBtn"));
        // OpenTab returns the model's row. Clicking its visible and clipping switches puts Debris
        // into both hide_models and unclipped_models.
        var row = OpenTab(scene, PsPlayController.ScrollViewTab.Model);
        scene.Click(row.VisibleToggle);
        scene.Click(row.ClippingToggle);
        OpenTab(scene, PsPlayController.ScrollViewTab.Setting);
        scene.Click(scene.Mgr.ClippingCheckBox.GetComponent<Toggle>());
        // The slider is set directly rather than dragged. The value 30 is what x_axis must then
        // hold.
        scene.Mgr.SliderX.GetComponentInChildren<Slider>().value = 30f;

        scene.Click(MenuButton(scene));
        scene.Click(scene.SceneAddButton.GetComponent<Button>());
        scene.Type(NameField(scene), "top");
        scene.Click(ExampleScene.Get<Button>(scene.CaptureDialog, "_btn"));

        var c = Assert.Single(scene.Db.SelectCapture());
        // The trace behind these values is as follows. TopView gives a camera height of 15 and a
        // pitch of 90. One click of the memo pin switch makes the memo state 1, and the untouched
        // dose state stays 0. The clipping checkbox clicked once stores 1. Slider X stores 30,
        // while Y keeps 0.
        Assert.Equal(("top", 15f, 90f, 1, 0, 1, 30f, 0f), (c.capture_name, c.py, c.rx, c.memo_display_num, c.dose_display_num, c.clipping, c.x_axis, c.y_axis));
        Assert.Equal((Debris, Debris), (c.hide_models, c.unclipped_models));
        // The stored hide_models text parses back through ModelsJson.JsonToList to the single name
        // Debris.
        Assert.Equal(new[] { "Debris" }, new ModelsJson(null).JsonToList(c.hide_models));
        Assert.False(scene.CaptureDialog.gameObject.activeSelf);
        User.AssertCleanLog();
    }

    [Fact]
    public void TheMenuListsOneEntryPerSavedView()
    {
        var scene = TestScene.Start();
        scene.Sql(Insert, "c1", "front", 0f, 3f, -10f, 0f, 0f, 0f, 0, 0, 1, 0f, 0f, None, None);
        scene.Sql(Insert, "c2", "top", 0f, 15f, 0f, 90f, 0f, 0f, 0, 0, 1, 0f, 0f, None, None);

        scene.Click(MenuButton(scene));

        // The expected order, front then top, matches both the insert order and the alphabetical
        // order. This test therefore does not tell which of the two the menu uses.
        Assert.Equal(new[] { "front", "top" }, Entries(scene).Select(e => ExampleScene.Get<Text>(e, "_text").text));
        User.AssertCleanLog();
    }

    [Fact]
    public void RestoringPutsBackTheCameraPinStatesClippingAndModels()
    {
        var scene = TestScene.Start();
        scene.Sql(Insert, "c1", "side", 10f, 3f, 0f, 0f, 270f, 0f, 2, 1, 0, 45f, -20f, Debris, Debris);
        scene.Click(MenuButton(scene));

        // Clicking an entry's own Button restores that entry's row.
        scene.Click(Entries(scene)[0].GetComponent<Button>());

        Assert.Equal(new Vector3(10f, 3f, 0f), scene.MainCamera.transform.position);
        // The angle is compared to three decimal places because eulerAngles is recomputed from a
        // rotation and may not come back as exactly 270.
        Assert.Equal(270f, scene.MainCamera.transform.eulerAngles.y, 3);
        Assert.Equal((2, 1), (scene.Mgr.MemopinDisplayState, scene.Mgr.DosepinDisplayState));
        // A stored clipping of 0 must leave the checkbox off and the clipping box hidden.
        Assert.False(scene.Mgr.ClippingCheckBox.GetComponent<Toggle>().isOn || scene.ClippingBox.activeSelf);
        Assert.Equal(45f, scene.Mgr.SliderX.GetComponentInChildren<Slider>(true).value);
        Assert.Equal(-20f, scene.Mgr.SliderY.GetComponentInChildren<Slider>(true).value);
        var row = scene.Play.GetModelDictionary()[scene.Model];
        // Debris in both lists must make its row invisible and unclipped, and must deactivate the
        // model itself.
        Assert.False(row.IsVisible || row.IsEnableClipping || scene.Model.activeSelf);
        User.AssertCleanLog();
    }

    [Fact]
    public void RestoringAViewDeletedMeanwhileLeavesTheViewAsItIs()
    {
        var scene = TestScene.Start();
        scene.Sql(Insert, "c1", "side", 10f, 3f, 0f, 0f, 270f, 0f, 2, 1, 0, 45f, -20f, Debris, Debris);
        scene.Click(MenuButton(scene));
        // The row is deleted after the menu was built, so the entry still shows even though its
        // row is gone.
        scene.Sql("DELETE FROM capture WHERE capture_id = ?", "c1");

        scene.Click(Entries(scene)[0].GetComponent<Button>());

        // The camera keeps its starting pose (0, 3, -10) instead of the row's (10, 3, 0), and the
        // model stays shown.
        Assert.Equal(new Vector3(0f, 3f, -10f), scene.MainCamera.transform.position);
        Assert.True(scene.Model.activeSelf);
        User.AssertCleanLog();
    }

    [Fact]
    public void RenamingUpdatesTheNameAndCurrentStatesButKeepsThePoseAndModels()
    {
        var scene = TestScene.Start();
        scene.Sql(Insert, "c1", "front", 1f, 2f, -8f, 0f, 0f, 0f, 2, 2, 1, 0f, 0f, None, Debris);
        scene.Click(MenuButton(scene));

        scene.Click(ExampleScene.Get<Button>(Entries(scene)[0], "_renameBtn"));
        // The rename dialog opens prefilled with the entry's current name.
        Assert.Equal("front", NameField(scene).text);
        scene.Type(NameField(scene), "front door");
        scene.Click(ExampleScene.Get<Button>(scene.CaptureDialog, "_btn"));

        var c = Assert.Single(scene.Db.SelectCapture());
        // The name is replaced, and the memo state and clipping are taken from the current scene:
        // 0 in a fresh scene, not the stored 2 and 1. The stored x of 1, z of -8 and hide_models
        // of Debris are kept.
        Assert.Equal(("front door", 1f, -8f, 0, 0, Debris), (c.capture_name, c.px, c.pz, c.memo_display_num, c.clipping, c.hide_models));
        scene.Click(MenuButton(scene));
        Assert.Equal("front door", ExampleScene.Get<Text>(Entries(scene)[0], "_text").text);
        User.AssertCleanLog();
    }

    [Fact]
    public void RenamingStoresFractionalClippingAxesWhereNumbersTakeADecimalComma()
    {
        // CommaDecimals makes the current culture use a comma as the decimal separator. Disposing
        // it at the end of the block restores the previous culture, even when an assertion throws.
        using (TestScene.CommaDecimals())
        {
            var scene = TestScene.Start();
            scene.Sql(Insert, "c1", "front", 1f, 2f, -8f, 0f, 0f, 0f, 2, 2, 1, 0f, 0f, None, Debris);
            // The value 12.5 has a fractional part, so in this culture it formats as 12,5. The row
            // must still end up holding 12.5.
            scene.Mgr.SliderX.GetComponentInChildren<Slider>(true).value = 12.5f;
            scene.Click(MenuButton(scene));
            scene.Click(ExampleScene.Get<Button>(Entries(scene)[0], "_renameBtn"));
            scene.Click(ExampleScene.Get<Button>(scene.CaptureDialog, "_btn"));

            // The log is checked before the value, so an error thrown while saving appears in the
            // failure message.
            User.AssertCleanLog();
            Assert.Equal(12.5f, Assert.Single(scene.Db.SelectCapture()).x_axis);
        }
    }

    [Fact]
    public void DeletingRemovesTheRowAndTheEntry()
    {
        var scene = TestScene.Start();
        scene.Sql(Insert, "c1", "front", 0f, 3f, -10f, 0f, 0f, 0f, 0, 0, 1, 0f, 0f, None, None);
        scene.Click(MenuButton(scene));

        // Deleting removes both the row and the entry at once, without reopening the menu.
        scene.Click(ExampleScene.Get<Button>(Entries(scene)[0], "_deleteBtn"));

        Assert.Empty(scene.Db.SelectCapture());
        Assert.Empty(Entries(scene));
        User.AssertCleanLog();
    }

    [Fact]
    public void ClosingTheDialogWritesNothing()
    {
        var scene = TestScene.Start();
        scene.Click(MenuButton(scene));
        scene.Click(scene.SceneAddButton.GetComponent<Button>());
        scene.Type(NameField(scene), "unsaved");

        // Closing discards the typed name: no row is written and the dialog is hidden.
        scene.Click(ExampleScene.Get<Button>(scene.CaptureDialog, "_closeBtn"));

        Assert.Empty(scene.Db.SelectCapture());
        Assert.False(scene.CaptureDialog.gameObject.activeSelf);
        User.AssertCleanLog();
    }

    private static Button MenuButton(ExampleScene scene) => ExampleScene.Get<Button>(scene.SceneMenuButton, "_btn");

    private static InputField NameField(ExampleScene scene) => ExampleScene.Get<InputField>(scene.CaptureDialog, "_inputFieldSaveAsName");

    /// <summary>
    /// GetComponentsInChildren without includeInactive skips inactive objects, so entries are found
    /// only while the menu is open.
    /// </summary>
    private static SetScene[] Entries(ExampleScene scene) => ExampleScene.Get<GameObject>(scene.SceneMenuButton, "_menu").GetComponentsInChildren<SetScene>();

    /// <summary>Opens the floating panel on a tab; returns the model's row.</summary>
    private static PsModelCheckBox OpenTab(ExampleScene scene, PsPlayController.ScrollViewTab tab)
    {
        // The show/hide button toggles the panel, so it is clicked only when the panel is hidden.
        // Clicking it when the panel is already open would close it.
        if (!ExampleScene.Get<GameObject>(scene.Play, "scrollViewParent").activeSelf)
        {
            scene.Click(ExampleScene.Get<Button>(scene.Play, "_ScrollViewShowHideBtn"));
        }
        // The tab's enum value is the index into scrollViewTabs.
        scene.Click(ExampleScene.Get<GameObject[]>(scene.Play, "scrollViewTabs")[(int)tab].GetComponent<Button>());
        return scene.Play.GetModelDictionary()[scene.Model];
    }
}

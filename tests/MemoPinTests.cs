/*
 * Exercises memo pins end to end through the scene's UI: adding at a pick, selecting, editing,
 * cancelling, deleting, notes, attachments and panel controls. Results are checked in the
 * database, in the attach folder on disk and on the pin objects. Seeded builds a known state by
 * writing pin, memo and file rows with SQL plus an attachment file, then restarting so that the
 * pins load from storage. StartAdd, Write and Attach replay a user's clicks and typing, running
 * frames where the panel needs them. Each test ends with User.AssertCleanLog.
 */
using System;
using System.IO;
using System.Linq;
using debrisEye;
using JALSADEX;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Memo pins: add, select, edit, cancel, delete, notes and attachments, panel controls.</summary>
public class MemoPinTests
{
    /// <summary>
    /// Hit lies on the box's front face at z = -1, where add mode's pick lands.
    /// </summary>
    static readonly Vector3 Hit = new Vector3(0.5f, 0.5f, -1f);
    /// <summary>
    /// These bytes are written for every attachment, both the seeded copy and the user's files, and
    /// the thumbnail asserts expect a texture 1 wide and 1 high from them.
    /// </summary>
    static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    static Button B(ExampleScene s, string field) => F<Button>(s.Mgr, field);

    static T F<T>(object o, string field) => ExampleScene.Get<T>(o, field);

    /// <summary>
    /// One MemoComponent exists per note of the selected or new pin, under the manager's notes
    /// parent.
    /// </summary>
    static MemoComponent[] Notes(ExampleScene s) => F<Transform>(s.Mgr, "_memosParent").GetComponentsInChildren<MemoComponent>();

    /// <summary>
    /// Single throws unless exactly one note has the id, so a duplicate or missing note fails here.
    /// </summary>
    static MemoComponent Note(ExampleScene s, string id) => Notes(s).Single(n => n.memoId == id);

    /// <summary>
    /// Thumbnails sit under the note's third child, at index 2.
    /// </summary>
    static ThumbnailComponent[] Thumbs(Component note) => note.transform.GetChild(2).GetComponentsInChildren<ThumbnailComponent>();

    /// <summary>
    /// Attachments are copied into this folder beside the data path, apart from where the user
    /// picked them.
    /// </summary>
    static string AttachFolder(ExampleScene s) => Path.Combine(s.DataPath, "..", "DB", "AttachFile");

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{expected} != {actual}");

    /// <summary>Add mode, a pick on the model, and the typed name and offset Y.</summary>
    static void StartAdd(ExampleScene s, string name, string offsetY = "0.000")
    {
        // Add mode needs a pick before OK is enabled, so the click at Hit comes before the typed
        // fields.
        s.Click(B(s, "_memoAddPinBtn"));
        s.ClickAt(Hit);
        s.Type(F<InputField>(s.Mgr, "_memoNameInputField"), name);
        s.Type(F<TMP_InputField>(s.Mgr, "_memoOffsetY"), offsetY);
    }

    /// <summary>Writes a note's text through the shared editor.</summary>
    static void Write(ExampleScene s, MemoComponent note, string text)
    {
        // The memo button opens the one editor the manager shares among notes, and its OK writes
        // the typed text back into this note.
        s.Click(F<Button>(note, "_memoBtn"));
        var editor = F<GameObject>(s.Mgr, "_memoEditor").GetComponent<MemoEditor>();
        s.Type(F<InputField>(editor, "_inputField"), text);
        s.Click(F<Button>(editor, "_okBtn"));
    }

    /// <summary>Picks a file in the note's attach dialog (its layout walk ends); returns the user's file.</summary>
    static string Attach(ExampleScene s, MemoComponent note, string name)
    {
        // The source file lives outside the attach folder, so tests can check both that a copy is
        // made and that the user's file survives.
        string path = Path.Combine(s.DataPath, "..", "user", name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, Png);
        // The queued path is what the next file dialog returns, so the attach button picks it
        // without a user.
        SFB.StandaloneFileBrowser.QueueChoice(path);
        s.Click(F<AttachController>(note, "_AttachController").GetComponent<Button>());
        s.Run(10);
        return path;
    }

    /// <summary>
    /// A stored pin "p1" (crack, at Hit + (0, 0.5, 0), colour 1, scale 1.5) with notes m1 (its
    /// attachment photo.png copied in the attach folder) and m2, after a restart; p1 selected,
    /// and the frames run in which the panel's layout walks end, as before a user's next click.
    /// </summary>
    static ExampleScene Seeded(bool select = true)
    {
        var first = TestScene.Start();
        // The pin is stored at Hit with an offset y of 0.5, so its object sits 0.5 above the pick.
        first.Sql("INSERT INTO pin(pin_id, x, y, z, ox, oy, oz, name, color, pin_scale, visible) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
            "p1", Hit.x, Hit.y, Hit.z, 0f, 0.5f, 0f, "crack", 1, 1.5f, 1);
        first.Sql("INSERT INTO memo(memo_id, text, url, pin_id, attach_name) VALUES(?, ?, ?, ?, ?)", "m1", "weld", "https://example.org/m1", "p1", "");
        first.Sql("INSERT INTO memo(memo_id, text, url, pin_id, attach_name) VALUES(?, ?, ?, ?, ?)", "m2", "rust", "", "p1", "");
        // The stored path joins the memo id, the file id and the original name, the same form the
        // attach test expects for new files.
        first.Sql("INSERT INTO file(file_id, path, memo_id) VALUES(?, ?, ?)", "f1", "mIdm1_fIdf1_photo.png", "m1");
        Directory.CreateDirectory(AttachFolder(first));
        File.WriteAllBytes(Path.Combine(AttachFolder(first), "mIdm1_fIdf1_photo.png"), Png);
        // Restarting on the same data path loads the pin, its notes and the file from storage
        // rather than through the add flow.
        var s = TestScene.Restart(first.DataPath);
        if (select)
        {
            s.Click(F<Button>(s.Mgr.GetPinById("p1"), "_button"));
            s.Run(10);
        }
        return s;
    }

    static void RightClick(ExampleScene s, GameObject target)
    {
        // A right-button pointer event is built and run through the target's click handlers
        // directly, followed by two frames for the handlers to take effect.
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Right }, ExecuteEvents.pointerClickHandler);
        s.Run(2);
    }

    /// <summary>
    /// Reads the stored rows, so the asserts see what was saved rather than what the panel shows.
    /// </summary>
    static PinTableAccessor[] Pins(ExampleScene s) => s.Db.SelectPin().ToArray();

    [Fact]
    public void AddedMemoPinIsStoredAtThePickWithItsNotes()
    {
        var s = TestScene.Start();
        StartAdd(s, "crack", "0.500");
        // Colour button 2 is stored as colour 2 and shown on the pin as #2CB070, as checked below.
        s.Click(F<Button[]>(s.Mgr, "_memoColorBtn")[2]);
        s.Type(F<TMP_InputField>(s.Mgr, "_scaleValue"), "2");
        s.Click(B(s, "_memoAddMemoBtn"));
        var note = Notes(s).Single();
        Write(s, note, "check the weld");
        s.Type(F<InputField>(note, "_URLInputField"), "https://example.org/weld");
        Attach(s, note, "weld.png");
        s.Click(B(s, "_memoOKBtn"));

        var pin = Assert.Single(Pins(s));
        // x, y and z keep the pick itself, while the 0.5 offset is stored in oy and applied only
        // to the object's position.
        Near(Hit, new Vector3(pin.x, pin.y, pin.z));
        Assert.Equal(("crack", 2, 0.5f, 2f), (pin.name, pin.color, pin.oy, pin.pin_scale));
        var memo = Assert.Single(s.Db.SelectqueryforMemo(pin.pin_id));
        Assert.Equal(("check the weld", "https://example.org/weld"), (memo.text, memo.url));
        var file = Assert.Single(s.Db.SelectFiles(memo.memo_id));
        Assert.True(File.Exists(Path.Combine(AttachFolder(s), file.path)));
        var obj = s.Mgr.GetPinById(pin.pin_id);
        Assert.Equal(s.MemoPinsParent, obj.transform.parent);
        Near(Hit + new Vector3(0f, 0.5f, 0f), obj.transform.position);
        Assert.Equal(2f * Vector3.one, obj.transform.localScale);
        ColorUtility.TryParseHtmlString("#2CB070", out Color green);
        Assert.Equal(green, F<Image>(obj, "_pin").color);
        Near(Hit, s.PinPicker.GetPosition());
        // The fifth scroll view of the play panel lists the note's text as well.
        var cell = Assert.Single(F<GameObject[]>(s.Play, "scrollViews")[4].GetComponentsInChildren<PsMemoListCell>(true));
        Assert.Equal("check the weld", F<Text>(cell, "_text").text);
        User.AssertCleanLog();
    }

    [Fact]
    public void SelectedMemoPinFillsThePanelWithItsNotesAndThumbnails()
    {
        var s = Seeded();
        // Rotating the camera and running a frame checks that the selected pin turns to match the
        // camera.
        s.MainCamera.transform.rotation = Quaternion.Euler(10f, 20f, 0f);
        s.Run(1);

        var pin = s.Mgr.GetPinById("p1");
        Assert.True(F<Outline>(pin, "_outline").enabled);
        Assert.Equal(s.MainCamera.transform.rotation, pin.transform.rotation);
        Assert.Equal("crack", F<InputField>(s.Mgr, "_memoNameInputField").text);
        // The panel shows three decimals: the pick (0.5, 0.5, -1), the offset 0.5 and the scale
        // 1.5 from the seeded row.
        Assert.Equal(("0.500", "0.500", "-1.000"), (F<TMP_InputField>(s.Mgr, "_memoPosX").text,
            F<TMP_InputField>(s.Mgr, "_memoPosY").text, F<TMP_InputField>(s.Mgr, "_memoPosZ").text));
        Assert.Equal("0.500", F<TMP_InputField>(s.Mgr, "_memoOffsetY").text);
        Assert.Equal("1.500", F<TMP_InputField>(s.Mgr, "_scaleValue").text);
        // Note texts are sorted before the comparison, so load order does not matter.
        Assert.Equal(new[] { "rust", "weld" }, Notes(s).Select(n => n.MemoText()).OrderBy(t => t));
        var thumb = Assert.Single(Thumbs(Note(s, "m1")));
        // The thumbnail shows the original file name, without the stored id prefix.
        Assert.Equal("photo.png", F<Text>(thumb, "_viewBtnName").text);
        Assert.Equal(1, F<Image>(thumb, "_imgThumbnail").sprite.texture.width);
        User.AssertCleanLog();
    }

    [Fact]
    public void EditedMemoPinAndNoteAreStoredAndThePinMoves()
    {
        var s = Seeded();
        s.Click(B(s, "_memoEditPinBtn"));
        s.Type(F<InputField>(s.Mgr, "_memoNameInputField"), "wide crack");
        s.Type(F<TMP_InputField>(s.Mgr, "_memoOffsetY"), "1.000");
        s.Click(F<Button[]>(s.Mgr, "_memoColorBtn")[4]);
        Write(s, Note(s, "m2"), "heavy rust");
        s.Click(B(s, "_memoAddMemoBtn"));
        // The new note is the only one with addFlg set, which tells it apart from the two loaded
        // notes.
        Write(s, Notes(s).Single(n => n.addFlg), "new note");
        s.Click(B(s, "_memoOKBtn"));

        var pin = Assert.Single(Pins(s));
        Assert.Equal(("wide crack", 1f, 4), (pin.name, pin.oy, pin.color));
        Assert.Equal(new[] { "heavy rust", "new note", "weld" }, s.Db.SelectqueryforMemo("p1").Select(m => m.text).OrderBy(t => t));
        // An offset of 1 moves the pin object to Hit + (0, 1, 0).
        Near(Hit + Vector3.up, s.Mgr.GetPinById("p1").transform.position);
        User.AssertCleanLog();
    }

    [Fact]
    public void EditedMemoPinIsStoredWhereNumbersTakeADecimalComma()
    {
        // Under a culture that writes decimals with a comma, "0,25" must still be stored as 0.25,
        // and the untouched scale as 1.5.
        using (TestScene.CommaDecimals())
        {
            var s = Seeded();
            s.Click(B(s, "_memoEditPinBtn"));
            s.Type(F<TMP_InputField>(s.Mgr, "_memoOffsetY"), "0,25");
            s.Click(B(s, "_memoOKBtn"));

            User.AssertCleanLog();
            var pin = Assert.Single(Pins(s));
            Assert.Equal((0.25f, 1.5f), (pin.oy, pin.pin_scale));
        }
    }

    [Fact]
    public void CancelledEditRestoresThePanelAndKeepsTheUsersFile()
    {
        var s = Seeded();
        s.Click(B(s, "_memoEditPinBtn"));
        s.Type(F<InputField>(s.Mgr, "_memoNameInputField"), "renamed");
        s.Type(F<TMP_InputField>(s.Mgr, "_memoOffsetY"), "2.000");
        // The file is attached before cancelling, so cancel must drop the pending attachment
        // without removing the user's source file.
        string userFile = Attach(s, Note(s, "m2"), "mine.png");
        s.Click(B(s, "_memoCancelBtn"));

        Assert.Equal(("crack", 0.5f), (Pins(s)[0].name, Pins(s)[0].oy));
        Assert.Equal(("crack", "0.500"), (F<InputField>(s.Mgr, "_memoNameInputField").text, F<TMP_InputField>(s.Mgr, "_memoOffsetY").text));
        Assert.True(File.Exists(userFile));
        // m1's seeded file row stays, and m2 gets no row from the cancelled attach.
        Assert.Single(s.Db.SelectFiles("m1"));
        Assert.Empty(s.Db.SelectFiles("m2"));
        User.AssertCleanLog();
    }

    [Fact]
    public void DeletedMemoPinTakesItsNotesFilesAndObject()
    {
        var s = Seeded();
        var obj = s.Mgr.GetPinById("p1");
        s.Click(B(s, "_memoDeleteBtn"));

        Assert.Empty(Pins(s));
        Assert.Empty(s.Db.SelectMemo());
        Assert.Empty(s.Db.SelectFiles("m1"));
        Assert.Empty(Directory.GetFiles(AttachFolder(s)));
        // Unity's == treats a destroyed object as null, so this checks that the pin object was
        // destroyed.
        Assert.True(obj == null);
        User.AssertCleanLog();
    }

    [Fact]
    public void DeletedNoteRowGoesAtOnceByItsButtonOrTheRightClickButton()
    {
        var s = Seeded();
        // A note's delete button removes the note from storage at once, without waiting for OK.
        s.Click(F<Button>(Note(s, "m2"), "_deleteNoteBtn"));
        Assert.Equal(new[] { "m1" }, s.Db.SelectMemo().Select(m => m.memo_id));

        s.Click(B(s, "_memoEditPinBtn"));
        var memoBtn = F<Button>(Note(s, "m1"), "_memoBtn").gameObject;
        // In edit mode, a right click on a note's memo button adds a MemoDeleteButton beneath it,
        // and clicking that also deletes the note at once.
        RightClick(s, memoBtn);
        s.Click(memoBtn.GetComponentInChildren<MemoDeleteButton>().GetComponent<Button>());
        Assert.Empty(s.Db.SelectMemo());
        User.AssertCleanLog();
    }

    [Fact]
    public void AttachedFileIsCopiedOnOkAndARemovedOneGoes()
    {
        var s = Seeded();
        s.Click(B(s, "_memoEditPinBtn"));
        Attach(s, Note(s, "m2"), "pic.png");
        Assert.Equal(1, F<Image>(Thumbs(Note(s, "m2")).Single(), "_imgThumbnail").sprite.texture.height);
        // Removing m1's thumbnail takes effect on OK, when its row and its copied file go.
        s.Click(F<Button>(Thumbs(Note(s, "m1")).Single(), "_deleteBtn"));
        s.Run(10);
        s.Click(B(s, "_memoOKBtn"));

        Assert.Empty(s.Db.SelectFiles("m1"));
        var file = Assert.Single(s.Db.SelectFiles("m2"));
        // The copy's name joins the memo id, the new file id and the picked name.
        Assert.Equal($"mIdm2_fId{file.file_id}_pic.png", file.path);
        Assert.Equal(new[] { file.path }, Directory.GetFiles(AttachFolder(s)).Select(Path.GetFileName));
        // The whole file table holds one row, so the removal leaves nothing stale behind.
        var row = Assert.Single(s.Db.SelectFile());
        Assert.Equal((file.file_id, file.path, "m2"), (row.file_id, row.path, row.memo_id));
        User.AssertCleanLog();
    }

    [Fact]
    public void OpeningAnAttachmentOrANoteUrlHandsItToTheDesktop()
    {
        var s = Seeded();
        // The desktop's file handler (xdg-open) records what it is given.
        string bin = Path.Combine(s.DataPath, "..", "bin"), opened = Path.Combine(bin, "opened");
        // The script goes in a folder put first on PATH, and mode 0b111_101_101 marks it
        // executable, so the viewer's launch finds it.
        Directory.CreateDirectory(bin);
        File.WriteAllText(Path.Combine(bin, "xdg-open"), $"#!/bin/sh\necho \"$1\" > '{opened}'\n");
        File.SetUnixFileMode(Path.Combine(bin, "xdg-open"), (UnixFileMode)0b111_101_101);
        string path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
        try
        {
            s.Click(F<Button>(Thumbs(Note(s, "m1")).Single(), "_viewBtn"));
            // The handler may run after the click returns, so frames run until the record appears,
            // for up to 50 rounds of 6 frames.
            for (int i = 0; i < 50 && !File.Exists(opened); i++) s.Run(6);
        }
        finally
        {
            // PATH is restored in finally, so later tests get the normal lookup even if the wait
            // throws.
            Environment.SetEnvironmentVariable("PATH", path);
        }
        // The URL open shows up in EngineLoop.Log as an "[OpenURL]" line, which the assert below
        // reads.
        s.Click(F<Button>(Note(s, "m1"), "_openUrlBtn"));

        Assert.Equal("mIdm1_fIdf1_photo.png", Path.GetFileName(File.ReadAllText(opened).Trim()));
        Assert.Contains("[OpenURL] https://example.org/m1", EngineLoop.Log);
        User.AssertCleanLog();
    }

    [Fact]
    public void PanelControlsCycleDisplayExpandSwitchTabsAndToggleByKeys()
    {
        var s = Seeded(select: false);
        var pin = s.Mgr.GetPinById("p1");
        var label = F<Text>(pin, "_pinLabeltext").gameObject;
        // The display button cycles three states: pins hidden with sprite 1, pins shown without
        // labels, then pins shown with labels.
        s.Click(B(s, "_memoPinSwitchDisplayBtn"));
        Assert.False(pin.gameObject.activeSelf);
        Assert.Equal(F<Sprite[]>(s.Mgr, "BtnImage")[1], B(s, "_memoPinSwitchDisplayBtn").image.sprite);
        s.Click(B(s, "_memoPinSwitchDisplayBtn"));
        Assert.True(pin.gameObject.activeSelf && !label.activeSelf);
        s.Click(B(s, "_memoPinSwitchDisplayBtn"));
        Assert.True(label.activeSelf);

        s.Click(B(s, "_memoExpandBtn"));
        Assert.Equal(900f, s.PinEditPanel.sizeDelta.x);
        s.Click(B(s, "_memoExpandBtn"));
        Assert.Equal(260f, s.PinEditPanel.sizeDelta.x);

        var tabs = F<System.Collections.Generic.List<Button>>(s.PinTabs, "TabBtns");
        // Tab 1 shows the dose panel and hides the memo panel, and tab 0 brings the memo panel
        // back.
        s.Click(tabs[1]);
        Assert.True(F<GameObject>(s.Mgr, "_dosePanel").activeSelf && !F<GameObject>(s.Mgr, "_memoPanel").activeSelf);
        s.Click(tabs[0]);
        Assert.True(F<GameObject>(s.Mgr, "_memoPanel").activeSelf);

        // Left Alt with H shows the operation help canvas, and with P it hides the pin edit panel.
        s.Press(KeyCode.LeftAlt, KeyCode.H);
        Assert.True(F<GameObject>(s.Mgr, "_OperationExpCanvas").activeSelf);
        s.Press(KeyCode.LeftAlt, KeyCode.P);
        Assert.False(s.PinEditPanel.gameObject.activeSelf);
        s.Click(B(s, "_commonDebrisWikiBtn"));
        Assert.Contains("[OpenURL] " + Constant.WikiURL, EngineLoop.Log);
        User.AssertCleanLog();
    }

    [Fact]
    public void OkWaitsForAPickAndAnEmptyNameTakesThePickedObjectsName()
    {
        var s = TestScene.Start();
        s.Click(B(s, "_memoAddPinBtn"));
        // Before a pick, OK is disabled, and cancelling then stores nothing.
        Assert.False(B(s, "_memoOKBtn").interactable);
        s.Click(B(s, "_memoCancelBtn"));
        Assert.Empty(Pins(s));

        // On OK, an empty name is replaced by the picked object's name.
        StartAdd(s, "");
        s.Click(B(s, "_memoOKBtn"));
        Assert.Equal("Debris", Assert.Single(Pins(s)).name);
        User.AssertCleanLog();
    }

    [Fact]
    public void ShiftSnapsThePickToANearbyVertexAndLeftAltOnlyMovesTheProbe()
    {
        var s = TestScene.Start();
        s.Click(B(s, "_memoAddPinBtn"));
        // With left Alt held, the click moves the probe to Hit but makes no pick, so OK stays off.
        Input.SetKey(KeyCode.LeftAlt, true);
        s.ClickAt(Hit);
        Input.SetKey(KeyCode.LeftAlt, false);
        Near(Hit, s.PinPicker.GetPosition());
        Assert.False(B(s, "_memoOKBtn").interactable);
        // With left Shift held, the pick snaps to a nearby vertex, so (0.95, 0.95, -1) becomes the
        // box corner (1, 1, -1).
        Input.SetKey(KeyCode.LeftShift, true);
        s.ClickAt(new Vector3(0.95f, 0.95f, -1f));
        Input.SetKey(KeyCode.LeftShift, false);
        s.Click(B(s, "_memoOKBtn"));
        var pin = Assert.Single(Pins(s));
        Near(new Vector3(1f, 1f, -1f), new Vector3(pin.x, pin.y, pin.z));
        User.AssertCleanLog();
    }

    [Fact]
    public void ASecondClickDeselectsAndPinClicksNeedTheOpenPanel()
    {
        var s = Seeded();
        var button = F<Button>(s.Mgr.GetPinById("p1"), "_button");
        // Clicking the selected pin again deselects it, clearing the name field and the notes.
        s.Click(button);
        Assert.Equal("", F<InputField>(s.Mgr, "_memoNameInputField").text);
        Assert.Empty(Notes(s));
        // Once Alt+P has closed the panel, a pin click selects nothing.
        s.Press(KeyCode.LeftAlt, KeyCode.P);
        s.Click(button);
        Assert.Equal("", F<InputField>(s.Mgr, "_memoNameInputField").text);
        User.AssertCleanLog();
    }

    [Fact]
    public void NotesOpenNothingWithoutUrlOrFileAndRightClickNeedsEditMode()
    {
        var s = Seeded();
        // m2's URL is empty, and with m1's stored file deleted its view button has nothing to
        // open, so no "[OpenURL]" line may appear.
        s.Click(F<Button>(Note(s, "m2"), "_openUrlBtn"));
        File.Delete(Path.Combine(AttachFolder(s), "mIdm1_fIdf1_photo.png"));
        s.Click(F<Button>(Thumbs(Note(s, "m1")).Single(), "_viewBtn"));
        var memoBtn = F<Button>(Note(s, "m1"), "_memoBtn").gameObject;
        // Outside edit mode, a right click adds no delete button.
        RightClick(s, memoBtn);
        Assert.Null(memoBtn.GetComponentInChildren<MemoDeleteButton>());
        Assert.DoesNotContain(EngineLoop.Log, l => l.StartsWith("[OpenURL]"));
        User.AssertCleanLog();
    }

    [Fact]
    public void ANonImageAttachmentHasNoPreviewAndACancelledDialogAddsNothing()
    {
        var s = Seeded();
        s.Click(B(s, "_memoEditPinBtn"));
        var note = Note(s, "m2");
        Attach(s, note, "report.pdf");
        // A PDF gets a thumbnail row, but its image object stays hidden.
        Assert.False(F<Image>(Thumbs(note).Single(), "_imgThumbnail").gameObject.activeSelf);
        // No choice is queued for this dialog, so it returns nothing and no thumbnail is added.
        s.Click(F<AttachController>(note, "_AttachController").GetComponent<Button>());
        Assert.Single(Thumbs(note));
        s.Click(B(s, "_memoOKBtn"));
        Assert.EndsWith("_report.pdf", Assert.Single(s.Db.SelectFiles("m2")).path);
        User.AssertCleanLog();
    }

    [Fact]
    public void NotesAddedWhileThePanelIsExpandedTakeTheWideLayout()
    {
        var s = TestScene.Start();
        StartAdd(s, "crack");
        s.Click(B(s, "_memoExpandBtn"));
        s.Click(B(s, "_memoAddMemoBtn"));
        // Expanding before adding a note makes the new note's text 850 wide.
        Assert.Equal(850f, F<Text>(Notes(s).Single(), "_memoText").GetComponent<RectTransform>().sizeDelta.x);
        User.AssertCleanLog();
    }

    [Fact]
    public void AClickOverTheToolbarPicksNothing()
    {
        var s = TestScene.Start();
        s.Click(B(s, "_memoAddPinBtn"));
        // The toolbar lies over the picked point on the screen.
        s.ButtonMenu.position = Camera.main.WorldToScreenPoint(Hit);
        s.ClickAt(Hit);
        Assert.False(B(s, "_memoOKBtn").interactable);
        User.AssertCleanLog();
    }
}

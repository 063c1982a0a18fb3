/*
 * Drives the programming workspace through its UI: palette drops, row drags, the digit panel,
 * clearing, help, the back button and the six saved-program slots. State is checked through the
 * ProgramController's text form, the same text that LoadProgram reads and that GameManager stores
 * as the last program. Saved slot strings start with the slot number from 1 to 6 followed by that
 * text. An empty slot holds just the number and "NR;IB". Rows are found by their child index under
 * Scrollview/Content, which counts the NR and IB markers too.
 */
using System.Linq;
using Headless;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ProgrammingTests : AppTest
{
    /// <summary>
    /// The index counts every content child. With "[Loop..];NR;IB;[When..]", index 0 is the Loop, 1
    /// and 2 are the markers, and 3 is the When row.
    /// </summary>
    static RowUI RowAt(ProgramController program, int index)
    {
        return program.transform.Find("Scrollview/Content").GetChild(index).GetComponent<RowUI>();
    }

    static RowUI InnerRow(ProgramController program, int index)
    {
        // Child 1 of a Loop or When row is the row that holds its inner blocks.
        return RowAt(program, index).transform.GetChild(1).GetComponent<RowUI>();
    }

    [Fact]
    public void EnteringRestoresTheLastProgramAndListsThePaletteAndTheSlots()
    {
        GameManager game = Launch();
        game.SetLastProgram("[MoveForward:2~ExpLightFlash:1];NR;IB");
        // Slot index 1 is stored with the prefix "2", because the text numbers slots from 1.
        game.SetUserProgram(1, "2[Delay:3];NR;IB");
        ProgramController program = OpenProgrammingScene();

        Assert.Equal("[MoveForward:2~ExpLightFlash:1];NR;IB", program.ToString());
        Transform palette = GameObject.Find("Canvas/MenuScrollviews/BlocksScrollview/Content").transform;
        Assert.Equal(48, palette.childCount);
        DragMe[] draggable = palette.GetComponentsInChildren<DragMe>();
        // Blocks 1-29 are open outside missions; of the rest only the four first characters are available.
        Assert.Equal(33, draggable.Length);
        Assert.Equal(BlockID.MoveForward, draggable[0].draggedBlockID);
        Assert.DoesNotContain(draggable, d => d.draggedBlockID == BlockID.UnlockAlarm);
        // Only the slot holding more than an empty program counts as enabled.
        Assert.Equal(new[] { false, true, false, false, false, false }, program.savedProgramContent.programs.Select(s => s.IsEnabled()));
        // GameObject.Find skips inactive objects, so the saved-programs list is hidden when the
        // scene opens.
        Assert.Null(GameObject.Find("Canvas/MenuScrollviews/SavedProgramsScrollview"));

        // An anchor scrolls the palette to its group; a drag on the palette stops that scroll and moves it alone.
        AnchorsController anchors = GameObject.Find("Canvas/Anchors").GetComponent<AnchorsController>();
        // The anchor press starts a scroll toward its group. The begin-drag stops that scroll, so
        // the position set by hand is still there one second later.
        EventSystem.current.SetSelectedGameObject(anchors.anchors[2].gameObject);
        anchors.OnBlocksAnchorPressed();
        EngineLoop.Step();
        draggable[0].OnBeginDrag(new PointerEventData(EventSystem.current) { delta = new Vector2(0f, 10f) });
        Vector2 dragged = anchors.anchorsContent.anchoredPosition + new Vector2(0f, 300f);
        anchors.anchorsContent.anchoredPosition = dragged;
        Run(1f);
        Assert.Equal(dragged, anchors.anchorsContent.anchoredPosition);
    }

    [Fact]
    public void BlocksDroppedOnTheNewRowSlotAndOnARow()
    {
        Launch();
        ProgramController program = OpenProgrammingScene();
        Assert.Equal("NR;IB", program.ToString());
        DropFromPalette(BlockID.MoveForward, program.newRow.GetComponent<RowUI>());
        Assert.Equal("[MoveForward:1];NR;IB", program.ToString());
        // A second block dropped on a row joins it after '~'.
        DropFromPalette(BlockID.ExpLightFlash, RowAt(program, 0));
        Assert.Equal("[MoveForward:1~ExpLightFlash:1];NR;IB", program.ToString());
        // Neither TurnLeft nor Delay is taken by this row, so the text stays the same.
        DropFromPalette(BlockID.TurnLeft, RowAt(program, 0));
        DropFromPalette(BlockID.Delay, RowAt(program, 0));
        Assert.Equal("[MoveForward:1~ExpLightFlash:1];NR;IB", program.ToString());
    }

    [Fact]
    public void LoopAndWhenGroups()
    {
        Launch();
        ProgramController program = OpenProgrammingScene();
        DropFromPalette(BlockID.Loop, program.newRow.GetComponent<RowUI>());
        // A fresh Loop starts with a repeat of 1 and one empty inner row.
        Assert.Equal("[Loop:1,[]];NR;IB", program.ToString());
        DropFromPalette(BlockID.MoveForward, InnerRow(program, 0));
        Assert.Equal("[Loop:1,[MoveForward:1]];NR;IB", program.ToString());

        // When rows are added after IB, and the interrupt break marker becomes visible.
        DropFromPalette(BlockID.WhenKnobPushed, program.newRow.GetComponent<RowUI>());
        Assert.Equal("[Loop:1,[MoveForward:1]];NR;IB;[WhenKnobPushed,[]]", program.ToString());
        Assert.True(program.interruptBreak.activeSelf);
        DropFromPalette(BlockID.ExpHappy, InnerRow(program, 3));
        // A second WhenKnobPushed drop is refused, so the program keeps one When row per event.
        DropFromPalette(BlockID.WhenKnobPushed, program.newRow.GetComponent<RowUI>());
        Assert.Equal("[Loop:1,[MoveForward:1]];NR;IB;[WhenKnobPushed,[ExpHappy:1]]", program.ToString());
    }

    [Fact]
    public void RowsMovedMergedAndTrashed()
    {
        Launch();
        ProgramController program = OpenProgrammingScene();
        program.LoadProgram("[MoveForward:1];[TurnLeft:1];[ExpHappy:1];NR;IB");
        Run(0.2f);

        DragRow happy = RowAt(program, 2).GetComponent<DragRow>();
        // The row is picked up, held over the first row's top edge for eight frames, and then
        // dropped on the new-row slot, which puts it at the top.
        PointerEventData data = DragData(happy.gameObject, Vector2.zero);
        happy.OnBeginDrag(data);
        EdgeController top = RowAt(program, 0).transform.Find("TopEdge").GetComponent<EdgeController>();
        for (int i = 0; i < 8; i++)
        {
            EngineLoop.Step();
            EngineLoop.Send(top, "OnTriggerStay2D", happy.GetComponent<CircleCollider2D>());
        }
        program.newRow.GetComponent<RowUI>().OnDrop(data);
        happy.OnEndDrag(data);
        Assert.Equal("[ExpHappy:1];[MoveForward:1];[TurnLeft:1];NR;IB", program.ToString());

        DragRow turn = RowAt(program, 2).GetComponent<DragRow>();
        data = DragData(turn.gameObject, Vector2.zero);
        turn.OnBeginDrag(data);
        // Dropping a row onto another row merges its blocks into the target row.
        RowAt(program, 0).OnDrop(data);
        turn.OnEndDrag(data);
        Assert.Equal("[ExpHappy:1~TurnLeft:1];[MoveForward:1];NR;IB", program.ToString());

        DragRow forward = RowAt(program, 1).GetComponent<DragRow>();
        // Ending the drag at (1000, 1000) throws the row away. The test compares with == null
        // because Unity reports a destroyed object as equal to null.
        data = DragData(forward.gameObject, new Vector2(1000f, 1000f));
        forward.OnBeginDrag(data);
        forward.OnEndDrag(data);
        Run(1f);
        Assert.True(forward == null);
        Assert.Equal("[ExpHappy:1~TurnLeft:1];NR;IB", program.ToString());
    }

    [Fact]
    public void DigitPanelSetsARepeat()
    {
        Launch();
        ProgramController program = OpenProgrammingScene();
        program.LoadProgram("[MoveForward:1];[RotateLeft:1];NR;IB");
        Transform digits = program.digitButtonsPanel.GetComponent<DigitButtonsPanel>().digitsBackground.transform;

        // The number of digits shown depends on the block: 2 for RotateLeft and 9 for MoveForward.
        SelectAndClick(RowAt(program, 1).transform.Find("MovementBlock/DigitButton").gameObject);
        Assert.Equal(2, digits.Cast<Transform>().Count(d => d.gameObject.activeSelf));
        SelectAndClick(RowAt(program, 0).transform.Find("MovementBlock/DigitButton").gameObject);
        Assert.Equal(9, digits.Cast<Transform>().Count(d => d.gameObject.activeSelf));
        // Child 2 is the third digit, so the repeat becomes 3, and the panel closes after the
        // choice.
        SelectAndClick(digits.GetChild(2).gameObject);
        Assert.False(program.digitButtonsPanel.activeSelf);
        Assert.Equal("[MoveForward:3];[RotateLeft:1];NR;IB", program.ToString());
    }

    [Fact]
    public void ClearEmptiesTheWorkspaceOnceConfirmed()
    {
        const string text = "[MoveForward:1];NR;IB;[WhenKnobPushed,[ExpHappy:1]]";
        Launch().SetLastProgram(text);
        ProgramController program = OpenProgrammingScene();
        program.OnTrashButtonPressed();
        Assert.True(program.clearWorkspacePopup.activeSelf);
        // Cancelling leaves the program untouched, When rows included.
        program.OnClearWorkspaceCancelButtonPressed();
        Assert.Equal(text, program.ToString());

        program.OnTrashButtonPressed();
        // Confirming clears back to "NR;IB", drops the When row and hides the interrupt break
        // marker.
        program.OnClearWorkspaceOkButtonPressed();
        Assert.False(program.clearWorkspacePopup.activeSelf);
        Assert.Equal("NR;IB", program.ToString());
        Assert.False(program.interruptBreak.activeSelf);
        Assert.False(program.UIInterruptExists(BlockID.WhenKnobPushed));
    }

    [Fact]
    public void SaveToTheFirstFreeSlotThenOverwriteItThenNoFreeSlot()
    {
        GameManager game = Launch();
        game.SetUserProgram(0, "1[Delay:1];NR;IB");
        game.SetLastProgram("[MoveForward:1];NR;IB");
        ProgramController program = OpenProgrammingScene();
        // Slot 0 is taken, so the save goes to the first free slot, index 1, with prefix "2", and
        // the saved-programs list appears.
        program.OnSaveButtonPressed();
        Assert.Equal("2[MoveForward:1];NR;IB", game.savedPrograms[1]);
        Assert.NotNull(GameObject.Find("Canvas/MenuScrollviews/SavedProgramsScrollview"));
        Run(2f);
        Assert.True(program.savedProgramContent.programs[1].IsEnabled());

        SelectAndClick(RowAt(program, 0).transform.Find("MovementBlock/DigitButton").gameObject);
        SelectAndClick(program.digitButtonsPanel.GetComponent<DigitButtonsPanel>().digitsBackground.transform.GetChild(2).gameObject);
        // The program now belongs to slot index 1, so saving again asks before overwriting.
        // Confirming changes only that slot, and index 2 stays empty.
        program.OnSaveButtonPressed();
        Assert.True(program.overwriteSavedProgramPopup.activeSelf);
        program.OnOverwriteSavedProgramOkButtonPressed();
        Assert.Equal("2[MoveForward:3];NR;IB", game.savedPrograms[1]);
        Assert.Equal("3NR;IB", game.savedPrograms[2]);

        // Fills slots 2 to 5 so that all six are taken. After LoadProgram, the save finds no free
        // slot and shows the no-space popup instead of the overwrite one.
        for (int i = 2; i < 6; i++) game.SetUserProgram(i, (i + 1) + "[Delay:1];NR;IB");
        program.LoadProgram("[TurnLeft:1];NR;IB");
        program.OnSaveButtonPressed();
        Assert.True(program.noMoreSpacePopup.activeSelf);
    }

    [Fact]
    public void LoadAndDeleteASavedSlot()
    {
        GameManager game = Launch();
        game.SetUserProgram(2, "3[ExpHappy:2];NR;IB");
        game.SetLastProgram("[MoveForward:1];NR;IB");
        ProgramController program = OpenProgrammingScene();
        GameObject.Find("Canvas/Anchors").GetComponent<AnchorsController>().OnSavedProgramPressed();
        Run(0.1f);

        // Dropping a slot on a non-empty workspace first asks to clear it. Confirming loads the
        // text without the slot prefix and makes the slot the current program.
        DragProgram slot = program.savedProgramContent.programs[2].GetComponent<DragProgram>();
        PointerEventData data = DragData(slot.gameObject, Vector2.zero);
        slot.OnBeginDrag(data);
        program.transform.Find("Scrollview").GetComponent<WorkspaceController>().OnDrop(data);
        slot.OnEndDrag(data);
        Assert.True(program.clearWorkspacePopup.activeSelf);
        program.OnClearWorkspaceOkButtonPressed();
        Assert.Equal("[ExpHappy:2];NR;IB", program.ToString());
        Assert.Same(slot.gameObject, program.currentProgram);

        // Throwing the slot away empties it to "3NR;IB", disables it and clears the current
        // program.
        data = DragData(slot.gameObject, new Vector2(1000f, 1000f));
        slot.OnBeginDrag(data);
        slot.OnEndDrag(data);
        Run(1f);
        Assert.Equal("3NR;IB", game.savedPrograms[2]);
        Assert.False(program.savedProgramContent.programs[2].IsEnabled());
        Assert.Null(program.currentProgram);
    }

    [Fact]
    public void HelpOverlayThenBackStoresTheLastProgram()
    {
        Launch();
        ProgramController program = OpenProgrammingScene();
        DropFromPalette(BlockID.ExpLaughing, program.newRow.GetComponent<RowUI>());
        PMSceneController scene = GameObject.Find("PMSceneController").GetComponent<PMSceneController>();
        scene.OnHelpButtonPressed();
        PMHelpOverlayController help = scene.helpOverlay.GetComponent<PMHelpOverlayController>();
        Assert.True(help.programmingBlocks.activeSelf);
        help.OnCloseButtonPressed();
        Assert.False(scene.helpOverlay.activeSelf);

        // Going back stores the workspace under the "LastProgram" key, and opening the scene again
        // restores it.
        scene.OnBackButtonPressed();
        Run(0.1f);
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
        Assert.Equal("[ExpLaughing:1];NR;IB", PlayerPrefs.GetString("LastProgram"));
        Assert.Equal("[ExpLaughing:1];NR;IB", OpenProgrammingScene().ToString());
    }

    [Fact]
    public void ProgramTextRoundTrip()
    {
        Launch();
        ProgramController program = OpenProgrammingScene();
        // The Loop holds two inner rows, "[TurnLeft:1]" and "[]". Loading the program's own output
        // must give back the same text.
        const string text = "[MoveForward:2~ExpLightFlash:1];[Loop:3,[TurnLeft:1],[]];NR;IB;[WhenKnobPushed,[ExpHappy:1~Delay:2]]";
        program.LoadProgram(text);
        program.LoadProgram(program.ToString());
        Assert.Equal(text, program.ToString());
        Transform loop = RowAt(program, 1).transform;
        Assert.Equal("Loop", loop.tag);
        Assert.Equal(3, loop.GetChild(0).GetComponent<LoopController>().repeat);
        Assert.Equal(2, loop.GetComponent<RowUI>().NumInternalRows());
        Assert.Equal("When", RowAt(program, 4).tag);
        Assert.True(program.UIInterruptExists(BlockID.WhenKnobPushed));
        Assert.True(program.interruptBreak.activeSelf);
    }
}

/*
 * Tests mission mode: the selection grid, the intro popup and instructions window, running
 * programs in preview against each mission's checks, the result windows and the progress they
 * store, the bonus minigame offer, leaving early and the finger-hint tutorials. ExpectedProgram
 * builds a mission's passing program from its instruction hints, and RunExpectedProgram opens the
 * mission, loads that text, runs it and returns the result window. Program text lists rows split
 * by ";", with NR and IB between the main rows and the When handlers. Each test starts with
 * Launch, and Restart followed by Launch starts again from the stored progress.
 */
using System.Linq;
using Headless;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Events = Prime31.Localytics;

public class MissionTests : AppTest
{
    /// <summary>The program a mission's hint rows show: its main rows, then its When groups after the break. A hint of
    /// several plain rows ("[[A],[B]]") stands for those rows one under the other.</summary>
    static string ExpectedProgram(int mission)
    {
        string[] hints = GameManager.Instance.missions[mission].instructionHints;
        // A multi-row hint "[[A],[B]]" loses its outer brackets to give "[A],[B]", and the Replace
        // turns that into "[A];[B]".
        var main = hints.Where(h => !h.StartsWith("[When")).Select(h => h.StartsWith("[[") ? h.Substring(1, h.Length - 2).Replace("],[", "];[") : h);
        // Hints "[MoveForward:1]" and "[WhenKnobPushed,[ExpHappy:1]]" give
        // "[MoveForward:1];NR;IB;[WhenKnobPushed,[ExpHappy:1]]". A mission with no hints gives
        // "NR;IB".
        return string.Join(";", main.Concat(new[] { "NR", "IB" }).Concat(hints.Where(h => h.StartsWith("[When"))));
    }

    static GameObject RunExpectedProgram(int mission)
    {
        // The returned object is the result window, and its name tells which outcome was shown.
        ProgramController program = OpenMission(mission);
        program.LoadProgram(ExpectedProgram(mission));
        return RunMissionInPreview(program);
    }

    /// <summary>
    /// The path is searched below go, and a missing path throws rather than returning null.
    /// </summary>
    static string Text(GameObject go, string path) { return go.transform.Find(path).GetComponent<TextMeshProUGUI>().text; }

    static string Localized(string key) { return LocalizationManager.Instance.GetLocalizedText(key); }

    [Fact]
    public void TheGridFollowsStoredProgressAndAPickedMissionOpensInMissionMode()
    {
        GameManager game = Launch();
        game.SetLastMissionCompleted(7);
        OpenMissionSelection();
        Transform grid = GameObject.Find("Grid").transform;
        // The children are named "1" to "40" in order, so mission n is child n - 1.
        Assert.Equal(Enumerable.Range(1, 40).Select(i => i.ToString()), grid.Cast<Transform>().Select(b => b.name));
        // Missions 4, 5 and 7 are done, 8 is next and open, and 9 and 10 are locked. Buttons 5 and
        // 10 use the yellow variants.
        string[] sprites = { "TrophyBTN", "TrophyYellowBTN", "TrophyBTN", "UnlockedBTN", "LockedBTN", "LockedYellowBTN" };
        int[] buttons = { 4, 5, 7, 8, 9, 10 };
        Assert.Equal(sprites.Select(s => "MissionsMenu_" + s), buttons.Select(i => grid.GetChild(i - 1).GetComponent<Image>().sprite.name));
        // Locked missions are not interactable.
        Assert.Equal(new[] { true, true, true, true, false, false }, buttons.Select(i => grid.GetChild(i - 1).GetComponent<Button>().interactable));
        // Child 9 is mission 10, and its yellow button also takes the yellow pressed colour.
        Assert.Equal(Constants.YELLOW_BUTTON_PRESSED_COLOR, grid.GetChild(9).GetComponent<Button>().colors.pressedColor);

        // Child 7 is mission 8, the next open mission.
        grid.GetChild(7).GetComponent<MissionPanelButton>().OnClick();
        Run(0.1f);
        Assert.Equal("ProgrammingScene", Application.loadedLevelName);
        Assert.True(game.isMissionMode);
        Assert.Equal(8, game.GetCurrentMission());
        // The programming scene is built by hand after the load, and half a second then lets the
        // mission set up.
        BuildProgrammingScene(WireMissionScene);
        Run(0.5f);
        Assert.NotNull(GameObject.Find("MissionsSceneController(Clone)"));
        Assert.NotNull(Object.FindObjectOfType<Mission1IntroductionPopupController>());
        Assert.False(GameObject.Find("PMSceneController").GetComponent<PMSceneController>().saveButton.activeSelf);
        // A newly opened mission starts from the empty program.
        Assert.Equal("NR;IB", GameObject.Find("Canvas/Program").GetComponent<ProgramController>().ToString());
        // The palette offers the blocks of missions 1 to 8 and no later ones.
        DragMe[] palette = GameObject.Find("Canvas/MenuScrollviews/Blocks/Content").GetComponentsInChildren<DragMe>();
        Assert.Contains(palette, d => d.draggedBlockID == BlockID.ExpMusic);
        // RotateLeft is held back here, and another test shows that mission 9 unlocks it.
        Assert.DoesNotContain(palette, d => d.draggedBlockID == BlockID.RotateLeft);
    }

    [Fact]
    public void IntroPopupThenTheInstructionsWindowWithOneHintRowALine()
    {
        Launch();
        OpenMission(1);
        Mission1IntroductionPopupController popup = Object.FindObjectOfType<Mission1IntroductionPopupController>();
        Assert.Equal(Localized("MISSION_1_INTRO"), popup.intro.text);
        // Checking the English start as well means an empty lookup result would fail.
        Assert.StartsWith("Your first mission!", popup.intro.text);
        Assert.Equal(new[] { "Icon_Movement_Fwd", "Icon_Movement_TurnLeft" }, popup.iconsT.Cast<Transform>().Select(i => i.GetChild(0).GetComponent<Image>().sprite.name));
        // The instructions window is not created until the popup is closed.
        Assert.Null(GameObject.Find("Canvas/MissionInstructions(Clone)"));

        popup.OnClickOKButton();
        // After OK and the hologram, the popup is hidden and the window shows the instructions
        // rather than the intro.
        HologramDone();
        Assert.False(popup.gameObject.activeSelf);
        MissionsInstructionsWindowController window = Object.FindObjectOfType<MissionsInstructionsWindowController>();
        Assert.True(window.instructionsParent.activeSelf);
        Assert.False(window.introParent.activeSelf);
        Transform rows = window.instructionsParent.transform;
        // Each hint becomes a row named Instruction i, with its own caption.
        Assert.Equal(new[] { "Move forward.", "Then turn left." }, new[] { 0, 1 }.Select(i => Text(rows.Find("Instruction" + i).gameObject, "Caption/Text")));
        Transform icon = rows.Find("Instruction0/Blocks/Rows/row0/icon0");
        Assert.Equal("Icon_Movement_Fwd", icon.GetChild(0).GetComponent<Image>().sprite.name);
        // The icon's second child shows the block's repetition count.
        Assert.Equal("1", icon.GetChild(1).GetComponent<TextMeshProUGUI>().text);

        // The toggle swaps the instructions for the intro summary and relabels itself, and a
        // second tap swaps back.
        window.OnClickToggleInstructions();
        Assert.True(window.introParent.activeSelf);
        Assert.Equal(Localized("MISSION_1_INTRO"), window.missionSummary.GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("Instructions", window.toggleButton.GetComponentInChildren<TextMeshProUGUI>().text);
        window.OnClickToggleInstructions();
        Assert.True(window.instructionsParent.activeSelf);
        Assert.Equal("More...", window.toggleButton.GetComponentInChildren<TextMeshProUGUI>().text);

        // The help overlay of a mission labels its back button with the localized menu text.
        PMSceneController scene = GameObject.Find("PMSceneController").GetComponent<PMSceneController>();
        scene.OnHelpButtonPressed();
        EngineLoop.Step();
        Assert.Equal(Localized("MG_HELP_MENU"), scene.helpOverlay.GetComponent<PMHelpOverlayController>().backButton.text);

        // Mission 29 has no intro: no popup, no toggle; a Loop hint, two When hints and a text-only line for the block limit.
        OpenMission(29);
        Assert.Null(Object.FindObjectOfType<Mission1IntroductionPopupController>());
        window = Object.FindObjectOfType<MissionsInstructionsWindowController>();
        Assert.False(window.toggleButton.activeSelf);
        rows = window.instructionsParent.transform;
        // There are four rows: the loop, two When hints and the limit line.
        Assert.Equal(4, rows.Cast<Transform>().Count(r => r.name.StartsWith("Instruction")));
        Transform loop = rows.Find("Instruction0/Blocks/Rows");
        // The loop block shows its count, 3, over four rows of one icon each.
        Assert.Equal("3", loop.Find("LoopBlock").GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Equal(new[] { "Icon_Movement_Fwd", "Icon_Movement_TurnLeft", "Icon_Movement_Fwd", "Icon_Movement_TurnRight" },
            new[] { 0, 1, 2, 3 }.Select(i => loop.Find("row" + i + "/icon0").GetChild(0).GetComponent<Image>().sprite.name));
        Assert.Equal("Icon_When_ObjDetected", rows.Find("Instruction1/Blocks/Rows/WhenBlock/Block").GetComponent<Image>().sprite.name);
        // The second When row holds two children.
        Assert.Equal(2, rows.Find("Instruction2/Blocks/Rows/row0").childCount);
        GameObject limit = rows.Find("Instruction3").gameObject;
        Assert.Equal("Use no more than 11 blocks.", Text(limit, "Caption/Text"));
        Assert.False(limit.transform.Find("Bullet").gameObject.activeSelf);

        // On a widescreen, the instructions button reopens the closed window with its widescreen hologram alone.
        Restart();
        // The screen size is set before Launch, so the app starts at 1334 by 750.
        Screen.width = 1334;
        Screen.height = 750;
        Launch();
        OpenMission(29);
        window = Object.FindObjectOfType<MissionsInstructionsWindowController>();
        // Setting the animator to its done state lets the widescreen hologram finish. The state is
        // cleared again before the window is reopened.
        window.holoImageDisplayWidescreen.GetComponent<Animator>().state = "HoloImageDisplayWidescreenDone";
        Run(0.2f);
        window.OnCloseButtonClicked();
        // The window is closed and deactivated before the scene's instructions button is pressed.
        window.gameObject.SetActive(false);
        window.holoImageDisplayWidescreen.GetComponent<Animator>().state = "";
        GameObject.Find("PMSceneController").GetComponent<PMSceneController>().OnMissionInstructionButtonPressed();
        Assert.True(window.holoImageDisplayWidescreen.activeSelf);
        Assert.False(window.holoImageDisplay.activeSelf);
    }

    [Fact]
    public void EachMissionsOwnProgramPassesAndOpensItsWindow()
    {
        GameManager game = Launch();
        // All missions run in order on one launch, so each success opens the next, and the final
        // assert expects 40 completed.
        for (int mission = 1; mission <= Constants.NUM_MISSIONS; mission++)
        {
            GameObject window = RunExpectedProgram(mission);
            // Mission 40 expects the final window, a mission without a reward the no-reward
            // window, and any other the usual complete window.
            string expected = mission == 40 ? "MissionCompleteFinalWindow" : game.missions[mission].reward == Reward.None ? "MissionCompleteNoRewardWindow" : "MissionCompleteWindow";
            // On failure, the message names the mission, the failure mode and the failing block.
            Assert.True(game.GetIsMissionSuccessful(), "mission " + mission + ": " + game.GetCurrentMissionFailureMode() + " on " + game.GetMissionFailingBlockID());
            Assert.Equal(expected + "(Clone)", window.name);
        }
        Assert.Equal(40, game.GetLastMissionCompleted());
    }

    [Theory]
    [InlineData(6, "[MoveForward:2~ExpLightFlash:4];[TurnRight:1];[TurnRight:1]", MissionFailureModes.TOO_MANY_BLOCKS, BlockID.MoveForward, 4)]
    [InlineData(1, "[MoveForward:1];[TurnRight:1]", MissionFailureModes.BLOCK_MISSING_OR_MISPLACED, BlockID.TurnLeft, 1)]
    [InlineData(18, "", MissionFailureModes.MISSING_INTERRUPT, BlockID.WhenKnobPushed, 1)]
    [InlineData(3, "[ExpLightChange:1];[ExpLightFlash:2]", MissionFailureModes.INVALID_REPETITION_VALUE, BlockID.ExpLightFlash, 2)]
    [InlineData(16, ";[WhenKnobPushed,[ExpHappy:1]];[WhenForceDetected,[ExpHappy:1]]", MissionFailureModes.INTERRUPT_NOT_TRIGGERED, BlockID.WhenForceDetected, 3)]
    [InlineData(16, ";[WhenKnobPushed,[ExpHappy:1]];[WhenForceDetected,[ExpHappy:1],[ExpSad:1]]", MissionFailureModes.EXTRANEOUS_BLOCKS_USED, BlockID.ExpSad, 5)]
    [InlineData(7, "[ExpSurprise:1];[ExpSurprise:1~ExpLightChange:1]", MissionFailureModes.SAME_BLOCK_SHOULD_BE_DIFFERENT, BlockID.ExpSurprise, 2)]
    [InlineData(19, ";[WhenKnobSelected,[ShuffleInPlace:3~ExpLightFlash:6]]", MissionFailureModes.BLOCK_MISSING_OR_MISPLACED, BlockID.MISSIONAnySoundBlock, 1)]
    [InlineData(23, ";[WhenSpeechDetected,[MoveBackward:1],[MoveBackward:1],[ExpLaughing:1]]", MissionFailureModes.BLOCK_MISSING_OR_MISPLACED, BlockID.MoveForward, 1)]
    [InlineData(23, ";[WhenSpeechDetected,[MoveForward:1]]", MissionFailureModes.BLOCK_MISSING_OR_MISPLACED, BlockID.MoveBackward, 1)]
    public void AWrongProgramFailsWithItsCauseAndFailingBlock(int mission, string rows, MissionFailureModes cause, BlockID block, int text)
    {
        // The handler rows of mission 16 are an extra row that never ran (only the knob handler is tapped), and the
        // wildcard of mission 19 (any sound) left out: both open the failure window.
        GameManager game = Launch();
        // Progress is set one short of the mission, so it is the next open mission and a failure
        // must leave that value unchanged.
        game.SetLastMissionCompleted(mission - 1);
        ProgramController program = OpenMission(mission);
        // Rows starting with ";" are When handlers and go after the markers, so ";[X]" becomes
        // "NR;IB;[X]". Other rows go before them, so "[A];[B]" becomes "[A];[B];NR;IB", and ""
        // becomes "NR;IB".
        program.LoadProgram(rows.StartsWith(";") ? "NR;IB" + rows : rows + (rows == "" ? "" : ";") + "NR;IB");
        GameObject window = RunMissionInPreview(program);

        Assert.Equal("MissionFailedWindow(Clone)", window.name);
        Assert.False(game.GetIsMissionSuccessful());
        Assert.Equal(cause, game.GetCurrentMissionFailureMode());
        Assert.Equal(block, game.GetMissionFailingBlockID());
        Assert.Equal(mission - 1, game.GetLastMissionCompleted());
        // The text argument picks the caption of the failure condition: MISS_FAIL_COND_ followed
        // by that number, localized.
        Assert.Equal(Localized("MISS_FAIL_COND_" + text), Text(window, "Text"));
        // The failing-block icon shows except for the too-many-blocks cause and the any-sound
        // wildcard.
        bool icon = cause != MissionFailureModes.TOO_MANY_BLOCKS && block != BlockID.MISSIONAnySoundBlock;
        Assert.Equal(icon, window.transform.Find("FailingBlock").gameObject.activeSelf);
        if (icon) Assert.Equal(game.GetBlockInfo(block).iconImageName, window.transform.Find("FailingBlock/Icon").GetComponent<Image>().sprite.name);
        Assert.Contains(Events.events, e => e.name == AnalyticsEvent.mission_failed && e.attributes[AnalyticsAttribute.level] == mission.ToString());
    }

    [Fact]
    public void SuccessStoresProgressUnlocksTheRewardAndNextOpensTheNextMission()
    {
        GameManager game = Launch();
        // Mission 9's window shows the data-probe reward icon and the plans button.
        MissionCompleteWindowController complete = RunExpectedProgram(9).GetComponent<MissionCompleteWindowController>();
        Assert.Equal(9, game.GetLastMissionCompleted());
        Assert.True(complete.rewardImages.activeSelf);
        Assert.Equal("Icon_Unlock_DataProbe", complete.rewardIcon.GetComponent<Image>().sprite.name);
        Assert.True(complete.plansButton.activeSelf);
        Assert.Contains(Events.events, e => e.name == AnalyticsEvent.mission_succeeded && e.attributes[AnalyticsAttribute.level] == "9");
        // Next opens mission 10 in the programming scene.
        complete.OnNextButtonClicked();
        Run(0.1f);
        Assert.Equal("ProgrammingScene", Application.loadedLevelName);
        Assert.Equal(10, game.GetCurrentMission());

        // The next start rebuilds the unlocks from the stored progress: mission 9's blocks and reward, nothing later.
        Restart();
        game = Launch();
        Assert.Equal(9, game.GetLastMissionCompleted());
        // After mission 9, RotateLeft is available but ShuffleForward is not.
        Assert.True(game.GetBlockInfo(BlockID.RotateLeft).isAvailable);
        Assert.True(game.GetBlockInfo(BlockID.UnlockDataProbe).isAvailable);
        Assert.False(game.GetBlockInfo(BlockID.ShuffleForward).isAvailable);

        // The last mission opens the final window.
        game.SetLastMissionCompleted(39);
        // With progress at 39, mission 40 is the next mission.
        GameObject final = RunExpectedProgram(40);
        Assert.Equal("MissionCompleteFinalWindow(Clone)", final.name);
        Assert.Equal(40, game.GetLastMissionCompleted());
        // The all-missions event is logged exactly once.
        Assert.Single(Events.events, e => e.name == AnalyticsEvent.all_missions_completed);
        final.GetComponent<MissionCompleteFinalWindow>().OnReplayButtonClicked();
        Run(0.1f);
        Assert.False(final.activeSelf);
    }

    [Fact]
    public void TheBonusChallengeAfterAGroupsLastMissionIsPlayedOrSkipped()
    {
        GameManager game = Launch();
        MissionCompleteWindowController complete = RunExpectedProgram(5).GetComponent<MissionCompleteWindowController>();
        // Mission 5's window reports the first of eight plan parts.
        Assert.Equal("Plans acquired: part 1 of 8", complete.deathStarText.GetComponent<TextMeshProUGUI>().text);
        complete.OnNextButtonClicked();
        Run(0.1f);
        // Next after mission 5 offers the bonus challenge with its character reward. Skipping goes
        // on to mission 6 and logs the skip.
        BonusChallengeController bonus = Object.FindObjectOfType<BonusChallengeController>();
        Assert.Equal("MiniGame_PopUpWindow_Char_HanSolo", bonus.rewardIcon.GetComponent<Image>().sprite.name);
        bonus.OnSkipButtonClicked();
        Run(0.1f);
        Assert.Equal("ProgrammingScene", Application.loadedLevelName);
        Assert.Equal(6, game.GetCurrentMission());
        Assert.Contains(Events.events, e => e.name == AnalyticsEvent.minigame_skipped);

        // Menu after mission 10 also offers the bonus, and Play opens the code-breaking scene.
        RunExpectedProgram(10).GetComponent<MissionCompleteWindowController>().OnMenuButtonClicked();
        Run(0.1f);
        Object.FindObjectOfType<BonusChallengeController>().OnPlayButtonClicked();
        Run(0.1f);
        Assert.Equal("CodeBreakingScene", Application.loadedLevelName);
    }

    [Fact]
    public void LeavingAMissionEarlyAsksFirst()
    {
        GameManager game = Launch();
        // The stored last program is read before the mission opens, so the later assert shows that
        // leaving does not overwrite it.
        string lastProgram = PlayerPrefs.GetString("LastProgram");
        ProgramController program = OpenMission(3);
        program.LoadProgram("[ExpLightChange:1];NR;IB");
        PMSceneController scene = GameObject.Find("PMSceneController").GetComponent<PMSceneController>();
        scene.OnBackButtonPressed();
        MissionExitWindowController exit = Object.FindObjectOfType<MissionExitWindowController>();
        // Back opens the exit window under the Canvas.
        Assert.Same(GameObject.Find("Canvas").transform, exit.transform.parent);
        exit.OnClickCancelButton();
        Run(0.1f);
        // Unity's equality reports a destroyed object as null, so this shows Cancel destroyed the
        // window while the scene stayed loaded.
        Assert.True(exit == null);
        Assert.Equal("ProgrammingScene", Application.loadedLevelName);

        scene.OnBackButtonPressed();
        // OK leaves for the selection scene and logs the early exit with the mission and the
        // connected state.
        Object.FindObjectOfType<MissionExitWindowController>().OnClickOKButton();
        Run(0.1f);
        Assert.Equal("MissionsSelectionScene", Application.loadedLevelName);
        Prime31.Localytics.Event left = Events.events.Single(e => e.name == AnalyticsEvent.mission_exitearly);
        Assert.Equal("3", left.attributes[AnalyticsAttribute.level]);
        Assert.Equal(AnalyticsValue.yes, left.attributes[AnalyticsAttribute.connected]);
        Assert.Equal(lastProgram, PlayerPrefs.GetString("LastProgram"));
        // No progress is stored for the mission that was left.
        Assert.Equal(0, game.GetLastMissionCompleted());
    }

    [Fact]
    public void TheFingerHintTutorialsOfMissions1And2StartAndStop()
    {
        Launch();
        ProgramController program = OpenMission(1);
        Object.FindObjectOfType<Mission1IntroductionPopupController>().OnClickOKButton();
        Run(0.2f);
        MissionsInstructionsController hints = GameObject.Find("Canvas/MissionInstructions(Clone)").GetComponent<MissionsInstructionsController>();
        // Joins the names of the active tutorial objects, giving "" when none is shown.
        System.Func<string> showing = () => string.Join(",", new[] { hints.tutorial1, hints.tutorial1b, hints.tutorial1c, hints.tutorial2, hints.tutorial3 }.Where(t => t.activeSelf).Select(t => t.name));
        Assert.Equal("Tutorial1", showing());
        Transform finger = hints.tutorial1.transform.Find("FingerHint");
        // The finger's position is sampled so the next assert can prove it moves.
        Vector3 start = finger.position;
        Run(0.5f);
        Assert.NotEqual(start, finger.position);
        Assert.True(finger.Find("draggingIcon").gameObject.activeSelf);

        // Each drop into the new row advances the tutorial: forward leads to 1b, and the left turn
        // to 1c.
        DropFromPalette(BlockID.MoveForward, program.newRow.GetComponent<RowUI>());
        Assert.Equal("Tutorial1b", showing());
        DropFromPalette(BlockID.TurnLeft, program.newRow.GetComponent<RowUI>());
        Assert.Equal("Tutorial1c", showing());
        GameObject tap = hints.tutorial1c.transform.Find("FingerHint/fingerImage").gameObject;
        bool blinked = false;
        // Over 60 frames the tap finger is hidden at least once, which shows that it blinks.
        for (int i = 0; i < 60; i++) { EngineLoop.Step(); blinked |= !tap.activeSelf; }
        Assert.True(blinked);
        // Preview hides every tutorial.
        GameObject.Find("PMSceneController").GetComponent<PMSceneController>().OnPreviewButtonPressed();
        Assert.Equal("", showing());

        // Mission 2: once the hologram closes, a finger scrolls the palette to the sound blocks, then drags one; a touch ends it.
        OpenMission(2);
        Object.FindObjectOfType<Mission1IntroductionPopupController>().OnClickOKButton();
        HologramDone();
        hints = GameObject.Find("Canvas/MissionInstructions(Clone)").GetComponent<MissionsInstructionsController>();
        // After the hologram, no tutorial shows until RemovedHologram is called.
        Assert.Equal("", showing());
        hints.RemovedHologram();
        Assert.Equal("Tutorial2", showing());
        // Tutorial 2 gives way to 3 and then 3 back to 2, with each wait capped at 300 frames.
        for (int i = 0; i < 300 && !hints.tutorial3.activeSelf; i++) EngineLoop.Step();
        Assert.Equal("Tutorial3", showing());
        for (int i = 0; i < 300 && !hints.tutorial2.activeSelf; i++) EngineLoop.Step();
        Assert.Equal("Tutorial2", showing());
        // A single touch held for one frame ends the tutorial.
        Input.touches = new Touch[1];
        EngineLoop.Step();
        Input.touches = new Touch[0];
        Assert.Equal("", showing());
    }
}

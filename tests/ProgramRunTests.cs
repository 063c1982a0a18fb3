/*
 * Runs whole programs from the programming scene against the simulated Bluetooth toy and checks
 * the exact byte commands written to it. A program is loaded from its text form and started with
 * the send or preview button. The test then feeds toy notifications back to move the program on to
 * its next block. Helpers count matching writes and step the engine until an expected command
 * shows up, giving up after 300 steps. The preview tests set toyInRange to false before Launch and
 * expect no writes at all, judging the run only by the button label, a blinking block image and
 * the clips the preview players load.
 */
using System.Linq;
using Headless;
using TMPro;
using UnityEngine;
using Xunit;
using Toy = BluetoothLEHardwareInterface;

public class ProgramRunTests : AppTest
{
    // Toy input packets (0x20): head at centre; cam at the drive position too; knob pressed too.
    static readonly byte[] HeadCentred = { 32, 0x00, 0x01 };
    static readonly byte[] CamAtDrive = { 32, 0x50, 0x01 };
    static readonly byte[] KnobPressed = { 32, 0x01, 0x01 };
    /// <summary>
    /// The last write expected when a running program is stopped from the send button.
    /// </summary>
    static readonly byte[] StopUserProgram = { 24, 0x3F };

    // A start command and the toy's end report share their layout.
    static byte[] Playlist(BLECodes.PNum p) { int i = (int)p; return new byte[] { 16, (byte)(i & 0xff), (byte)(i >> 8) }; }

    /// <summary>
    /// Counts writes equal to bytes byte for byte, so a command sent twice by a Loop counts as 2.
    /// </summary>
    static int Sent(byte[] bytes) { return Toy.Written().Count(w => w.SequenceEqual(bytes)); }

    static void RunUntilSent(byte[] bytes, int times = 1)
    {
        // The 300-step bound turns a command that never comes into a failed assert rather than a
        // hang. Because the check is exact, one send too many fails as well.
        for (int i = 0; i < 300 && Sent(bytes) < times; i++) EngineLoop.Step();
        Assert.Equal(times, Sent(bytes));
    }

    /// <summary>
    /// Looks the controller up by object name on each call, so the tests always see the live scene.
    /// </summary>
    static PMSceneController Scene() { return GameObject.Find("PMSceneController").GetComponent<PMSceneController>(); }

    /// <summary>
    /// The button's label stands in for the run state: "Stop" while running, and "Send to toy" or
    /// "Preview" when idle.
    /// </summary>
    static string Label(UnityEngine.UI.Button button) { return button.GetComponentInChildren<TextMeshProUGUI>().text; }

    [Fact]
    public void SendToToyRunsTheRowsInOrderEachBlockEndingWhenTheToyReports()
    {
        Launch();
        ProgramController program = OpenProgrammingScene();
        // Rows are split by ';' and blocks within a row by '~'. Loop carries its repeat count and
        // its inner rows in brackets.
        program.LoadProgram("[MoveForward:1];[ExpHappy:1~ExpLightFlash:1];[ExpDance:1~Delay:1];[UnlockAlarm];[Loop:2,[ExpSad:1]];NR;IB");
        byte[] happy = Playlist(BLECodes.PNum.P058_BabbleBack_015b), sad = Playlist(BLECodes.PNum.P014_BabbleBack_093);
        byte[] flash = Sequence(BLECodes.SequenceType.LED, (int)BLECodes.LEDSequence.App_Blk_RdLt_Flash_01);
        byte[] dance = Sequence(BLECodes.SequenceType.HIGH_LEVEL, (int)BLECodes.HLSequence.eHL_Songs_2);
        byte[] alarm = Sequence(BLECodes.SequenceType.HIGH_LEVEL, (int)BLECodes.HLSequence.eHL_App_Blk_Alarm);
        // Starting writes the head-to-centre command first, before any block runs.
        Scene().OnSendToToyButtonPressed();
        Assert.Equal("Stop", Label(Scene().sendToToyButton));
        Assert.Equal(new byte[] { 19, (byte)BLECodes.HeadPositions.CENTER }, Toy.Written().Last());

        // Each toy report answers the previous command: head centred leads to the cam move, and
        // the cam at the drive position leads to the forward motor command and the motor flags
        // write.
        Toy.Notify(HeadCentred);
        RunUntilSent(new byte[] { 18, 2, (byte)BLECodes.MajorCamPosition.CAM7_DRIVE });
        Toy.Notify(CamAtDrive);
        RunUntilSent(new byte[] { 20, (byte)BLECodes.MotorDirection.CW_FORWARD });
        RunUntilSent(new byte[] { 24, BLECodes.SEQUENCING_PLAYER_ID_FLAGS.MOTOR_AND_MOTOR2 });

        RunUntilSent(happy);
        RunUntilSent(flash);
        // Two seconds pass without the dance going out, so the row waits for the toy's reports
        // rather than a timer.
        Run(2f);
        Assert.Equal(0, Sent(dance));
        // The next row only starts after both the sound and the light report back, each in the
        // same layout as its start command.
        Toy.Notify(happy);
        Toy.Notify(flash);
        RunUntilSent(dance);
        Toy.Notify(Sequence(BLECodes.SequenceType.MOTOR, (int)BLECodes.MotorSequence.Songs_2));
        RunUntilSent(alarm);
        // The alarm row goes on to the Loop only after its playlist and motor sequence have both
        // been reported.
        Toy.Notify(Playlist(BLECodes.PNum.P171_Unlock_Alarm));
        Toy.Notify(Sequence(BLECodes.SequenceType.MOTOR, (int)BLECodes.MotorSequence.App_Blk_Alarm));
        // With Loop:2, the second sad command is sent only after the first one has been reported.
        RunUntilSent(sad);
        Toy.Notify(sad);
        RunUntilSent(sad, 2);
        Toy.Notify(sad);
        Run(1f);

        Assert.Equal("Send to toy", Label(Scene().sendToToyButton));
        // Takes the first write index of each command; ascending indexes show the rows went out in
        // program order.
        int[] at = new[] { happy, flash, dance, alarm, sad }.Select(c => Toy.Written().FindIndex(w => w.SequenceEqual(c))).ToArray();
        Assert.Equal(at.OrderBy(i => i), at);
    }

    [Fact]
    public void PressingSendAgainStopsTheProgramAndTheToy()
    {
        Launch();
        ProgramController program = OpenProgrammingScene();
        program.LoadProgram("[ExpHappy:1];[ExpSad:1];NR;IB");
        // The head report arrives before the start, so the run can reach the first block without a
        // later notify.
        Toy.Notify(HeadCentred);
        Run(0.1f);
        Scene().OnSendToToyButtonPressed();
        RunUntilSent(Playlist(BLECodes.PNum.P058_BabbleBack_015b));

        // A second press ends the run at once: it writes the stop packet and restores the label.
        Scene().OnSendToToyButtonPressed();
        Assert.Equal(StopUserProgram, Toy.Written().Last());
        Assert.Equal("Send to toy", Label(Scene().sendToToyButton));
        // A late end report for the stopped block must not start the next row, even after two
        // seconds.
        Toy.Notify(Playlist(BLECodes.PNum.P058_BabbleBack_015b));
        Run(2f);
        Assert.Equal(0, Sent(Playlist(BLECodes.PNum.P014_BabbleBack_093)));
    }

    [Fact]
    public void PreviewRunsTheProgramWithoutTheToyAndEndsByItself()
    {
        Toy.toyInRange = false;
        Launch();
        ProgramController program = OpenProgrammingScene();
        program.LoadProgram("[MoveForward:2];[ExpHappy:1~ExpLightFlash:2];[Delay:1];[UnlockCharLuke];NR;IB");
        // Blinking is observed on the first light block's action image, whose CanvasGroup alpha
        // drops to 0 during the flash.
        CanvasGroup light = program.GetComponentsInChildren<LightBlockController>()[0].transform.Find("ActionImage").GetComponent<CanvasGroup>();
        // Pressed in the frame of a drop, while the workspace scrolls to the new block.
        DropFromPalette(BlockID.Delay, program.newRow.GetComponent<RowUI>());
        Scene().OnPreviewButtonPressed();
        Assert.Equal("Stop", Label(Scene().previewButton));

        bool blinked = false;
        System.Collections.Generic.HashSet<string> played = new System.Collections.Generic.HashSet<string>();
        // Steps until the label leaves "Stop", so the preview has to end by itself within 300
        // frames.
        for (int i = 0; i < 300 && Label(Scene().previewButton) == "Stop"; i++)
        {
            EngineLoop.Step();
            blinked |= light.alpha == 0f;
            foreach (AudioSource player in new[] { program.previewMovementPlayer, program.previewSoundPlayer })
                if (player.clip != null) played.Add(player.clip.name);
        }
        Assert.Equal("Preview", Label(Scene().previewButton));
        Assert.True(blinked);
        // The clip names are sorted before comparison, because the HashSet gives no order.
        Assert.Equal(new[] { "LukeSky_xwing", "MovementSfx", "P058_BabbleBack_015b" }, played.OrderBy(n => n));
        Assert.Empty(Toy.writes);
    }

    [Fact]
    public void TheToysEventRunsTheWhenRowsAfterTheProgram()
    {
        Launch();
        ProgramController program = OpenProgrammingScene();
        // The When row comes after the IB marker. Its rows run only on that toy event, never as
        // part of the main program.
        program.LoadProgram("[Delay:1];NR;IB;[WhenKnobPushed,[ExpHappy:1]]");
        byte[] happy = Playlist(BLECodes.PNum.P058_BabbleBack_015b);
        Toy.Notify(HeadCentred);
        Run(0.1f);
        Scene().OnSendToToyButtonPressed();
        // Delay:1 has finished by now, yet nothing from the When row has been sent.
        Run(2f);
        Assert.Equal(0, Sent(happy));

        Toy.Notify(KnobPressed);
        RunUntilSent(happy);
        Toy.Notify(happy);
        // After the When block reports, a second knob press runs the rows again. The program stays
        // in the "Stop" state and keeps listening until it is stopped.
        Toy.Notify(HeadCentred);
        Run(0.5f);
        Toy.Notify(KnobPressed);
        RunUntilSent(happy, 2);
        Assert.Equal("Stop", Label(Scene().sendToToyButton));
        Scene().OnSendToToyButtonPressed();
        Assert.Equal(StopUserProgram, Toy.Written().Last());
    }

    [Fact]
    public void ATapOnTheWhenRowInPreviewRunsItsRows()
    {
        Toy.toyInRange = false;
        Launch();
        ProgramController program = OpenProgrammingScene();
        // With no main rows, the content children are the new-row slot (0), IB (1), and the two
        // When rows at 2 and 3.
        program.LoadProgram("NR;IB;[WhenKnobPushed,[ExpHappy:1]];[WhenSharpSound]");
        Scene().OnPreviewButtonPressed();
        Run(0.5f);
        Assert.Null(program.previewSoundPlayer.clip);

        // A When block with no rows under it ends at once.
        SelectAndClick(program.transform.Find("Scrollview/Content").GetChild(3).gameObject);
        Run(0.5f);
        GameObject whenRow = program.transform.Find("Scrollview/Content").GetChild(2).gameObject;
        SelectAndClick(whenRow);
        Run(0.5f);
        // Tapping the knob When row plays its ExpHappy sound through the preview sound player.
        Assert.Equal("P058_BabbleBack_015b", program.previewSoundPlayer.clip.name);
        Scene().OnPreviewButtonPressed();
        Run(0.1f);
        Assert.Equal("Preview", Label(Scene().previewButton));
        // Once the preview has stopped, the When row no longer carries a Button, so it cannot be
        // tapped.
        Assert.Null(whenRow.GetComponent<UnityEngine.UI.Button>());
    }
}

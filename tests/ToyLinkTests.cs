/*
 * Drives BLEManager and the managers built on it against a fake Bluetooth interface. ToySends
 * feeds packets as if they came from the toy, ToyReceived returns the hex packets the app has
 * written since the last read, and Run advances game time. Keepalives show up only when asked for
 * with keepalives: true. The cases cover connection and reconnection timing, decoding of input,
 * IR, sound and end packets, sequence bookkeeping, driving, and knob sounds.
 */
using System.Collections.Generic;
using System.Linq;
using Headless;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToyLinkTests : AppTest
{
    /// <summary>
    /// A named event that has no attributes is skipped rather than indexed.
    /// </summary>
    static bool Tagged(string name, string key, string value)
    {
        return Prime31.Localytics.events.Any(e => e.name == name && e.attributes != null && e.attributes[key] == value);
    }

    [Fact]
    public void LaunchFocusConnectsToTheToyAndTagsTheFirstConnectionOnce()
    {
        // The toy is switched on while the app scans for it.
        BluetoothLEHardwareInterface.toyInRange = false;
        Launch();
        Run(1f);
        Assert.False(BLEManager.Instance.IsConnectedToToy());
        Assert.True(BluetoothLEHardwareInterface.scanning);
        BluetoothLEHardwareInterface.toyInRange = true;
        // Half a second after the toy appears, the app is connected, has stopped scanning and has
        // sent one keepalive.
        Run(0.5f);
        Assert.True(BLEManager.Instance.IsConnectedToToy());
        Assert.True(BluetoothLEHardwareInterface.connected);
        Assert.False(BluetoothLEHardwareInterface.scanning);
        Assert.Equal(new[] { "50 8D" }, ToyReceived(keepalives: true));
        // The first connection came within five minutes of launch, so it is tagged with the
        // 0-5_mins band.
        Assert.True(Tagged("time_until_connected_with_toy_first_time", "time", "0-5_mins"));
        Assert.True(Tagged("ble_connected_post_launch", "mode", "main_menu"));

        Restart();
        // Only the event log is cleared here, not stored prefs. The relaunch reconnects during
        // Launch itself and does not send the first-connection event again.
        Prime31.Localytics.Reset();
        BluetoothLEHardwareInterface.Reset();
        Launch();
        Assert.True(BLEManager.Instance.IsConnectedToToy());
        Assert.DoesNotContain(Prime31.Localytics.events, e => e.name == "time_until_connected_with_toy_first_time");

        // Only the toy's own names are taken, case and all.
        Restart();
        BluetoothLEHardwareInterface.Reset();
        BluetoothLEHardwareInterface.toyName = "kipps";
        Launch();
        Assert.False(BLEManager.Instance.IsConnectedToToy());
        Assert.True(BluetoothLEHardwareInterface.scanning);
    }

    [Fact]
    public void KeepaliveEveryTwoSecondsAndReconnectThreeSecondsAfterADrop()
    {
        Launch();
        BLEManager ble = BLEManager.Instance;
        List<bool> status = new List<bool>();
        List<BLEManager.TOY_AUDIO_EVENT> audio = new List<BLEManager.TOY_AUDIO_EVENT>();
        ble.OnBLEStatusChanged += status.Add;
        ble.OnAudioEvent += audio.Add;
        // This read clears the launch traffic, so the next read covers only the six seconds: one
        // keepalive every two seconds gives three.
        ToyReceived();
        Run(6f);
        Assert.Equal(new[] { "50 8D", "50 8D", "50 8D" }, ToyReceived(keepalives: true));

        BluetoothLEHardwareInterface.Disconnect();
        // 2.5 seconds after the drop the app is still disconnected, has raised one false status
        // and sends no keepalives.
        Run(2.5f);
        Assert.False(ble.IsConnectedToToy());
        Assert.Equal(new[] { false }, status);
        Assert.Empty(ToyReceived(keepalives: true));
        Run(1f);
        // By 3.5 seconds it has reconnected and raised true.
        Assert.True(ble.IsConnectedToToy());
        Assert.Equal(new[] { false, true }, status);
        Run(1.5f);
        Assert.Equal(new[] { "50 8D" }, ToyReceived(keepalives: true));
        ToySends(0x1B, 0x02);
        Assert.Equal(new[] { BLEManager.TOY_AUDIO_EVENT.VOICE_SOUND }, audio);
    }

    [Fact]
    public void InputPacketsRaiseButtonDialHeadAndCamOnChange()
    {
        Launch();
        BLEManager ble = BLEManager.Instance;
        List<bool> button = new List<bool>();
        List<BLEManager.TOY_DIAL_POSITION> dial = new List<BLEManager.TOY_DIAL_POSITION>();
        ble.OnButtonStateChange += button.Add;
        ble.OnDialPositionChange += dial.Add;
        List<BLECodes.HeadPositions> head = new List<BLECodes.HeadPositions>();
        List<byte> cam = new List<byte>();
        ble.OnHeadPositionChange += head.Add;
        ble.OnCamChange += cam.Add;

        // 0x20 and a LE word: bit 0 button, bits 1-2 dial (2 left), 3-6 cam grey code (10 drive), 7-8 head (1 left).
        ToySends(0x20, 0xD5, 0x00);
        // Sending the same packet again changes nothing, so each event is raised only once.
        ToySends(0x20, 0xD5, 0x00);
        Assert.Equal(new[] { true }, button);
        Assert.Equal(new[] { BLEManager.TOY_DIAL_POSITION.DIAL_POSITION_LEFT }, dial);
        Assert.Equal(BLECodes.HeadPositions.LEFT, ble.GetHeadPosition());
        Assert.Equal(BLECodes.MajorCamPosition.CAM7_DRIVE, ble.GetMajorCamPosition());

        // 0x06 0x01 is 0x0106, or 1 0000 0110, which gives button 0, dial 3 (centre), cam 0 (head)
        // and head 2 (centre). The cam event reports the raw values 10 and then 0.
        ToySends(0x20, 0x06, 0x01);
        Assert.Equal(new[] { true, false }, button);
        Assert.Equal(BLEManager.TOY_DIAL_POSITION.DIAL_POSITION_CENTER, dial.Last());
        Assert.Equal(BLECodes.HeadPositions.CENTER, ble.GetHeadPosition());
        Assert.Equal(BLECodes.MajorCamPosition.CAM1_HEAD, ble.GetMajorCamPosition());
        Assert.Equal(new[] { BLECodes.HeadPositions.LEFT, BLECodes.HeadPositions.CENTER }, head);
        Assert.Equal(new byte[] { 10, 0 }, cam);
    }

    [Fact]
    public void IrCloseRaisesCloseThenForceAfterTwoSecondsAndFarEndsBoth()
    {
        Launch();
        List<string> seen = new List<string>();
        BLEManager.Instance.OnIsCloseStatusChange += on => seen.Add("close " + on);
        BLEManager.Instance.OnForceActiveStatusChange += on => seen.Add("force " + on);

        // 0x16: ambient IR at bytes 3-4, lit IR at 5-6; lit 2000 over ambient 400 is close.
        ToySends(0x16, 0, 0, 0x90, 0x01, 0xD0, 0x07);
        // At 1.8 seconds only close has been raised; force follows by 2.1 seconds.
        Run(1.8f);
        Assert.Equal(new[] { "close True" }, seen);
        Run(0.3f);
        Assert.Equal(new[] { "close True", "force True" }, seen);
        // With the values swapped, ambient 2000 over lit 400 counts as far, which ends both states
        // at once, close first.
        ToySends(0x16, 0, 0, 0xD0, 0x07, 0x90, 0x01);
        Assert.Equal(new[] { "close True", "force True", "close False", "force False" }, seen);
    }

    [Fact]
    public void SoundAndEndPacketsRaiseTheirEvents()
    {
        Launch();
        List<BLEManager.TOY_AUDIO_EVENT> audio = new List<BLEManager.TOY_AUDIO_EVENT>();
        List<BLECodes.PNum> playlists = new List<BLECodes.PNum>();
        List<string> sequences = new List<string>();
        BLEManager.Instance.OnAudioEvent += audio.Add;
        BLEManager.Instance.OnPlaylistEnded += playlists.Add;
        BLEManager.Instance.OnSequenceEnded += (type, id) => sequences.Add(type + " " + id);

        ToySends(0x1B, 0x01);
        ToySends(0x1B, 0x02);
        ToySends(0x1B, 0x03);
        ToySends(0x10, 0xAE, 0x00);
        // Type 02 with id 0x0187 = 391 ends a high-level sequence. The three-byte copy below lacks
        // the id's high byte and adds no entry.
        ToySends(0x17, 0x02, 0x87, 0x01);
        ToySends(0x17, 0x02, 0x87);
        Assert.Equal(new[] { BLEManager.TOY_AUDIO_EVENT.SHARP_SOUND, BLEManager.TOY_AUDIO_EVENT.VOICE_SOUND, BLEManager.TOY_AUDIO_EVENT.MUSIC_SOUND }, audio);
        Assert.Equal(new[] { BLECodes.PNum.P177_Unlock_Berserk }, playlists);
        Assert.Equal(new[] { "HIGH_LEVEL 391" }, sequences);
    }

    [Fact]
    public void HighLevelSequenceEndsOnlyWhenAllItsSubstituteEndsCameBack()
    {
        Launch();
        SequenceManagerBLE sequences = new SequenceManagerBLE();
        int ended = 0;
        sequences.OnSequencesAndPlaylistsEnded += () => ended++;

        // eHL_Startled_3 (467) stands for playlist 92 twice and motor sequence 467.
        Assert.True(sequences.StartSequence(BLECodes.HLSequence.eHL_Startled_3));
        // The start goes out as 0x17, 0x02 and id 467 = 0x01D3 in little-endian order.
        Assert.Equal(new[] { "17 02 D3 01" }, ToyReceived());
        // The toy reports the high-level end, one end of playlist 92 (0x5C), then the motor
        // sequence end with type 01. One playlist end is still owed, so the sequence stays
        // pending.
        ToySends(0x17, 0x02, 0xD3, 0x01);
        ToySends(0x10, 0x5C, 0x00);
        ToySends(0x17, 0x01, 0xD3, 0x01);
        Assert.True(sequences.IsSequencePending());
        ToySends(0x10, 0x5C, 0x00);
        Assert.False(sequences.IsSequencePending());
        Assert.Equal(1, ended);

        BLEManager.Instance.StopSequencesWithFlags(0xFF);
        // Stopping with flags 0xFF sends 0x18 followed by 0x3F.
        Assert.Equal(new[] { "18 3F" }, ToyReceived());

        // A start the toy never got is not counted.
        BluetoothLEHardwareInterface.Disconnect();
        EngineLoop.Step();
        Assert.False(sequences.StartSequence(BLECodes.HLSequence.eHL_Startled_3));
        Assert.False(sequences.IsSequencePending());
    }

    [Fact]
    public void DrivingTurnsTheCamThenRunsTheMotorAndStopsItAfterTheDuration()
    {
        Launch();
        DrivingManager driving = DrivingManager.Instance;
        driving.StartDriving(DrivingManager.DriveDirection.FORWARD, 0.5f);
        Run(0.5f);
        // Within the first half second only the cam command goes out; the motor waits.
        Assert.Equal(new[] { "12 02 07" }, ToyReceived());
        Assert.True(driving.IsDriving());

        // 0x50 0x00 is the word 0x0050, whose bits 3-6 give cam 10 (drive); reaching it starts the
        // motor.
        ToySends(0x20, 0x50, 0x00);
        Assert.Equal(new[] { "14 01" }, ToyReceived());
        Run(0.6f);
        // The 0.5-second drive ends within the next 0.6 seconds with a stop packet, and IsDriving
        // turns false.
        Assert.Equal(new[] { "18 14" }, ToyReceived());
        Assert.False(driving.IsDriving());
    }

    [Fact]
    public void KnobTurnAndPressPlaySoundsAndALongPressPowersTheToyDown()
    {
        Launch();
        Build<MainMenuController>("MainMenuController", m =>
        {
            m.buildText = new GameObject("BuildText", typeof(Text));
            m.driveButton = new GameObject("DriveButton");
            m.galleryButton = new GameObject("GalleryButton");
        });
        EngineLoop.Step();

        // Word 2 sets dial 1 with the button up, a turn, which plays one sound from the turn list
        // as 0x10 plus its id. Word 3 adds the press.
        ToySends(0x20, 0x02, 0x00);
        Assert.Contains(ToyReceived().Single(), BLECodes.DialTurnSFXList.Select(p => "10 " + ((int)p).ToString("X2") + " 00"));
        ToySends(0x20, 0x03, 0x00);
        Assert.Contains(ToyReceived().Single(), BLECodes.DialPressSFXList.Select(p => "10 " + ((int)p).ToString("X2") + " 00"));

        // Releasing the button without moving the dial plays nothing.
        ToySends(0x20, 0x02, 0x00);
        Assert.Empty(ToyReceived());

        // Sounds off (as during a Drive expression): a turn and press play nothing and a hold does not count.
        KnobSfxManager.Instance.DisableSFX();
        // Word 5 is a press with the dial at 2.
        ToySends(0x20, 0x05, 0x00);
        Run(2.5f);
        Assert.Empty(ToyReceived());

        KnobSfxManager.Instance.EnableSFX();
        // Word 4 releases with the dial still at 2; together with the press that follows, exactly
        // one sound goes out.
        ToySends(0x20, 0x04, 0x00);
        ToySends(0x20, 0x05, 0x00);
        Assert.Single(ToyReceived());
        // At 1.8 seconds into the hold nothing more has been sent. By 2.1 seconds the long press
        // has sent high-level sequence 391 and two 0x50 packets.
        Run(1.8f);
        Assert.Empty(ToyReceived());
        Run(0.3f);
        Assert.Equal(new[] { "17 02 87 01", "50 8D", "50 91" }, ToyReceived(keepalives: true));
        Run(3f);
        // After the power-down nothing more is sent, keepalives included.
        Assert.Empty(ToyReceived(keepalives: true));
    }
}

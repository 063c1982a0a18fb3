/*
 * Checks GameManager's progress records. The last completed mission only rises, and the current
 * mission is capped at 40. Block availability follows the current mission and completed minigames.
 * Saved slots and the last program survive Restart, and PlayClip clamps its volume. The
 * all-missions event is read from the Localytics events list.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : AppTest
{
    [Fact]
    public void MissionProgressOnlyMovesForward()
    {
        GameManager game = Launch();
        game.SetCurrentMission(7);
        // A success records the current mission as the last completed one and resets the failing
        // block to None.
        game.SetMissionFailingBlockID(BlockID.Loop);
        game.SetIsMissionSuccessful(true);
        Assert.Equal(7, game.GetLastMissionCompleted());
        Assert.Equal(BlockID.None, game.GetMissionFailingBlockID());
        // A success on an earlier mission leaves the last completed one at 7.
        game.SetCurrentMission(3);
        game.SetIsMissionSuccessful(true);
        Assert.Equal(7, game.GetLastMissionCompleted());
        Assert.DoesNotContain(Prime31.Localytics.events, e => e.name == AnalyticsEvent.all_missions_completed);

        // Only passing the last mission for the first time completes them all; a replay, earlier or of the last, does not.
        game.SetLastMissionCompleted(39);
        game.SetCurrentMission(18);
        game.SetIsMissionSuccessful(true);
        Assert.DoesNotContain(Prime31.Localytics.events, e => e.name == AnalyticsEvent.all_missions_completed);
        game.SetCurrentMission(40);
        game.SetIsMissionSuccessful(true);
        game.SetIsMissionSuccessful(true);
        Assert.Single(Prime31.Localytics.events, e => e.name == AnalyticsEvent.all_missions_completed);
        Assert.Equal(40, game.GetLastMissionCompleted());
    }

    [Fact]
    public void CurrentMissionIsCappedAndUnlocksCumulatively()
    {
        GameManager game = Launch();
        Assert.False(game.GetBlockInfo(BlockID.Loop).isAvailable);
        // Reaching mission 14 makes blocks from earlier missions available too, but not
        // WhenForceDetected.
        game.SetCurrentMission(14);
        Assert.True(game.GetBlockInfo(BlockID.Loop).isAvailable);
        Assert.True(game.GetBlockInfo(BlockID.Delay).isAvailable);
        Assert.True(game.GetBlockInfo(BlockID.UnlockAlarm).isAvailable);
        Assert.False(game.GetBlockInfo(BlockID.WhenForceDetected).isAvailable);
        game.SetCurrentMission(99);
        Assert.Equal(40, game.GetCurrentMission());
        Assert.True(game.GetBlockInfo(BlockID.UnlockCelebratoryDance).isAvailable);
    }

    [Fact]
    public void MinigameUnlocksItsCharacterAtTheNextStart()
    {
        GameManager game = Launch();
        // Finishing minigame 3 marks it completed, but its character block only becomes available
        // after Restart and a new Launch.
        game.SetMinigameCompleted(3);
        Assert.True(game.IsMinigameCompleted(3));
        Assert.False(game.GetBlockInfo(BlockID.UnlockCharJawa).isAvailable);
        Restart();
        game = Launch();
        Assert.True(game.GetBlockInfo(BlockID.UnlockCharJawa).isAvailable);
        Assert.False(game.GetBlockInfo(BlockID.UnlockCharBB8).isAvailable);
    }

    [Fact]
    public void SavedProgramSlots()
    {
        GameManager game = Launch();
        game.SetUserProgram(2, "3[MoveForward:1];NR;IB");
        game.SetLastProgram("[Delay:2];NR;IB");
        Restart();
        game = Launch();
        // After Restart, the empty slots come back as their number plus "NR;IB".
        Assert.Equal(new[] { "1NR;IB", "2NR;IB", "3[MoveForward:1];NR;IB", "4NR;IB", "5NR;IB", "6NR;IB" }, game.savedPrograms);
        Assert.Equal("[Delay:2];NR;IB", game.lastProgram);
        game.DeleteUserProgram(2);
        Assert.Equal("3NR;IB", game.savedPrograms[2]);
        Restart();
        game = Launch();
        Assert.Equal("3NR;IB", game.savedPrograms[2]);
    }

    [Fact]
    public void ClipVolumeIsClamped()
    {
        GameManager game = Launch();
        AudioClip clip = new AudioClip();
        // Volumes are clamped to the range 0 to 1 on the first AudioSource: 1.5 becomes 1 and -2
        // becomes 0.
        game.PlayClip(clip, 1.5f);
        game.PlayClip(clip, -2f);
        AudioSource oneShot = game.GetComponents<AudioSource>()[0];
        Assert.Equal(new[] { 1f, 0f }, oneShot.oneShots.ConvertAll(s => s.Value));
    }
}

/*
 * Checks a player's block program against the fixed criteria of one of forty missions, then
 * reports to the GameManager either success or a failure mode and the block type to blame.
 * ValidateProgram reads the program rows in order and unrolls loops. It passes each row to
 * CheckNextRow, which matches the row by block types against the current mission row and sums
 * repeat values across consecutive matching rows. CheckNextRow moves on to the next mission row
 * once a row stops matching and the sums are in range. After the main rows, handler rows are
 * compared position by position with the mission's interrupt table, and block-count and loop
 * limits are applied. All helpers share the instance fields, chiefly failureMode and failureBlock,
 * instead of returning detailed results.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// ValidateProgram resets the counters, the dictionaries and failureMode before each validation.
/// Every other method reads and writes that shared state, so the helpers are only meaningful when
/// called from within a ValidateProgram run.
/// </summary>
public class MissionValidator {
	/// <summary>
	/// Index into the mission's main rows of the row currently being filled. It advances only when
	/// a later program row fails to match and the summed repeats pass. The final mission row is
	/// closed at the end of ValidateProgram.
	/// </summary>
	private int lastCompleteMissionRow = 0;
	/// <summary>
	/// Several steps set this only while it still equals SUCCESS_NO_ERROR_FOUND, and
	/// ValidateProgram stops reading program rows as soon as it changes.
	/// </summary>
	private MissionFailureModes failureMode = MissionFailureModes.SUCCESS_NO_ERROR_FOUND;
	/// <summary>
	/// Zero-based index into MissionList: mission ID 1 maps to 0, so valid IDs run from 1 to the
	/// list's 40 entries.
	/// </summary>
	private int missionIdx = 0;
	/// <summary>
	/// Counts main-row blocks (loop bodies once, not once per repetition) plus the blocks of each
	/// handler row compared against an interrupt table, for the maxBlocks limit.
	/// </summary>
	private int blockCount = 0;
	/// <summary>
	/// Block type reported with a failure. Helpers overwrite it as they find problems, so it names
	/// whatever was set last.
	/// </summary>
	private BlockID failureBlock;
	/// <summary>
	/// Index of the program row being read, used only in the log line of
	/// checkUpdateProgramMatchesMissionRow.
	/// </summary>
	private int programRowIndex = 0;
	/// <summary>
	/// Sum of repeat values per block type over the consecutive program rows matched to the current
	/// mission row, cleared whenever that mission row is completed. Example: two MoveForward rows
	/// with repeat 1 leave MoveForward at 2.
	/// </summary>
	private Dictionary<BlockID, int> blockIterationCountDict = new Dictionary<BlockID, int>();
	/// <summary>
	/// Last repeat value recorded for each block type in rows already checked. It is used by the
	/// no-repeat rule for mission entries whose minRepeat is negative.
	/// </summary>
	private Dictionary<BlockID, int> previousBlockTypeRepeatSetting = new Dictionary<BlockID, int>();

	// Mission01ProgramRows
	private static readonly MissionBlockData[][] Mission01ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnLeft)}
	};

	// Mission02ProgramRows
	private static readonly MissionBlockData[][] Mission02ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpHappy)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveBackward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpSad)}
	};

	// Mission03ProgramRows
	private static readonly MissionBlockData[][] Mission03ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLightChange)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLightFlash, 3, 3)}
	};

	/// <summary>
	/// A mission row may list up to three blocks. Program blocks are matched to it by type, not by
	/// their position within the row.
	/// </summary>
	private static readonly MissionBlockData[][] Mission04ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward), new MissionBlockData(BlockID.ExpFearful), new MissionBlockData(BlockID.ExpLightFlash)}
	};

	private static readonly MissionBlockData[][] Mission05ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveBackward), new MissionBlockData(BlockID.ExpLaughing), new MissionBlockData(BlockID.ExpLightChange)}
	};

	// Mission06ProgramRows
	private static readonly MissionBlockData[][] Mission06ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward, 2, 2), new MissionBlockData(BlockID.ExpLightFlash, 4, 4)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight, 2, 2)}
	};

	/// <summary>
	/// An entry built with a negative minimum, as ExpSurprise here with -1 and 9, is a no-repeat
	/// entry. In main rows its repeat must differ from the last repeat recorded for that type in
	/// earlier rows, and its summed repeats must stay within -1 to 9.
	/// </summary>
	private static readonly MissionBlockData[][] Mission07ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpSurprise)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpSurprise, -1, 9), new MissionBlockData(BlockID.ExpLightChange)}
	};

	// Mission08ProgramRows
	private static readonly MissionBlockData[][] Mission08ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpMusic), new MissionBlockData(BlockID.TurnRight, 2, 2), new MissionBlockData(BlockID.ExpLightFlash, 4, 4)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpAffection), new MissionBlockData(BlockID.ExpLightChange, 3, 3)}
	};

	// Mission09ProgramRows
	private static readonly MissionBlockData[][] Mission09ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward, 2, 2), new MissionBlockData(BlockID.ExpMusic), new MissionBlockData(BlockID.ExpLightFlash, 3, 3)}
	};

	// Mission10ProgramRows
	private static readonly MissionBlockData[][] Mission10ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpHappy), new MissionBlockData(BlockID.ExpLightFlash, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockDataProbe)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward), new MissionBlockData(BlockID.ExpMusic)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpHappy, -1, 9), new MissionBlockData(BlockID.RotateLeft)}
	};

	// Mission11ProgramRows
	private static readonly MissionBlockData[][] Mission11ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleForward, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleInPlace), new MissionBlockData(BlockID.ExpSad)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleBackward, 1, 1)}
	};

	// Mission12ProgramRows
	private static readonly MissionBlockData[][] Mission12ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpHappy), new MissionBlockData(BlockID.RotateLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateRight), new MissionBlockData(BlockID.ExpLightChange)}
	};

	// Mission13ProgramRows
	private static readonly MissionBlockData[][] Mission13ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleBackward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleForward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpDance)}
	};

	// Mission14ProgramRows
	private static readonly MissionBlockData[][] Mission14ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight)}
	};

	// Mission15ProgramRows
	private static readonly MissionBlockData[][] Mission15ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleInPlace, 4, 4), new MissionBlockData(BlockID.ExpLightFlash, 12, 12), new MissionBlockData(BlockID.ExpSurprise)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnLeft, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLightChange)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnLeft, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLightChange)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnLeft, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLightChange)},
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockAlarm)}
	};

	// Mission16HandInterruptRows
	private static readonly MissionBlockData[][] Mission16HandInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpHappy)}
	};

	// Mission16InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission16InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenForceDetected, Mission16HandInterruptRows}
	};

	// Mission17ProgramRows
	private static readonly MissionBlockData[][] Mission17ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward)}
	};

	// Mission17ObjectInterruptRows
	private static readonly MissionBlockData[][] Mission17ObjectInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveBackward, 5, 5)}
	};

	// Mission17InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission17InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenObjectDetected, Mission17ObjectInterruptRows}
	};

	/// <summary>
	/// Interrupt row tables hold the handler rows expected under one When block type, compared row
	/// by row, in order, with the rows of the placed handler.
	/// </summary>
	private static readonly MissionBlockData[][] Mission18ButtonInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLightFlash, 5, 5), new MissionBlockData(BlockID.ExpHappy)}
	};

	// Mission18InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission18InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenKnobPushed, Mission18ButtonInterruptRows}
	};

	// Mission19KnobInterruptRows
	private static readonly MissionBlockData[][] Mission19KnobInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.MISSIONAnySoundBlock), new MissionBlockData(BlockID.ShuffleInPlace, 3, 3), new MissionBlockData(BlockID.ExpLightFlash, 6, 6)}
	};

	// Mission19InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission19InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenKnobSelected, Mission19KnobInterruptRows}
	};

	// Mission20ProgramRows
	private static readonly MissionBlockData[][] Mission20ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpDance)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleInPlace, 4, 4)}
	};

	// Mission20ButtonInterruptRows
	private static readonly MissionBlockData[][] Mission20ButtonInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockScanner)}
	};

	// Mission20InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission20InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenKnobPushed, Mission20ButtonInterruptRows}
	};

	// Mission21SharpInterruptRows
	private static readonly MissionBlockData[][] Mission21SharpInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpSurprise), new MissionBlockData(BlockID.ShuffleInPlace, 2, 2), new MissionBlockData(BlockID.ExpLightChange, 3, 3)}
	};

	// Mission21InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission21InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenSharpSound, Mission21SharpInterruptRows}
	};

	/// <summary>
	/// Used for missions solved only through handlers. With no main rows, an empty program passes
	/// the main-row checks, and any placed main row is reported as extraneous by CheckNextRow.
	/// </summary>
	private static readonly MissionBlockData[][] EmptyMissionProgramRows = new MissionBlockData[][] {};

	// Mission22MusicInterruptRows
	private static readonly MissionBlockData[][] Mission22MusicInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpHappy), new MissionBlockData(BlockID.ShuffleInPlace, 1, 1), new MissionBlockData(BlockID.ExpLightFlash, 3, 3)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleForward, 1, 1), new MissionBlockData(BlockID.ExpHappy, -1, 9)}
	};

	// Mission22InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission22InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenMusicDetected, Mission22MusicInterruptRows}
	};

	// Mission23VoiceInterruptRows
	private static readonly MissionBlockData[][] Mission23VoiceInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveBackward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLaughing)}
	};

	// Mission23InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission23InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenSpeechDetected, Mission23VoiceInterruptRows}
	};

	// Mission24ProgramRows
	private static readonly MissionBlockData[][] Mission24ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 1, 1)}
	};

	// Mission24SharpInterruptRows
	private static readonly MissionBlockData[][] Mission24SharpInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpSurprise)}
	};

	// Mission24InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission24InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenSharpSound, Mission24SharpInterruptRows}
	};

	// Mission25ProgramRows
	private static readonly MissionBlockData[][] Mission25ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleInPlace, 4, 4), new MissionBlockData(BlockID.ExpLightChange, 8, 8), new MissionBlockData(BlockID.ExpMusic)}
	};

	// Mission25ButtonInterruptRows
	private static readonly MissionBlockData[][] Mission25ButtonInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockProcessorMeltdown)}
	};

	// Mission25InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission25InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{		{BlockID.WhenKnobPushed, Mission25ButtonInterruptRows}
	};

	// Mission26ProgramRows
	private static readonly MissionBlockData[][] Mission26ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward, 3, 3)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleBackward), new MissionBlockData(BlockID.ExpFearful), new MissionBlockData(BlockID.ExpLightChange, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpRandom)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLightChange)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpRandom)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLightChange)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpRandom)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLightChange)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLaughing), new MissionBlockData(BlockID.ExpLightFlash, 4, 4)}
	};

	// Mission27ProgramRows
	private static readonly MissionBlockData[][] Mission27ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLightChange, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLightChange, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpSurprise), new MissionBlockData(BlockID.ExpLightFlash, 4, 4), new MissionBlockData(BlockID.ShuffleInPlace)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpFearful, 2, 18), new MissionBlockData(BlockID.MoveForward, 2, 18), new MissionBlockData(BlockID.ExpLightFlash, 4, 4)},
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockDataProbe)}
	};

	// Mission28ProgramRows
	private static readonly MissionBlockData[][] Mission28ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLightFlash, 11, 127)}
	};

	// Mission28ButtonInterruptRows
	private static readonly MissionBlockData[][] Mission28ButtonInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockAlarm)}
	};

	// Mission28InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission28InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenKnobPushed, Mission28ButtonInterruptRows}
	};

	// Mission29ProgramRows
	private static readonly MissionBlockData[][] Mission29ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight, 3, 3)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight, 3, 3)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight, 3, 3)}
	};
	// Mission29ObstacleInterruptRows
	private static readonly MissionBlockData[][] Mission29ObstacleInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpSad), new MissionBlockData(BlockID.ExpLightFlash, 2, 2)}
	};

	// Mission29ForceInterruptRows
	private static readonly MissionBlockData[][] Mission29ForceInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpSurprise), new MissionBlockData(BlockID.ExpLightFlash, 2, 2)}
	};

	// Mission29InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission29InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenObjectDetected, Mission29ObstacleInterruptRows},
		{BlockID.WhenSharpSound, Mission29ForceInterruptRows}
	};

	// Mission30ProgramRows
	private static readonly MissionBlockData[][] Mission30ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpSad), new MissionBlockData(BlockID.MoveBackward, 2, 2), new MissionBlockData(BlockID.ExpLightFlash, 3, 3)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight, 4, 4)}
	};

	// Mission30ButtonInterruptRows
	private static readonly MissionBlockData[][] Mission30ButtonInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockEscape)}
	};

	// Mission30InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission30InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenKnobPushed, Mission30ButtonInterruptRows}
	};

	// Mission31ProgramRows
	private static readonly MissionBlockData[][] Mission31ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleForward), new MissionBlockData(BlockID.ExpLightFlash, 3, 3)},
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockScanner)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleForward), new MissionBlockData(BlockID.ExpLightFlash, 3, 3)},
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockScanner)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateLeft), new MissionBlockData(BlockID.ExpLightChange)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateRight), new MissionBlockData(BlockID.ExpLightChange)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleInPlace), new MissionBlockData(BlockID.ExpHappy), new MissionBlockData(BlockID.ExpLightFlash, 4, 4)}
	};

	// Mission32ProgramRows
	private static readonly MissionBlockData[][] Mission32ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpMusic)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleForward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleBackward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleForward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleBackward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnLeft, 2, 18), new MissionBlockData(BlockID.ExpLightFlash, 4, 4), new MissionBlockData(BlockID.ExpRandom, 2, 18)}
	};

	// Mission32ObstacleInterruptRows
	private static readonly MissionBlockData[][] Mission32ObstacleInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpSad), new MissionBlockData(BlockID.MoveBackward)}
	};

	// Mission32InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission32InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenObjectDetected, Mission32ObstacleInterruptRows}
	};

	// Mission33KnobInterruptRows
	private static readonly MissionBlockData[][] Mission33KnobInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockEscape)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLaughing)}
	};

	// Mission33InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission33InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenKnobSelected, Mission33KnobInterruptRows}
	};

	// Mission33ProgramRows
	private static readonly MissionBlockData[][] Mission33ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpDance)},
		new MissionBlockData[] {new MissionBlockData(BlockID.Delay, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpDance, -1, 9)}
	};

	// Mission34ProgramRows
	private static readonly MissionBlockData[][] Mission34ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleForward, 4, 4), new MissionBlockData(BlockID.ExpLightFlash, 8, 8), new MissionBlockData(BlockID.ExpHappy, 2, 18)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateRight), new MissionBlockData(BlockID.ExpLightChange, 3, 3)}
	};

	// Mission34ObstacleInterruptRows
	private static readonly MissionBlockData[][] Mission34ObstacleInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpSad), new MissionBlockData(BlockID.ShuffleBackward), new MissionBlockData(BlockID.ExpLightFlash)}
	};

	// Mission34InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission34InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenObjectDetected, Mission34ObstacleInterruptRows}
	};

	// Mission35ProgramRows
	private static readonly MissionBlockData[][] Mission35ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpLightChange, 20, 20)}
	};

	// Mission35MusicInterruptRows
	private static readonly MissionBlockData[][] Mission35MusicInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockSystemOverload)}
	};

	// Mission35InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission35InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenMusicDetected, Mission35MusicInterruptRows}
	};

	// Mission36ProgramRows
	private static readonly MissionBlockData[][] Mission36ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleInPlace), new MissionBlockData(BlockID.ExpHappy), new MissionBlockData(BlockID.ExpLightChange, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveBackward, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpRandom), new MissionBlockData(BlockID.ExpLightFlash, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockScanner)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpSurprise), new MissionBlockData(BlockID.ExpLightChange, 2, 2)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleInPlace), new MissionBlockData(BlockID.ExpLaughing), new MissionBlockData(BlockID.ExpLightFlash, 3, 3)}
	};

	// Mission37ProgramRows
	private static readonly MissionBlockData[][] Mission37ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleForward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleBackward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpRandom)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleForward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleBackward)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpRandom)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockDataProbe)}
	};

	// Mission38ProgramRows
	private static readonly MissionBlockData[][] Mission38ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleForward)}
	};

	// Mission38ObstacleInterruptRows
	private static readonly MissionBlockData[][] Mission38ObstacleInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpSurprise)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveBackward, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleInPlace, 1, 1)},
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnLeft, 3, 3)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward, 4, 4)}
	};

	// Mission38InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission38InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenObjectDetected, Mission38ObstacleInterruptRows}
	};

	// Mission39ProgramRows
	// Mission39ObstacleInterruptRows
	// Mission39VoiceInterruptRows

	private static readonly MissionBlockData[][] Mission39ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward, 1, 1), new MissionBlockData(BlockID.ExpLightFlash, 2, 2), new MissionBlockData(BlockID.ExpLaughing)}
	};
	/// <summary>
	/// Inside handler rows a negative minimum is only a range bound, so ExpLaughing here accepts
	/// any repeat up to 9; the differ-from-previous rule is applied only to main rows.
	/// </summary>
	private static readonly MissionBlockData[][] Mission39ObstacleInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.TurnRight, 4, 4)},
		new MissionBlockData[] {new MissionBlockData(BlockID.MoveForward, 2, 2), new MissionBlockData(BlockID.ExpLaughing, -1, 9)}
	};
	private static readonly MissionBlockData[][] Mission39VoiceInterruptRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.ExpRandom), new MissionBlockData(BlockID.ExpLightChange, 2, 2)}
	};

	// Mission39InterruptDict
	private static readonly Dictionary<BlockID, MissionBlockData[][]> Mission39InterruptDict = new Dictionary<BlockID, MissionBlockData[][]>{
		{BlockID.WhenForceDetected, Mission39ObstacleInterruptRows}
	};

	// Mission40ProgramRows
	private static readonly MissionBlockData[][] Mission40ProgramRows = {
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateRight), new MissionBlockData(BlockID.ExpHappy)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockScanner)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleForward, 3, 3)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateRight)},
		new MissionBlockData[] {new MissionBlockData(BlockID.RotateLeft)},
		new MissionBlockData[] {new MissionBlockData(BlockID.ShuffleInPlace), new MissionBlockData(BlockID.ExpFearful), new MissionBlockData(BlockID.ExpLightFlash, 3, 3)},
		new MissionBlockData[] {new MissionBlockData(BlockID.UnlockCelebratoryDance)}
	};
	/// <summary>
	/// Each MissionCriteria supplies the fields ValidateProgram reads: mainProgramRows,
	/// interruptRows, mustExecuteInterrupts, maxBlocks, minLoopBlocks and the loop iteration
	/// bounds.
	/// </summary>
	private static readonly MissionCriteria[] MissionList = new MissionCriteria[] {
		new MissionCriteria(Mission01ProgramRows),
		new MissionCriteria(Mission02ProgramRows),
		new MissionCriteria(Mission03ProgramRows),
		new MissionCriteria(Mission04ProgramRows),
		new MissionCriteria(Mission05ProgramRows),
		new MissionCriteria(Mission06ProgramRows, 3, 0, 0, 0),
		new MissionCriteria(Mission07ProgramRows),
		new MissionCriteria(Mission08ProgramRows),
		new MissionCriteria(Mission09ProgramRows),
		new MissionCriteria(Mission10ProgramRows),
		new MissionCriteria(Mission11ProgramRows, 4, 0, 0, 0),
		new MissionCriteria(Mission12ProgramRows),
		new MissionCriteria(Mission13ProgramRows),
		new MissionCriteria(Mission14ProgramRows, 3, 1, 2, 2),
		new MissionCriteria(Mission15ProgramRows),
		new MissionCriteria(EmptyMissionProgramRows, Mission16InterruptDict, true),
		new MissionCriteria(Mission17ProgramRows, Mission17InterruptDict, true),
		new MissionCriteria(EmptyMissionProgramRows, Mission18InterruptDict, true),
		new MissionCriteria(EmptyMissionProgramRows, Mission19InterruptDict, true),
		new MissionCriteria(Mission20ProgramRows, Mission20InterruptDict, true),
		new MissionCriteria(EmptyMissionProgramRows, Mission21InterruptDict, true),
		new MissionCriteria(EmptyMissionProgramRows, Mission22InterruptDict, true),
		new MissionCriteria(EmptyMissionProgramRows, Mission23InterruptDict, true),
		new MissionCriteria(Mission24ProgramRows, 0, 1, 1, 8, Mission24InterruptDict, false),
		new MissionCriteria(Mission25ProgramRows, Mission25InterruptDict, true),
		new MissionCriteria(Mission26ProgramRows, 11, 1, 3, 3),
		new MissionCriteria(Mission27ProgramRows, 12, 1, 2, 2),
		new MissionCriteria(Mission28ProgramRows, 0, 1, 2, 10, Mission28InterruptDict, true),
		new MissionCriteria(Mission29ProgramRows, 11, 1, 3, 3, Mission29InterruptDict, false),
		new MissionCriteria(Mission30ProgramRows, Mission30InterruptDict, true),
		new MissionCriteria(Mission31ProgramRows, 11, 1, 2, 2),
		new MissionCriteria(Mission32ProgramRows, 13, 2, 2, 2, Mission32InterruptDict, false),
		new MissionCriteria(Mission33ProgramRows, Mission33InterruptDict, true),
		new MissionCriteria(Mission34ProgramRows, 10, 1, 2, 2, Mission34InterruptDict, false),
		new MissionCriteria(Mission35ProgramRows, Mission35InterruptDict, true),
		new MissionCriteria(Mission36ProgramRows),
		new MissionCriteria(Mission37ProgramRows, 8, 2, 2, 2),
		new MissionCriteria(Mission38ProgramRows, 8, 0, 0, 0, Mission38InterruptDict, true),
		new MissionCriteria(Mission39ProgramRows, Mission39InterruptDict, true),
		new MissionCriteria(Mission40ProgramRows, 12, 1, 2, 2)
	};

	/// <summary>
	/// Only sets the mission index. ValidateProgram recomputes it from its own missionID argument,
	/// so the value passed there is the one that counts.
	/// </summary>
	public MissionValidator(int missionID)
	{
		missionIdx = missionID - 1;
	}

	/// <summary>
	/// Records each block's repeat under its type; a later block of the same type in the row
	/// overwrites an earlier one. ValidateProgram calls this after CheckNextRow, so the no-repeat
	/// check for a row compares only against earlier rows, including earlier passes of the same
	/// loop.
	/// </summary>
	private void RecordBlockTypeRepeatForRow(List<BlockController> programRow)
    {
		foreach(BlockController controller in programRow)
        {
			previousBlockTypeRepeatSetting[controller.blockID] = controller.repeat;
        }
    }

	/// <summary>
	/// Returns false when a mission entry with a negative minRepeat meets a program block of that
	/// type whose repeat equals the value an earlier row recorded for that type. Example: an
	/// earlier row left ExpSurprise at repeat 1, so this row's ExpSurprise with repeat 1 fails and
	/// sets failureBlock, while repeat 2 passes. A type with no earlier record always passes.
	/// </summary>
	private bool CheckRecordedTypeRepeatSatisfiesNoRepeatCondition(List<BlockController> programRow, MissionBlockData[] missionRow)
    {
		int previousFoundRepeatValue;
		foreach (MissionBlockData missionBlock in missionRow)
        {   
			if(missionBlock.minRepeat < 0)
            {
				Debug.Log("Found no-repeat requirement for block type: " + missionBlock.BlockType);
                // Every block of the matching type in the row is checked, so a single equal repeat
                // fails the whole row.
                for (int i = 0; i < programRow.Count;i++)
                {
					if(programRow[i].blockID == missionBlock.BlockType && previousBlockTypeRepeatSetting.TryGetValue(programRow[i].blockID, out previousFoundRepeatValue))
                    {
						if(programRow[i].repeat == previousFoundRepeatValue)
                        {
							failureBlock = programRow[i].blockID;
							return false;
                        }
                    }
                }
            }
        }
		return true;
    }

	/// <summary>
	/// Entry point: resets the shared state, reads the main program, checks interrupts and limits,
	/// and reports the result to GameManager. rows holds objects with a RowController, interrupts
	/// holds objects with a WhenController among their children, and interruptsUsedDict has a key
	/// for each interrupt type that fired during the run.
	/// </summary>
	public void ValidateProgram(int missionID, List<GameObject> rows, List<GameObject> interrupts, Dictionary<BlockID, bool> interruptsUsedDict)
    {
		missionIdx = missionID - 1;
		blockCount = 0;
		// Cleared so that repeats, failures and progress from an earlier validation cannot carry
		// into this one.
		previousBlockTypeRepeatSetting.Clear();
		failureMode = MissionFailureModes.SUCCESS_NO_ERROR_FOUND;
		lastCompleteMissionRow = 0;
		blockIterationCountDict.Clear();
		RowController rowController;
		// Loop findings are held back until every other check has run, and are then used only to
		// replace the cause of a failure already found.
		bool foundInvalidLoopRepetitionCount = false;
		int loopBlockCount = 0;
		for (programRowIndex = 0; programRowIndex < rows.Count; programRowIndex++)
		{
			rowController = rows[programRowIndex].GetComponent<RowController>();
			// rowBlocks is read only after GetRowBlocks has been called on the row.
			rowController.GetRowBlocks();
			// A row counts as a loop only when its first block is Loop; in that case only the
			// loop's inner rows are examined, not the rest of that row.
			if (rowController.rowBlocks[0].blockID == BlockID.Loop)
			{
				// The first block of a loop row is cast to LoopController, which supplies the
				// repetition count and the inner rows.
				LoopController loopController = (LoopController)rowController.rowBlocks[0];
				int loopRepetitionCount = loopController.repeat;
				loopController.GetLoopRows();
				for (int i = 0; i < loopController.loopRows.Count; i++)
				{
					loopController.loopRows[i].GetRowBlocks();
					// Blocks inside a loop count once toward blockCount whatever the repetition
					// count, and the Loop block itself is not counted; a loop repeated 3 times
					// around 2 blocks adds 2.
					blockCount += loopController.loopRows[i].rowBlocks.Count;
				}
				// Unrolls the loop: each repetition feeds every inner row through CheckNextRow. So
				// a loop of 3 around MoveForward with repeat 1 sums MoveForward to 3, exactly like
				// three separate rows. A repetition count of 0 checks no inner rows at all.
				for (int i = 0; i < loopRepetitionCount; i++)
				{
					for (int j = 0; j < loopController.loopRows.Count; j++)
					{
						loopController.loopRows[j].GetRowBlocks();
						CheckNextRow(loopController.loopRows[j].rowBlocks);
						RecordBlockTypeRepeatForRow(loopController.loopRows[j].rowBlocks);
					}
				}
				// Counts loops for the minLoopBlocks requirement. Inner rows go straight to
				// CheckNextRow, so a Loop block inside a loop is not counted here.
				loopBlockCount++;

				// The loop's own repetition count must lie within the mission's loop iteration
				// bounds. A count outside them is only flagged here and reported later.
				if (loopRepetitionCount < MissionList[missionIdx].minLoopIteration || loopRepetitionCount > MissionList[missionIdx].maxLoopIteration)
				{
					foundInvalidLoopRepetitionCount = true;
				}
			}
			else
			{
				blockCount += rowController.rowBlocks.Count;
				CheckNextRow(rowController.rowBlocks);
				RecordBlockTypeRepeatForRow(rowController.rowBlocks);
			}
			// this is a valid failure so we can early-catch it
            if (failureMode != MissionFailureModes.SUCCESS_NO_ERROR_FOUND)
            {
				break;
            }
		}
		// Mission with MainProgramRow(s)
		if (rows.Count == 0 && MissionList[missionIdx].mainProgramRows.Length > 0)
        {
			// An empty program for a mission that has main rows blames the first block of the
			// first mission row.
			failureMode = MissionFailureModes.BLOCK_MISSING_OR_MISPLACED;
			failureBlock = MissionList[missionIdx].mainProgramRows[0][0].BlockType;
        }
        else if (failureMode == MissionFailureModes.SUCCESS_NO_ERROR_FOUND && MissionList[missionIdx].mainProgramRows.Length > 0
				 && CheckBlockIterationsSatisfiesMissionRow(MissionList[missionIdx].mainProgramRows[lastCompleteMissionRow]))
        {
			// CheckNextRow completes a mission row only when a following program row fails to
			// match it, so the row still being filled when the program ends is closed here. If its
			// sums are out of range, the check leaves INVALID_REPETITION_VALUE and that block as
			// the failure.
			lastCompleteMissionRow++;
		}
		// we didn't make it through the whole list of rows, so they must have left something off
		if (lastCompleteMissionRow < MissionList[missionIdx].mainProgramRows.Length && failureMode == MissionFailureModes.SUCCESS_NO_ERROR_FOUND)
        {
			Debug.Log("didn't make it through the whole list of program requirements");
			failureMode = MissionFailureModes.BLOCK_MISSING_OR_MISPLACED;
			// Blames the first block of the first mission row not yet completed. Example: in a
			// two-row mission whose program only satisfies row 0, lastCompleteMissionRow is raised
			// to 1 above and row 1's first block is reported.
			failureBlock = MissionList[missionIdx].mainProgramRows[lastCompleteMissionRow][0].BlockType;
        }

		// Interrupt Checking
		if(failureMode == MissionFailureModes.SUCCESS_NO_ERROR_FOUND && MissionList[missionIdx].interruptRows != null)
        {
			// Maps each handler type the player placed to whether the mission asks for it; every
			// placed type starts false and is set true in the required-types pass below. Missions
			// without an interrupt table skip this whole section, so their placed handlers are not
			// inspected.
			Dictionary<BlockID, bool> interruptsFound = new Dictionary<BlockID, bool>();
			MissionBlockData[][] interruptMissionCriteria;
			BlockID foundBlockID;
			interruptsFound.Clear();
			foreach (GameObject interrupt in interrupts)
            {
				// Each interrupt object is read through the first WhenController found in its
				// children, whose blockID is the handler's event type.
				WhenController interruptController = interrupt.transform.GetComponentInChildren<WhenController>();
				foundBlockID = interruptController.blockID;
				// A second handler of the same type is extraneous.
				if (interruptsFound.ContainsKey(foundBlockID) && failureMode == MissionFailureModes.SUCCESS_NO_ERROR_FOUND)
				{
					failureMode = MissionFailureModes.EXTRANEOUS_BLOCKS_USED;
					failureBlock = foundBlockID;
				}
				interruptsFound[foundBlockID] = false;
				Debug.Log("Found interrupt type " + foundBlockID);

				// Only handler types listed in the mission's table have their rows compared.
				// Others stay false in interruptsFound and are reported as extraneous further
				// down.
				if (MissionList[missionIdx].interruptRows.TryGetValue(foundBlockID, out interruptMissionCriteria))
				{
					interruptController.GetWhenRows();
					int i;
					// Handler rows are compared to mission rows by position, up to the shorter of
					// the two lists; the longer one's remaining rows are reported below.
					for (i = 0; i < interruptController.whenRows.Count && i < interruptMissionCriteria.Length; i++)
					{
						interruptController.whenRows[i].GetRowBlocks();
						if (!RowDoesSatisfyMissionBlock(interruptController.whenRows[i].rowBlocks, interruptMissionCriteria[i]) && failureMode == MissionFailureModes.SUCCESS_NO_ERROR_FOUND)
						{
							// A missing or wrong-type block is reported here. When the row failed
							// on a repeat value, RowDoesSatisfyMissionBlock has already set
							// INVALID_REPETITION_VALUE, so this assignment is skipped and the
							// repeat cause stands.
							failureMode = MissionFailureModes.BLOCK_MISSING_OR_MISPLACED;
							Debug.Log("interrupt missing a block");
						}
					}
					// player has extra rows in the interrupt
					if (i < interruptController.whenRows.Count && i >= interruptMissionCriteria.Length && failureMode == MissionFailureModes.SUCCESS_NO_ERROR_FOUND)
					{
						failureMode = MissionFailureModes.EXTRANEOUS_BLOCKS_USED;
						interruptController.whenRows[i].GetRowBlocks();
						// Blames the first block of the first surplus handler row.
						failureBlock = interruptController.whenRows[i].rowBlocks[0].blockID;
					}
					// the interrupt is missing rows the mission asks for
					else if (i < interruptMissionCriteria.Length && failureMode == MissionFailureModes.SUCCESS_NO_ERROR_FOUND)
					{
						failureMode = MissionFailureModes.BLOCK_MISSING_OR_MISPLACED;
						// Blames the first block of the first mission row the handler lacks; for
						// example, an empty handler under a one-row table reports that row's first
						// block.
						failureBlock = interruptMissionCriteria[i][0].BlockType;
					}
				}
			}
			// we found a valid interrupt sets
            if (failureMode == MissionFailureModes.SUCCESS_NO_ERROR_FOUND)
            {
				// Every type in the mission's table must have been placed, and the first absent
				// one stops the pass with MISSING_INTERRUPT.
				foreach (BlockID interruptID in MissionList[missionIdx].interruptRows.Keys)
				{
					if(interruptsFound.ContainsKey(interruptID))
                    {
						interruptsFound[interruptID] = true;
                    }
					else
					{
						failureMode = MissionFailureModes.MISSING_INTERRUPT;
						failureBlock = interruptID;
						break;
					}
					if (MissionList[missionIdx].mustExecuteInterrupts && !interruptsUsedDict.ContainsKey(interruptID))
                    {
						// When the mission demands execution, a required handler that never fired
						// fails the run. The pass continues, so a later missing type can still
						// replace this with MISSING_INTERRUPT.
						failureMode = MissionFailureModes.INTERRUPT_NOT_TRIGGERED;
						failureBlock = interruptID;
					}
							
				}
            }
			// any interrupt the player placed that the mission doesn't ask for is extraneous
			if (failureMode == MissionFailureModes.SUCCESS_NO_ERROR_FOUND)
			{
                // Any placed type still false was never required. With several such types, the
                // last one enumerated is the one reported.
                foreach (BlockID interruptBlock in interruptsFound.Keys)
				{
					if (!interruptsFound[interruptBlock])
					{
						failureMode = MissionFailureModes.EXTRANEOUS_BLOCKS_USED;
						failureBlock = interruptBlock;
					}
				}
			}
		}
		// A maxBlocks of zero or less disables the limit. The count covers main-row blocks and the
		// handler rows compared against a table, so blocks in handlers for types not in the table
		// are not counted.
		if(failureMode == MissionFailureModes.SUCCESS_NO_ERROR_FOUND && 0 < MissionList[missionIdx].maxBlocks && blockCount > MissionList[missionIdx].maxBlocks)
        {
			failureMode = MissionFailureModes.TOO_MANY_BLOCKS;
		}

		// if we already failed, report unmet loop requirements as the cause
		if (failureMode != MissionFailureModes.SUCCESS_NO_ERROR_FOUND)
		{
			// Loop requirements only replace the cause of a failure already found; a program that
			// passes every other check succeeds whatever its loops. Too few loops takes precedence
			// over a repetition count out of bounds, and both blame the Loop block.
			if (loopBlockCount < MissionList[missionIdx].minLoopBlocks)
			{
				failureMode = MissionFailureModes.BLOCK_MISSING_OR_MISPLACED;
				failureBlock = BlockID.Loop;
			}
			else if (foundInvalidLoopRepetitionCount)
			{
				failureMode = MissionFailureModes.INVALID_REPETITION_VALUE;
				failureBlock = BlockID.Loop;
			}
		}

		// Mission validated
		if (failureMode == MissionFailureModes.SUCCESS_NO_ERROR_FOUND)
		{
			// On success only the success flag is sent. A failure also sends the blamed block type
			// and the failure mode.
			MonoSingleton<GameManager>.Instance.SetIsMissionSuccessful(true);
			Debug.Log("Mission Success");
		}
		else
		{
			MonoSingleton<GameManager>.Instance.SetIsMissionSuccessful(false);
			Debug.Log("mission Failure");
			MonoSingleton<GameManager>.Instance.SetMissionFailingBlockID(failureBlock);
			Debug.Log("Failed on block type " + failureBlock);

			MonoSingleton<GameManager>.Instance.SetCurrentMissionFailureMode(failureMode);
			Debug.Log("Failed because of case " + failureMode);
		}
	}


	/// <summary>
	/// Call this everytime you check a new program row
	/// Checks Program Criteria for if this row is satisfied
	/// </summary>
	/// <param name="programRow"></param>
	bool checkUpdateProgramMatchesMissionRow(List<BlockController> programRow)
    {
		// Types are matched first, and the no-repeat rule is checked only once they agree. Repeats
		// are added to the sums only when both checks pass. On a type mismatch, the failureMode
		// and failureBlock set by ProgramRowBlockTypesMatchMissionRow are left in place for
		// CheckNextRow to keep or undo.
		if (ProgramRowBlockTypesMatchMissionRow(programRow, MissionList[missionIdx].mainProgramRows[lastCompleteMissionRow]))
        {
			Debug.Log($"Program row {programRowIndex} satisfies mission row blocks {lastCompleteMissionRow}");
			// Check repeat types for any no repeat requirements embedded here
			if(!CheckRecordedTypeRepeatSatisfiesNoRepeatCondition(programRow, MissionList[missionIdx].mainProgramRows[lastCompleteMissionRow]))
            {
				// CheckNextRow decides whether this failure survives. It is kept only when no
				// repeats have yet been summed for the current mission row, or when this call was
				// the retry against the next mission row.
				failureMode = MissionFailureModes.SAME_BLOCK_SHOULD_BE_DIFFERENT;
				return false;
            }
			IncrementBlockIterationValues(programRow);
			return true;
		}
		return false;
    }

	/// <summary>
	/// Checks the next program row against the current mission row, advancing to the next mission row
	/// once the summed iterations of the current one are satisfied.
	/// </summary>
	void CheckNextRow(List<BlockController> programRow)
	{
		// 1. Check the extranous row condition first, to catch when somebody tacks extra blocks at the END of the program.
		if (lastCompleteMissionRow >= MissionList[missionIdx].mainProgramRows.Length)
		{
			if (failureMode == MissionFailureModes.SUCCESS_NO_ERROR_FOUND)
			{
				failureMode = MissionFailureModes.EXTRANEOUS_BLOCKS_USED;
				// Blames the first block of the surplus row; a failure already recorded is not
				// replaced.
				failureBlock = programRow[0].blockID;
			}
			return;
		}

		// if the row matches the current mission row, its repeats were added to the iteration counts
		if (checkUpdateProgramMatchesMissionRow(programRow))
		{
			return;
		}

		// the row didn't match the current mission row, so let's see if we're done with that mission row
		// If the iteration blocks complete the current block
		MissionFailureModes tempFailureMode = failureMode;
        // Saves the mismatch failure left by the attempt above, because the iteration check below
        // overwrites failureMode and failureBlock whenever it fails.
        BlockID tempFailureBlock = failureBlock;
        // The row didn't match, but if the sums for the current mission row are complete, this row
        // may start the next one. Example (mission 12): two MoveForward rows with repeat 1 sum to
        // 2, within 2..2. A Delay row then fails to match row 0 but completes it, and is retried
        // against row 1.
        if (CheckBlockIterationsSatisfiesMissionRow(MissionList[missionIdx].mainProgramRows[lastCompleteMissionRow]))
        {
			// Cleared so the next mission row's sums start from zero.
			blockIterationCountDict.Clear();
			lastCompleteMissionRow++;
			// Drops the mismatch failure left by the attempt against the mission row just
			// completed.
			failureMode = MissionFailureModes.SUCCESS_NO_ERROR_FOUND;
			// If the lastCompleteMissionRow is >= the length of the mission rows, the program contains extraneous blocks
			if (lastCompleteMissionRow >= MissionList[missionIdx].mainProgramRows.Length)
			{
				failureMode = MissionFailureModes.EXTRANEOUS_BLOCKS_USED;
				// Blames the row that ran past the last mission row.
				failureBlock = programRow[0].blockID;
				return;
			}
			else if (!checkUpdateProgramMatchesMissionRow(programRow))
			{
				// The failure set by this retry stays, so ValidateProgram stops reading rows here.
				Debug.Log("Failed twice in a row. This row doesn't match the mission");
			}
		}
		else if (blockIterationCountDict.Keys.Count > 0)
		{
			// Reached when rows matched the current mission row but their sums are out of range.
			// The iteration check has already recorded INVALID_REPETITION_VALUE and the offending
			// block.
			if (failureMode == MissionFailureModes.SUCCESS_NO_ERROR_FOUND)
			{
				Debug.Log("repitition value failure 1");
				failureMode = MissionFailureModes.INVALID_REPETITION_VALUE;
			}
		}
		else
        {
			Debug.Log("repetition value failure 2");
			// Nothing has matched the current mission row yet, so a repeat failure would point at
			// the wrong cause, and the type-mismatch failure saved earlier is restored instead.
			// Example: a TurnLeft row where MoveForward is expected reports
			// BLOCK_MISSING_OR_MISPLACED with MoveForward.
			failureBlock = tempFailureBlock;
			failureMode = tempFailureMode;
		}

    }

	/// <summary>
	/// Compares one handler row with one mission row, checking each matched block's own repeat
	/// against the entry's range instead of summing across rows. Returns false when a mission entry
	/// has no in-range program block, blaming that entry's type. Program blocks of types not in the
	/// mission row are not rejected here.
	/// </summary>
	bool RowDoesSatisfyMissionBlock(List<BlockController> programRow, MissionBlockData[] missionRow)
    {
		// One flag per mission entry; the three slots fit mission rows of up to three blocks, the
		// most any table here uses.
		bool[] matchFound = new bool[3];
		// A match undoes only a failure set by this row; one from an earlier handler row stands.
		MissionFailureModes failureModeBefore = failureMode;

		// Handler blocks are counted here toward the maxBlocks limit.
		blockCount += programRow.Count;
		for (int i = 0; i < programRow.Count; i++)
		{
			for (int j = 0; j < missionRow.Length; j++)
			{
				// A MISSIONAnySoundBlock entry accepts any block that BlockIsSoundType reports as
				// a sound.
				if (programRow[i].blockID == missionRow[j].BlockType || (missionRow[j].BlockType == BlockID.MISSIONAnySoundBlock && BlockIsSoundType(programRow[i].blockID)))
				{
					int repeatValue = programRow[i].repeat;
					// Go until the value in the program satisfies a criteria in the mission
					if (repeatValue < missionRow[j].minRepeat || repeatValue > missionRow[j].maxRepeat)
					{
						if (failureMode == MissionFailureModes.SUCCESS_NO_ERROR_FOUND)
						{
							failureMode = MissionFailureModes.INVALID_REPETITION_VALUE;
							failureBlock = missionRow[j].BlockType;
						}
					}
					else
					{
						matchFound[j] = true;
					}
					// Each program block is compared only with the first mission entry it fits, so
					// a second entry of the same type is never matched by that block.
					break;
				}
			}
		}

		for (int j = 0; j < missionRow.Length; j++)
		{
			if (!matchFound[j])
			{
				failureBlock = missionRow[j].BlockType;
				return false;
			}
		}
		// Every entry matched, so a repeat failure set while scanning this row is dropped, for
		// example when a second block of the same type was in range.
		failureMode = failureModeBefore;
		return true;
	}

	/// <summary>
	/// Lists the eight expression blocks that satisfy MISSIONAnySoundBlock; ExpDance,
	/// ExpLightChange and ExpLightFlash fall to the default and do not qualify.
	/// </summary>
	bool BlockIsSoundType(BlockID block)
    {
		bool returnValue = false;
		switch(block)
        {
			case BlockID.ExpAffection:
			case BlockID.ExpFearful:
			case BlockID.ExpHappy:
			case BlockID.ExpLaughing:
			case BlockID.ExpSad:
			case BlockID.ExpSurprise:
			case BlockID.ExpMusic:
			case BlockID.ExpRandom:
				returnValue = true;
				break;
			default:
				returnValue = false;
				break;
        }
		return returnValue;
    }

	/// <summary>
	/// Matches a main program row to a mission row by block types only, ignoring order and repeats.
	/// It fails with EXTRANEOUS_BLOCKS_USED when the program row has more blocks than the mission
	/// row. Otherwise it fails with BLOCK_MISSING_OR_MISPLACED, naming the first unmatched mission
	/// entry. Example: program {MoveForward, TurnLeft} against mission {MoveForward, ExpHappy} is
	/// not longer, so it fails with ExpHappy missing.
	/// </summary>
	bool ProgramRowBlockTypesMatchMissionRow(List<BlockController> programRow, MissionBlockData[] missionRow)
	{
		// Flags for mission entries and program blocks, three slots each, so both rows are
		// expected to hold at most three blocks.
		bool[] matchFound = new bool[3];
		bool[] programRowFound = new bool[3];
		for (int i = 0; i < programRow.Count; i++)
		{
			for (int j = 0; j < missionRow.Length; j++)
			{
				if (programRow[i].blockID == missionRow[j].BlockType || (missionRow[j].BlockType == BlockID.MISSIONAnySoundBlock && BlockIsSoundType(programRow[i].blockID)))
				{
					matchFound[j] = true;
					programRowFound[i] = true;
					break;
				}
			}
		}
		// Length is checked after matching so the surplus can be named: failureBlock becomes the
		// first program block that matched no entry.
		if (programRow.Count > missionRow.Length)
		{
			Debug.Log("program row block count doesn't equal mission row block count");
			for (int i = 0; i < programRow.Count; i++)
			{
				if (!programRowFound[i])
				{
					failureBlock = programRow[i].blockID;
					Debug.Log("Extra block is " + failureBlock);
					break;
				}
			}

			failureMode = MissionFailureModes.EXTRANEOUS_BLOCKS_USED;
			return false;
		}
		for (int j = 0; j < missionRow.Length; j++)
		{
			if (!matchFound[j])
			{
				failureBlock = missionRow[j].BlockType;
				failureMode = MissionFailureModes.BLOCK_MISSING_OR_MISPLACED;
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Iteration check count for each block type
	/// </summary>
	/// <param name="programRow"></param>
	void IncrementBlockIterationValues(List<BlockController> programRow)
    {
		// Adds each block's repeat to its type's running sum for the current mission row; a type
		// seen for the first time starts at its repeat value. Called only after the row's types
		// and no-repeat rule have passed.
		foreach(BlockController controller in programRow)
        {
			if(blockIterationCountDict.ContainsKey(controller.blockID))
            {
				blockIterationCountDict[controller.blockID] += controller.repeat;
            }
			else
			{
				blockIterationCountDict.Add(controller.blockID, controller.repeat);
            }
        }
    }

    /// <summary>
    /// Super simple block matcher - use this to check a mission rows summed iteration counts against what we already have
    /// </summary>
    /// <param name="missionRow"></param>
    /// <returns></returns>
    bool CheckBlockIterationsSatisfiesMissionRow(MissionBlockData[] missionRow)
    {
		int currentValue;
		// Each mission entry's type needs a summed repeat within [minRepeat, maxRepeat]. A type
		// with no sum fails too, so an empty dictionary fails any non-empty mission row, while
		// summed types outside the row are ignored. Example: mission 29's MoveForward 2..2 passes
		// with rows of repeat 1 and 1, and fails with repeat 3.
		for (int i = 0; i < missionRow.Length; i++)
		{
			if (blockIterationCountDict.TryGetValue(missionRow[i].BlockType, out currentValue))
            {
				if (currentValue < missionRow[i].minRepeat || currentValue > missionRow[i].maxRepeat)
				{
					// The failure is recorded unconditionally, replacing any earlier failureMode.
					// CheckNextRow saves and restores around this call for that reason.
					failureMode = MissionFailureModes.INVALID_REPETITION_VALUE;
					failureBlock = missionRow[i].BlockType;
					return false;
				}
            }
			else
            {
				failureMode = MissionFailureModes.INVALID_REPETITION_VALUE;
				failureBlock = missionRow[i].BlockType;
				return false;
			}
		}
		return true;
	}
}

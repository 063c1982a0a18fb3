/*
 * Holds a static table describing what each programming block plays: a device sequence, an audio
 * playlist entry, or nothing. ProgrammingBlockInfo is an immutable value, and the constructor used
 * to build it decides which of those three forms it describes. The table has one entry per block
 * ID, and every entry here is built with the empty form, so each reports isEmpty true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class BlockSequencePlayer
{
	/// <summary>
	/// The two flags separate the three forms: isEmpty true means there is nothing to play;
	/// otherwise isAudioPlaylist true means the pnum applies, and false means the sequenceType and
	/// sequenceID pair applies. A default(ProgrammingBlockInfo) skips every constructor, so all its
	/// fields take their zero values and isEmpty reads false.
	/// </summary>
	private struct ProgrammingBlockInfo
	{
		/// <summary>
		/// Sequence form. pnum still gets a fixed value only because every readonly field must be
		/// assigned before the constructor returns, and isAudioPlaylist false marks the sequence
		/// fields as the meaningful ones.
		/// </summary>
		public ProgrammingBlockInfo(BlockID id, BLECodes.SequenceType sequenceType, Int16 sequenceID)
		{
			this._blockId = id;
			this._sequenceType = sequenceType;
			this._sequenceID = sequenceID;
			this._pnum = BLECodes.PNum.P001_BabbleBack_009b;
			this._isAudioPlaylist = false;
			this._isEmpty = false;
		}
		/// <summary>
		/// Audio playlist form. sequenceType LED and sequenceID 0 only fill the unused fields, and
		/// isAudioPlaylist true points readers at the pnum.
		/// </summary>
		public ProgrammingBlockInfo(BlockID id, BLECodes.PNum pnum)
		{
			this._blockId = id;
			this._sequenceType = BLECodes.SequenceType.LED;
			this._sequenceID = 0;
			this._pnum = pnum;
			this._isAudioPlaylist = true;
			this._isEmpty = false;
		}
		/// <summary>
		/// Empty form. It uses the same filler values as the other two constructors, so only
		/// isEmpty tells it apart from a real entry.
		/// </summary>
		public ProgrammingBlockInfo(BlockID id)
		{
			this._blockId = id;
			this._sequenceType = BLECodes.SequenceType.LED;
			this._sequenceID = 0;
			this._pnum = BLECodes.PNum.P001_BabbleBack_009b;
			this._isAudioPlaylist = false;
			this._isEmpty = true;
		}

		public BlockID blockID { get { return this._blockId; } }
		public BLECodes.SequenceType sequenceType { get { return this._sequenceType; } }
		public Boolean isAudioPlaylist { get { return this._isAudioPlaylist; } }
		public Int16 sequenceID { get { return this._sequenceID; } }
		/// <summary>
		/// Despite its name, this returns the pnum, not the sequenceType, and it carries meaning
		/// only when isAudioPlaylist is true.
		/// </summary>
		public BLECodes.PNum type { get { return this._pnum; } }
		public Boolean isEmpty { get { return this._isEmpty; } }

		// Readonly fields cannot be changed after being initialized in the struct's constructor.
		private readonly BlockID _blockId;
		private readonly BLECodes.SequenceType _sequenceType;
		private readonly Int16 _sequenceID;
		private readonly BLECodes.PNum _pnum;
		private readonly Boolean _isAudioPlaylist;
		private readonly Boolean _isEmpty;
	}
	
	/// <summary>
	/// Static and readonly only fixes the list reference; the list itself can still be changed
	/// through IList.
	/// </summary>
	private static readonly IList<ProgrammingBlockInfo> MyArray = new List<ProgrammingBlockInfo> {
		new ProgrammingBlockInfo(BlockID.None),
		new ProgrammingBlockInfo(BlockID.MoveForward),
		new ProgrammingBlockInfo(BlockID.MoveBackward),
		new ProgrammingBlockInfo(BlockID.TurnRight),
		new ProgrammingBlockInfo(BlockID.TurnLeft),
		new ProgrammingBlockInfo(BlockID.RotateRight),
		new ProgrammingBlockInfo(BlockID.RotateLeft),
		new ProgrammingBlockInfo(BlockID.ShuffleForward),
		new ProgrammingBlockInfo(BlockID.ShuffleBackward),
		new ProgrammingBlockInfo(BlockID.ShuffleInPlace),
		new ProgrammingBlockInfo(BlockID.Delay),
		new ProgrammingBlockInfo(BlockID.Loop),
		new ProgrammingBlockInfo(BlockID.ExpAffection),
		new ProgrammingBlockInfo(BlockID.ExpDance),
		new ProgrammingBlockInfo(BlockID.ExpFearful),
		new ProgrammingBlockInfo(BlockID.ExpHappy),
		new ProgrammingBlockInfo(BlockID.ExpLaughing),
		new ProgrammingBlockInfo(BlockID.ExpLightChange),
		new ProgrammingBlockInfo(BlockID.ExpLightFlash),
		new ProgrammingBlockInfo(BlockID.ExpMusic),
		new ProgrammingBlockInfo(BlockID.ExpRandom),
		new ProgrammingBlockInfo(BlockID.ExpSad),
		new ProgrammingBlockInfo(BlockID.ExpSurprise),
		new ProgrammingBlockInfo(BlockID.WhenForceDetected),
		new ProgrammingBlockInfo(BlockID.WhenKnobPushed),
		new ProgrammingBlockInfo(BlockID.WhenKnobSelected),
		new ProgrammingBlockInfo(BlockID.WhenMusicDetected),
		new ProgrammingBlockInfo(BlockID.WhenObjectDetected),
		new ProgrammingBlockInfo(BlockID.WhenSharpSound),
		new ProgrammingBlockInfo(BlockID.WhenSpeechDetected),
		new ProgrammingBlockInfo(BlockID.UnlockAlarm),
		new ProgrammingBlockInfo(BlockID.UnlockCelebratoryDance),
		new ProgrammingBlockInfo(BlockID.UnlockDataProbe),
		new ProgrammingBlockInfo(BlockID.UnlockEscape),
		new ProgrammingBlockInfo(BlockID.UnlockProcessorMeltdown),
		new ProgrammingBlockInfo(BlockID.UnlockScanner),
		new ProgrammingBlockInfo(BlockID.UnlockSystemOverload),
		new ProgrammingBlockInfo(BlockID.UnlockCharLuke),
		new ProgrammingBlockInfo(BlockID.UnlockCharPrincessLeia),
		new ProgrammingBlockInfo(BlockID.UnlockCharFinn),
		new ProgrammingBlockInfo(BlockID.UnlockCharC3PO),
		new ProgrammingBlockInfo(BlockID.UnlockCharHanSolo),
		new ProgrammingBlockInfo(BlockID.UnlockCharObiWan),
		new ProgrammingBlockInfo(BlockID.UnlockCharJawa),
		new ProgrammingBlockInfo(BlockID.UnlockCharDarthVader),
		new ProgrammingBlockInfo(BlockID.UnlockCharBB8),
		new ProgrammingBlockInfo(BlockID.UnlockCharRey),
		new ProgrammingBlockInfo(BlockID.UnlockCharChewbacca),
		new ProgrammingBlockInfo(BlockID.UnlockCharKylo)
	};
}

/// <summary>
/// Counts the motor, LED and high-level sequences and the audio playlists started through the BLE
/// manager, and raises OnSequencesAndPlaylistsEnded once every counted item has reported its end.
/// Each start packs the item's type and index into a uint key. Only if the manager accepts the
/// request does that key's count rise in _outstandingSequenceDict. The manager's end events lower
/// the count, and removing the last key fires the event. High-level sequences listed in
/// _substituteSequenceLookupDictionary are not counted themselves; the motor sequences and
/// playlists they map to are counted in their place. ClearPending empties the counts without
/// raising the event.
/// </summary>
public class SequenceManagerBLE {
    
    /// <summary>
    /// Type tag shifted into the upper 16 bits of playlist keys. Playlist keys stay apart from
    /// sequence keys only while no BLECodes.SequenceType member has this same numeric value.
    /// </summary>
    const byte PLAYLIST_TYPE = 8;
    
    /// <summary>
    /// Maps a high-level sequence key to the keys counted in its place when it starts, mixing
    /// playlist keys (tagged with PLAYLIST_TYPE) and motor sequence keys. Array order carries no
    /// meaning, since each element only raises a count. An entry that lists the same key twice, as
    /// the eHL_Startled_3 entry does with its playlist, raises that count by 2, so two end
    /// notifications for that playlist are needed before it clears. The eHL_App_Drive_Surprise_1
    /// entry calls MakeKeyFromAudioPlaylistIndex directly, which yields the same key as the PNum
    /// overload of MakeKeyFromSequenceID.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<uint, uint[]> _substituteSequenceLookupDictionary = new System.Collections.Generic.Dictionary<uint, uint[]>{
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Talk_3 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P022_BabbleBack_060 ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Talk_3 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Babble_Back_60 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P038_BabbleBack_071 ), MakeKeyFromSequenceID( BLECodes.MotorSequence.Babble_Back_60 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Laugh_5 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P104_BabbleBack_011b ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Laugh_5 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Happy_3 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P028_BabbleBack_027c ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Happy_3 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Affection_7 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P118_BabbleBack_021a ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Affection_7 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Happy_9 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P149_WakeUp2 ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Happy_9 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Startled_11 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Startled_11 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Surprise_9 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Surprise_9 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Surprise_10 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Surprise_10 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Startled_1 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P091_BabbleBack_034a ), MakeKeyFromSequenceID( BLECodes.MotorSequence.Startled_1 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Afraid_4 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P068_BabbleBack_062 ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Afraid_4 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Startled_6 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P096_BabbleBack_100 ), MakeKeyFromSequenceID( BLECodes.MotorSequence.Startled_6 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Startled_3 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P093_BabbleBack_041 ), MakeKeyFromSequenceID( BLECodes.PNum.P093_BabbleBack_041 ), MakeKeyFromSequenceID( BLECodes.MotorSequence.Startled_3 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Afraid_3 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P067_BabbleBack_015c ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Afraid_3 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Startled_13 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P103_Droid_Startled04 ), MakeKeyFromSequenceID( BLECodes.MotorSequence.Startled_13 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Startled_8 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P098_BabbleBack_102 ), MakeKeyFromSequenceID( BLECodes.MotorSequence.Startled_8 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Intruder_Alarm_Loop_1 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P144_SFX_IntruderAlarm02_Loop ), MakeKeyFromSequenceID( BLECodes.MotorSequence.Intruder_Alarm_Loop_1 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Surprise_2 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Surprise_2 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Surprise_1 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Surprise_1 ), MakeKeyFromAudioPlaylistIndex( BLECodes.PNum.P005_BabbleBack_023 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Startled_9 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Startled_9 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Affection_10 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Affection_10 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Happy_8 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Happy_8 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Look_Around_1 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Look_Around_1 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Affection_1 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P159_SFX_Whistle04 ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Affection_1 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Babble_Back_3 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P114_BabbleBack_016b ), MakeKeyFromSequenceID( BLECodes.MotorSequence.Babble_Back_3 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Startled_7 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P097_BabbleBack_101 ), MakeKeyFromSequenceID( BLECodes.MotorSequence.Startled_7 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Affection_4 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P073_BabbleBack_110 ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Affection_4 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Affection_2 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P018_BabbleBack_097 ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Affection_2 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Happy_6 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P059_BabbleBack_015d ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Happy_6 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Affection_8 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P122_BabbleBack_027b ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Affection_8 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Babble_Back_20 ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P131_BabbleBack_054 ), MakeKeyFromSequenceID( BLECodes.MotorSequence.Babble_Back_20 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Songs_2 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Songs_2 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Songs_3 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Songs_3 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Songs_4 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Songs_4 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Songs_5 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Songs_5 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Songs_6 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Songs_6 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Songs_7 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Songs_7 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Songs_8 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Songs_8 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Songs_9 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Songs_9 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Laugh_1 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Laugh_1 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Laugh_2 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Laugh_2 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Laugh_3 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Laugh_3 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Laugh_4 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Laugh_4 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Laugh_6 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Laugh_6 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Laugh_7 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Laugh_7 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Laugh_8 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Laugh_8 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Laugh_9 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Laugh_9 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Laugh_10 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Laugh_10 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Happy_1 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Happy_1 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Happy_2 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Happy_2 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Happy_4 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Happy_4 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Happy_5 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Happy_5 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Excited_To_Dance_10 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Excited_To_Dance_10 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Happy_10 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Happy_10 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Sad_1 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Sad_1 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Sad_2 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Sad_2 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Sad_3 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Sad_3 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Sad_4 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Sad_4 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Sad_5 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Sad_5 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Sad_6 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Sad_6 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Sad_7 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Sad_7 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Sad_8 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Sad_8 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Sad_9 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Sad_9 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Sad_10 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Sad_10 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Surprise_3 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Surprise_3 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Surprise_4 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Surprise_4 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Surprise_8 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Surprise_8 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Afraid_2 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Afraid_2 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Afraid_10 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Afraid_10 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Startled_2 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Startled_2 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Startled_4 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Startled_4 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Startled_5 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Startled_5 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Startled_10 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Startled_10 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Startled_12 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Startled_12 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Affection_3 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Affection_3 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Affection_5 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Affection_5 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Affection_6 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Affection_6 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Affection_9 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Affection_9 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Babble_Back_17 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Babble_Back_17 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_Look_Around_5 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.Look_Around_5 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Talk_2 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Talk_2 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Talk_4 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Talk_4 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Talk_5 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Talk_5 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Talk_6 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Talk_6 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Talk_7 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Talk_7 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Talk_8 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Talk_8 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Drive_Talk_9 ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Drive_Talk_9 ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Blk_Alarm ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P171_Unlock_Alarm ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Blk_Alarm ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Blk_Scan ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Blk_Scan ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Blk_Overload ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P175_Unlock_Overload ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Blk_Overload ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Blk_Celebrate ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P174_Unlock_Celebrate ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Blk_Celebrate ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Blk_Berserk ), new uint[] { MakeKeyFromSequenceID( BLECodes.PNum.P177_Unlock_Berserk ), MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Blk_Berserk ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Blk_Interface ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Blk_Interface ) } },
		{ MakeKeyFromSequenceID( BLECodes.HLSequence.eHL_App_Blk_Runaway ), new uint[] { MakeKeyFromSequenceID( BLECodes.MotorSequence.App_Blk_Runaway ) } },
	};
    
    
    /// <summary>
    /// Outstanding count per key: how many accepted starts have not yet been matched by an end
    /// notification. Keys are removed when their count reaches zero, so every stored count is at
    /// least 1 and an empty dictionary means nothing is pending.
    /// </summary>
    System.Collections.Generic.Dictionary<uint, short> _outstandingSequenceDict;
    
    
    public delegate void EndNotificationCallback();
    /// <summary>
    /// Raised from DecrementItem, with no arguments, at the moment the last outstanding key is
    /// removed. It is not raised by ClearPending, nor by an end notification that arrives when the
    /// dictionary is already empty.
    /// </summary>
    public event EndNotificationCallback OnSequencesAndPlaylistsEnded;

    /// <summary>
    /// Subscribes this instance's EndSequence and EndPlaylist to the shared BLEManager end events,
    /// so every end notification from the manager reaches DecrementItem. Each further instance adds
    /// its own pair of handlers and keeps its own separate counts.
    /// </summary>
    public SequenceManagerBLE()
    {
        _outstandingSequenceDict = new System.Collections.Generic.Dictionary<uint, short>();
        
        BLEManager.Instance.OnSequenceEnded += EndSequence;
        BLEManager.Instance.OnPlaylistEnded += EndPlaylist;
    }

    /// <summary>
    /// Forgets all outstanding counts without raising OnSequencesAndPlaylistsEnded. End
    /// notifications that arrive afterwards for those items find no key and are only logged.
    /// </summary>
    public void ClearPending()
    {
        _outstandingSequenceDict.Clear();
        return;
    }

    /// <summary>
    /// True while at least one started item has not ended. A plain Count test is enough because
    /// DecrementItem removes each key as its count reaches zero.
    /// </summary>
    public bool IsSequencePending()
    {
        if( _outstandingSequenceDict.Count > 0 )
            return true;

        return false;
    }

    /// <summary>
    /// Packs a sequence into one key: the index fills the low 16 bits and the type's numeric value
    /// is shifted into the upper 16. For example, a type value of 2 with index 5 gives 0x00020005
    /// (131077).
    /// </summary>
    static uint MakeKeyFromTypeAndIndex(BLECodes.SequenceType type, ushort index)
    {
        uint thisKey = index;
        thisKey |= ((uint)type) << 16;

        return thisKey;
    }

    /// <summary>
    /// Builds a playlist key the same way, with PLAYLIST_TYPE in the upper bits. A playlist whose
    /// enum value is 22 gives (8 &lt;&lt; 16) | 22 = 0x00080016 (524310). The whole enum value is
    /// OR-ed in, so only values below 65536 leave the type bits untouched.
    /// </summary>
    static uint MakeKeyFromAudioPlaylistIndex(BLECodes.PNum index)
    {
        uint thisKey = (uint)index;
        thisKey |= (PLAYLIST_TYPE) << 16;

        return thisKey;
    }

    /// <summary>
    /// Asks the BLE manager to play the playlist and counts it as outstanding only when the manager
    /// reports success. On false nothing is recorded, so no end notification is awaited for it.
    /// </summary>
    public bool StartAudioPlaylist(BLECodes.PNum playlistIndex)
    {
        uint thisKey = MakeKeyFromAudioPlaylistIndex(playlistIndex);
        if (BLEManager.Instance.PlayPlaylist(playlistIndex))
        {
            IncrementItem(thisKey);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The key comes from MakeKeyFromTypeAndIndex, the same helper EndSequence uses, so a start and
    /// its later end notification land on the same dictionary entry. The count is raised only after
    /// the manager accepts the start, and it passes through IncrementItem's substitute lookup.
    /// </summary>
    public bool StartSequence(BLECodes.SequenceType type, ushort index)
    {
        uint thisKey = MakeKeyFromTypeAndIndex(type, index);
        if (BLEManager.Instance.StartSequence(type, index))
        {
            IncrementItem(thisKey);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Typed shortcuts: each casts its enum to ushort and fixes the SequenceType, so callers cannot
    /// pair an index with the wrong type. For a high-level sequence that appears in the substitute
    /// table, the count lands on its substitute keys rather than on its own key.
    /// </summary>
    public bool StartSequence(BLECodes.HLSequence index)
    {
        return StartSequence(BLECodes.SequenceType.HIGH_LEVEL, (ushort)index);
    }

    public bool StartSequence(BLECodes.LEDSequence index)
    {
        return StartSequence(BLECodes.SequenceType.LED, (ushort)index);
    }

    public bool StartSequence(BLECodes.MotorSequence index)
    {
        return StartSequence(BLECodes.SequenceType.MOTOR, (ushort)index);
    }

    /// <summary>
    /// Raises one key's count, adding the key at 1 on first sight. TryGetValue resets value to 0
    /// when the key is missing, so the initial 1 is never used; the Add branch sets the starting
    /// count itself.
    /// </summary>
    private void IncrementItemInner(uint key)
    {
        short value = 1;
        if (!_outstandingSequenceDict.TryGetValue(key, out value))
        {
            _outstandingSequenceDict.Add(key, 1);
        }
        else
        {
            value += 1;
            _outstandingSequenceDict[key] = value;
        }
        
        BluetoothLEHardwareInterface.Log("Incremented sequence value for key: " + key);
    }
    
    /// <summary>
    /// Applies the substitute table. When the key is a listed high-level sequence, each listed key
    /// is raised once per occurrence and the original key is not stored at all; any other key is
    /// raised directly. For example, starting eHL_Startled_1 raises its P091_BabbleBack_034a
    /// playlist key and its Startled_1 motor key to 1 each.
    /// </summary>
    private void IncrementItem(uint key)
    {
        uint[] substituteKeys;
        if (_substituteSequenceLookupDictionary.TryGetValue(key, out substituteKeys))
        {
            for(int i=0;i<substituteKeys.Length;++i)
                IncrementItemInner(substituteKeys[i]);
            // Returning here keeps the high-level key itself out of the dictionary, so an end
            // notification for that high-level sequence finds nothing and is only logged.
            // Completion is judged from the substitute keys alone.
            return;
        }
        
        IncrementItemInner(key);
    }
    
    /// <summary>
    /// Lowers one key's count on an end notification. A key that is not present (never started,
    /// counted under substitute keys instead, or dropped by ClearPending) is logged and ignored, so
    /// no stored count goes below 1.
    /// </summary>
    private void DecrementItem(uint key)
    {
        short value = 0;
        if (_outstandingSequenceDict.TryGetValue(key, out value))
        {
            value -= 1;
            BluetoothLEHardwareInterface.Log("Decremented sequence value for key: " + key + " with value: " + value);
            // At zero the key is removed rather than stored. Example: starting eHL_Startled_3
            // leaves its playlist key at 2 and its motor key at 1. The motor end removes the motor
            // key, the first playlist end leaves 1, and the second playlist end removes the last
            // key.
            if (value <= 0)
            {
                BluetoothLEHardwareInterface.Log("removing key from outstanding dictionary");
                _outstandingSequenceDict.Remove(key);
                // The event fires only on the transition to empty, from inside the end handler
                // that removed the last key. Its handlers run before DecrementItem returns.
                if (!IsSequencePending())
                {
                    BluetoothLEHardwareInterface.Log("outstanding dictionary now empty");
                    if (OnSequencesAndPlaylistsEnded != null)
                        OnSequencesAndPlaylistsEnded();
                }
            }
            else
            {
                _outstandingSequenceDict[key] = value;
            }
            
        }
        else
        {
            BluetoothLEHardwareInterface.Log("No Sequence started with key: " + key);
        }
        return;
    }
    
    /// <summary>
    /// Handler for BLEManager.OnSequenceEnded: rebuilds the key from the type and index exactly as
    /// StartSequence did, then lowers its count.
    /// </summary>
    public void EndSequence(BLECodes.SequenceType type, ushort index)
    {
        uint key = MakeKeyFromTypeAndIndex(type, index);
        DecrementItem(key);
    }

    /// <summary>
    /// Handler for BLEManager.OnPlaylistEnded. It uses the playlist key format, so it matches keys
    /// counted by StartAudioPlaylist or by playlist entries in the substitute table.
    /// </summary>
    public void EndPlaylist(BLECodes.PNum playlistIndex)
    {
        uint key = MakeKeyFromAudioPlaylistIndex(playlistIndex);
        DecrementItem(key);
    }

	/// <summary>
	/// Public key builders for each sequence enum. The substitute table uses them, and callers can
	/// use them to compare against the keys this class stores. Each one only fixes the SequenceType
	/// passed to MakeKeyFromTypeAndIndex.
	/// </summary>
	public static uint MakeKeyFromSequenceID( BLECodes.HLSequence HLSequence )
	{
		return( MakeKeyFromTypeAndIndex( 
			BLECodes.SequenceType.HIGH_LEVEL, 
			(ushort)HLSequence ) );
	}

	public static uint MakeKeyFromSequenceID( BLECodes.MotorSequence MotorSequence )
	{
		return( MakeKeyFromTypeAndIndex( 
			BLECodes.SequenceType.MOTOR, 
			(ushort)MotorSequence ) );
	}

	public static uint MakeKeyFromSequenceID( BLECodes.LEDSequence LEDSequence )
	{
		return( MakeKeyFromTypeAndIndex( 
			BLECodes.SequenceType.LED, 
			(ushort)LEDSequence ) );
	}

    /// <summary>
    /// Returns a playlist key tagged with PLAYLIST_TYPE rather than a SequenceType-based key, so
    /// audio entries in the substitute table match what EndPlaylist decrements.
    /// </summary>
    public static uint MakeKeyFromSequenceID(BLECodes.PNum phraseID)
    {
        return (MakeKeyFromAudioPlaylistIndex(phraseID));
    }


}

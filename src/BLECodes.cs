/*
 * Defines the shared vocabulary for messages between the app and the toy: fixed two-byte commands,
 * an opcode enum for each direction, stop flags, numeric id enums for high-level, LED, motor and
 * audio sequences, a 16-entry table from sensor code to camera position, and curated arrays of
 * sequence ids. Everything useful is static, and the MonoBehaviour's Start and Update are empty,
 * so callers reach it through the class name and need no instance. Three static pickers choose one
 * element from an array with UnityEngine.Random.Range, whose int overload excludes its upper
 * bound, so any index from 0 to Length - 1 can come up. The drive arrays and the per-character
 * arrays are public static fields without readonly, so any caller can replace them or change their
 * entries, and the pickers use whatever is stored when they run. Static field initializers run in
 * textual order, which is why the per-character arrays sit above the table that gathers them.
 */
using UnityEngine;

public class BLECodes : MonoBehaviour {

	/// <summary>
	/// Base for the mMotorSequences ids: its first member takes this value and the rest count up by
	/// one, so the nine members run from 1000 to 1008. That keeps them above 477, the top value of
	/// both HLSequence and MotorSequence, so those numbers never overlap. The constant is a short,
	/// and the compiler converts it implicitly to the int that underlies the enum; a value above
	/// 32767 would not compile as a short.
	/// </summary>
	private const short SEQ_MANUAL_START_INDEX = 1000;

	/// <summary>
	/// Each of these three fixed commands is two bytes, and the first byte, 0x50, is the value of
	/// App2ToyOpcodes.APP_MODE_SIGNAL, so all three are that opcode followed by one byte that
	/// selects the action. readonly fixes only which array the field points to: the bytes inside
	/// can still be overwritten by any code, and every sender using the field would then send the
	/// changed bytes.
	/// </summary>
	public static readonly byte[] PowerDown = {0x50, 0x91};
	/// <summary>
	/// Shares the 0x50 lead byte with the other two commands, so only the second byte tells the
	/// three apart; giving two of them the same second byte would make them identical on the wire.
	/// </summary>
	public static readonly byte[] KeepAlive = {0x50, 0x8D};
	/// <summary>
	/// toy2AppOpcodes also lists 0x50 as APP_MODE_SIGNAL, so the same lead byte names this kind of
	/// message in both directions.
	/// </summary>
	public static readonly byte[] EndAppMode = {0x50, 0x8C};

	/// <summary>
	/// Opcode values for messages the app sends; every value fits in one byte, the highest being
	/// 0x50. The values are not contiguous: 0x16 and 0x19 through 0x1F have no name here. Several
	/// numbers are reused by toy2AppOpcodes with other meanings, such as 0x10 (PLAY_AUDIO_SEQUENCE
	/// outbound, PLAYLIST_ENDED inbound) and 0x17 (PLAY_SEQUENCE outbound, SEQUENCE_LIST_ENDED
	/// inbound), so a raw byte has to be read with the enum that matches its direction.
	/// </summary>
	public enum App2ToyOpcodes
	{
		PLAY_AUDIO_SEQUENCE = 0x10,
		SET_PLAYLIST_VARS = 0x11,
		MOTOR1_GOTO_POSITION = 0x12,
		HEAD_GOTO_POSITION = 0x13,
		MOTOR2_RUN = 0x14,
		LED_DUTY = 0x15,
		PLAY_SEQUENCE = 0x17,
		STOP_SEQUENCE = 0x18,
		/// <summary>
		/// REQUEST_INPUT_STATE, REQUEST_LVD_VALUE and CHECK_TOY_VOLUME use 0x20, 0x21 and 0x22, the
		/// same numbers as SEND_INPUT_STATE, INDICATE_LVD_VOLTAGE and CHECK_VOLUME_RESPONSE in
		/// toy2AppOpcodes, so each of these outbound names and its inbound partner carry one opcode
		/// number.
		/// </summary>
		REQUEST_INPUT_STATE = 0x20,
		REQUEST_LVD_VALUE = 0x21,
		CHECK_TOY_VOLUME = 0x22,
		SET_TOY_VOLUME = 0x23,
		APP_MODE_SIGNAL = 0x50
	};

	/// <summary>
	/// Opcode values for messages the toy sends, from 0x10 to 0x62 with gaps. 0x16, 0x1B and 0x60
	/// through 0x62 appear only here, while 0x11 through 0x15, 0x18 and 0x23 appear only in
	/// App2ToyOpcodes. The underlying type is int, so comparing a received byte with a member needs
	/// a cast on one side.
	/// </summary>
	public enum toy2AppOpcodes
	{
		PLAYLIST_ENDED = 0x10,
		IR_DISTANCE = 0x16,
		SEQUENCE_LIST_ENDED = 0x17,
		MIC_EVENT = 0x1B,
		SEND_INPUT_STATE = 0x20,
		INDICATE_LVD_VOLTAGE = 0x21,
		CHECK_VOLUME_RESPONSE = 0x22,
		APP_MODE_SIGNAL = 0x50,
		/// <summary>
		/// SEND_DEBUG_STRING, SEND_LOG_STRING and SEND_ERROR_STRING take the three consecutive
		/// values 0x60, 0x61 and 0x62, so a test for any of the three can check that range.
		/// </summary>
		SEND_DEBUG_STRING = 0x60,
		SEND_LOG_STRING = 0x61,
		SEND_ERROR_STRING = 0x62
	};

	/// <summary>
	/// Bit flags, one per player, each a distinct power of two from 0x1 to 0x20, so any set of them
	/// can be ORed into one value, and all six together make 0x3F, which still fits in a byte.
	/// Example: MotorSequence | Motor2 is 0x04 | 0x10 = 0x14, which is 20. The enum has no [Flags]
	/// attribute, so ToString on a combined value such as 20 prints the number rather than member
	/// names.
	/// </summary>
	public enum StopSequenceFlags
	{
		HLSequence = 0x1,
		LEDSequence = 0x2,
		MotorSequence = 0x4,
		Motor1 = 0x8,
		Motor2 = 0x10,
		AudioPlayList = 0x20
	};

	/// <summary>
	/// Stop flags for several sequence players at once.
	/// </summary>
	public static class SEQUENCING_PLAYER_ID_FLAGS
	{
		/// <summary>
		/// Evaluates at compile time to 0x04 | 0x10 = 0x14, decimal 20. The explicit byte cast is
		/// needed because ORing two enum members yields the enum type; the constant conversion
		/// compiles because 20 is within 0..255. Any mix of the six defined flags stays at or below
		/// 0x3F, so adding one to this expression keeps it a valid byte.
		/// </summary>
		public const byte MOTOR_AND_MOTOR2 = (byte)(StopSequenceFlags.MotorSequence | StopSequenceFlags.Motor2);
	}

	/// <summary>
	/// High-level sequences that the code-breaking game plays, under its own names: the win dance
	/// and the arm reaching into the dial (the unlock blocks' celebratory dance and data probe).
	/// </summary>
	public static class MovementSequence
	{
		/// <summary>
		/// Stores HLSequence value 13 as a ushort, the element type of the drive arrays and the
		/// return type of GetRandomDriveSequence, so it can go wherever those ids go without
		/// another cast. Being const, the number is copied into every assembly compiled against it,
		/// so renumbering HLSequence also means rebuilding those callers.
		/// </summary>
		public const ushort HappyDance_Compete = (ushort)HLSequence.eHL_App_Blk_Celebrate;
		/// <summary>
		/// Value 14, the id right after the celebrate one; these are HLSequence numbers, though
		/// LEDSequence and MotorSequence happen to give their App_Blk_Celebrate and
		/// App_Blk_Interface members the same 13 and 14.
		/// </summary>
		public const ushort Skynet_Reveal_Intro = (ushort)HLSequence.eHL_App_Blk_Interface;
	}
	
	/// <summary>
	/// Members take the implicit values 0, 1 and 2 in declaration order, so inserting or reordering
	/// a member changes the number of each member after it. The names line up with the three id
	/// enums in this class: LEDSequence, MotorSequence and HLSequence.
	/// </summary>
	public enum SequenceType
	{
		LED,
		MOTOR,
		HIGH_LEVEL
	};
	
	/// <summary>
	/// LEFT, CENTER and RIGHT are 0, 1 and 2 by declaration order, and LEFT is also the default of
	/// an unset field of this type; any code that stores or sends the number depends on that order.
	/// </summary>
	public enum HeadPositions
	{
		LEFT,
		CENTER,
		RIGHT
	}
	
	/// <summary>
	/// STOP is the first member and so is 0, which is also what a default-initialized
	/// MotorDirection holds: a field of this type that is never assigned reads as STOP. CW_FORWARD
	/// is 1 and CCW_BACKWARD is 2.
	/// </summary>
	public enum MotorDirection
	{
		STOP,
		CW_FORWARD,
		CCW_BACKWARD
	}
	
	/// <summary>
	/// RED is 0, so a default-initialized LED_COLOR is RED rather than OFF; code that expects an
	/// unset field to mean off would get red. BLUE is 1 and OFF is 2.
	/// </summary>
	public enum LED_COLOR
	{
		RED,
		BLUE,
		OFF
	}

	/* Camera method uses the 3-bit Gray Code constructed from HAL inputs from mSensor_Cam(s) to construct triplets of camera positions. Positions are
	 * referenced from the point of reference (ie: Overhead camera is third in triplets) (ie: mCamArmPivotUpright is third in triplet {CAM8_PIVOT_LEFT, 0x0, CAM3_PIVOT_LEFT_UPRIGHT}).
	 * Most valid positions can be reached with only one flip of a sensor. In the case of CAM4_DRIVE_UPRIGHT and CAM7_DRIVE multiple flips are required. This
	 * could be construed as two valid combinations forming the same position or a state that should be avoided. App uses a sine diagram to approximate a 
	 * clockwise cycle of rotating a light (though it may not be guaranteed that the bits flip in this order), which would only affect these two potential states
	 * that require multiple bit flips. */
	public static readonly MajorCamPosition[] GrayCode2CamPositionLookup = 
	{/*  000            001              010                   011                   100                      101                      110          111  */
		MajorCamPosition.CAM1_HEAD, MajorCamPosition.CAM_INVALID, MajorCamPosition.CAM_INVALID, MajorCamPosition.CAM2_HEAD, MajorCamPosition.CAM_INVALID, MajorCamPosition.CAM4_DRIVE_UPRIGHT, 
		MajorCamPosition.CAM3_PIVOT_LEFT_UPRIGHT, MajorCamPosition.CAM_INVALID, MajorCamPosition.CAM_INVALID, MajorCamPosition.CAM8_PIVOT_LEFT, MajorCamPosition.CAM7_DRIVE, MajorCamPosition.CAM_INVALID, 
		MajorCamPosition.CAM5_PIVOT_RIGHT_UPRIGHT, MajorCamPosition.CAM_INVALID, MajorCamPosition.CAM_INVALID, MajorCamPosition.CAM6_PIVOT_RIGHT
	};
	
	/// <summary>
	/// CAM_INVALID is first, so it is 0 and the default of the type. GrayCode2CamPositionLookup
	/// maps an index to these members: it has 16 entries, so indexes 0 to 15 are defined and any
	/// other throws IndexOutOfRangeException. Eight entries (indexes 1, 2, 4, 7, 8, 11, 13, 14) are
	/// CAM_INVALID, and each of the eight named positions appears exactly once. Traced: index 3
	/// gives CAM2_HEAD, index 10 gives CAM7_DRIVE, index 12 gives CAM5_PIVOT_RIGHT_UPRIGHT. The
	/// table is declared above this enum, which is fine because enum members are compile-time
	/// constants.
	/// </summary>
	public enum MajorCamPosition
	{
		CAM_INVALID,
		CAM1_HEAD,
		CAM2_HEAD,
		CAM3_PIVOT_LEFT_UPRIGHT,
		CAM4_DRIVE_UPRIGHT,
		CAM5_PIVOT_RIGHT_UPRIGHT,
		CAM6_PIVOT_RIGHT,
		CAM7_DRIVE,
		CAM8_PIVOT_LEFT
	};

	//Drive Sequences
	public static ushort[] DriveSequence_Laughing 		= { (ushort)HLSequence.eHL_App_Drive_Laugh_1, (ushort)HLSequence.eHL_App_Drive_Laugh_2, (ushort)HLSequence.eHL_App_Drive_Laugh_3, (ushort)HLSequence.eHL_App_Drive_Laugh_4, (ushort)HLSequence.eHL_App_Drive_Laugh_5, (ushort)HLSequence.eHL_App_Drive_Laugh_6, (ushort)HLSequence.eHL_App_Drive_Laugh_7, (ushort)HLSequence.eHL_App_Drive_Laugh_8, (ushort)HLSequence.eHL_App_Drive_Laugh_9, (ushort)HLSequence.eHL_App_Drive_Laugh_10 };
	/// <summary>
	/// Ten ids that GetRandomDriveSequence draws from for Happy. HLSequence has no
	/// eHL_App_Drive_Happy_7, so the seventh slot holds eHL_Excited_To_Dance_10 (369) while the
	/// other nine are eHL_App_Drive_Happy ids. Each entry is cast to ushort because the array is
	/// ushort while the enum is int, and every HLSequence value (0 to 477) fits. These drive arrays
	/// are public and not readonly, so other code can swap one out and the picker will then draw
	/// from the new array.
	/// </summary>
	public static ushort[] DriveSequence_Happy 			= { (ushort)HLSequence.eHL_App_Drive_Happy_1, (ushort)HLSequence.eHL_App_Drive_Happy_2, (ushort)HLSequence.eHL_App_Drive_Happy_3, (ushort)HLSequence.eHL_App_Drive_Happy_4, (ushort)HLSequence.eHL_App_Drive_Happy_5, (ushort)HLSequence.eHL_App_Drive_Happy_6, (ushort)HLSequence.eHL_Excited_To_Dance_10, (ushort)HLSequence.eHL_App_Drive_Happy_8, (ushort)HLSequence.eHL_App_Drive_Happy_9, (ushort)HLSequence.eHL_App_Drive_Happy_10 };
	/// <summary>
	/// Holds all ten eHL_App_Drive_Sad ids in suffix order 1 to 10. The enum numbers this group in
	/// text order (Sad_1 = 293, Sad_10 = 294, Sad_2 = 295), so the array's values are 293, then 295
	/// up to 302, then 294.
	/// </summary>
	public static ushort[] DriveSequence_Sad 			= { (ushort)HLSequence.eHL_App_Drive_Sad_1, (ushort)HLSequence.eHL_App_Drive_Sad_2, (ushort)HLSequence.eHL_App_Drive_Sad_3, (ushort)HLSequence.eHL_App_Drive_Sad_4, (ushort)HLSequence.eHL_App_Drive_Sad_5, (ushort)HLSequence.eHL_App_Drive_Sad_6, (ushort)HLSequence.eHL_App_Drive_Sad_7, (ushort)HLSequence.eHL_App_Drive_Sad_8, (ushort)HLSequence.eHL_App_Drive_Sad_9, (ushort)HLSequence.eHL_App_Drive_Sad_10 };
	/// <summary>
	/// HLSequence has eHL_App_Drive_Surprise 1 to 4 and 8 to 10 only, so slots five to seven hold
	/// eHL_Startled_9, 10 and 11 (473, 462, 463); a random pick is a startled sequence three times
	/// in ten.
	/// </summary>
	public static ushort[] DriveSequence_Surprise 		= { (ushort)HLSequence.eHL_App_Drive_Surprise_1, (ushort)HLSequence.eHL_App_Drive_Surprise_2, (ushort)HLSequence.eHL_App_Drive_Surprise_3, (ushort)HLSequence.eHL_App_Drive_Surprise_4, (ushort)HLSequence.eHL_Startled_9, (ushort)HLSequence.eHL_Startled_10, (ushort)HLSequence.eHL_Startled_11, (ushort)HLSequence.eHL_App_Drive_Surprise_8, (ushort)HLSequence.eHL_App_Drive_Surprise_9, (ushort)HLSequence.eHL_App_Drive_Surprise_10 };
	/// <summary>
	/// Only four eHL_App_Drive_Afraid ids exist (2, 3, 4 and 10), so the other six slots hold
	/// eHL_Startled ids 1, 4, 5, 6, 12 and 13, and a random pick is a startled sequence six times
	/// in ten.
	/// </summary>
	public static ushort[] DriveSequence_Afraid 		= { (ushort)HLSequence.eHL_Startled_1, (ushort)HLSequence.eHL_App_Drive_Afraid_2, (ushort)HLSequence.eHL_App_Drive_Afraid_3, (ushort)HLSequence.eHL_App_Drive_Afraid_4, (ushort)HLSequence.eHL_Startled_4, (ushort)HLSequence.eHL_Startled_5, (ushort)HLSequence.eHL_Startled_6, (ushort)HLSequence.eHL_Startled_12, (ushort)HLSequence.eHL_Startled_13, (ushort)HLSequence.eHL_App_Drive_Afraid_10 };
	/// <summary>
	/// All ten eHL_App_Drive_Affection ids, values 260 to 269; because the enum orders them by
	/// text, the tenth slot, Affection_10, is 261.
	/// </summary>
	public static ushort[] DriveSequence_Affection 		= { (ushort)HLSequence.eHL_App_Drive_Affection_1, (ushort)HLSequence.eHL_App_Drive_Affection_2, (ushort)HLSequence.eHL_App_Drive_Affection_3, (ushort)HLSequence.eHL_App_Drive_Affection_4, (ushort)HLSequence.eHL_App_Drive_Affection_5, (ushort)HLSequence.eHL_App_Drive_Affection_6, (ushort)HLSequence.eHL_App_Drive_Affection_7, (ushort)HLSequence.eHL_App_Drive_Affection_8, (ushort)HLSequence.eHL_App_Drive_Affection_9, (ushort)HLSequence.eHL_App_Drive_Affection_10 };
	/// <summary>
	/// Eight entries, not ten, so GetRandomDriveSequence calls Random.Range(0, 8) and each of
	/// eHL_Songs_2 to eHL_Songs_9 (453 to 460) has a one in eight chance. The picker reads Length
	/// at call time, so the size can change without touching the switch.
	/// </summary>
	public static ushort[] DriveSequence_Dance 			= { (ushort)HLSequence.eHL_Songs_2, (ushort)HLSequence.eHL_Songs_3, (ushort)HLSequence.eHL_Songs_4, (ushort)HLSequence.eHL_Songs_5, (ushort)HLSequence.eHL_Songs_6, (ushort)HLSequence.eHL_Songs_7, (ushort)HLSequence.eHL_Songs_8, (ushort)HLSequence.eHL_Songs_9 };
	/// <summary>
	/// HLSequence has eHL_App_Drive_Talk 2 to 9 only; the first slot is eHL_Babble_Back_17 (323)
	/// and the last is eHL_Look_Around_5 (413), keeping the array at ten entries.
	/// </summary>
	public static ushort[] DriveSequence_Talk 			= { (ushort)HLSequence.eHL_Babble_Back_17, (ushort)HLSequence.eHL_App_Drive_Talk_2, (ushort)HLSequence.eHL_App_Drive_Talk_3, (ushort)HLSequence.eHL_App_Drive_Talk_4, (ushort)HLSequence.eHL_App_Drive_Talk_5, (ushort)HLSequence.eHL_App_Drive_Talk_6, (ushort)HLSequence.eHL_App_Drive_Talk_7, (ushort)HLSequence.eHL_App_Drive_Talk_8, (ushort)HLSequence.eHL_App_Drive_Talk_9, (ushort)HLSequence.eHL_Look_Around_5 };
	/// <summary>
	/// Private single-entry arrays: Random.Range(0, 1) can only return 0, so GetRandomDriveSequence
	/// returns this one id every time, here eHL_App_Blk_Shuff_Fwd_02 = 141. Being private, they are
	/// read only through that method, unlike the public drive arrays above.
	/// </summary>
	private static ushort[] DriveSequence_ShuffleForward = { (ushort)HLSequence.eHL_App_Blk_Shuff_Fwd_02 };
	/// <summary>
	/// Always yields eHL_App_Blk_Shuff_Bwd_02 = 111; adding ids here would make the ShuffleBackward
	/// pick random with no change to the method.
	/// </summary>
	private static ushort[] DriveSequence_ShuffleBackward = { (ushort)HLSequence.eHL_App_Blk_Shuff_Bwd_02 };
	/// <summary>
	/// Always yields eHL_App_Blk_Shuff_Plc_01 = 170, the first id of the in-place shuffle group.
	/// </summary>
	private static ushort[] DriveSequence_ShuffleInPlace = { (ushort)HLSequence.eHL_App_Blk_Shuff_Plc_01 };

	/// <summary>
	/// High-level sequence ids, contiguous from 0 to 477. Within each name group the numbers follow
	/// text order of the names, not the numeric suffix, so Affection_10 (261) falls between
	/// Affection_1 (260) and Affection_2 (262), and an id can't be computed from a suffix.
	/// MotorSequence uses the same names at the same values group for group (App_Blk_Overload is 95
	/// and Wakeup_3 is 477 in both), so a value can be cast between those two enums; LEDSequence
	/// numbers differ.
	/// </summary>
	public enum HLSequence
	{
		/// <summary>
		/// Value 0, which is also the number GetRandomDriveSequence returns when its switch matches
		/// no case.
		/// </summary>
		eHL_Alarm_Deactivated_1           =     0 ,    
		eHL_App_Blk_Alarm                 =     1 ,    
		eHL_App_Blk_Berserk               =     2 ,    
		eHL_App_Blk_BluLt_Flash_01        =     3 ,    
		eHL_App_Blk_BluLt_Flash_02        =     4 ,    
		eHL_App_Blk_BluLt_Flash_03        =     5 ,    
		eHL_App_Blk_BluLt_Flash_04        =     6 ,    
		eHL_App_Blk_BluLt_Flash_05        =     7 ,    
		eHL_App_Blk_BluLt_Flash_06        =     8 ,    
		eHL_App_Blk_BluLt_Flash_07        =     9 ,    
		eHL_App_Blk_BluLt_Flash_08        =    10 ,    
		eHL_App_Blk_BluLt_Flash_09        =    11 ,    
		eHL_App_Blk_BluLt_Flash_10        =    12 ,    
		eHL_App_Blk_Celebrate             =    13 ,    
		eHL_App_Blk_Interface             =    14 ,    
		eHL_App_Blk_Light_B2R_01          =    15 ,    
		eHL_App_Blk_Light_B2R_02          =    16 ,    
		eHL_App_Blk_Light_B2R_03          =    17 ,    
		eHL_App_Blk_Light_B2R_04          =    18 ,    
		eHL_App_Blk_Light_B2R_05          =    19 ,    
		eHL_App_Blk_Light_B2R_06          =    20 ,    
		eHL_App_Blk_Light_B2R_07          =    21 ,    
		eHL_App_Blk_Light_B2R_08          =    22 ,    
		eHL_App_Blk_Light_B2R_09          =    23 ,    
		eHL_App_Blk_Light_B2R_10          =    24 ,    
		eHL_App_Blk_Light_R2B_01          =    25 ,    
		eHL_App_Blk_Light_R2B_02          =    26 ,    
		eHL_App_Blk_Light_R2B_03          =    27 ,    
		eHL_App_Blk_Light_R2B_04          =    28 ,    
		eHL_App_Blk_Light_R2B_05          =    29 ,    
		eHL_App_Blk_Light_R2B_06          =    30 ,    
		eHL_App_Blk_Light_R2B_07          =    31 ,    
		eHL_App_Blk_Light_R2B_08          =    32 ,    
		eHL_App_Blk_Light_R2B_09          =    33 ,    
		eHL_App_Blk_Light_R2B_10          =    34 ,    
		eHL_App_Blk_Move_Bwd_01           =    35 ,    
		eHL_App_Blk_Move_Bwd_02           =    36 ,    
		eHL_App_Blk_Move_Bwd_03           =    37 ,    
		eHL_App_Blk_Move_Bwd_04           =    38 ,    
		eHL_App_Blk_Move_Bwd_05           =    39 ,    
		eHL_App_Blk_Move_Bwd_06           =    40 ,    
		eHL_App_Blk_Move_Bwd_07           =    41 ,    
		eHL_App_Blk_Move_Bwd_08           =    42 ,    
		eHL_App_Blk_Move_Bwd_09           =    43 ,    
		eHL_App_Blk_Move_Bwd_10           =    44 ,    
		eHL_App_Blk_Move_Bwd_11           =    45 ,    
		eHL_App_Blk_Move_Bwd_12           =    46 ,    
		eHL_App_Blk_Move_Bwd_13           =    47 ,    
		eHL_App_Blk_Move_Bwd_14           =    48 ,    
		eHL_App_Blk_Move_Bwd_15           =    49 ,    
		eHL_App_Blk_Move_Bwd_16           =    50 ,    
		eHL_App_Blk_Move_Bwd_17           =    51 ,    
		eHL_App_Blk_Move_Bwd_18           =    52 ,    
		eHL_App_Blk_Move_Bwd_19           =    53 ,    
		eHL_App_Blk_Move_Bwd_20           =    54 ,    
		eHL_App_Blk_Move_Bwd_21           =    55 ,    
		eHL_App_Blk_Move_Bwd_22           =    56 ,    
		eHL_App_Blk_Move_Bwd_23           =    57 ,    
		eHL_App_Blk_Move_Bwd_24           =    58 ,    
		eHL_App_Blk_Move_Bwd_25           =    59 ,    
		eHL_App_Blk_Move_Bwd_26           =    60 ,    
		eHL_App_Blk_Move_Bwd_27           =    61 ,    
		eHL_App_Blk_Move_Bwd_28           =    62 ,    
		eHL_App_Blk_Move_Bwd_29           =    63 ,    
		eHL_App_Blk_Move_Bwd_30           =    64 ,    
		eHL_App_Blk_Move_Fwd_01           =    65 ,    
		eHL_App_Blk_Move_Fwd_02           =    66 ,    
		eHL_App_Blk_Move_Fwd_03           =    67 ,    
		eHL_App_Blk_Move_Fwd_04           =    68 ,    
		eHL_App_Blk_Move_Fwd_05           =    69 ,    
		eHL_App_Blk_Move_Fwd_06           =    70 ,    
		eHL_App_Blk_Move_Fwd_07           =    71 ,    
		eHL_App_Blk_Move_Fwd_08           =    72 ,    
		eHL_App_Blk_Move_Fwd_09           =    73 ,    
		eHL_App_Blk_Move_Fwd_10           =    74 ,    
		eHL_App_Blk_Move_Fwd_11           =    75 ,    
		eHL_App_Blk_Move_Fwd_12           =    76 ,    
		eHL_App_Blk_Move_Fwd_13           =    77 ,    
		eHL_App_Blk_Move_Fwd_14           =    78 ,    
		eHL_App_Blk_Move_Fwd_15           =    79 ,    
		eHL_App_Blk_Move_Fwd_16           =    80 ,    
		eHL_App_Blk_Move_Fwd_17           =    81 ,    
		eHL_App_Blk_Move_Fwd_18           =    82 ,    
		eHL_App_Blk_Move_Fwd_19           =    83 ,    
		eHL_App_Blk_Move_Fwd_20           =    84 ,    
		eHL_App_Blk_Move_Fwd_21           =    85 ,    
		eHL_App_Blk_Move_Fwd_22           =    86 ,    
		eHL_App_Blk_Move_Fwd_23           =    87 ,    
		eHL_App_Blk_Move_Fwd_24           =    88 ,    
		eHL_App_Blk_Move_Fwd_25           =    89 ,    
		eHL_App_Blk_Move_Fwd_26           =    90 ,    
		eHL_App_Blk_Move_Fwd_27           =    91 ,    
		eHL_App_Blk_Move_Fwd_28           =    92 ,    
		eHL_App_Blk_Move_Fwd_29           =    93 ,    
		eHL_App_Blk_Move_Fwd_30           =    94 ,    
		eHL_App_Blk_Overload              =    95 ,    
		eHL_App_Blk_RdLt_Flash_01         =    96 ,    
		eHL_App_Blk_RdLt_Flash_02         =    97 ,    
		eHL_App_Blk_RdLt_Flash_03         =    98 ,    
		eHL_App_Blk_RdLt_Flash_04         =    99 ,    
		eHL_App_Blk_RdLt_Flash_05         =   100 ,    
		eHL_App_Blk_RdLt_Flash_06         =   101 ,    
		eHL_App_Blk_RdLt_Flash_07         =   102 ,    
		eHL_App_Blk_RdLt_Flash_08         =   103 ,    
		eHL_App_Blk_RdLt_Flash_09         =   104 ,    
		eHL_App_Blk_RdLt_Flash_10         =   105 ,    
		eHL_App_Blk_RotateHead_L          =   106 ,    
		eHL_App_Blk_RotateHead_R          =   107 ,    
		eHL_App_Blk_Runaway               =   108 ,    
		eHL_App_Blk_Scan                  =   109 ,    
		/// <summary>
		/// Ids 110 to 199 are three runs of thirty shuffle sequences, backward, forward and in
		/// place; the private shuffle arrays take 111, 141 and 170 from them.
		/// </summary>
		eHL_App_Blk_Shuff_Bwd_01          =   110 ,    
		eHL_App_Blk_Shuff_Bwd_02          =   111 ,    
		eHL_App_Blk_Shuff_Bwd_03          =   112 ,    
		eHL_App_Blk_Shuff_Bwd_04          =   113 ,    
		eHL_App_Blk_Shuff_Bwd_05          =   114 ,    
		eHL_App_Blk_Shuff_Bwd_06          =   115 ,    
		eHL_App_Blk_Shuff_Bwd_07          =   116 ,    
		eHL_App_Blk_Shuff_Bwd_08          =   117 ,    
		eHL_App_Blk_Shuff_Bwd_09          =   118 ,    
		eHL_App_Blk_Shuff_Bwd_10          =   119 ,    
		eHL_App_Blk_Shuff_Bwd_11          =   120 ,    
		eHL_App_Blk_Shuff_Bwd_12          =   121 ,    
		eHL_App_Blk_Shuff_Bwd_13          =   122 ,    
		eHL_App_Blk_Shuff_Bwd_14          =   123 ,    
		eHL_App_Blk_Shuff_Bwd_15          =   124 ,    
		eHL_App_Blk_Shuff_Bwd_16          =   125 ,    
		eHL_App_Blk_Shuff_Bwd_17          =   126 ,    
		eHL_App_Blk_Shuff_Bwd_18          =   127 ,    
		eHL_App_Blk_Shuff_Bwd_19          =   128 ,    
		eHL_App_Blk_Shuff_Bwd_20          =   129 ,    
		eHL_App_Blk_Shuff_Bwd_21          =   130 ,    
		eHL_App_Blk_Shuff_Bwd_22          =   131 ,    
		eHL_App_Blk_Shuff_Bwd_23          =   132 ,    
		eHL_App_Blk_Shuff_Bwd_24          =   133 ,    
		eHL_App_Blk_Shuff_Bwd_25          =   134 ,    
		eHL_App_Blk_Shuff_Bwd_26          =   135 ,    
		eHL_App_Blk_Shuff_Bwd_27          =   136 ,    
		eHL_App_Blk_Shuff_Bwd_28          =   137 ,    
		eHL_App_Blk_Shuff_Bwd_29          =   138 ,    
		eHL_App_Blk_Shuff_Bwd_30          =   139 ,    
		eHL_App_Blk_Shuff_Fwd_01          =   140 ,    
		eHL_App_Blk_Shuff_Fwd_02          =   141 ,    
		eHL_App_Blk_Shuff_Fwd_03          =   142 ,    
		eHL_App_Blk_Shuff_Fwd_04          =   143 ,    
		eHL_App_Blk_Shuff_Fwd_05          =   144 ,    
		eHL_App_Blk_Shuff_Fwd_06          =   145 ,    
		eHL_App_Blk_Shuff_Fwd_07          =   146 ,    
		eHL_App_Blk_Shuff_Fwd_08          =   147 ,    
		eHL_App_Blk_Shuff_Fwd_09          =   148 ,    
		eHL_App_Blk_Shuff_Fwd_10          =   149 ,    
		eHL_App_Blk_Shuff_Fwd_11          =   150 ,    
		eHL_App_Blk_Shuff_Fwd_12          =   151 ,    
		eHL_App_Blk_Shuff_Fwd_13          =   152 ,    
		eHL_App_Blk_Shuff_Fwd_14          =   153 ,    
		eHL_App_Blk_Shuff_Fwd_15          =   154 ,    
		eHL_App_Blk_Shuff_Fwd_16          =   155 ,    
		eHL_App_Blk_Shuff_Fwd_17          =   156 ,    
		eHL_App_Blk_Shuff_Fwd_18          =   157 ,    
		eHL_App_Blk_Shuff_Fwd_19          =   158 ,    
		eHL_App_Blk_Shuff_Fwd_20          =   159 ,    
		eHL_App_Blk_Shuff_Fwd_21          =   160 ,    
		eHL_App_Blk_Shuff_Fwd_22          =   161 ,    
		eHL_App_Blk_Shuff_Fwd_23          =   162 ,    
		eHL_App_Blk_Shuff_Fwd_24          =   163 ,    
		eHL_App_Blk_Shuff_Fwd_25          =   164 ,    
		eHL_App_Blk_Shuff_Fwd_26          =   165 ,    
		eHL_App_Blk_Shuff_Fwd_27          =   166 ,    
		eHL_App_Blk_Shuff_Fwd_28          =   167 ,    
		eHL_App_Blk_Shuff_Fwd_29          =   168 ,    
		eHL_App_Blk_Shuff_Fwd_30          =   169 ,    
		eHL_App_Blk_Shuff_Plc_01          =   170 ,    
		eHL_App_Blk_Shuff_Plc_02          =   171 ,    
		eHL_App_Blk_Shuff_Plc_03          =   172 ,    
		eHL_App_Blk_Shuff_Plc_04          =   173 ,    
		eHL_App_Blk_Shuff_Plc_05          =   174 ,    
		eHL_App_Blk_Shuff_Plc_06          =   175 ,    
		eHL_App_Blk_Shuff_Plc_07          =   176 ,    
		eHL_App_Blk_Shuff_Plc_08          =   177 ,    
		eHL_App_Blk_Shuff_Plc_09          =   178 ,    
		eHL_App_Blk_Shuff_Plc_10          =   179 ,    
		eHL_App_Blk_Shuff_Plc_11          =   180 ,    
		eHL_App_Blk_Shuff_Plc_12          =   181 ,    
		eHL_App_Blk_Shuff_Plc_13          =   182 ,    
		eHL_App_Blk_Shuff_Plc_14          =   183 ,    
		eHL_App_Blk_Shuff_Plc_15          =   184 ,    
		eHL_App_Blk_Shuff_Plc_16          =   185 ,    
		eHL_App_Blk_Shuff_Plc_17          =   186 ,    
		eHL_App_Blk_Shuff_Plc_18          =   187 ,    
		eHL_App_Blk_Shuff_Plc_19          =   188 ,    
		eHL_App_Blk_Shuff_Plc_20          =   189 ,    
		eHL_App_Blk_Shuff_Plc_21          =   190 ,    
		eHL_App_Blk_Shuff_Plc_22          =   191 ,    
		eHL_App_Blk_Shuff_Plc_23          =   192 ,    
		eHL_App_Blk_Shuff_Plc_24          =   193 ,    
		eHL_App_Blk_Shuff_Plc_25          =   194 ,    
		eHL_App_Blk_Shuff_Plc_26          =   195 ,    
		eHL_App_Blk_Shuff_Plc_27          =   196 ,    
		eHL_App_Blk_Shuff_Plc_28          =   197 ,    
		eHL_App_Blk_Shuff_Plc_29          =   198 ,    
		eHL_App_Blk_Shuff_Plc_30          =   199 ,    
		eHL_App_Blk_TurnL_01              =   200 ,    
		eHL_App_Blk_TurnL_02              =   201 ,    
		eHL_App_Blk_TurnL_03              =   202 ,    
		eHL_App_Blk_TurnL_04              =   203 ,    
		eHL_App_Blk_TurnL_05              =   204 ,    
		eHL_App_Blk_TurnL_06              =   205 ,    
		eHL_App_Blk_TurnL_07              =   206 ,    
		eHL_App_Blk_TurnL_08              =   207 ,    
		eHL_App_Blk_TurnL_09              =   208 ,    
		eHL_App_Blk_TurnL_10              =   209 ,    
		eHL_App_Blk_TurnL_11              =   210 ,    
		eHL_App_Blk_TurnL_12              =   211 ,    
		eHL_App_Blk_TurnL_13              =   212 ,    
		eHL_App_Blk_TurnL_14              =   213 ,    
		eHL_App_Blk_TurnL_15              =   214 ,    
		eHL_App_Blk_TurnL_16              =   215 ,    
		eHL_App_Blk_TurnL_17              =   216 ,    
		eHL_App_Blk_TurnL_18              =   217 ,    
		eHL_App_Blk_TurnL_19              =   218 ,    
		eHL_App_Blk_TurnL_20              =   219 ,    
		eHL_App_Blk_TurnL_21              =   220 ,    
		eHL_App_Blk_TurnL_22              =   221 ,    
		eHL_App_Blk_TurnL_23              =   222 ,    
		eHL_App_Blk_TurnL_24              =   223 ,    
		eHL_App_Blk_TurnL_25              =   224 ,    
		eHL_App_Blk_TurnL_26              =   225 ,    
		eHL_App_Blk_TurnL_27              =   226 ,    
		eHL_App_Blk_TurnL_28              =   227 ,    
		eHL_App_Blk_TurnL_29              =   228 ,    
		eHL_App_Blk_TurnL_30              =   229 ,    
		eHL_App_Blk_TurnR_01              =   230 ,    
		eHL_App_Blk_TurnR_02              =   231 ,    
		eHL_App_Blk_TurnR_03              =   232 ,    
		eHL_App_Blk_TurnR_04              =   233 ,    
		eHL_App_Blk_TurnR_05              =   234 ,    
		eHL_App_Blk_TurnR_06              =   235 ,    
		eHL_App_Blk_TurnR_07              =   236 ,    
		eHL_App_Blk_TurnR_08              =   237 ,    
		eHL_App_Blk_TurnR_09              =   238 ,    
		eHL_App_Blk_TurnR_10              =   239 ,    
		eHL_App_Blk_TurnR_11              =   240 ,    
		eHL_App_Blk_TurnR_12              =   241 ,    
		eHL_App_Blk_TurnR_13              =   242 ,    
		eHL_App_Blk_TurnR_14              =   243 ,    
		eHL_App_Blk_TurnR_15              =   244 ,    
		eHL_App_Blk_TurnR_16              =   245 ,    
		eHL_App_Blk_TurnR_17              =   246 ,    
		eHL_App_Blk_TurnR_18              =   247 ,    
		eHL_App_Blk_TurnR_19              =   248 ,    
		eHL_App_Blk_TurnR_20              =   249 ,    
		eHL_App_Blk_TurnR_21              =   250 ,    
		eHL_App_Blk_TurnR_22              =   251 ,    
		eHL_App_Blk_TurnR_23              =   252 ,    
		eHL_App_Blk_TurnR_24              =   253 ,    
		eHL_App_Blk_TurnR_25              =   254 ,    
		eHL_App_Blk_TurnR_26              =   255 ,    
		eHL_App_Blk_TurnR_27              =   256 ,    
		eHL_App_Blk_TurnR_28              =   257 ,    
		eHL_App_Blk_TurnR_29              =   258 ,    
		eHL_App_Blk_TurnR_30              =   259 ,    
		/// <summary>
		/// From here the App_Drive groups are numbered in text order of their names, so each _10
		/// comes right after its _1; the drive arrays list them by suffix, which is why their
		/// values are not consecutive.
		/// </summary>
		eHL_App_Drive_Affection_1         =   260 ,    
		eHL_App_Drive_Affection_10        =   261 ,    
		eHL_App_Drive_Affection_2         =   262 ,    
		eHL_App_Drive_Affection_3         =   263 ,    
		eHL_App_Drive_Affection_4         =   264 ,    
		eHL_App_Drive_Affection_5         =   265 ,    
		eHL_App_Drive_Affection_6         =   266 ,    
		eHL_App_Drive_Affection_7         =   267 ,    
		eHL_App_Drive_Affection_8         =   268 ,    
		eHL_App_Drive_Affection_9         =   269 ,    
		eHL_App_Drive_Afraid_10           =   270 ,    
		eHL_App_Drive_Afraid_2            =   271 ,    
		eHL_App_Drive_Afraid_3            =   272 ,    
		eHL_App_Drive_Afraid_4            =   273 ,    
		eHL_App_Drive_Happy_1             =   274 ,    
		eHL_App_Drive_Happy_10            =   275 ,    
		eHL_App_Drive_Happy_2             =   276 ,    
		eHL_App_Drive_Happy_3             =   277 ,    
		eHL_App_Drive_Happy_4             =   278 ,    
		eHL_App_Drive_Happy_5             =   279 ,    
		eHL_App_Drive_Happy_6             =   280 ,    
		eHL_App_Drive_Happy_8             =   281 ,    
		eHL_App_Drive_Happy_9             =   282 ,    
		eHL_App_Drive_Laugh_1             =   283 ,    
		eHL_App_Drive_Laugh_10            =   284 ,    
		eHL_App_Drive_Laugh_2             =   285 ,    
		eHL_App_Drive_Laugh_3             =   286 ,    
		eHL_App_Drive_Laugh_4             =   287 ,    
		eHL_App_Drive_Laugh_5             =   288 ,    
		eHL_App_Drive_Laugh_6             =   289 ,    
		eHL_App_Drive_Laugh_7             =   290 ,    
		eHL_App_Drive_Laugh_8             =   291 ,    
		eHL_App_Drive_Laugh_9             =   292 ,    
		eHL_App_Drive_Sad_1               =   293 ,    
		eHL_App_Drive_Sad_10              =   294 ,    
		eHL_App_Drive_Sad_2               =   295 ,    
		eHL_App_Drive_Sad_3               =   296 ,    
		eHL_App_Drive_Sad_4               =   297 ,    
		eHL_App_Drive_Sad_5               =   298 ,    
		eHL_App_Drive_Sad_6               =   299 ,    
		eHL_App_Drive_Sad_7               =   300 ,    
		eHL_App_Drive_Sad_8               =   301 ,    
		eHL_App_Drive_Sad_9               =   302 ,    
		eHL_App_Drive_Surprise_1          =   303 ,    
		eHL_App_Drive_Surprise_10         =   304 ,    
		eHL_App_Drive_Surprise_2          =   305 ,    
		eHL_App_Drive_Surprise_3          =   306 ,    
		eHL_App_Drive_Surprise_4          =   307 ,    
		eHL_App_Drive_Surprise_8          =   308 ,    
		eHL_App_Drive_Surprise_9          =   309 ,    
		eHL_App_Drive_Talk_2              =   310 ,    
		eHL_App_Drive_Talk_3              =   311 ,    
		eHL_App_Drive_Talk_4              =   312 ,    
		eHL_App_Drive_Talk_5              =   313 ,    
		eHL_App_Drive_Talk_6              =   314 ,    
		eHL_App_Drive_Talk_7              =   315 ,    
		eHL_App_Drive_Talk_8              =   316 ,    
		eHL_App_Drive_Talk_9              =   317 ,    
		eHL_App_Idle_DialPress_5          =   318 ,    
		eHL_Babble_Back_1                 =   319 ,    
		eHL_Babble_Back_13                =   320 ,    
		eHL_Babble_Back_15                =   321 ,    
		eHL_Babble_Back_16                =   322 ,    
		/// <summary>
		/// 323, the first entry of DriveSequence_Talk.
		/// </summary>
		eHL_Babble_Back_17                =   323 ,    
		eHL_Babble_Back_20                =   324 ,    
		eHL_Babble_Back_21                =   325 ,    
		eHL_Babble_Back_22                =   326 ,    
		eHL_Babble_Back_23                =   327 ,    
		eHL_Babble_Back_25                =   328 ,    
		eHL_Babble_Back_26                =   329 ,    
		eHL_Babble_Back_27                =   330 ,    
		eHL_Babble_Back_29                =   331 ,    
		eHL_Babble_Back_3                 =   332 ,    
		eHL_Babble_Back_36                =   333 ,    
		eHL_Babble_Back_4                 =   334 ,    
		eHL_Babble_Back_40                =   335 ,    
		eHL_Babble_Back_41                =   336 ,    
		eHL_Babble_Back_42                =   337 ,    
		eHL_Babble_Back_43                =   338 ,    
		eHL_Babble_Back_44                =   339 ,    
		eHL_Babble_Back_45                =   340 ,    
		eHL_Babble_Back_46                =   341 ,    
		eHL_Babble_Back_48                =   342 ,    
		eHL_Babble_Back_49                =   343 ,    
		eHL_Babble_Back_50                =   344 ,    
		eHL_Babble_Back_54                =   345 ,    
		eHL_Babble_Back_56                =   346 ,    
		eHL_Babble_Back_57                =   347 ,    
		eHL_Babble_Back_58                =   348 ,    
		eHL_Babble_Back_59                =   349 ,    
		eHL_Babble_Back_6                 =   350 ,    
		eHL_Babble_Back_60                =   351 ,    
		eHL_Babble_Back_61                =   352 ,    
		eHL_Babble_Back_62                =   353 ,    
		eHL_Babble_Back_63                =   354 ,    
		eHL_Babble_Back_64                =   355 ,    
		eHL_Babble_Back_65                =   356 ,    
		eHL_Babble_Back_67                =   357 ,    
		eHL_Babble_Back_68                =   358 ,    
		eHL_Babble_Back_69                =   359 ,    
		eHL_Bored_1                       =   360 ,    
		eHL_Bored_2                       =   361 ,    
		eHL_Bored_3                       =   362 ,    
		eHL_Bored_4                       =   363 ,    
		eHL_Bored_6                       =   364 ,    
		eHL_Bored_7                       =   365 ,    
		eHL_Bored_8                       =   366 ,    
		eHL_Bored_9                       =   367 ,    
		eHL_Excited_To_Dance_1            =   368 ,    
		eHL_Excited_To_Dance_10           =   369 ,    
		eHL_Excited_To_Dance_11           =   370 ,    
		eHL_Excited_To_Dance_12           =   371 ,    
		eHL_Excited_To_Dance_2            =   372 ,    
		eHL_Excited_To_Dance_3            =   373 ,    
		eHL_Excited_To_Dance_4            =   374 ,    
		eHL_Excited_To_Dance_5            =   375 ,    
		eHL_Excited_To_Dance_6            =   376 ,    
		eHL_Excited_To_Dance_7            =   377 ,    
		eHL_Excited_To_Dance_8            =   378 ,    
		eHL_Excited_To_Dance_9            =   379 ,    
		eHL_Force_1                       =   380 ,    
		eHL_Force_4                       =   381 ,    
		eHL_Force_5                       =   382 ,    
		eHL_Force_7                       =   383 ,    
		eHL_Freaked_Out_1                 =   384 ,    
		eHL_Freaked_Out_2                 =   385 ,    
		eHL_Freaked_Out_3                 =   386 ,    
		eHL_Freaked_Out_4                 =   387 ,    
		eHL_Freaked_Out_5                 =   388 ,    
		eHL_Freaked_Out_6                 =   389 ,    
		eHL_Freaked_Out_7                 =   390 ,    
		eHL_Going_To_Sleep_1              =   391 ,    
		eHL_Going_To_Sleep_2              =   392 ,    
		eHL_Guard_Mode_Countdown_1        =   393 ,    
		eHL_Guard_Mode_Selected_1         =   394 ,    
		eHL_Hanging_Out_1                 =   395 ,    
		eHL_Hanging_Out_11                =   396 ,    
		eHL_Hanging_Out_2                 =   397 ,    
		eHL_Hanging_Out_3                 =   398 ,    
		eHL_Hanging_Out_4                 =   399 ,    
		eHL_Hanging_Out_5                 =   400 ,    
		eHL_Hanging_Out_6                 =   401 ,    
		eHL_Hanging_Out_7                 =   402 ,    
		eHL_Hanging_Out_8                 =   403 ,    
		eHL_Hanging_Out_9                 =   404 ,    
		eHL_Intruder_Alarm_Loop_1         =   405 ,    
		eHL_Intruder_Alarm_Tail_1         =   406 ,    
		eHL_Is_That_You_1                 =   407 ,    
		eHL_Look_Around_1                 =   408 ,    
		eHL_Look_Around_10                =   409 ,    
		eHL_Look_Around_2                 =   410 ,    
		eHL_Look_Around_3                 =   411 ,    
		eHL_Look_Around_4                 =   412 ,    
		eHL_Look_Around_5                 =   413 ,    
		eHL_Look_Around_6                 =   414 ,    
		eHL_Look_Around_7                 =   415 ,    
		eHL_Look_Around_8                 =   416 ,    
		eHL_Look_Around_9                 =   417 ,    
		eHL_Mobile_Hangout_Mode_Selected_1=   418 ,    
		eHL_Music_Dance_1                 =   419 ,    
		eHL_Music_Dance_10                =   420 ,    
		eHL_Music_Dance_11                =   421 ,    
		eHL_Music_Dance_12                =   422 ,    
		eHL_Music_Dance_13                =   423 ,    
		eHL_Music_Dance_14                =   424 ,    
		eHL_Music_Dance_15                =   425 ,    
		eHL_Music_Dance_16                =   426 ,    
		eHL_Music_Dance_2                 =   427 ,    
		eHL_Music_Dance_3                 =   428 ,    
		eHL_Music_Dance_4                 =   429 ,    
		eHL_Music_Dance_5                 =   430 ,    
		eHL_Music_Dance_6                 =   431 ,    
		eHL_Music_Dance_7                 =   432 ,    
		eHL_Music_Dance_8                 =   433 ,    
		eHL_Music_Dance_9                 =   434 ,    
		eHL_Obstacle_1                    =   435 ,    
		eHL_Obstacle_10                   =   436 ,    
		eHL_Obstacle_2                    =   437 ,    
		eHL_Obstacle_3                    =   438 ,    
		eHL_Obstacle_4                    =   439 ,    
		eHL_Obstacle_5                    =   440 ,    
		eHL_Obstacle_6                    =   441 ,    
		eHL_Obstacle_7                    =   442 ,    
		eHL_Obstacle_8                    =   443 ,    
		eHL_Obstacle_9                    =   444 ,    
		eHL_Relieved_1                    =   445 ,    
		eHL_Relieved_2                    =   446 ,    
		eHL_Relieved_3                    =   447 ,    
		eHL_Relieved_4                    =   448 ,    
		eHL_Relieved_5                    =   449 ,    
		eHL_Relieved_6                    =   450 ,    
		eHL_Relieved_7                    =   451 ,    
		eHL_Relieved_8                    =   452 ,    
		/// <summary>
		/// 453 to 460 are the eight ids that make up DriveSequence_Dance.
		/// </summary>
		eHL_Songs_2                       =   453 ,    
		eHL_Songs_3                       =   454 ,    
		eHL_Songs_4                       =   455 ,    
		eHL_Songs_5                       =   456 ,    
		eHL_Songs_6                       =   457 ,    
		eHL_Songs_7                       =   458 ,    
		eHL_Songs_8                       =   459 ,    
		eHL_Songs_9                       =   460 ,    
		/// <summary>
		/// 461 to 473 form the Startled group; several drive arrays and gallery arrays borrow ids
		/// from it, for example 461 opens DriveSequence_Afraid.
		/// </summary>
		eHL_Startled_1                    =   461 ,    
		eHL_Startled_10                   =   462 ,    
		eHL_Startled_11                   =   463 ,    
		eHL_Startled_12                   =   464 ,    
		eHL_Startled_13                   =   465 ,    
		eHL_Startled_2                    =   466 ,    
		eHL_Startled_3                    =   467 ,    
		eHL_Startled_4                    =   468 ,    
		eHL_Startled_5                    =   469 ,    
		eHL_Startled_6                    =   470 ,    
		eHL_Startled_7                    =   471 ,    
		eHL_Startled_8                    =   472 ,    
		eHL_Startled_9                    =   473 ,    
		eHL_Stationary_Hangout_Mode_Selected_1=   474 ,    
		eHL_Wakeup_1                      =   475 ,    
		eHL_Wakeup_2                      =   476 ,    
		eHL_Wakeup_3                      =   477 
	};


	//******* LED sequences array, each row is assumed to be in the form: {[Array_index], NumberOfSequences, 0/0/, Stage1_Req_Red/Blue, Stage1_Force_Red/Blue, Stage1_Pattern, ... ,StageN ...}
	// where N is MAX_STAGES = 7
	//
	public enum LEDSequence
	{
		Alarm_Deactivated_1             =    0 ,    
		App_Blk_Alarm                   =    1 ,    
		App_Blk_Berserk                 =    2 ,    
		App_Blk_BluLt_Flash_01          =    3 ,    
		App_Blk_BluLt_Flash_02          =    4 ,    
		App_Blk_BluLt_Flash_03          =    5 ,    
		App_Blk_BluLt_Flash_04          =    6 ,    
		App_Blk_BluLt_Flash_05          =    7 ,    
		App_Blk_BluLt_Flash_06          =    8 ,    
		App_Blk_BluLt_Flash_07          =    9 ,    
		App_Blk_BluLt_Flash_08          =   10 ,    
		App_Blk_BluLt_Flash_09          =   11 ,    
		App_Blk_BluLt_Flash_10          =   12 ,    
		App_Blk_Celebrate               =   13 ,    
		App_Blk_Interface               =   14 ,    
		App_Blk_Light_B2R_01            =   15 ,    
		App_Blk_Light_B2R_02            =   16 ,    
		App_Blk_Light_B2R_03            =   17 ,    
		App_Blk_Light_B2R_04            =   18 ,    
		App_Blk_Light_B2R_05            =   19 ,    
		App_Blk_Light_B2R_06            =   20 ,    
		App_Blk_Light_B2R_07            =   21 ,    
		App_Blk_Light_B2R_08            =   22 ,    
		App_Blk_Light_B2R_09            =   23 ,    
		App_Blk_Light_B2R_10            =   24 ,    
		App_Blk_Light_R2B_01            =   25 ,    
		App_Blk_Light_R2B_02            =   26 ,    
		App_Blk_Light_R2B_03            =   27 ,    
		App_Blk_Light_R2B_04            =   28 ,    
		App_Blk_Light_R2B_05            =   29 ,    
		App_Blk_Light_R2B_06            =   30 ,    
		App_Blk_Light_R2B_07            =   31 ,    
		App_Blk_Light_R2B_08            =   32 ,    
		App_Blk_Light_R2B_09            =   33 ,    
		App_Blk_Light_R2B_10            =   34 ,    
		/// <summary>
		/// The sixty Move ids present in the other two id enums have no member here, so
		/// App_Blk_Overload is 35 rather than 95.
		/// </summary>
		App_Blk_Overload                =   35 ,    
		App_Blk_RdLt_Flash_01           =   36 ,    
		App_Blk_RdLt_Flash_02           =   37 ,    
		App_Blk_RdLt_Flash_03           =   38 ,    
		App_Blk_RdLt_Flash_04           =   39 ,    
		App_Blk_RdLt_Flash_05           =   40 ,    
		App_Blk_RdLt_Flash_06           =   41 ,    
		App_Blk_RdLt_Flash_07           =   42 ,    
		App_Blk_RdLt_Flash_08           =   43 ,    
		App_Blk_RdLt_Flash_09           =   44 ,    
		App_Blk_RdLt_Flash_10           =   45 ,    
		App_Blk_Runaway                 =   46 ,    
		App_Blk_Scan                    =   47 ,    
		/// <summary>
		/// Because the shuffle, turn and rotate groups have no members here either, the App_Drive
		/// groups start at 48 instead of 260.
		/// </summary>
		App_Drive_Affection_1           =   48 ,    
		App_Drive_Affection_10          =   49 ,    
		App_Drive_Affection_2           =   50 ,    
		App_Drive_Affection_3           =   51 ,    
		App_Drive_Affection_4           =   52 ,    
		App_Drive_Affection_5           =   53 ,    
		App_Drive_Affection_6           =   54 ,    
		App_Drive_Affection_7           =   55 ,    
		App_Drive_Affection_8           =   56 ,    
		App_Drive_Affection_9           =   57 ,    
		App_Drive_Afraid_10             =   58 ,    
		App_Drive_Afraid_2              =   59 ,    
		App_Drive_Afraid_3              =   60 ,    
		App_Drive_Afraid_4              =   61 ,    
		App_Drive_Happy_1               =   62 ,    
		App_Drive_Happy_10              =   63 ,    
		App_Drive_Happy_2               =   64 ,    
		App_Drive_Happy_3               =   65 ,    
		App_Drive_Happy_4               =   66 ,    
		App_Drive_Happy_5               =   67 ,    
		App_Drive_Happy_6               =   68 ,    
		App_Drive_Happy_8               =   69 ,    
		App_Drive_Happy_9               =   70 ,    
		App_Drive_Laugh_1               =   71 ,    
		App_Drive_Laugh_10              =   72 ,    
		App_Drive_Laugh_2               =   73 ,    
		App_Drive_Laugh_3               =   74 ,    
		App_Drive_Laugh_4               =   75 ,    
		App_Drive_Laugh_5               =   76 ,    
		App_Drive_Laugh_6               =   77 ,    
		App_Drive_Laugh_7               =   78 ,    
		App_Drive_Laugh_8               =   79 ,    
		App_Drive_Laugh_9               =   80 ,    
		App_Drive_Sad_1                 =   81 ,    
		App_Drive_Sad_10                =   82 ,    
		App_Drive_Sad_2                 =   83 ,    
		App_Drive_Sad_3                 =   84 ,    
		App_Drive_Sad_4                 =   85 ,    
		App_Drive_Sad_5                 =   86 ,    
		App_Drive_Sad_6                 =   87 ,    
		App_Drive_Sad_7                 =   88 ,    
		App_Drive_Sad_8                 =   89 ,    
		App_Drive_Sad_9                 =   90 ,    
		App_Drive_Surprise_1            =   91 ,    
		App_Drive_Surprise_10           =   92 ,    
		App_Drive_Surprise_2            =   93 ,    
		App_Drive_Surprise_3            =   94 ,    
		App_Drive_Surprise_4            =   95 ,    
		App_Drive_Surprise_8            =   96 ,    
		App_Drive_Surprise_9            =   97 ,    
		App_Drive_Talk_2                =   98 ,    
		App_Drive_Talk_3                =   99 ,    
		App_Drive_Talk_4                =  100 ,    
		App_Drive_Talk_5                =  101 ,    
		App_Drive_Talk_6                =  102 ,    
		App_Drive_Talk_7                =  103 ,    
		App_Drive_Talk_8                =  104 ,    
		App_Drive_Talk_9                =  105 ,    
		App_Idle_DialPress_5            =  106 ,    
		Babble_Back_1                   =  107 ,    
		Babble_Back_13                  =  108 ,    
		Babble_Back_15                  =  109 ,    
		Babble_Back_16                  =  110 ,    
		Babble_Back_17                  =  111 ,    
		Babble_Back_20                  =  112 ,    
		Babble_Back_21                  =  113 ,    
		Babble_Back_22                  =  114 ,    
		Babble_Back_23                  =  115 ,    
		Babble_Back_25                  =  116 ,    
		Babble_Back_26                  =  117 ,    
		Babble_Back_27                  =  118 ,    
		Babble_Back_29                  =  119 ,    
		Babble_Back_3                   =  120 ,    
		Babble_Back_36                  =  121 ,    
		Babble_Back_4                   =  122 ,    
		Babble_Back_40                  =  123 ,    
		Babble_Back_41                  =  124 ,    
		Babble_Back_42                  =  125 ,    
		Babble_Back_43                  =  126 ,    
		Babble_Back_44                  =  127 ,    
		Babble_Back_45                  =  128 ,    
		Babble_Back_46                  =  129 ,    
		Babble_Back_48                  =  130 ,    
		Babble_Back_49                  =  131 ,    
		Babble_Back_50                  =  132 ,    
		Babble_Back_54                  =  133 ,    
		Babble_Back_56                  =  134 ,    
		Babble_Back_57                  =  135 ,    
		Babble_Back_58                  =  136 ,    
		Babble_Back_59                  =  137 ,    
		Babble_Back_6                   =  138 ,    
		Babble_Back_60                  =  139 ,    
		Babble_Back_61                  =  140 ,    
		Babble_Back_62                  =  141 ,    
		Babble_Back_63                  =  142 ,    
		Babble_Back_64                  =  143 ,    
		Babble_Back_65                  =  144 ,    
		Babble_Back_67                  =  145 ,    
		Babble_Back_68                  =  146 ,    
		Babble_Back_69                  =  147 ,    
		Bored_1                         =  148 ,    
		Bored_2                         =  149 ,    
		Bored_3                         =  150 ,    
		Bored_4                         =  151 ,    
		Bored_6                         =  152 ,    
		Bored_7                         =  153 ,    
		Bored_8                         =  154 ,    
		Bored_9                         =  155 ,    
		Excited_To_Dance_1              =  156 ,    
		Excited_To_Dance_10             =  157 ,    
		Excited_To_Dance_11             =  158 ,    
		Excited_To_Dance_12             =  159 ,    
		Excited_To_Dance_2              =  160 ,    
		Excited_To_Dance_3              =  161 ,    
		Excited_To_Dance_4              =  162 ,    
		Excited_To_Dance_5              =  163 ,    
		Excited_To_Dance_6              =  164 ,    
		Excited_To_Dance_7              =  165 ,    
		Excited_To_Dance_8              =  166 ,    
		Excited_To_Dance_9              =  167 ,    
		Force_1                         =  168 ,    
		Force_4                         =  169 ,    
		Force_5                         =  170 ,    
		Force_7                         =  171 ,    
		Freaked_Out_1                   =  172 ,    
		Freaked_Out_2                   =  173 ,    
		Freaked_Out_3                   =  174 ,    
		Freaked_Out_4                   =  175 ,    
		Freaked_Out_5                   =  176 ,    
		Freaked_Out_6                   =  177 ,    
		Freaked_Out_7                   =  178 ,    
		Going_To_Sleep_1                =  179 ,    
		Going_To_Sleep_2                =  180 ,    
		Guard_Mode_Countdown_1          =  181 ,    
		Guard_Mode_Selected_1           =  182 ,    
		Hanging_Out_1                   =  183 ,    
		Hanging_Out_11                  =  184 ,    
		Hanging_Out_2                   =  185 ,    
		Hanging_Out_3                   =  186 ,    
		Hanging_Out_4                   =  187 ,    
		Hanging_Out_5                   =  188 ,    
		Hanging_Out_6                   =  189 ,    
		Hanging_Out_7                   =  190 ,    
		Hanging_Out_8                   =  191 ,    
		Hanging_Out_9                   =  192 ,    
		Intruder_Alarm_Loop_1           =  193 ,    
		Intruder_Alarm_Tail_1           =  194 ,    
		Is_That_You_1                   =  195 ,    
		Look_Around_1                   =  196 ,    
		Look_Around_10                  =  197 ,    
		Look_Around_2                   =  198 ,    
		Look_Around_3                   =  199 ,    
		Look_Around_4                   =  200 ,    
		Look_Around_5                   =  201 ,    
		Look_Around_6                   =  202 ,    
		Look_Around_7                   =  203 ,    
		Look_Around_8                   =  204 ,    
		Look_Around_9                   =  205 ,    
		Mobile_Hangout_Mode_Selected_1  =  206 ,    
		Music_Dance_1                   =  207 ,    
		Music_Dance_10                  =  208 ,    
		Music_Dance_11                  =  209 ,    
		Music_Dance_12                  =  210 ,    
		Music_Dance_13                  =  211 ,    
		Music_Dance_14                  =  212 ,    
		Music_Dance_15                  =  213 ,    
		Music_Dance_16                  =  214 ,    
		Music_Dance_2                   =  215 ,    
		Music_Dance_3                   =  216 ,    
		Music_Dance_4                   =  217 ,    
		Music_Dance_5                   =  218 ,    
		/// <summary>
		/// Music_Dance_7 has no member here, so Music_Dance_8 is 220, right after Music_Dance_6 at
		/// 219.
		/// </summary>
		Music_Dance_6                   =  219 ,    
		Music_Dance_8                   =  220 ,    
		Music_Dance_9                   =  221 ,    
		Obstacle_1                      =  222 ,    
		Obstacle_10                     =  223 ,    
		Obstacle_2                      =  224 ,    
		Obstacle_3                      =  225 ,    
		Obstacle_4                      =  226 ,    
		Obstacle_5                      =  227 ,    
		Obstacle_6                      =  228 ,    
		Obstacle_7                      =  229 ,    
		Obstacle_8                      =  230 ,    
		Obstacle_9                      =  231 ,    
		Relieved_1                      =  232 ,    
		Relieved_2                      =  233 ,    
		Relieved_3                      =  234 ,    
		Relieved_4                      =  235 ,    
		Relieved_5                      =  236 ,    
		Relieved_6                      =  237 ,    
		Relieved_7                      =  238 ,    
		Relieved_8                      =  239 ,    
		Songs_2                         =  240 ,    
		Songs_3                         =  241 ,    
		Songs_4                         =  242 ,    
		Songs_5                         =  243 ,    
		Songs_6                         =  244 ,    
		Songs_7                         =  245 ,    
		Songs_8                         =  246 ,    
		Songs_9                         =  247 ,    
		Startled_1                      =  248 ,    
		Startled_10                     =  249 ,    
		Startled_11                     =  250 ,    
		Startled_12                     =  251 ,    
		Startled_13                     =  252 ,    
		Startled_2                      =  253 ,    
		Startled_3                      =  254 ,    
		Startled_4                      =  255 ,    
		Startled_5                      =  256 ,    
		Startled_6                      =  257 ,    
		Startled_7                      =  258 ,    
		Startled_8                      =  259 ,    
		Startled_9                      =  260 ,    
		Stationary_Hangout_Mode_Selected_1 = 261,
		Wakeup_1                        =  262 ,    
		Wakeup_2                        =  263 ,    
		Wakeup_3                        =  264 
	};


	// ENUM of motor sequences
	//
	public enum MotorSequence
	{
		/// <summary>
		/// Motor sequence ids 0 to 477; each name matches an HLSequence member with the eHL_ prefix
		/// removed, at the same value, so (MotorSequence)(int)x gives the member named like the
		/// HLSequence x. Numbers from 1000 up belong to the separate mMotorSequences enum.
		/// </summary>
		Alarm_Deactivated_1              =   0 ,    
		App_Blk_Alarm                    =   1 ,    
		App_Blk_Berserk                  =   2 ,    
		App_Blk_BluLt_Flash_01           =   3 ,    
		App_Blk_BluLt_Flash_02           =   4 ,    
		App_Blk_BluLt_Flash_03           =   5 ,    
		App_Blk_BluLt_Flash_04           =   6 ,    
		App_Blk_BluLt_Flash_05           =   7 ,    
		App_Blk_BluLt_Flash_06           =   8 ,    
		App_Blk_BluLt_Flash_07           =   9 ,    
		App_Blk_BluLt_Flash_08           =  10 ,    
		App_Blk_BluLt_Flash_09           =  11 ,    
		App_Blk_BluLt_Flash_10           =  12 ,    
		App_Blk_Celebrate                =  13 ,    
		App_Blk_Interface                =  14 ,    
		App_Blk_Light_B2R_01             =  15 ,    
		App_Blk_Light_B2R_02             =  16 ,    
		App_Blk_Light_B2R_03             =  17 ,    
		App_Blk_Light_B2R_04             =  18 ,    
		App_Blk_Light_B2R_05             =  19 ,    
		App_Blk_Light_B2R_06             =  20 ,    
		App_Blk_Light_B2R_07             =  21 ,    
		App_Blk_Light_B2R_08             =  22 ,    
		App_Blk_Light_B2R_09             =  23 ,    
		App_Blk_Light_B2R_10             =  24 ,    
		App_Blk_Light_R2B_01             =  25 ,    
		App_Blk_Light_R2B_02             =  26 ,    
		App_Blk_Light_R2B_03             =  27 ,    
		App_Blk_Light_R2B_04             =  28 ,    
		App_Blk_Light_R2B_05             =  29 ,    
		App_Blk_Light_R2B_06             =  30 ,    
		App_Blk_Light_R2B_07             =  31 ,    
		App_Blk_Light_R2B_08             =  32 ,    
		App_Blk_Light_R2B_09             =  33 ,    
		App_Blk_Light_R2B_10             =  34 ,    
		App_Blk_Move_Bwd_01              =  35 ,    
		App_Blk_Move_Bwd_02              =  36 ,    
		App_Blk_Move_Bwd_03              =  37 ,    
		App_Blk_Move_Bwd_04              =  38 ,    
		App_Blk_Move_Bwd_05              =  39 ,    
		App_Blk_Move_Bwd_06              =  40 ,    
		App_Blk_Move_Bwd_07              =  41 ,    
		App_Blk_Move_Bwd_08              =  42 ,    
		App_Blk_Move_Bwd_09              =  43 ,    
		App_Blk_Move_Bwd_10              =  44 ,    
		App_Blk_Move_Bwd_11              =  45 ,    
		App_Blk_Move_Bwd_12              =  46 ,    
		App_Blk_Move_Bwd_13              =  47 ,    
		App_Blk_Move_Bwd_14              =  48 ,    
		App_Blk_Move_Bwd_15              =  49 ,    
		App_Blk_Move_Bwd_16              =  50 ,    
		App_Blk_Move_Bwd_17              =  51 ,    
		App_Blk_Move_Bwd_18              =  52 ,    
		App_Blk_Move_Bwd_19              =  53 ,    
		App_Blk_Move_Bwd_20              =  54 ,    
		App_Blk_Move_Bwd_21              =  55 ,    
		App_Blk_Move_Bwd_22              =  56 ,    
		App_Blk_Move_Bwd_23              =  57 ,    
		App_Blk_Move_Bwd_24              =  58 ,    
		App_Blk_Move_Bwd_25              =  59 ,    
		App_Blk_Move_Bwd_26              =  60 ,    
		App_Blk_Move_Bwd_27              =  61 ,    
		App_Blk_Move_Bwd_28              =  62 ,    
		App_Blk_Move_Bwd_29              =  63 ,    
		App_Blk_Move_Bwd_30              =  64 ,    
		App_Blk_Move_Fwd_01              =  65 ,    
		App_Blk_Move_Fwd_02              =  66 ,    
		App_Blk_Move_Fwd_03              =  67 ,    
		App_Blk_Move_Fwd_04              =  68 ,    
		App_Blk_Move_Fwd_05              =  69 ,    
		App_Blk_Move_Fwd_06              =  70 ,    
		App_Blk_Move_Fwd_07              =  71 ,    
		App_Blk_Move_Fwd_08              =  72 ,    
		App_Blk_Move_Fwd_09              =  73 ,    
		App_Blk_Move_Fwd_10              =  74 ,    
		App_Blk_Move_Fwd_11              =  75 ,    
		App_Blk_Move_Fwd_12              =  76 ,    
		App_Blk_Move_Fwd_13              =  77 ,    
		App_Blk_Move_Fwd_14              =  78 ,    
		App_Blk_Move_Fwd_15              =  79 ,    
		App_Blk_Move_Fwd_16              =  80 ,    
		App_Blk_Move_Fwd_17              =  81 ,    
		App_Blk_Move_Fwd_18              =  82 ,    
		App_Blk_Move_Fwd_19              =  83 ,    
		App_Blk_Move_Fwd_20              =  84 ,    
		App_Blk_Move_Fwd_21              =  85 ,    
		App_Blk_Move_Fwd_22              =  86 ,    
		App_Blk_Move_Fwd_23              =  87 ,    
		App_Blk_Move_Fwd_24              =  88 ,    
		App_Blk_Move_Fwd_25              =  89 ,    
		App_Blk_Move_Fwd_26              =  90 ,    
		App_Blk_Move_Fwd_27              =  91 ,    
		App_Blk_Move_Fwd_28              =  92 ,    
		App_Blk_Move_Fwd_29              =  93 ,    
		App_Blk_Move_Fwd_30              =  94 ,    
		App_Blk_Overload                 =  95 ,    
		App_Blk_RdLt_Flash_01            =  96 ,    
		App_Blk_RdLt_Flash_02            =  97 ,    
		App_Blk_RdLt_Flash_03            =  98 ,    
		App_Blk_RdLt_Flash_04            =  99 ,    
		App_Blk_RdLt_Flash_05            = 100 ,    
		App_Blk_RdLt_Flash_06            = 101 ,    
		App_Blk_RdLt_Flash_07            = 102 ,    
		App_Blk_RdLt_Flash_08            = 103 ,    
		App_Blk_RdLt_Flash_09            = 104 ,    
		App_Blk_RdLt_Flash_10            = 105 ,    
		App_Blk_RotateHead_L             = 106 ,    
		App_Blk_RotateHead_R             = 107 ,    
		App_Blk_Runaway                  = 108 ,    
		App_Blk_Scan                     = 109 ,    
		App_Blk_Shuff_Bwd_01             = 110 ,    
		App_Blk_Shuff_Bwd_02             = 111 ,    
		App_Blk_Shuff_Bwd_03             = 112 ,    
		App_Blk_Shuff_Bwd_04             = 113 ,    
		App_Blk_Shuff_Bwd_05             = 114 ,    
		App_Blk_Shuff_Bwd_06             = 115 ,    
		App_Blk_Shuff_Bwd_07             = 116 ,    
		App_Blk_Shuff_Bwd_08             = 117 ,    
		App_Blk_Shuff_Bwd_09             = 118 ,    
		App_Blk_Shuff_Bwd_10             = 119 ,    
		App_Blk_Shuff_Bwd_11             = 120 ,    
		App_Blk_Shuff_Bwd_12             = 121 ,    
		App_Blk_Shuff_Bwd_13             = 122 ,    
		App_Blk_Shuff_Bwd_14             = 123 ,    
		App_Blk_Shuff_Bwd_15             = 124 ,    
		App_Blk_Shuff_Bwd_16             = 125 ,    
		App_Blk_Shuff_Bwd_17             = 126 ,    
		App_Blk_Shuff_Bwd_18             = 127 ,    
		App_Blk_Shuff_Bwd_19             = 128 ,    
		App_Blk_Shuff_Bwd_20             = 129 ,    
		App_Blk_Shuff_Bwd_21             = 130 ,    
		App_Blk_Shuff_Bwd_22             = 131 ,    
		App_Blk_Shuff_Bwd_23             = 132 ,    
		App_Blk_Shuff_Bwd_24             = 133 ,    
		App_Blk_Shuff_Bwd_25             = 134 ,    
		App_Blk_Shuff_Bwd_26             = 135 ,    
		App_Blk_Shuff_Bwd_27             = 136 ,    
		App_Blk_Shuff_Bwd_28             = 137 ,    
		App_Blk_Shuff_Bwd_29             = 138 ,    
		App_Blk_Shuff_Bwd_30             = 139 ,    
		App_Blk_Shuff_Fwd_01             = 140 ,    
		App_Blk_Shuff_Fwd_02             = 141 ,    
		App_Blk_Shuff_Fwd_03             = 142 ,    
		App_Blk_Shuff_Fwd_04             = 143 ,    
		App_Blk_Shuff_Fwd_05             = 144 ,    
		App_Blk_Shuff_Fwd_06             = 145 ,    
		App_Blk_Shuff_Fwd_07             = 146 ,    
		App_Blk_Shuff_Fwd_08             = 147 ,    
		App_Blk_Shuff_Fwd_09             = 148 ,    
		App_Blk_Shuff_Fwd_10             = 149 ,    
		App_Blk_Shuff_Fwd_11             = 150 ,    
		App_Blk_Shuff_Fwd_12             = 151 ,    
		App_Blk_Shuff_Fwd_13             = 152 ,    
		App_Blk_Shuff_Fwd_14             = 153 ,    
		App_Blk_Shuff_Fwd_15             = 154 ,    
		App_Blk_Shuff_Fwd_16             = 155 ,    
		App_Blk_Shuff_Fwd_17             = 156 ,    
		App_Blk_Shuff_Fwd_18             = 157 ,    
		App_Blk_Shuff_Fwd_19             = 158 ,    
		App_Blk_Shuff_Fwd_20             = 159 ,    
		App_Blk_Shuff_Fwd_21             = 160 ,    
		App_Blk_Shuff_Fwd_22             = 161 ,    
		App_Blk_Shuff_Fwd_23             = 162 ,    
		App_Blk_Shuff_Fwd_24             = 163 ,    
		App_Blk_Shuff_Fwd_25             = 164 ,    
		App_Blk_Shuff_Fwd_26             = 165 ,    
		App_Blk_Shuff_Fwd_27             = 166 ,    
		App_Blk_Shuff_Fwd_28             = 167 ,    
		App_Blk_Shuff_Fwd_29             = 168 ,    
		App_Blk_Shuff_Fwd_30             = 169 ,    
		App_Blk_Shuff_Plc_01             = 170 ,    
		App_Blk_Shuff_Plc_02             = 171 ,    
		App_Blk_Shuff_Plc_03             = 172 ,    
		App_Blk_Shuff_Plc_04             = 173 ,    
		App_Blk_Shuff_Plc_05             = 174 ,    
		App_Blk_Shuff_Plc_06             = 175 ,    
		App_Blk_Shuff_Plc_07             = 176 ,    
		App_Blk_Shuff_Plc_08             = 177 ,    
		App_Blk_Shuff_Plc_09             = 178 ,    
		App_Blk_Shuff_Plc_10             = 179 ,    
		App_Blk_Shuff_Plc_11             = 180 ,    
		App_Blk_Shuff_Plc_12             = 181 ,    
		App_Blk_Shuff_Plc_13             = 182 ,    
		App_Blk_Shuff_Plc_14             = 183 ,    
		App_Blk_Shuff_Plc_15             = 184 ,    
		App_Blk_Shuff_Plc_16             = 185 ,    
		App_Blk_Shuff_Plc_17             = 186 ,    
		App_Blk_Shuff_Plc_18             = 187 ,    
		App_Blk_Shuff_Plc_19             = 188 ,    
		App_Blk_Shuff_Plc_20             = 189 ,    
		App_Blk_Shuff_Plc_21             = 190 ,    
		App_Blk_Shuff_Plc_22             = 191 ,    
		App_Blk_Shuff_Plc_23             = 192 ,    
		App_Blk_Shuff_Plc_24             = 193 ,    
		App_Blk_Shuff_Plc_25             = 194 ,    
		App_Blk_Shuff_Plc_26             = 195 ,    
		App_Blk_Shuff_Plc_27             = 196 ,    
		App_Blk_Shuff_Plc_28             = 197 ,    
		App_Blk_Shuff_Plc_29             = 198 ,    
		App_Blk_Shuff_Plc_30             = 199 ,    
		App_Blk_TurnL_01                 = 200 ,    
		App_Blk_TurnL_02                 = 201 ,    
		App_Blk_TurnL_03                 = 202 ,    
		App_Blk_TurnL_04                 = 203 ,    
		App_Blk_TurnL_05                 = 204 ,    
		App_Blk_TurnL_06                 = 205 ,    
		App_Blk_TurnL_07                 = 206 ,    
		App_Blk_TurnL_08                 = 207 ,    
		App_Blk_TurnL_09                 = 208 ,    
		App_Blk_TurnL_10                 = 209 ,    
		App_Blk_TurnL_11                 = 210 ,    
		App_Blk_TurnL_12                 = 211 ,    
		App_Blk_TurnL_13                 = 212 ,    
		App_Blk_TurnL_14                 = 213 ,    
		App_Blk_TurnL_15                 = 214 ,    
		App_Blk_TurnL_16                 = 215 ,    
		App_Blk_TurnL_17                 = 216 ,    
		App_Blk_TurnL_18                 = 217 ,    
		App_Blk_TurnL_19                 = 218 ,    
		App_Blk_TurnL_20                 = 219 ,    
		App_Blk_TurnL_21                 = 220 ,    
		App_Blk_TurnL_22                 = 221 ,    
		App_Blk_TurnL_23                 = 222 ,    
		App_Blk_TurnL_24                 = 223 ,    
		App_Blk_TurnL_25                 = 224 ,    
		App_Blk_TurnL_26                 = 225 ,    
		App_Blk_TurnL_27                 = 226 ,    
		App_Blk_TurnL_28                 = 227 ,    
		App_Blk_TurnL_29                 = 228 ,    
		App_Blk_TurnL_30                 = 229 ,    
		App_Blk_TurnR_01                 = 230 ,    
		App_Blk_TurnR_02                 = 231 ,    
		App_Blk_TurnR_03                 = 232 ,    
		App_Blk_TurnR_04                 = 233 ,    
		App_Blk_TurnR_05                 = 234 ,    
		App_Blk_TurnR_06                 = 235 ,    
		App_Blk_TurnR_07                 = 236 ,    
		App_Blk_TurnR_08                 = 237 ,    
		App_Blk_TurnR_09                 = 238 ,    
		App_Blk_TurnR_10                 = 239 ,    
		App_Blk_TurnR_11                 = 240 ,    
		App_Blk_TurnR_12                 = 241 ,    
		App_Blk_TurnR_13                 = 242 ,    
		App_Blk_TurnR_14                 = 243 ,    
		App_Blk_TurnR_15                 = 244 ,    
		App_Blk_TurnR_16                 = 245 ,    
		App_Blk_TurnR_17                 = 246 ,    
		App_Blk_TurnR_18                 = 247 ,    
		App_Blk_TurnR_19                 = 248 ,    
		App_Blk_TurnR_20                 = 249 ,    
		App_Blk_TurnR_21                 = 250 ,    
		App_Blk_TurnR_22                 = 251 ,    
		App_Blk_TurnR_23                 = 252 ,    
		App_Blk_TurnR_24                 = 253 ,    
		App_Blk_TurnR_25                 = 254 ,    
		App_Blk_TurnR_26                 = 255 ,    
		App_Blk_TurnR_27                 = 256 ,    
		App_Blk_TurnR_28                 = 257 ,    
		App_Blk_TurnR_29                 = 258 ,    
		App_Blk_TurnR_30                 = 259 ,    
		App_Drive_Affection_1            = 260 ,    
		App_Drive_Affection_10           = 261 ,    
		App_Drive_Affection_2            = 262 ,    
		App_Drive_Affection_3            = 263 ,    
		App_Drive_Affection_4            = 264 ,    
		App_Drive_Affection_5            = 265 ,    
		App_Drive_Affection_6            = 266 ,    
		App_Drive_Affection_7            = 267 ,    
		App_Drive_Affection_8            = 268 ,    
		App_Drive_Affection_9            = 269 ,    
		App_Drive_Afraid_10              = 270 ,    
		App_Drive_Afraid_2               = 271 ,    
		App_Drive_Afraid_3               = 272 ,    
		App_Drive_Afraid_4               = 273 ,    
		App_Drive_Happy_1                = 274 ,    
		App_Drive_Happy_10               = 275 ,    
		App_Drive_Happy_2                = 276 ,    
		App_Drive_Happy_3                = 277 ,    
		App_Drive_Happy_4                = 278 ,    
		App_Drive_Happy_5                = 279 ,    
		App_Drive_Happy_6                = 280 ,    
		App_Drive_Happy_8                = 281 ,    
		App_Drive_Happy_9                = 282 ,    
		App_Drive_Laugh_1                = 283 ,    
		App_Drive_Laugh_10               = 284 ,    
		App_Drive_Laugh_2                = 285 ,    
		App_Drive_Laugh_3                = 286 ,    
		App_Drive_Laugh_4                = 287 ,    
		App_Drive_Laugh_5                = 288 ,    
		App_Drive_Laugh_6                = 289 ,    
		App_Drive_Laugh_7                = 290 ,    
		App_Drive_Laugh_8                = 291 ,    
		App_Drive_Laugh_9                = 292 ,    
		App_Drive_Sad_1                  = 293 ,    
		App_Drive_Sad_10                 = 294 ,    
		App_Drive_Sad_2                  = 295 ,    
		App_Drive_Sad_3                  = 296 ,    
		App_Drive_Sad_4                  = 297 ,    
		App_Drive_Sad_5                  = 298 ,    
		App_Drive_Sad_6                  = 299 ,    
		App_Drive_Sad_7                  = 300 ,    
		App_Drive_Sad_8                  = 301 ,    
		App_Drive_Sad_9                  = 302 ,    
		App_Drive_Surprise_1             = 303 ,    
		App_Drive_Surprise_10            = 304 ,    
		App_Drive_Surprise_2             = 305 ,    
		App_Drive_Surprise_3             = 306 ,    
		App_Drive_Surprise_4             = 307 ,    
		App_Drive_Surprise_8             = 308 ,    
		App_Drive_Surprise_9             = 309 ,    
		App_Drive_Talk_2                 = 310 ,    
		App_Drive_Talk_3                 = 311 ,    
		App_Drive_Talk_4                 = 312 ,    
		App_Drive_Talk_5                 = 313 ,    
		App_Drive_Talk_6                 = 314 ,    
		App_Drive_Talk_7                 = 315 ,    
		App_Drive_Talk_8                 = 316 ,    
		App_Drive_Talk_9                 = 317 ,    
		App_Idle_DialPress_5             = 318 ,    
		Babble_Back_1                    = 319 ,    
		Babble_Back_13                   = 320 ,    
		Babble_Back_15                   = 321 ,    
		Babble_Back_16                   = 322 ,    
		Babble_Back_17                   = 323 ,    
		Babble_Back_20                   = 324 ,    
		Babble_Back_21                   = 325 ,    
		Babble_Back_22                   = 326 ,    
		Babble_Back_23                   = 327 ,    
		Babble_Back_25                   = 328 ,    
		Babble_Back_26                   = 329 ,    
		Babble_Back_27                   = 330 ,    
		Babble_Back_29                   = 331 ,    
		Babble_Back_3                    = 332 ,    
		Babble_Back_36                   = 333 ,    
		Babble_Back_4                    = 334 ,    
		Babble_Back_40                   = 335 ,    
		Babble_Back_41                   = 336 ,    
		Babble_Back_42                   = 337 ,    
		Babble_Back_43                   = 338 ,    
		Babble_Back_44                   = 339 ,    
		Babble_Back_45                   = 340 ,    
		Babble_Back_46                   = 341 ,    
		Babble_Back_48                   = 342 ,    
		Babble_Back_49                   = 343 ,    
		Babble_Back_50                   = 344 ,    
		Babble_Back_54                   = 345 ,    
		Babble_Back_56                   = 346 ,    
		Babble_Back_57                   = 347 ,    
		Babble_Back_58                   = 348 ,    
		Babble_Back_59                   = 349 ,    
		Babble_Back_6                    = 350 ,    
		Babble_Back_60                   = 351 ,    
		Babble_Back_61                   = 352 ,    
		Babble_Back_62                   = 353 ,    
		Babble_Back_63                   = 354 ,    
		Babble_Back_64                   = 355 ,    
		Babble_Back_65                   = 356 ,    
		Babble_Back_67                   = 357 ,    
		Babble_Back_68                   = 358 ,    
		Babble_Back_69                   = 359 ,    
		Bored_1                          = 360 ,    
		Bored_2                          = 361 ,    
		Bored_3                          = 362 ,    
		Bored_4                          = 363 ,    
		Bored_6                          = 364 ,    
		Bored_7                          = 365 ,    
		Bored_8                          = 366 ,    
		Bored_9                          = 367 ,    
		Excited_To_Dance_1               = 368 ,    
		Excited_To_Dance_10              = 369 ,    
		Excited_To_Dance_11              = 370 ,    
		Excited_To_Dance_12              = 371 ,    
		Excited_To_Dance_2               = 372 ,    
		Excited_To_Dance_3               = 373 ,    
		Excited_To_Dance_4               = 374 ,    
		Excited_To_Dance_5               = 375 ,    
		Excited_To_Dance_6               = 376 ,    
		Excited_To_Dance_7               = 377 ,    
		Excited_To_Dance_8               = 378 ,    
		Excited_To_Dance_9               = 379 ,    
		Force_1                          = 380 ,    
		Force_4                          = 381 ,    
		Force_5                          = 382 ,    
		Force_7                          = 383 ,    
		Freaked_Out_1                    = 384 ,    
		Freaked_Out_2                    = 385 ,    
		Freaked_Out_3                    = 386 ,    
		Freaked_Out_4                    = 387 ,    
		Freaked_Out_5                    = 388 ,    
		Freaked_Out_6                    = 389 ,    
		Freaked_Out_7                    = 390 ,    
		Going_To_Sleep_1                 = 391 ,    
		Going_To_Sleep_2                 = 392 ,    
		Guard_Mode_Countdown_1           = 393 ,    
		Guard_Mode_Selected_1            = 394 ,    
		Hanging_Out_1                    = 395 ,    
		Hanging_Out_11                   = 396 ,    
		Hanging_Out_2                    = 397 ,    
		Hanging_Out_3                    = 398 ,    
		Hanging_Out_4                    = 399 ,    
		Hanging_Out_5                    = 400 ,    
		Hanging_Out_6                    = 401 ,    
		Hanging_Out_7                    = 402 ,    
		Hanging_Out_8                    = 403 ,    
		Hanging_Out_9                    = 404 ,    
		Intruder_Alarm_Loop_1            = 405 ,    
		Intruder_Alarm_Tail_1            = 406 ,    
		Is_That_You_1                    = 407 ,    
		Look_Around_1                    = 408 ,    
		Look_Around_10                   = 409 ,    
		Look_Around_2                    = 410 ,    
		Look_Around_3                    = 411 ,    
		Look_Around_4                    = 412 ,    
		Look_Around_5                    = 413 ,    
		Look_Around_6                    = 414 ,    
		Look_Around_7                    = 415 ,    
		Look_Around_8                    = 416 ,    
		Look_Around_9                    = 417 ,    
		Mobile_Hangout_Mode_Selected_1   = 418 ,    
		Music_Dance_1                    = 419 ,    
		Music_Dance_10                   = 420 ,    
		Music_Dance_11                   = 421 ,    
		Music_Dance_12                   = 422 ,    
		Music_Dance_13                   = 423 ,    
		Music_Dance_14                   = 424 ,    
		Music_Dance_15                   = 425 ,    
		Music_Dance_16                   = 426 ,    
		Music_Dance_2                    = 427 ,    
		Music_Dance_3                    = 428 ,    
		Music_Dance_4                    = 429 ,    
		Music_Dance_5                    = 430 ,    
		Music_Dance_6                    = 431 ,    
		Music_Dance_7                    = 432 ,    
		Music_Dance_8                    = 433 ,    
		Music_Dance_9                    = 434 ,    
		Obstacle_1                       = 435 ,    
		Obstacle_10                      = 436 ,    
		Obstacle_2                       = 437 ,    
		Obstacle_3                       = 438 ,    
		Obstacle_4                       = 439 ,    
		Obstacle_5                       = 440 ,    
		Obstacle_6                       = 441 ,    
		Obstacle_7                       = 442 ,    
		Obstacle_8                       = 443 ,    
		Obstacle_9                       = 444 ,    
		Relieved_1                       = 445 ,    
		Relieved_2                       = 446 ,    
		Relieved_3                       = 447 ,    
		Relieved_4                       = 448 ,    
		Relieved_5                       = 449 ,    
		Relieved_6                       = 450 ,    
		Relieved_7                       = 451 ,    
		Relieved_8                       = 452 ,    
		Songs_2                          = 453 ,    
		Songs_3                          = 454 ,    
		Songs_4                          = 455 ,    
		Songs_5                          = 456 ,    
		Songs_6                          = 457 ,    
		Songs_7                          = 458 ,    
		Songs_8                          = 459 ,    
		Songs_9                          = 460 ,    
		Startled_1                       = 461 ,    
		Startled_10                      = 462 ,    
		Startled_11                      = 463 ,    
		Startled_12                      = 464 ,    
		Startled_13                      = 465 ,    
		Startled_2                       = 466 ,    
		Startled_3                       = 467 ,    
		Startled_4                       = 468 ,    
		Startled_5                       = 469 ,    
		Startled_6                       = 470 ,    
		Startled_7                       = 471 ,    
		Startled_8                       = 472 ,    
		Startled_9                       = 473 ,    
		Stationary_Hangout_Mode_Selected_1=  474 ,    
		Wakeup_1                         = 475 ,    
		Wakeup_2                         = 476 ,    
		Wakeup_3                         = 477 
	};


	public enum mMotorSequences
	{
		/// <summary>
		/// Only this member has an explicit value; the rest follow by one, DriveRearward 1001 up to
		/// TMB_Shuffle_loop 1008, so inserting a member shifts every later one.
		/// </summary>
		eMotorSeq_Seq_DriveForward = SEQ_MANUAL_START_INDEX,
		eMotorSeq_Seq_DriveRearward,
		eMotorSeq_Seq_DriveRightFW,
		eMotorSeq_Seq_DriveLeftFW,
		eMotorSeq_Seq_DriveRightRW,
		eMotorSeq_Seq_DriveLeftRW,
		eMotorSeq_Seq_ErikTest,
		eMotorSeq_Seq_ErikTest2,
		eMotorSeq_TMB_Shuffle_loop
	};

	/// <summary>
	/// Selector for GetRandomDriveSequence, values 0 to 10; its switch has one case for each of the
	/// eleven. Affectionate maps to the array DriveSequence_Affection, so member and array names
	/// differ. A number outside 0..10 cast to this type matches no case, and the method then
	/// returns 0.
	/// </summary>
	public enum DriveSequence
	{
		Laughing,
		Happy,
		Sad,
		Surprise,
		Afraid,
		Affectionate,
		Dance,
		Talk,
		ShuffleForward,
		ShuffleBackward,
		ShuffleInPlace
	}

	/// <summary>
	/// Three ids, held as HLSequence rather than ushort, so they go straight into
	/// GetRandomSequenceFromList, where Random.Range(0, 3) gives each a one in three chance.
	/// Although declared first, this array is row 3 of character_GalleryResponses.
	/// </summary>
	public static HLSequence[] BB8_GalleryResponses =
	{
		HLSequence.eHL_App_Drive_Talk_3,  // Error correction
		HLSequence.eHL_Babble_Back_60,	  // Congratulations.
		HLSequence.eHL_App_Drive_Laugh_5  // Heehee
	};

	/// <summary>
	/// Row 0 of character_GalleryResponses; its first entry, eHL_App_Drive_Happy_3, is 277.
	/// </summary>
	public static HLSequence[] ThreeCP0_GalleryResponses = 
	{
		HLSequence.eHL_App_Drive_Happy_3,   // Where's the cake?
		HLSequence.eHL_App_Drive_Affection_7,  // Ahh!
		HLSequence.eHL_App_Drive_Happy_9  // Haha, stop that!
	};

	/// <summary>
	/// Row 1. eHL_App_Drive_Laugh_5 (288) also appears in BB8_GalleryResponses, so the same
	/// sequence can come up for either of two rows.
	/// </summary>
	public static HLSequence[] Chewie_GalleryResponses = 
	{
		HLSequence.eHL_App_Drive_Laugh_5,   // Hehehe
		HLSequence.eHL_App_Drive_Surprise_2,  // Wahh!
		HLSequence.eHL_App_Drive_Happy_2  // Hehe.
	};

	/// <summary>
	/// Row 4. All three of its ids also appear in DriveSequence_Surprise: eHL_Startled_11 (463),
	/// eHL_App_Drive_Surprise_9 (309) and eHL_App_Drive_Surprise_10 (304).
	/// </summary>
	public static HLSequence[] Finn_GalleryResponses = 
	{
		HLSequence.eHL_Startled_11,
		HLSequence.eHL_App_Drive_Surprise_9,
		HLSequence.eHL_App_Drive_Surprise_10
	};

	/// <summary>
	/// Row 2. It shares eHL_Startled_6 (470) with HanSolo_GalleryResponses and eHL_Startled_1 (461)
	/// with Jawa_GalleryResponses.
	/// </summary>
	public static HLSequence[] Vader_GalleryResponses = 
	{
		HLSequence.eHL_Startled_1,   // Attention Rebels!
		HLSequence.eHL_App_Drive_Afraid_4,  // Chrrreee!
		HLSequence.eHL_Startled_6  // I told you no harm would come to you.
	};

	/// <summary>
	/// Row 5; it has the same last entry as Vader_GalleryResponses and differs in the first two,
	/// eHL_Startled_3 (467) and eHL_App_Drive_Afraid_3 (272).
	/// </summary>
	public static HLSequence[] HanSolo_GalleryResponses = 
	{
		HLSequence.eHL_Startled_3,   // Who's there?
		HLSequence.eHL_App_Drive_Afraid_3,  // Chrrreee!
		HLSequence.eHL_Startled_6  // I told you no harm would come to you.
	};

	/// <summary>
	/// Row 6. The trailing comma after the last entry is allowed in a C# array initializer and adds
	/// no element, so Length is still 3.
	/// </summary>
	public static HLSequence[] KyloRen_GalleryResponses = 
	{
		HLSequence.eHL_Startled_13,  // I'm warning you - stay away!
		HLSequence.eHL_Startled_8, // Who's there!
		HLSequence.eHL_Intruder_Alarm_Loop_1,  // (intruder alarm)
	};

	/// <summary>
	/// Row 7; its last id, eHL_Startled_13 (465), is also the first entry of
	/// KyloRen_GalleryResponses.
	/// </summary>
	public static HLSequence[] Jawa_GalleryResponses = 
	{
		HLSequence.eHL_Startled_1,   // You there! Stop!
		HLSequence.eHL_App_Drive_Afraid_2,  // Chrrreee!
		HLSequence.eHL_Startled_13  // I'm warning you - stay away!
	};

	/// <summary>
	/// Row 8; eHL_App_Drive_Affection_10 is 261 and eHL_Look_Around_1 is 408.
	/// </summary>
	public static HLSequence[] Luke_GalleryResponses = 
	{
		HLSequence.eHL_App_Drive_Affection_10,   // Heehee.
		HLSequence.eHL_App_Drive_Happy_8,  // Welcome home.
		HLSequence.eHL_Look_Around_1  // (look around)
	};

	/// <summary>
	/// Row 9; eHL_App_Drive_Affection_1 is 260 and eHL_Babble_Back_3 is 332.
	/// </summary>
	public static HLSequence[] ObiWan_GalleryResponses = 
	{
		HLSequence.eHL_App_Drive_Affection_1,   // Heeheehee
		HLSequence.eHL_Babble_Back_3,  // Master Jedi?
		HLSequence.eHL_Startled_7  // Who's disturbing us?
	};

	/// <summary>
	/// Row 10; all three ids are App_Drive ids, 264, 262 and 280.
	/// </summary>
	public static HLSequence[] PrincessLeia_GalleryResponses = 
	{
		HLSequence.eHL_App_Drive_Affection_4,   // Play for me.
		HLSequence.eHL_App_Drive_Affection_2,  // Ha ha ha.
		HLSequence.eHL_App_Drive_Happy_6  // I'm well honored.
	};

	/// <summary>
	/// Row 11, the last; the outer table has twelve rows, indexes 0 to 11.
	/// </summary>
	public static HLSequence[] Rey_GalleryResponses = 
	{
		HLSequence.eHL_App_Drive_Affection_8,   // Heehee.
		HLSequence.eHL_App_Drive_Laugh_8,  // Hahahahaha!
		HLSequence.eHL_Babble_Back_20  // What's happening?
	};

	/// <summary>
	/// Rows are references to the per-character arrays, not copies, so changing an element of
	/// Vader_GalleryResponses also changes row 2 here. Static field initializers run in textual
	/// order, which is why this table comes after all twelve arrays; placed above them, every row
	/// would be null. The row order (ThreeCP0 at 0, BB8 at 3) differs from declaration order, so
	/// code indexing by character must follow this table. A pick for row i is
	/// GetRandomSequenceFromList(character_GalleryResponses[i]), with i from 0 to 11.
	/// </summary>
	public static HLSequence[][] character_GalleryResponses = 
	{
		ThreeCP0_GalleryResponses,
		Chewie_GalleryResponses,
		Vader_GalleryResponses,
		BB8_GalleryResponses,
		Finn_GalleryResponses,
		HanSolo_GalleryResponses,
		KyloRen_GalleryResponses,
		Jawa_GalleryResponses,
		Luke_GalleryResponses,
		ObiWan_GalleryResponses,
		PrincessLeia_GalleryResponses,
		Rey_GalleryResponses
	};

	/// <summary>
	/// Six audio ids; readonly fixes only the reference, not the entries. GetRandomPlayListFromList
	/// picks one with Random.Range(0, 6). The values are 79, 63, 64, 104, 105 and 110.
	/// </summary>
	public static readonly PNum[] DialTurnSFXList = 
	{
		PNum.P080_BabbleBack_089,
		PNum.P064_BabbleBack_002,
		PNum.P065_BabbleBack_012a,
		PNum.P105_BabbleBack_014b,
		PNum.P106_BabbleBack_033,
		PNum.P111_BabbleBack_085
	};

	/// <summary>
	/// Six more audio ids, values 7, 8, 80, 82, 59 and 91; none of them is also in DialTurnSFXList,
	/// so the two lists never yield the same id.
	/// </summary>
	public static readonly PNum[] DialPressSFXList = 
	{
		PNum.P008_BabbleBack_043,
		PNum.P009_BabbleBack_081,
		PNum.P081_BabbleBack_090,
		PNum.P083_BabbleBack_092,
		PNum.P060_BabbleBack_022b,
		PNum.P092_BabbleBack_034b
	};


	/// <summary>
	/// Audio playlist ids, contiguous from 0 to 174. Up to P145 the prefix number is one more than
	/// the value (P001 = 0, P145 = 144), but P146, P148 and P150 have no member and two members
	/// share the P169 prefix, so later prefixes drift: P147 is 145, P169_Cantina_Part2 is 165,
	/// P169_Droid_Cantina_1REV is 166, P177 is 174. A value has to be taken from the member, not
	/// worked out from its prefix.
	/// </summary>
	public enum PNum
	{
		P001_BabbleBack_009b                 = 0  ,
		P002_BabbleBack_031b                 = 1  ,
		P003_BabbleBack_057                  = 2  ,
		P004_BabbleBack_009a                 = 3  ,
		P005_BabbleBack_023                  = 4  ,
		P006_BabbleBack_024b                 = 5  ,
		P007_BabbleBack_024c                 = 6  ,
		P008_BabbleBack_043                  = 7  ,
		P009_BabbleBack_081                  = 8  ,
		P010_BabbleBack_029b                 = 9  ,
		P011_BabbleBack_029d                 = 10 ,
		P012_BabbleBack_052                  = 11 ,
		P013_BabbleBack_045                  = 12 ,
		P014_BabbleBack_093                  = 13 ,
		P015_BabbleBack_094                  = 14 ,
		P016_BabbleBack_095                  = 15 ,
		P017_BabbleBack_096                  = 16 ,
		P018_BabbleBack_097                  = 17 ,
		P019_BabbleBack_010b                 = 18 ,
		P020_BabbleBack_042                  = 19 ,
		P021_BabbleBack_044                  = 20 ,
		P022_BabbleBack_060                  = 21 ,
		P023_BabbleBack_073                  = 22 ,
		P024_BabbleBack_001                  = 23 ,
		P025_BabbleBack_003                  = 24 ,
		P026_BabbleBack_008b                 = 25 ,
		P027_BabbleBack_012b                 = 26 ,
		P028_BabbleBack_027c                 = 27 ,
		P029_BabbleBack_029c                 = 28 ,
		P030_BabbleBack_030a                 = 29 ,
		P031_BabbleBack_030d                 = 30 ,
		P032_BabbleBack_031a                 = 31 ,
		P033_BabbleBack_037                  = 32 ,
		P034_BabbleBack_038                  = 33 ,
		P035_BabbleBack_046                  = 34 ,
		P036_BabbleBack_047                  = 35 ,
		P037_BabbleBack_063                  = 36 ,
		P038_BabbleBack_071                  = 37 ,
		P039_BabbleBack_086                  = 38 ,
		P040_BabbleBack_007                  = 39 ,
		P041_BabbleBack_014a                 = 40 ,
		P042_BabbleBack_019                  = 41 ,
		P043_BabbleBack_020a                 = 42 ,
		P044_BabbleBack_013a                 = 43 ,
		P045_BabbleBack_028c                 = 44 ,
		P046_BabbleBack_031c                 = 45 ,
		P047_BabbleBack_069                  = 46 ,
		P048_BabbleBack_005a                 = 47 ,
		P049_BabbleBack_022                  = 48 ,
		P050_BabbleBack_022a                 = 49 ,
		P051_BabbleBack_026b                 = 50 ,
		P052_BabbleBack_028b                 = 51 ,
		P053_BabbleBack_030b                 = 52 ,
		P054_BabbleBack_030e                 = 53 ,
		P055_BabbleBack_040                  = 54 ,
		P056_BabbleBack_070                  = 55 ,
		P057_BabbleBack_075                  = 56 ,
		P058_BabbleBack_015b                 = 57 ,
		P059_BabbleBack_015d                 = 58 ,
		P060_BabbleBack_022b                 = 59 ,
		P061_BabbleBack_048                  = 60 ,
		P062_BabbleBack_076                  = 61 ,
		P063_BabbleBack_077                  = 62 ,
		P064_BabbleBack_002                  = 63 ,
		P065_BabbleBack_012a                 = 64 ,
		P066_BabbleBack_015a                 = 65 ,
		P067_BabbleBack_015c                 = 66 ,
		P068_BabbleBack_062                  = 67 ,
		P069_BabbleBack_061                  = 68 ,
		P070_BabbleBack_107                  = 69 ,
		P071_BabbleBack_108                  = 70 ,
		P072_BabbleBack_109                  = 71 ,
		P073_BabbleBack_110                  = 72 ,
		P074_BabbleBack_111                  = 73 ,
		P075_BabbleBack_112                  = 74 ,
		P076_Droid_Relieved02                = 75 ,
		P077_BabbleBack_013b                 = 76 ,
		P078_BabbleBack_087                  = 77 ,
		P079_BabbleBack_088                  = 78 ,
		P080_BabbleBack_089                  = 79 ,
		P081_BabbleBack_090                  = 80 ,
		P082_BabbleBack_091                  = 81 ,
		P083_BabbleBack_092                  = 82 ,
		P084_BabbleBack_008a                 = 83 ,
		P085_BabbleBack_006                  = 84 ,
		P086_BabbleBack_011a                 = 85 ,
		P087_BabbleBack_049                  = 86 ,
		P088_BabbleBack_051                  = 87 ,
		P089_BabbleBack_058                  = 88 ,
		P090_BabbleBack_064                  = 89 ,
		P091_BabbleBack_034a                 = 90 ,
		P092_BabbleBack_034b                 = 91 ,
		P093_BabbleBack_041                  = 92 ,
		P094_BabbleBack_098                  = 93 ,
		P095_BabbleBack_099                  = 94 ,
		P096_BabbleBack_100                  = 95 ,
		P097_BabbleBack_101                  = 96 ,
		P098_BabbleBack_102                  = 97 ,
		P099_BabbleBack_103                  = 98 ,
		P100_BabbleBack_104                  = 99 ,
		P101_BabbleBack_105                  = 100,
		P102_Droid_Startled03                = 101,
		P103_Droid_Startled04                = 102,
		P104_BabbleBack_011b                 = 103,
		P105_BabbleBack_014b                 = 104,
		P106_BabbleBack_033                  = 105,
		P107_BabbleBack_039                  = 106,
		P108_BabbleBack_078                  = 107,
		P109_BabbleBack_083                  = 108,
		P110_BabbleBack_084                  = 109,
		P111_BabbleBack_085                  = 110,
		P112_BabbleBack_005b                 = 111,
		P113_BabbleBack_016a                 = 112,
		P114_BabbleBack_016b                 = 113,
		P115_BabbleBack_016c                 = 114,
		P116_BabbleBack_017                  = 115,
		P117_BabbleBack_018                  = 116,
		P118_BabbleBack_021a                 = 117,
		P119_BabbleBack_021b                 = 118,
		P120_BabbleBack_024a                 = 119,
		P121_BabbleBack_027a                 = 120,
		P122_BabbleBack_027b                 = 121,
		P123_BabbleBack_028a                 = 122,
		P124_BabbleBack_029a                 = 123,
		P125_BabbleBack_030c                 = 124,
		P126_BabbleBack_032                  = 125,
		P127_BabbleBack_035                  = 126,
		P128_BabbleBack_036                  = 127,
		P129_BabbleBack_050                  = 128,
		P130_BabbleBack_053                  = 129,
		P131_BabbleBack_054                  = 130,
		P132_BabbleBack_055                  = 131,
		P133_BabbleBack_056                  = 132,
		P134_BabbleBack_059a                 = 133,
		P135_BabbleBack_059b                 = 134,
		P136_BabbleBack_068                  = 135,
		P137_BabbleBack_080                  = 136,
		P138_BabbleBack_082                  = 137,
		P139_StationaryMode                  = 138,
		P140_MobileMode                      = 139,
		P141_GuardMode                       = 140,
		P142_SFX_GuardModeCountDown5         = 141,
		P143_IsThatYou1                      = 142,
		P144_SFX_IntruderAlarm02_Loop        = 143,
		P145_SFX_IntruderAlarm02_Tail        = 144,
		P147_SFX_AlarmDeactivated03          = 145,
		P149_WakeUp2                         = 146,
		P151_Droid_ControlledByForce06       = 147,
		P152_Humming1                        = 148,
		P153_Humming2                        = 149,
		P154_Humming3                        = 150,
		P155_SFX_GoingToSleep07              = 151,
		P156_SFX_Whistle01                   = 152,
		P157_SFX_Whistle02                   = 153,
		P158_SFX_Whistle03                   = 154,
		P159_SFX_Whistle04                   = 155,
		P160_SFX_Whistle05                   = 156,
		P161_Droid_Achievement03             = 157,
		P162_Droid_V3a                       = 158,
		P163_Droid_V3b                       = 159,
		P164_Droid_V3c                       = 160,
		P165_Droid_V3d                       = 161,
		P166_Droid_V3e                       = 162,
		P167_Droid_V3f                       = 163,
		P168_Droid_V3g                       = 164,
		P169_Cantina_Part2                   = 165,
		P169_Droid_Cantina_1REV              = 166,
		P170_Droid_ControlledByForce07       = 167,
		P171_Unlock_Alarm                    = 168,
		P172_Unlock_Scan                     = 169,
		P173__Unlock_Interface               = 170,
		P174_Unlock_Celebrate                = 171,  // Quest complete (DI-16573)
		P175_Unlock_Overload                 = 172,
		P176_Unlock_Runaway                  = 173,
		P177_Unlock_Berserk                  = 174
	};

	/// <summary>
	/// Empty; Unity still calls Start once before the component's first update, but nothing here
	/// runs, and none of the static members need an instance or a scene object.
	/// </summary>
	void Start () {
	}

	/// <summary>
	/// Empty per-frame callback: the class keeps no instance state, so there is nothing to advance
	/// each frame.
	/// </summary>
	void Update () {
	}

	/// <summary>
	/// Picks one id at random from the array that matches type. Each case reads the array's Length
	/// at call time and asks UnityEngine.Random.Range(int, int) for an index; that overload
	/// excludes the upper bound, so for a ten-entry array the index is 0 to 9 and each id has a one
	/// in ten chance. Example: Dance has eight entries; an index of 2 returns eHL_Songs_4 = 455.
	/// The result is the HLSequence value as ushort, and (HLSequence)id turns it back into the
	/// member.
	/// </summary>
	public static ushort GetRandomDriveSequence(DriveSequence type )
	{

		int length;
		int index;
		// Stays 0 when type matches no case, which happens only for a value outside 0..10; the
		// result is then the same number as eHL_Alarm_Deactivated_1.
		ushort returnID = 0;

		// Cases are not in the enum's declaration order, which has no effect: each sets length,
		// index and returnID from one array and breaks. If one of the public arrays has been
		// replaced by an empty one, indexing it throws IndexOutOfRangeException; if set to null,
		// reading Length throws NullReferenceException.
		switch( type )
		{
		// Affectionate is the enum member and DriveSequence_Affection the array; a new
		// DriveSequence member needs its own case, or it passes every case and the method returns
		// 0.
		case DriveSequence.Affectionate:
			length = DriveSequence_Affection.Length;
			// Random is UnityEngine.Random: the file imports only UnityEngine, so there is no
			// clash with System.Random.
			index = Random.Range( 0, length );
			returnID = DriveSequence_Affection[index];
			break;
		case DriveSequence.Afraid:
			length = DriveSequence_Afraid.Length;
			index = Random.Range( 0, length );
			returnID = DriveSequence_Afraid[index];
			break;
		// DriveSequence_Dance is the one eight-entry array, so index here ranges from 0 to 7.
		case DriveSequence.Dance:
			length = DriveSequence_Dance.Length;
			index = Random.Range( 0, length );
			returnID = DriveSequence_Dance[index];
			break;
		case DriveSequence.Happy:
			length = DriveSequence_Happy.Length;
			index = Random.Range( 0, length );
			returnID = DriveSequence_Happy[index];
			break;
		case DriveSequence.Laughing:
			length = DriveSequence_Laughing.Length;
			index = Random.Range( 0, length );
			returnID = DriveSequence_Laughing[index];
			break;
		case DriveSequence.Sad:
			length = DriveSequence_Sad.Length;
			index = Random.Range( 0, length );
			returnID = DriveSequence_Sad[index];
			break;
		case DriveSequence.Talk:
			length = DriveSequence_Talk.Length;
			index = Random.Range( 0, length );
			returnID = DriveSequence_Talk[index];
			break;
		case DriveSequence.Surprise:
			length = DriveSequence_Surprise.Length;
			index = Random.Range( 0, length );
			returnID = DriveSequence_Surprise[index];
			break;
		// The three shuffle arrays hold one entry each, so index is always 0 and these cases
		// return 141, 111 or 170; the same Range and index steps still run, so a longer array
		// needs no code change.
		case DriveSequence.ShuffleForward:
			length = DriveSequence_ShuffleForward.Length;
			index = Random.Range( 0, length );
			returnID = DriveSequence_ShuffleForward[index];
			break;
		case DriveSequence.ShuffleBackward:
			length = DriveSequence_ShuffleBackward.Length;
			index = Random.Range( 0, length );
			returnID = DriveSequence_ShuffleBackward[index];
			break;
		case DriveSequence.ShuffleInPlace:
			length = DriveSequence_ShuffleInPlace.Length;
			index = Random.Range( 0, length );
			returnID = DriveSequence_ShuffleInPlace[index];
			break;
		} // sswitch

		// Every id is at most 477, so widening the ushort to int or casting it to HLSequence loses
		// nothing.
		return returnID;

	}



	// return a random drive sequence from the list passed in
	public static HLSequence GetRandomSequenceFromList( HLSequence[] seqList )
	{
		// Random.Range(0, Length) returns 0 to Length - 1, so every entry can be chosen with equal
		// chance; with three entries the index is 0, 1 or 2. A null list throws
		// NullReferenceException on Length and an empty list throws IndexOutOfRangeException on
		// the index. Nothing records earlier picks, so the same entry can come up on consecutive
		// calls.
		int index = Random.Range( 0, seqList.Length);
		return seqList[index];
	}


	// return a random playlist PNum from the list passed in
	public static PNum GetRandomPlayListFromList( PNum[] plistList )
	{
		// Same scheme as GetRandomSequenceFromList but over PNum ids; with DialTurnSFXList the
		// index is 0 to 5, and index 3 returns P105_BabbleBack_014b, value 104. Null and empty
		// lists fail the same way, and the same id can be returned twice in a row.
		int index = Random.Range(0, plistList.Length);
		return plistList[index];
	}
}

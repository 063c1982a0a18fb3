/*
 * Keeps one long-lived game object that owns the block catalogue, the mission table, player
 * progress stored in PlayerPrefs, the language choice, saved user programs and the app's sound
 * players. OnCreate runs once per process, guarded by the static created flag. It seeds or
 * restores preferences, picks the language, and builds the blocks array indexed by BlockID and the
 * missions table indexed by mission number. It then marks blocks available from stored mission and
 * minigame progress. Missions link the two tables: each lists BlockIDs it opens, a Reward whose
 * unlock values equal BlockIDs, and an unlock block, and the unlock routines set isAvailable on
 * the shared Block objects. Sound effects play through a one-shot and a looping AudioSource on
 * this object, and background music plays on a child object.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// DSP1 to DSP8 take the values 1 to 8, which are also the BlockIDs of movement blocks. The other
/// non-None rewards, 30 to 36, equal the BlockIDs of the matching Unlock blocks, so a reward can be
/// cast to BlockID to find the block it opens.
/// </summary>
public enum Reward
{
  None, Escape = 34, Scanner = 32, Alarm = 31, CelebratoryDance = 36, ProcessorMeltdown = 33, SystemOverload = 35, DataProbe = 30, DSP1 = 1, DSP2, DSP3, DSP4, DSP5, DSP6, DSP7, DSP8
};

/// <summary>
/// Values run without gaps from MoveForward at 1 to UnlockCharKylo at 48, so every real block's ID
/// is a valid index into blocks.
/// </summary>
public enum BlockID
{
  MoveForward = 1,   MoveBackward, TurnRight, TurnLeft, RotateRight, RotateLeft, ShuffleForward, ShuffleBackward, ShuffleInPlace, Delay, Loop,
  ExpAffection, ExpFearful, ExpHappy, ExpLaughing, ExpSad, ExpSurprise, ExpLightChange, ExpLightFlash, ExpMusic, ExpDance, ExpRandom,
  WhenForceDetected, WhenObjectDetected, WhenKnobPushed, WhenKnobSelected, WhenSharpSound, WhenMusicDetected, WhenSpeechDetected,
  UnlockDataProbe, UnlockAlarm, UnlockScanner, UnlockProcessorMeltdown, UnlockEscape, UnlockSystemOverload, UnlockCelebratoryDance,
  UnlockCharLuke, UnlockCharPrincessLeia, UnlockCharFinn, UnlockCharC3PO, UnlockCharHanSolo, UnlockCharObiWan, UnlockCharJawa, UnlockCharDarthVader,
  UnlockCharBB8, UnlockCharRey, UnlockCharChewbacca, UnlockCharKylo, 
  MISSIONAnySoundBlock, // the missions' "any sound block" wildcard; not a block, so it has no slot in blocks
  None = 0 };

/// <summary>
/// Only stored and returned through SetCurrentMissionFailureMode and GetCurrentMissionFailureMode;
/// nothing here acts on the value.
/// </summary>
public enum MissionFailureModes
{
  SUCCESS_NO_ERROR_FOUND, SUCCESS_ERROR_FOUND, FAIL_TIMEOUT, FAIL_OBJECT_COLLIDE, FAIL_MEMORY_OVERFLOW, FAIL_TOY_MOVED_OFF_TABLE, FAIL_TOY_DISCONNECTED,
  TOO_MANY_BLOCKS, BLOCK_MISSING_OR_MISPLACED, MISSING_INTERRUPT, INVALID_REPETITION_VALUE, INTERRUPT_NOT_TRIGGERED,
  EXTRANEOUS_BLOCKS_USED, SAME_BLOCK_SHOULD_BE_DIFFERENT
};

/// <summary>
/// Start and OnCreate share one static guard, so the setup below runs at most once for the process.
/// </summary>
public class GameManager : MonoSingleton<GameManager> {
	
	#region Variables
	
  /// <summary>
  /// PlayerPrefs key names. For PP_FirstUseOnDevice, only the key's presence is checked, never its
  /// value.
  /// </summary>
  private const string PP_FirstUseOnDevice = "FirstUseOnDevice";
	private const string PP_AppVersion = "AppVersion";
	private const string PP_AppLanguage = "AppLanguage";
	private const string PP_LastMissionCompleted = "LastMissionCompleted";	
	private const string PP_MinigamesCompleted = "MinigamesCompleted";
	private const string PP_ExpressionFirstPressed = "ExpressionFirstPressed";
	private const string PP_ToyConnectedFirstTime = "ToyConnectedFirstTime";
	private const string PP_FirstDateTimePlayed = "FirstDateTimePlayed";
	private const string PP_SavedPrograms = "SavedPrograms";
	private const string PP_LastProgram = "LastProgram";
	private const string PP_MuteSetting = "MuteSetting";
	
	public bool doOpenPrivacyPolicyWebsite;

	/// <summary>
	/// Set by the startup branch in OnCreate and read by SetLanguage, so SetLanguage must run after
	/// that branch.
	/// </summary>
	private bool firstUseOnDevice = false;
	
	public bool isMissionMode = false;
	/// <summary>
	/// One string per program slot, six of them on first use. SetUserProgram and DeleteUserProgram
	/// write the whole list back to PP_SavedPrograms after each change.
	/// </summary>
	public System.Collections.Generic.List<string> savedPrograms;
	public string lastProgram;
	/// <summary>
	/// Public and also settable through SetMissionFailingBlockID. It is reset to None whenever a
	/// mission is marked successful.
	/// </summary>
	public BlockID missionFailingBlockID = BlockID.None;
	private int currentMission = 0;
	private bool isMissionSuccessful = false;
	/// <summary>
	/// Sized 49 so every block's BlockID (0 to 48) can be used directly as an index; slot 0 (None) is never
	/// filled.
	/// </summary>
	public Block[] blocks = new Block[49];
	
	
	private AudioSource oneShotPlayer;
	private AudioSource loopingPlayer;
	public AudioSource backgroundMusicPlayer;
	public AudioClip popupSfx;
	public AudioClip buttonSfx;
	public AudioClip navOpenSfx;
	public AudioClip navCloseSfx;
	public AudioClip modeLoadSfx;
	
	/// <summary>
	/// Maps each character unlock BlockID, boxed as the key, to a popup name. It is filled once by
	/// InitCodeBreakingUnlockData and read by GetCharFromId.
	/// </summary>
	private System.Collections.Hashtable codeBreakingUnlockChars = new System.Collections.Hashtable();
	private static System.Collections.Generic.Dictionary<string, int> dl;

	private bool paused = true;	
	[HideInInspector]
	public static bool created = false;
	
	/// <summary>
	/// Indexed by mission number starting at 1. InitMissionData fills slots 1 to 40, and slot 0
	/// stays null.
	/// </summary>
	public MissionLevel[] missions = new MissionLevel[Constants.NUM_MISSIONS + 1];
	
	private bool isFirstModeSelected;
	private bool isPairingHelpClicked;
	private bool wasInMainMenuBefore = false;
	private bool isConnectedToToyThisSession = false;
	
	/// <summary>
	/// Set to the current time on first use, and otherwise parsed back from PP_FirstDateTimePlayed
	/// by RestoreFirstTimePlayed.
	/// </summary>
	public System.DateTime firstDateTimePlayed { get; set; }
	public System.DateTime timeAppStarted { get; set; }

	public bool isPlayingAudio = false;
	private AudioSource[] allAudioSources;

	public bool isPlayWithoutToyClickedThisSession { get; set; }

  // Mission Failure Cause, default = SUCCESS_NO_ERROR_FOUND
  private MissionFailureModes missionFailureMode = MissionFailureModes.SUCCESS_NO_ERROR_FOUND;

  // size of screen (diagonal dist in inches)
  private float screenSize = 9.7f;
  // aspect ratio of screen
  private float aspectRatio = 1.33f;

  #endregion Variables

	#region Methods
	//================================================================
	//
	// Public methods
	// 
	//================================================================
	public MissionLevel GetMissionLevelData (int level)
	{
	  // level is used as a direct index, so 0 gives the empty slot and anything above the array's
	  // last slot throws.
	  return missions[level];
	}

  // misc getters/setterss/misc
	public bool GetIsMissionSuccessful()
	{
		return isMissionSuccessful;
	}
	
	public BlockID GetMissionFailingBlockID()
	{
		return missionFailingBlockID;
	}
	
	public int GetLastMissionCompleted()
	{
		// PlayerPrefs.GetInt gives 0 when the key was never written, so a fresh install reports no
		// missions completed.
		return PlayerPrefs.GetInt(PP_LastMissionCompleted);
	}

	public int GetCurrentMission()
	{
		return currentMission;
	}

  public void SetCurrentMissionFailureMode(MissionFailureModes failureMode)
  {
    missionFailureMode = failureMode;
  }

  public MissionFailureModes GetCurrentMissionFailureMode()
  {
    return missionFailureMode;
  }

  public string GetAppLanguage ()
	{
	  return PlayerPrefs.GetString (PP_AppLanguage);
	}

	public bool IsMinigameCompleted (int game)
	{
		// The new array is replaced at once by the stored one. game is a 1-based minigame number,
		// matching the NUM_MINIGAMES + 1 sized array whose slot 0 is unused.
		bool[] minigameStatus = new bool[Constants.NUM_MINIGAMES + 1];
		minigameStatus = PlayerPrefsX.GetBoolArray (PP_MinigamesCompleted);
		return minigameStatus [game];
	}

	public bool IsExpressionFirstPressed (int expression)
	{
		// Unlike the minigame flags, expression indexes start at 0, over an array of
		// NUM_EXPRESSIONS flags.
		bool[] expressionStatus = new bool[Constants.NUM_EXPRESSIONS];
		expressionStatus = PlayerPrefsX.GetBoolArray (PP_ExpressionFirstPressed);
		return expressionStatus [expression];
	}

	public int GetMinigameCompleted ()
	{
		int minigame;
		// Maps every fifth mission to its minigame number: 5 gives 1, 10 gives 2, up to 40 giving
		// 8. Any other value, for example mission 7 or 0, falls to the default and also gives 8.
		switch (currentMission) {
		case 5:
			minigame = 1;
		break;
		case 10:
			minigame = 2;
			break;
		case 15:
			minigame = 3;
			break;
		case 20:
			minigame = 4;
			break;
		case 25:
			minigame = 5;
			break;
		case 30:
			minigame = 6;
			break;
		case 35:
			minigame = 7;
			break;
		case 40:
			minigame = 8;
			break;
		default:
		minigame = 8;
			break;
		}

		return minigame;

	}

	public bool GetIsFirstModeSelected ()
	{
		return isFirstModeSelected;
	}

	public bool GetIsPairingHelpClicked ()
	{
		return isPairingHelpClicked;
	}

	public bool GetWasInMainMenuBefore ()
	{
		return wasInMainMenuBefore;
	}

	public bool GetIsConnectedToToyThisSession ()
	{
		return isConnectedToToyThisSession;
	}

	/// <summary>
	/// Passing false only stores the flag. Progress and the failing block ID are left untouched.
	/// </summary>
	public void SetIsMissionSuccessful (bool val)
	{
		isMissionSuccessful = val;
		
		if(val)
		{
			// The check runs before SetLastMissionCompleted, so it sees the value from before this
			// win; passing the last mission when it was not done before is what fires the event.
			if(currentMission == Constants.NUM_MISSIONS && GetLastMissionCompleted() < Constants.NUM_MISSIONS) 
			{
				Analytics.Instance.TagEvent(AnalyticsEvent.all_missions_completed); 
			}
			
			SetLastMissionCompleted(currentMission);
			// A win clears any failing block left by an earlier failed attempt, so later reads do
			// not report it.
			SetMissionFailingBlockID(BlockID.None);
		}
	}
	
	public void SetMissionFailingBlockID(BlockID val)
	{
		missionFailingBlockID = val;
	}
	
	public void SetLastMissionCompleted (int val)
	{
		// Progress only moves forward. If the stored value is 12, replaying mission 7 and winning
		// leaves it at 12, and an equal value writes nothing.
		if(val > GetLastMissionCompleted())
		{
			PlayerPrefs.SetInt(PP_LastMissionCompleted, val);
			PlayerPrefs.Save();
		}
	}
	
	public void SetCurrentMission (int val)
	{
		// Values above NUM_MISSIONS are clamped to it. Values of 0 or less are stored as given and
		// unlock nothing.
		if (val > Constants.NUM_MISSIONS)
		{
			val = Constants.NUM_MISSIONS;
		}
		
		currentMission = val;		
		// Unlocks blocks for missions 1 through the chosen one, so the new mission's own blocks
		// are available before it is played.
		UnlockBlocksBasedOnMissionsCompleted(currentMission);
	}	
	
	public void SetAppLanguage (string language)
	{
		// Invalid names are dropped silently. The check ignores case, but the string is applied
		// and stored exactly as the caller gave it.
		if (IsLanguageValid (language)) {
      LocalizationManager.Instance.currentLanguage = language;
			PlayerPrefs.SetString (PP_AppLanguage, language);
			PlayerPrefs.Save ();
		}
	}

	private void SetLanguage ()
	{
		string lang = "english";

		// Only on first use is the device language consulted. A device language not in the
		// accepted list leaves the default english.
		if (firstUseOnDevice) {
			string deviceLanguage = Application.systemLanguage.ToString ().ToLower ();

			if (IsLanguageValid (deviceLanguage)) {
				// Unity's Application.systemLanguage doesn't provide dash after lang name for those with no declared lang designation
				// We need to change it to underscore and provide manually.

				if (deviceLanguage == "chinese") {
					lang = "chinese_simplified";
				} else if (deviceLanguage == "portuguese") {
					lang = "portuguese_portugal";
				} else {
					lang = deviceLanguage;
				}
			}

			PlayerPrefs.SetString (PP_AppLanguage, lang);
			PlayerPrefs.Save ();
		} else {
			// Later launches trust the stored language and do not validate it again.
			lang = PlayerPrefs.GetString (PP_AppLanguage); 
		}

		// Runs on both paths, so the localization manager always receives the language chosen here
		// at startup.
		LocalizationManager.Instance.currentLanguage = lang;
	}

	private bool IsLanguageValid (string lang)
	{
		// Lowercasing a local copy makes the check case-insensitive without changing the caller's
		// string.
		lang = lang.ToLower ();
		bool isValid = false;
		string[] singleLangs = new string[] {
			"danish",
			"german",
			"english",
			"spanish",
			"french",
			"dutch",
			"norwegian",
			"polish",
			"portuguese",
			"finnish",
			"swedish",
			"turkish",
			"russian",
			"korean",
			"chinese",
			"japanese",
			"italian"
		};
		// The four regional names are accepted first. Plain chinese and portuguese also pass
		// through the list, which lets SetLanguage map them to a regional form.
		switch (lang) {

		case "portuguese_portugal":
		case "portuguese_brazil":
		case "chinese_simplified":
		case "chinese_traditional":
			isValid = true;
			break;
		default:
			foreach (string singleLang in singleLangs) {
				if (singleLang == lang) {
					isValid = true;
					break;
				}
			}
			break;
		}
		
		return isValid;
	}

	public void SetMinigameCompleted (int game)
	{
		// Reads the whole stored array, sets one flag and writes it all back. game must be within
		// the stored array, 1 to NUM_MINIGAMES after first-use setup.
		bool[] minigameStatus = new bool[Constants.NUM_MINIGAMES + 1];
		minigameStatus = PlayerPrefsX.GetBoolArray (PP_MinigamesCompleted);
		minigameStatus [game] = true;
		PlayerPrefsX.SetBoolArray (PP_MinigamesCompleted, minigameStatus);
    PlayerPrefs.Save();
	}

	public void SetIsExpressionFirstPressed (int expression)
	{
		bool[] expressionStatus = new bool[Constants.NUM_EXPRESSIONS];
		expressionStatus = PlayerPrefsX.GetBoolArray (PP_ExpressionFirstPressed);
		// Same read, set and write-back cycle as SetMinigameCompleted, but over the 0-based
		// expression flags.
		expressionStatus [expression] = true;
		PlayerPrefsX.SetBoolArray (PP_ExpressionFirstPressed, expressionStatus);
		PlayerPrefs.Save();
	}

	public void SetIsFirstModeSelected (bool val)
	{
		isFirstModeSelected = val;
	}
	
	public void SetIsPairingHelpClicked(bool val)
	{
		isPairingHelpClicked = val;
	}

	public void SetWasInMainMenuBefore (bool val)
	{
		wasInMainMenuBefore = val;
	}

	public void SetIsConnectedToToyThisSession (bool val)
	{
		isConnectedToToyThisSession = val;
	}
	
	public void Start ()
	{
		// Start only triggers setup while the static flag is unset. OnCreate repeats the check
		// itself.
		if(!created)
		{
			OnCreate();
		}
	}
	
  override public void OnCreate()
	{
		// Once created is true, any later instance that reaches here returns without building its
		// own tables or audio players.
		if (created) { return; }		
		DontDestroyOnLoad (this);		
		Application.targetFrameRate = 400;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		paused = false;
		created = true;

		PlayerPrefs.SetFloat(PP_AppVersion, 1.22f);	
		Debug.Log("Version " + PlayerPrefs.GetFloat(PP_AppVersion));
		#region FIRST-TIME USE
		// This branch must run before SetLanguage, LoadUserPrograms and the minigame unlock,
		// because FirstTimeUseInit writes the preferences those read.
		if (!PlayerPrefs.HasKey(PP_FirstUseOnDevice)) {
			Debug.Log("FirstTimeUseInit");
			FirstTimeUseInit();
		} else {
			Debug.Log("not first time used");
			firstUseOnDevice = false;
			RestoreFirstTimePlayed();
		}

    PlayerPrefs.Save();

		// Must follow the first-use branch, which decides whether the device language or the
		// stored language is used.
		SetLanguage();
		#endregion
		
		// Both tables must exist before the unlock calls below, which index into blocks and
		// missions.
		InitBlocksData();
		InitMissionData();
		// Two players are added to this object: one for overlapping one-shot effects, and one set
		// to loop for PlayClipLoop.
		oneShotPlayer = gameObject.AddComponent<AudioSource>();
		loopingPlayer = gameObject.AddComponent<AudioSource>();
		loopingPlayer.playOnAwake = false;
		loopingPlayer.loop = true;
		audio.playOnAwake = false;
		// Parenting to this object keeps the music player alive across scene loads together with
		// the manager.
		GameObject BackgroundMusicPlayer = new GameObject("BackgroundMusicPlayer");
		BackgroundMusicPlayer.gameObject.AddComponent<AudioSource>();
		BackgroundMusicPlayer.transform.SetParent(transform);
		backgroundMusicPlayer = BackgroundMusicPlayer.GetComponent<AudioSource>();
		backgroundMusicPlayer.volume = 0.1f;

		// Clips assigned in the inspector are kept. Only empty fields are loaded from Resources.
		if (popupSfx == null) {
			popupSfx = (AudioClip) Resources.Load("Audio/SFX/SFX_Popup2", typeof(AudioClip));
		}
		if (buttonSfx == null) {
		buttonSfx = (AudioClip) Resources.Load("Audio/SFX/SFX_BTN_Default1", typeof(AudioClip));
		}
		if (navOpenSfx == null) {
		navOpenSfx = (AudioClip) Resources.Load("Audio/SFX/SFX_BTN_NavOpen1", typeof(AudioClip));
		}
		if (navCloseSfx == null) {
		navCloseSfx = (AudioClip) Resources.Load("Audio/SFX/SFX_BTN_NavClose2", typeof(AudioClip));
		}
		if (modeLoadSfx == null) {
		modeLoadSfx = (AudioClip) Resources.Load("Audio/SFX/SFX_ModeLoad3", typeof(AudioClip));
		}
		
		// Stored mission progress unlocks blocks for every completed mission. Completed minigames
		// then unlock their character blocks.
		InitCodeBreakingUnlockData();
		UnlockBlocksBasedOnMissionsCompleted(GetLastMissionCompleted());
		UnlockBlocksBasedOnMiniGamesCompleted();
		LoadUserPrograms();
		
		// get the screen size
		// An unknown dpi of 0 keeps the default size.
		if (Screen.dpi > 0)
			screenSize = CalculateScreenSize();
		
		// get the aspect ratio
		aspectRatio = (float) (Screen.width*1.0) / (float) (Screen.height*1.0);

		Analytics.Instance.Init();
		// Keeps the analytics object across scene loads, as DontDestroyOnLoad does for this
		// manager.
		DontDestroyOnLoad (Analytics.Instance);

		isPlayWithoutToyClickedThisSession = false;

		timeAppStarted = new DateTime ();
		timeAppStarted = DateTime.Now;

		// Turns off sound.
		if(PlayerPrefsX.GetBool(PP_MuteSetting))
		{
			// AudioListener.volume scales all audio, so a stored mute silences every player,
			// background music included.
			AudioListener.volume = 0;
		}
		else
		{
			AudioListener.volume = 1;
		}
	}
	
  //================================================================
	private void LoadUserPrograms()
	{
		// Rebuilds the in-memory list from the stored array written on first use or by later
		// edits.
		string[] loadedPrograms = PlayerPrefsX.GetStringArray (PP_SavedPrograms);
    savedPrograms = new System.Collections.Generic.List<string>(loadedPrograms);
		lastProgram = PlayerPrefs.GetString (PP_LastProgram);
	}
	
	//================================================================
	public void SetUserProgram (int index, string program)
	{
		// index must be an existing slot. The array is written to PlayerPrefs but Save is not
		// called, so it is flushed whenever PlayerPrefs is next saved.
		savedPrograms[index] = program;
		PlayerPrefsX.SetStringArray (PP_SavedPrograms, savedPrograms.ToArray());		
	}
	
	//================================================================
	public void DeleteUserProgram (int index)
	{
		string state = savedPrograms [index];
		// Keeps the slot's first character and appends the same suffix used for the first-use
		// defaults. For example, a slot starting with 3 becomes "3NR;IB". An empty string here
		// throws.
		savedPrograms [index] = state[0] + "NR;IB";
		PlayerPrefsX.SetStringArray (PP_SavedPrograms, savedPrograms.ToArray());
	}

	//================================================================
	public void SetLastProgram (string program)
	{
		lastProgram = program;
		// Updates memory and the preference together, without an explicit Save.
		PlayerPrefs.SetString (PP_LastProgram, lastProgram);
	}
	
  //================================================================
	private void FirstTimeUseInit ()
	{
		bool[] stuffToInit = new bool[Constants.NUM_MINIGAMES + 1];
		
		for (int i = 0; i < stuffToInit.Length; i++) {
			stuffToInit [i] = false;
		}
		
		// Read later by SetLanguage to choose the device language over a stored one.
		firstUseOnDevice = true;
		
		// Writing this key is what makes every later launch take the restore path instead of this
		// one.
		PlayerPrefs.SetString (PP_FirstUseOnDevice, "NO");
		PlayerPrefs.SetString (PP_ToyConnectedFirstTime, "NO");
		PlayerPrefsX.SetBool (PP_MuteSetting, false);
		
		firstDateTimePlayed = new DateTime ();		
		firstDateTimePlayed = DateTime.Now;
		
		// Stored in the invariant culture's format, month/day/year hour:min:sec on a 24-hour
		// clock, the order RestoreFirstTimePlayed expects whatever the device's culture.
		PlayerPrefs.SetString (PP_FirstDateTimePlayed, firstDateTimePlayed.ToString (System.Globalization.CultureInfo.InvariantCulture));
		
		// With no stored value, GetLastMissionCompleted gives 0 and 0 is not greater, so progress
		// stays 0.
		SetLastMissionCompleted (0);
		InitMinigameCompletedPrefs ();
		InitExpressionFirstPressedPrefs ();
		
		savedPrograms = new System.Collections.Generic.List<string>();
		// Six default slots, each prefixed with its slot number, the form DeleteUserProgram
		// restores.
		savedPrograms.Add("1NR;IB");
		savedPrograms.Add("2NR;IB");
		savedPrograms.Add("3NR;IB");
		savedPrograms.Add("4NR;IB");
		savedPrograms.Add("5NR;IB");
		savedPrograms.Add("6NR;IB");
		
		PlayerPrefsX.SetStringArray (PP_SavedPrograms, savedPrograms.ToArray());
		lastProgram = string.Empty;
		PlayerPrefs.SetString (PP_LastProgram, lastProgram);
		
    PlayerPrefs.Save ();
	}	
	
  //================================================================
	private void InitMinigameCompletedPrefs ()
	{
		bool[] minigames = new bool[Constants.NUM_MINIGAMES + 1];		
		// Slot 0 is never set because minigames are numbered from 1. The array length matches what
		// IsMinigameCompleted and SetMinigameCompleted index.
		for (int i = 1; i < minigames.Length; i++) {
			minigames [i] = false;
		}
		PlayerPrefsX.SetBoolArray (PP_MinigamesCompleted, minigames);
		PlayerPrefs.Save();
	}
	
  //================================================================
	private void InitExpressionFirstPressedPrefs ()
	{
		bool[] exp = new bool[Constants.NUM_EXPRESSIONS];
		// One flag per expression, indexed from 0 as IsExpressionFirstPressed expects.
		for (int i = 0; i < Constants.NUM_EXPRESSIONS; i++) {
			exp [i] = false;
		}
		
		PlayerPrefsX.SetBoolArray (PP_ExpressionFirstPressed, exp);
		PlayerPrefs.Save();
	}
	
  //================================================================
	private void RestoreFirstTimePlayed ()
	{
		// Restore first time played player pref variable
		try {
			// Splitting on '/', space and ':' turns "3/14/2017 5:09:26 PM" into month, day, year,
			// hour, minute, second and the AM/PM part that a 12-hour time stored earlier carries.
			char[] separators = new char[] {'/', ' ', ':'};
			string firstDateTimePlayedString = PlayerPrefs.GetString (PP_FirstDateTimePlayed);
			string[] parsedFirstDateTime = new string[6];
			
			// RemoveEmptyEntries drops the empty pieces left by adjacent separators. A value
			// stored by FirstTimeUseInit splits into exactly six parts.
			parsedFirstDateTime = firstDateTimePlayedString.Split (separators, StringSplitOptions.RemoveEmptyEntries);
			
			int month = Convert.ToInt32 (parsedFirstDateTime [0]);
			int day = Convert.ToInt32 (parsedFirstDateTime [1]);
			int year = Convert.ToInt32 (parsedFirstDateTime [2]);
			int hour = Convert.ToInt32 (parsedFirstDateTime [3]);
			// Only a seventh part converts from a 12-hour clock. "5 PM" gives 5 % 12 + 12 = 17,
			// "12 AM" gives 0 and "12 PM" gives 12. Any seventh part other than PM counts as AM.
			if (parsedFirstDateTime.Length > 6)
				hour = hour % 12 + (parsedFirstDateTime [6] == "PM" ? 12 : 0);
			int min = Convert.ToInt32 (parsedFirstDateTime [4]);
			int sec = Convert.ToInt32 (parsedFirstDateTime [5]);
			
			// A year outside the accepted window is treated as bad data and replaced with the
			// current time.
			if (year < 2016 || year > 2090) {
				firstDateTimePlayed = new DateTime ();			
				firstDateTimePlayed = DateTime.Now;
			} else {
				firstDateTimePlayed = new DateTime (year, month, day, hour, min, sec);
			}
		} catch (Exception) {
			// Too few parts, non-numeric parts or an invalid date all land here. The fallback time
			// is not written back, so the next launch parses the same stored string again.
			firstDateTimePlayed = new DateTime ();
			firstDateTimePlayed = DateTime.Now;
		}
	}

  //================================================================
	public void PrintMinigamesCompleted ()
	{
		bool[] minigames = new bool[Constants.NUM_MINIGAMES + 1];
		
		minigames = PlayerPrefsX.GetBoolArray (PP_MinigamesCompleted);
		
		for (int i = 1; i < minigames.Length; i++) {
		}
	}
		
  //================================================================
	public void InitBlocksData ()
	{
		// Every ID from 1 to 48 gets exactly one Block, so only slot 0 (None) stays null.
		blocks [(int)BlockID.MoveForward] = new MovementBlock ("Icon_Movement_Fwd", false);
		blocks [(int)BlockID.MoveBackward] = new MovementBlock ("Icon_Movement_Bwd", false);
		blocks [(int)BlockID.TurnRight] = new MovementBlock ("Icon_Movement_TurnRight", false);
		blocks [(int)BlockID.TurnLeft] = new MovementBlock ("Icon_Movement_TurnLeft", false);
		blocks [(int)BlockID.RotateRight] = new MovementBlock ("Icon_Movement_RotateRight", false);
		blocks [(int)BlockID.RotateLeft] = new MovementBlock ("Icon_Movement_RotateLeft", false);
		blocks [(int)BlockID.ShuffleForward] = new MovementBlock ("Icon_Movement_ShuffleFwd", false);
		blocks [(int)BlockID.ShuffleBackward] = new MovementBlock ("Icon_Movement_ShuffleBwd", false);
		blocks [(int)BlockID.ShuffleInPlace] = new MovementBlock ("Icon_Movement_ShuffleInPlace", false);
		blocks [(int)BlockID.Delay] = new DelayBlock ("Icon_Movement_Delay");
		blocks [(int)BlockID.Loop] = new LoopBlock ("Icon_Movement_Loop");
		blocks [(int)BlockID.ExpAffection] = new SoundBlock ("Icon_Exp_Affection");
		blocks [(int)BlockID.ExpFearful] = new SoundBlock ("Icon_Exp_Fearful");
		blocks [(int)BlockID.ExpHappy] = new SoundBlock ("Icon_Exp_Happy");
		blocks [(int)BlockID.ExpLaughing] = new SoundBlock ("Icon_Exp_Laughing");
		blocks [(int)BlockID.ExpMusic] = new SoundBlock ("Icon_Exp_Music");
		blocks [(int)BlockID.ExpRandom] = new SoundBlock ("Icon_Exp_Random");
		blocks [(int)BlockID.ExpSad] = new SoundBlock ("Icon_Exp_Sad");
		blocks [(int)BlockID.ExpSurprise] = new SoundBlock ("Icon_Exp_Surprise");
		blocks [(int)BlockID.ExpDance] = new DanceBlock ("Icon_Exp_Dance");
		blocks [(int)BlockID.ExpLightChange] = new LightBlock ("Icon_Exp_LightChange");
		blocks [(int)BlockID.ExpLightFlash] = new LightBlock ("Icon_Exp_LightFlash");
		blocks [(int)BlockID.WhenForceDetected] = new WhenBlock ("Icon_When_ForceDetected");
		blocks [(int)BlockID.WhenKnobPushed] = new WhenBlock ("Icon_When_KnobPushed");
		blocks [(int)BlockID.WhenKnobSelected] = new WhenBlock ("Icon_When_KnobSelected");
		blocks [(int)BlockID.WhenMusicDetected] = new WhenBlock ("Icon_When_MusicDetected");
		blocks [(int)BlockID.WhenObjectDetected] = new WhenBlock ("Icon_When_ObjDetected");
		blocks [(int)BlockID.WhenSharpSound] = new WhenBlock ("Icon_When_SharpSound");
		blocks [(int)BlockID.WhenSpeechDetected] = new WhenBlock ("Icon_When_SpeechDetected");
		blocks [(int)BlockID.UnlockAlarm] = new UnlockableBlock ("Icon_Unlock_Alarm");
		blocks [(int)BlockID.UnlockCelebratoryDance] = new UnlockableBlock ("Icon_Unlock_CelebratoryDance");
		blocks [(int)BlockID.UnlockDataProbe] = new UnlockableBlock ("Icon_Unlock_DataProbe");
		blocks [(int)BlockID.UnlockEscape] = new UnlockableBlock ("Icon_Unlock_Escape");
		blocks [(int)BlockID.UnlockProcessorMeltdown] = new UnlockableBlock ("Icon_Unlock_ProcessorMeltdown");
		blocks [(int)BlockID.UnlockScanner] = new UnlockableBlock ("Icon_Unlock_Scanner");
		blocks [(int)BlockID.UnlockSystemOverload] = new UnlockableBlock ("Icon_Unlock_SystemOverload");
		// The second argument is true only for the first four character blocks. The eight built
		// with false are exactly the unlock blocks of missions 5, 10 and so on up to 40.
		blocks [(int)BlockID.UnlockCharLuke] = new UnlockableCharBlock ("Icon_UnlockChar_Luke", true);
		blocks [(int)BlockID.UnlockCharPrincessLeia] = new UnlockableCharBlock ("Icon_UnlockChar_PrincessLeia", true);
		blocks [(int)BlockID.UnlockCharFinn] = new UnlockableCharBlock ("Icon_UnlockChar_Finn", true);
		blocks [(int)BlockID.UnlockCharC3PO] = new UnlockableCharBlock ("Icon_UnlockChar_C3PO", true);
		blocks [(int)BlockID.UnlockCharHanSolo] = new UnlockableCharBlock ("Icon_UnlockChar_HanSolo", false);
		blocks [(int)BlockID.UnlockCharObiWan] = new UnlockableCharBlock ("Icon_UnlockChar_ObiWan", false);
		blocks [(int)BlockID.UnlockCharJawa] = new UnlockableCharBlock ("Icon_UnlockChar_Jawa", false);
		blocks [(int)BlockID.UnlockCharDarthVader] = new UnlockableCharBlock ("Icon_UnlockChar_DarthVader", false);
		blocks [(int)BlockID.UnlockCharBB8] = new UnlockableCharBlock ("Icon_UnlockChar_BB8", false);
		blocks [(int)BlockID.UnlockCharRey] = new UnlockableCharBlock ("Icon_UnlockChar_Rey", false);
		blocks [(int)BlockID.UnlockCharChewbacca] = new UnlockableCharBlock ("Icon_UnlockChar_Chewbacca", false);
		blocks [(int)BlockID.UnlockCharKylo] = new UnlockableCharBlock ("Icon_UnlockChar_Kylo", false);
	}
	
  //================================================================
	private void InitMissionData ()
	{
		// Arguments in order: the BlockIDs the mission opens, icon names, a flag that is true only
		// on every fifth mission, the reward, the unlock block and the expected program. Program
		// entries use bracketed Name:count items, ~ joins items in one entry, and Loop and When
		// entries nest further bracketed entries.
		missions[1] = new MissionLevel(
      new BlockID[]{BlockID.MoveForward, BlockID.MoveBackward, BlockID.TurnRight, BlockID.TurnLeft}, 
		  new string[]{"Icon_Movement_Fwd", "Icon_Movement_TurnLeft"}, 
      false, 
      Reward.None, 
      BlockID.None, 
      new string[]{
				"[MoveForward:1]", 
				"[TurnLeft:1]"
			}
		);
		
		missions[2] = new MissionLevel(
      new BlockID[]{BlockID.ExpHappy, BlockID.ExpSad, BlockID.ExpLaughing, BlockID.ExpFearful, BlockID.ExpSurprise, BlockID.ExpAffection}, 
		  new string[]{"Icon_Exp_Happy", "Icon_Exp_Sad"}, 
      false, 
      Reward.None, 
      BlockID.None, 
			new string[]{
				"[ExpHappy:1]", 
				"[MoveBackward:1]", 
				"[ExpSad:1]"
			}
		);
		
		missions[3] = new MissionLevel(
      new BlockID[]{BlockID.ExpLightChange, BlockID.ExpLightFlash}, 
		  new string[]{"Icon_Exp_LightChange", "Icon_Exp_LightFlash"}, 
      false, 
      Reward.None, 
      BlockID.None, 
			new string[]{
				"[ExpLightChange:1]", 
				"[[ExpLightFlash:1],[ExpLightFlash:1],[ExpLightFlash:1]]"
			}
		);
		
		// A list holding only None opens no blocks. The unlock loop skips None, but the list must
		// still have one element for the reward check inside that loop to run.
		missions[4] = new MissionLevel(
      new BlockID[]{BlockID.None}, 
		  new string[]{"Icon_Movement_Fwd", "Icon_Exp_Fearful", "Icon_Exp_LightFlash"}, 
      false, 
      Reward.None, 
      BlockID.None, 
			new string[]{
        "[MoveForward:1~ExpFearful:1~ExpLightFlash:1]"
      }
		);
		
		// Every fifth mission sets the flag to true, gives a DSP reward and names a character
		// unlock block. UnlockBlocksBasedOnMiniGamesCompleted reads that unlock block back.
		missions[5] = new MissionLevel(
      new BlockID[]{BlockID.None}, 
		  new string[]{"Icon_Exp_Laughing"}, 
      true, 
      Reward.DSP1, 
      BlockID.UnlockCharHanSolo, 
			new string[]{
				"[MoveForward:1]", 
				"[TurnRight:1]",
				"[MoveBackward:1~ExpLaughing:1~ExpLightChange:1]"
			}
		);
		
		missions[6] = new MissionLevel(
      new BlockID[]{BlockID.None}, 
		  new string[]{"Icon_Movement_Fwd"}, 
      false, 
      Reward.None, 
      BlockID.None, 
			new string[]{
				"[MoveForward:2~ExpLightFlash:4]",
				"[TurnRight:2]"
			}
		);
		
		missions[7] = new MissionLevel(
      new BlockID[]{BlockID.None}, 
		  new string[]{"Icon_Exp_Surprise"}, 
      false, 
      Reward.None, 
      BlockID.None, 
			new string[]{
				"[ExpSurprise:1]", 
				"[ExpSurprise:2~ExpLightChange:1]"
			}
		);
		
		missions[8] = new MissionLevel(
      new BlockID[]{BlockID.ExpMusic}, 
		  new string[]{"Icon_Exp_Music", "Icon_Exp_Affection"}, 
      false, 
      Reward.None, 
      BlockID.None, 
			new string[]{
				"[ExpMusic:1~TurnRight:2~ExpLightFlash:4]", 
				"[MoveForward:2]",
				"[ExpAffection:1~ExpLightChange:3]"
			}
		);		

		// A non-DSP reward here opens blocks[30], the data probe unlock block, once mission 9
		// counts as completed. Mission 10 then lists the same block as available.
		missions[9] = new MissionLevel(
      new BlockID[]{BlockID.RotateLeft, BlockID.RotateRight}, 
		  new string[]{"Icon_Movement_RotateLeft", "Icon_Movement_RotateRight"}, 
      false, 
      Reward.DataProbe, 
      BlockID.None, 
			new string[]{
				"[RotateLeft:1]", 
				"[RotateRight:1]", 
				"[MoveForward:2~ExpMusic:1~ExpLightFlash:3]"
			}
		);

		// Follows the pattern of every fifth mission: its available block is the unlock block
		// rewarded by the mission just before it.
		missions[10] = new MissionLevel(
      new BlockID[]{BlockID.UnlockDataProbe}, 
		  new string[]{"Icon_Unlock_DataProbe"}, 
      true, 
      Reward.DSP2, 
      BlockID.UnlockCharObiWan, 
			new string[]{
				"[ExpHappy:1~ExpLightFlash:2]", 
				"[UnlockDataProbe]", 
				"[MoveForward:1~ExpMusic:1]", 
				"[ExpHappy:2~RotateLeft:1]"
			}
    );
		
		missions[11] = new MissionLevel(
      new BlockID[]{BlockID.ShuffleForward, BlockID.ShuffleBackward, BlockID.ShuffleInPlace}, 
		  new string[]{"Icon_Movement_ShuffleFwd", "Icon_Movement_ShuffleBwd", "Icon_Movement_ShuffleInPlace"}, 
      false, 
      Reward.None, 
      BlockID.None, 
			new string[]{
				"[ShuffleForward:2]", 
				"[ShuffleInPlace:1~ExpSad:1]",
				"[ShuffleBackward:1]"
			}
		);
		
		missions[12] = new MissionLevel(
      new BlockID[]{BlockID.Delay}, 
		  new string[]{"Icon_Movement_Delay"}, 
      false, 
      Reward.None, 
      BlockID.None, 
			new string[]{
				"[MoveForward:2]", 
				"[Delay:1]", 
				"[ExpHappy:1~RotateLeft:1]",
				"[Delay:2]",
				"[RotateRight:1~ExpLightChange:1]"
			}
		);
		
		missions[13] = new MissionLevel(
      new BlockID[]{BlockID.ExpDance}, 
		  new string[]{"Icon_Exp_Dance"}, 
      false, 
      Reward.None, 
      BlockID.None, 
		  new string[]{
				"[ShuffleBackward:1]", 
				"[Delay:1]", 
				"[ShuffleForward:1]",
				"[ExpDance:1]"
			}
		);

		missions[14] = new MissionLevel(
      new BlockID[]{BlockID.Loop}, 
		  new string[]{"Icon_Movement_Loop"}, 
      false, 
      Reward.Alarm, 
      BlockID.None, 
			new string[]{
				"[Loop:2,[MoveForward:1],[TurnRight:1]]"
			}
		);

		missions[15] = new MissionLevel(
      new BlockID[]{BlockID.UnlockAlarm}, 
		  new string[]{"Icon_Unlock_Alarm"}, 
      true, 
      Reward.DSP3, 
      BlockID.UnlockCharJawa, 
			new string[]{
				"[Loop:4,[ShuffleInPlace:1~ExpLightFlash:3~ExpSurprise:1]]", 
				"[Delay:2]", 
				"[Loop:3,[TurnRight:2],[TurnLeft:2],[ExpLightChange:1]]",
				"[UnlockAlarm]"
			}
		);
		
		missions[16] = new MissionLevel(
      new BlockID[]{BlockID.WhenForceDetected}, 
		  new string[]{"Icon_When_ForceDetected"}, 
      false, 
      Reward.None, 
      BlockID.None, 
			new string[]{
				"[WhenForceDetected,[ExpHappy:1]]"
			}
		);
		
		missions[17] = new MissionLevel(
      new BlockID[]{BlockID.WhenObjectDetected}, 
		  new string[]{"Icon_When_ObjDetected"}, 
      false, 
      Reward.None, 
      BlockID.None, 
			new string[]{
				"[MoveForward:9]", 
				"[WhenObjectDetected,[MoveBackward:5]]"
			}
		);
		
		missions[18] = new MissionLevel(
      new BlockID[]{BlockID.WhenKnobPushed}, 
      new string[]{"Icon_When_KnobPushed"}, 
      false, 
      Reward.None, 
      BlockID.None, 
			new string[]{
				"[WhenKnobPushed,[ExpLightFlash:5~ExpHappy:1]]"
			}
		);
		
		missions[19] = new MissionLevel(
      new BlockID[]{BlockID.WhenKnobSelected},
		  new string[]{"Icon_When_KnobSelected"}, 
      false, 
      Reward.Scanner, 
      BlockID.None, 
			new string[]{
				"[WhenKnobSelected,[ExpHappy:1~ShuffleInPlace:3~ExpLightFlash:6]]"
			}
		);
		
		missions[20] = new MissionLevel(
      new BlockID[]{BlockID.UnlockScanner}, 
		  new string[]{"Icon_Unlock_Scanner"}, 
      true, 
      Reward.DSP4, 
      BlockID.UnlockCharDarthVader,
		  new string[]{
				"[ExpDance:1]", 
				"[ShuffleInPlace:4]", 
				"[WhenKnobPushed,[UnlockScanner]]"
			}
		);
		
		missions[21] = new MissionLevel(
			new BlockID[]{BlockID.WhenSharpSound}, 
			new string[]{"Icon_When_SharpSound"}, 
			false,
			Reward.None, 
			BlockID.None,
			new string[]{
				"[WhenSharpSound,[ExpSurprise:1~ShuffleInPlace:2~ExpLightChange:3]]"
			}
		);
		
		missions[22] = new MissionLevel(
			new BlockID[]{BlockID.WhenMusicDetected}, 
			new string[]{"Icon_When_MusicDetected"}, 
			false,
			Reward.None, 
			BlockID.None,
			new string[]{
				"[WhenMusicDetected,[ExpHappy:1~ExpLightFlash:3~ShuffleInPlace:1],[ShuffleForward:1~ExpHappy:2]]"
			}
		);
		
		missions[23] = new MissionLevel(
			new BlockID[]{BlockID.WhenSpeechDetected}, 
			new string[]{"Icon_When_SpeechDetected"}, 
			false,
			Reward.None, 
			BlockID.None,
			new string[]{
				"[WhenSpeechDetected,[MoveForward:1],[MoveBackward:1],[ExpLaughing:1]]"
			}
		);
		
		missions[24] = new MissionLevel(
			new BlockID[]{BlockID.None}, 
			new string[]{"Icon_Exp_Surprise"}, 
			false,
			Reward.ProcessorMeltdown, 
			BlockID.None,
			new string[]{
				"[Loop:8,[TurnRight:1],[Delay:1]]", 
				"[WhenSharpSound,[ExpSurprise:1]]"
			}
		);
		
		missions[25] = new MissionLevel(
			new BlockID[]{BlockID.UnlockProcessorMeltdown}, 
			new string[]{"Icon_Unlock_ProcessorMeltdown"}, 
			true,
			Reward.DSP5, 
			BlockID.UnlockCharBB8,
			new string[]{
				"[ShuffleInPlace:4~ExpLightChange:8~ExpMusic:1]", 
				"[WhenKnobPushed,[UnlockProcessorMeltdown]]"
			}
		);

		missions[26] = new MissionLevel(
			new BlockID[]{BlockID.ExpRandom},
			new string[]{"Icon_Exp_Random"}, 
			false,
			Reward.None, 
			BlockID.None,
			new string[]{
				"[MoveForward:3]",
				"[ShuffleBackward:1~ExpFearful:1~ExpLightChange:2]",
				"[Loop:3,[RotateLeft:1],[ExpRandom:1],[ExpLightChange:1],[RotateRight:1]]",
				"[ExpLaughing:1~ExpLightFlash:4]"
			}
		);

		// From here on, several missions pass null for the icon list, while their available-block
		// list still holds one None entry.
		missions[27] = new MissionLevel(
			new BlockID[]{BlockID.None},
			null,
			false,
			Reward.None, 
			BlockID.None,
			new string[]{
				"[RotateRight:1]",
				"[ExpLightChange:2]",
				"[RotateLeft:1]",
				"[ExpLightChange:2]",
				"[ExpSurprise:1~ShuffleInPlace:1~ExpLightFlash:4]",
				"[Loop:2,[ExpFearful:1~MoveForward:1~ExpLightFlash:2]]",
				"[UnlockDataProbe]"
			}
		);
		
		missions[28] = new MissionLevel(
			new BlockID[]{BlockID.None},
			null,
			false,
			Reward.None, 
			BlockID.None,
			new string[]{
				"[Loop:5,[ExpLightFlash:3]]",
				"[WhenKnobPushed,[UnlockAlarm]]"
			}
		);
		
		missions[29] = new MissionLevel(
			new BlockID[]{BlockID.None},
			null,
			false,
			Reward.Escape, 
			BlockID.None,
			new string[]{
				"[Loop:3,[MoveForward:2],[TurnLeft:1],[MoveForward:2],[TurnRight:3]]",
				"[WhenObjectDetected,[ExpSad:1~ExpLightFlash:2]]",
				"[WhenSharpSound,[ExpSurprise:1~ExpLightFlash:2]]"
			}
		);
		
		missions[30] = new MissionLevel(
			new BlockID[]{BlockID.UnlockEscape},
			new string[]{"Icon_Unlock_Escape"}, 
			true,
			Reward.DSP6, 
			BlockID.UnlockCharRey,
			new string[]{
				"[ExpSad:1~MoveBackward:2~ExpLightFlash:3]",
				"[TurnRight:4]",
				"[WhenKnobPushed,[UnlockEscape]]"
			}
		);
		
		missions[31] = new MissionLevel(
			new BlockID[]{BlockID.None},
			null,
			false,
			Reward.None, 
			BlockID.None,
			new string[]{
				"[Loop:2,[ShuffleForward:1~ExpLightFlash:3],[UnlockScanner]]",
				"[RotateLeft:1~ExpLightChange:1]",
				"[RotateRight:1~ExpLightChange:1]",
				"[ShuffleInPlace:1~ExpHappy:1~ExpLightFlash:4]"
			}
		);
		
		missions[32] = new MissionLevel(
			new BlockID[]{BlockID.None},
			null,
			false,
			Reward.None, 
			BlockID.None,
			new string[]{
				"[ExpMusic:1]",
				"[Loop:2,[ShuffleForward:1],[Delay:1],[ShuffleBackward:1],[Delay:1]]",
				"[Loop:2,[TurnLeft:1~ExpLightFlash:2~ExpRandom:1]]",
				"[WhenObjectDetected,[ExpSad:1~MoveBackward:1]]"
			}
		);
		
		missions[33] = new MissionLevel(
			new BlockID[]{BlockID.None},
			null,
			false,
			Reward.None, 
			BlockID.None,
			new string[]{
				"[ExpDance:1]",
				"[Delay:2]",
				"[ExpDance:2]",
				"[WhenKnobSelected,[UnlockEscape],[RotateRight:1],[RotateLeft:1],[ExpLaughing:1]]"
			}
		);
		
		missions[34] = new MissionLevel(
			new BlockID[]{BlockID.None},
			null,
			false,
			Reward.SystemOverload, 
			BlockID.None,
			new string[]{
				"[Loop:2,[ShuffleForward:2~ExpLightFlash:4~ExpHappy:1]]",
				"[RotateRight:1~ExpLightChange:3]",
				"[WhenObjectDetected,[ExpSad:1~ShuffleBackward:1~ExpLightFlash:1]]"
			}
		);
		
		missions[35] = new MissionLevel(
			new BlockID[]{BlockID.UnlockSystemOverload},
			new string[]{"Icon_Unlock_SystemOverload"}, 
			true,
			Reward.DSP7, 
			BlockID.UnlockCharChewbacca,
			new string[]{
				"[Loop:4,[ExpLightChange:5]]",
				"[WhenMusicDetected,[UnlockSystemOverload]]"
			}
		);
		
		missions[36] = new MissionLevel(
			new BlockID[]{BlockID.None},
			null,
			false,
			Reward.None, 
			BlockID.None,
			new string[]{
				"[ShuffleInPlace:1~ExpHappy:1~ExpLightChange:2]",
				"[MoveBackward:2]",
				"[TurnRight:2]",
				"[ExpRandom:1~ExpLightFlash:2]",
				"[UnlockScanner]",
				"[ExpSurprise:1~ExpLightChange:2]",
				"[ShuffleInPlace:1~ExpLaughing:1~ExpLightFlash:3]"
			}
		);
		
		missions[37] = new MissionLevel(
			new BlockID[]{BlockID.None},
			null,
			false,
			Reward.None, 
			BlockID.None,
			new string[]{
				"[Loop:2,[ShuffleForward:1],[ShuffleBackward:1],[ExpRandom:1]]",
				"[Loop:2,[RotateRight:1],[RotateLeft:1]]",
				"[UnlockDataProbe]"
			}
		);
		
		missions[38] = new MissionLevel(
			new BlockID[]{BlockID.None},
			null,
			false,
			Reward.None, 
			BlockID.None,
			new string[]{
				"[ShuffleForward:9]",
				"[WhenObjectDetected,[ExpSurprise:1],[MoveBackward:1],[ShuffleInPlace:1],[TurnLeft:3],[MoveForward:4]]"
			}
		);
		
		missions[39] = new MissionLevel(
			new BlockID[]{BlockID.None},
			null,
			false,
			Reward.CelebratoryDance, 
			BlockID.None,
			new string[]{
				"[MoveForward:1~ExpLightFlash:2~ExpLaughing:1]",
				"[WhenForceDetected,[TurnRight:4],[MoveForward:2~ExpLaughing:2]]"
			}
		);
		
		missions[40] = new MissionLevel(
			new BlockID[]{BlockID.UnlockCelebratoryDance},
			new string[]{"Icon_Unlock_CelebratoryDance"}, 
			true,
			Reward.DSP8, 
			BlockID.UnlockCharKylo,
			new string[]{
				"[RotateRight:1~ExpHappy:1]",
				"[RotateLeft:1]",
				"[UnlockScanner]",
				"[ShuffleForward:3]",
				"[Loop:2,[RotateRight:1],[RotateLeft:1]]",
				"[ShuffleInPlace:1~ExpFearful:1~ExpLightFlash:3]",
				"[UnlockCelebratoryDance]"
			}
		);
	}
	
	private void InitCodeBreakingUnlockData()
	{
		// Covers all twelve character unlock IDs. Hashtable.Add throws on a duplicate key, so this
		// must run only once, which the OnCreate guard ensures.
		codeBreakingUnlockChars.Add(BlockID.UnlockCharBB8, "MiniGame_PopUpWindow_Char_BB8");
		codeBreakingUnlockChars.Add(BlockID.UnlockCharC3PO, "MiniGame_PopUpWindow_Char_C3PO");
		codeBreakingUnlockChars.Add(BlockID.UnlockCharChewbacca, "MiniGame_PopUpWindow_Char_Chewbacca");
		codeBreakingUnlockChars.Add(BlockID.UnlockCharDarthVader, "MiniGame_PopUpWindow_Char_DarthVader");
		codeBreakingUnlockChars.Add(BlockID.UnlockCharFinn, "MiniGame_PopUpWindow_Char_Finn");
		codeBreakingUnlockChars.Add(BlockID.UnlockCharHanSolo, "MiniGame_PopUpWindow_Char_HanSolo");
    codeBreakingUnlockChars.Add(BlockID.UnlockCharKylo, "MiniGame_PopUpWindow_Char_Kylo");
    codeBreakingUnlockChars.Add(BlockID.UnlockCharJawa, "MiniGame_PopUpWindow_Char_Jawa");
		codeBreakingUnlockChars.Add(BlockID.UnlockCharLuke, "MiniGame_PopUpWindow_Char_Luke");
		codeBreakingUnlockChars.Add(BlockID.UnlockCharObiWan, "MiniGame_PopUpWindow_Char_ObiWan");
		codeBreakingUnlockChars.Add(BlockID.UnlockCharPrincessLeia, "MiniGame_PopUpWindow_Char_PrincessLeia");
    codeBreakingUnlockChars.Add(BlockID.UnlockCharRey, "MiniGame_PopUpWindow_Char_Rey");
	}
	
	public string GetCharFromId(BlockID blockID)
	{
		// A Hashtable gives null for a missing key, so any ID that is not a character unlock block
		// throws on ToString.
		return codeBreakingUnlockChars[blockID].ToString();
	}
	
	public Block GetBlockInfo (BlockID blockID)
	{
		// The enum value is the array index. None returns the empty slot 0, and
		// MISSIONAnySoundBlock, at 49, is past the end and throws.
		return blocks[(int) blockID];
	}

	public void UnlockBlocksBasedOnMissionsCompleted (int mission)
	{		
		//Blocks available by default dont need unlocking
		if (mission <= 0) {
			return;
		}
		Block block;
		BlockID blockAvailable;
		int length = 0; 
		// The loop variable hides the currentMission field, which this method never changes.
		// Passing 12 opens every block listed by missions 1 to 12, plus the data probe unlock
		// rewarded by mission 9.
		for (int currentMission = 1; currentMission <= mission; currentMission++) {
			length = missions[currentMission].blocksAvailable.Length;
			for (int i = 0; i < length; i++) {
				blockAvailable = missions[currentMission].blocksAvailable [i];
				// None entries mean the mission opens nothing new.
				if (blockAvailable != BlockID.None) {
					block = GetBlockInfo (blockAvailable);
					block.isAvailable = true;
				}
				// Only rewards above DSP8, 30 to 36, name a block. The DSP values would cast to
				// movement blocks. The check sits inside the per-block loop, so it repeats once
				// per listed block, which sets the same flag again.
				if (missions [currentMission].reward != Reward.None && missions [currentMission].reward > Reward.DSP8) {
					block = GetBlockInfo ((BlockID)missions [currentMission].reward);
					block.isAvailable = true;
				}
			}
		}
	}

	private void UnlockBlocksBasedOnMiniGamesCompleted ()
	{
		BlockID unlockBlock;
		Block block;
		
		for (int i = 1; i <= Constants.NUM_MINIGAMES; i++) {
			if (IsMinigameCompleted (i)) {
				// Integer division gives the number of missions per minigame. If that is 5,
				// minigame 2 reads missions[10], whose unlock block is the character block opened
				// by that mission.
				unlockBlock = missions [i * (Constants.NUM_MISSIONS / Constants.NUM_MINIGAMES)].unlockBlock;
				block = GetBlockInfo (unlockBlock);	
				block.isAvailable = true;				
			}
		}
	}	
	
	public void PrintBlockStatus () 
	{ 
		BlockID blockID;
		
		// Logs slots 0 through 46, where slot 0 is the empty None slot.
		for (int i = 0; i <= 46; i++) {
			blockID = (BlockID) i;
			Debug.Log ("block " + GetBlockInfo (blockID));
		}
	}

	public void PrintMissionData ()
	{
		// Logs missions 1 to NUM_MISSIONS through their string form, after the current scene name.
		Debug.Log ("Scene: " + Application.loadedLevelName);
    for (int i = 1; i <= Constants.NUM_MISSIONS; i++) {
			Debug.Log ("Mission " + i + ": " + missions [i]);
		}
	}
	
	public void PlayClip (AudioClip clip)
	{
		oneShotPlayer.PlayOneShot (clip);
	}
	
	public void PlayClip (AudioClip clip, float vol)
	{		
    float actualVol = vol;
    // Clamps the volume to 0 to 1, so 1.5 plays at 1 and -0.2 plays at 0.
    if(actualVol < 0)
    {
      actualVol = 0;
    } else if (actualVol > 1)
    {
      actualVol = 1;
    }
		oneShotPlayer.PlayOneShot (clip, actualVol);
	}
		
	public void StopClip ()
	{
		oneShotPlayer.Stop ();
	}
	
	public void PlayClipLoop (AudioClip clip)
	{
		// Replaces whatever the looping player held. It repeats because loop was set in OnCreate,
		// and StopAllAudio stops it.
		loopingPlayer.clip = clip;
		loopingPlayer.Play ();
	}
	
	public void PlayPopupSfx ()
	{
		PlayClip (popupSfx);
	}
	
	public void PlayButtonSfx ()
	{
		PlayClip (buttonSfx);
	}
	
	public void PlayNavOpenSfx ()
	{
		PlayClip (navOpenSfx);
	}
	
	public void PlayNavCloseSfx ()
	{
		PlayClip (navCloseSfx);
	}
	
	public void PlayModeLoadSfx ()
	{
		PlayClip (modeLoadSfx);
	}
	
	public void PlayBackgroundMusic (AudioClip clip)
	{
		// The guard only logs a warning. StopBackgroundMusic below has no such check.
		if (backgroundMusicPlayer == null) {
			Debug.LogWarning ("No backgroundMusic Player");
		} else {
			backgroundMusicPlayer.clip = clip;
			backgroundMusicPlayer.loop = true;
			backgroundMusicPlayer.Play ();
		}
	}
	
	public void StopBackgroundMusic ()
	{
		// Unlike PlayBackgroundMusic, this assumes OnCreate has already created the player.
		backgroundMusicPlayer.Stop ();
	}
	
	public void StopAllAudio ()
	{
		// Finds every active AudioSource in the loaded scenes, including this manager's three
		// players, and stops each one. The array is kept in a field until the next call.
		allAudioSources = FindObjectsOfType (typeof(AudioSource)) as AudioSource[];		
		foreach (AudioSource audioS in allAudioSources) {
			audioS.Stop ();
		}
	}

  //================================================================
  private float CalculateScreenSize()
  {
    // Width and height in pixels feed the diagonal. At 264 dpi, the 2560-pixel diagonal from the
    // example gives about 9.7 inches, the same as the default screenSize.
    float pixW = Screen.width;
    float pixH = Screen.height;
    // The diagonal length in pixels. Example: 2048 x 1536 gives 2560.
    float pixDist = Mathf.Sqrt((pixW*pixW) + (pixH*pixH));
    
    // Screen.dpi is DPI (dot-per-inch)
    // diagonal size in inches = [pixDist] / [pixDPI]
    float size = pixDist / Screen.dpi;
    
    return size;
  }

  //================================================================
  public float GetScreenSize()
  {
    // Returns the default 9.7 when the platform reported no dpi at startup.
    return screenSize;
  }

  //================================================================
  public float GetAspectRatio()
  {
    // Computed once in OnCreate as width over height, for example 2048 / 1536 ≈ 1.33, and not
    // updated afterwards.
    return aspectRatio;
  }

  #endregion Methods
}

/*
 * Runs a three-digit code-breaking minigame. A random code of distinct digits is drawn, the player
 * fills three slots from pop-up digit menus, and pressing Run plays an animated check. Start sets
 * the difficulty from the current mission, builds the dial numbers and digit menus, and then
 * StartGame resets all state; the instruction popup blocks input until OnStartButtonClicked. A run
 * chains coroutines: the arm extends, DialRotate turns the dial to each guessed digit and waits on
 * DialPointingTo, ProcessGuessedDigit colours and scores each slot, the arm retracts, and
 * CheckGuessResult spends a try and ends or continues the game. codeBreakingState and isPaused are
 * shared by the handlers: the first blocks the digit menus and Run during a spin, and the second
 * drives Time.timeScale in Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CodeBreakingSceneController : MonoBehaviour
{
    /// <summary>
    /// Number of code slots. The digitMenu, digitText and digitButton arrays are indexed by it, and
    /// SetCorrectCode's text concatenates exactly three digits, so changing it needs matching UI
    /// arrays and that line.
    /// </summary>
    private const int NUM_CODE_DIGITS = 3;
    /// <summary>
    /// Marks an empty slot in guessedCode. EnableRunIfValid keeps Run off while any slot holds it,
    /// and it cannot equal a dial digit, since digits start at 0.
    /// </summary>
    private const int INVALID_DIGIT = -1;
    /// <summary>
    /// Upper bound on the digit range. isDigitEnabled is sized by it, and
    /// SetDifficultyBasedOnMission picks at most this many options.
    /// </summary>
    private const int MAX_INPUT_OPTIONS = 10;

    /// <summary>
    /// Pause after each digit is scored, before DialRotate moves on to the next slot.
    /// </summary>
    private const float SEC_WAIT_ON_DIGIT = 0.5f;
    /// <summary>
    /// Degrees added to the dial's z angle per 0.05-second step in DialRotateTo, which is about 100
    /// degrees per second of scaled time.
    /// </summary>
    private const float DIAL_ROTATION_SPEED = 5f;
    /// <summary>
    /// Multiplier on Time.deltaTime for the arm's Lerp fraction; GATE_OPEN_SPEED plays the same
    /// role for the gate. At 60 frames per second the arm covers about a third of its remaining
    /// distance per step.
    /// </summary>
    private const float ARM_EXTENSION_SPEED = 20f;
    private const float GATE_OPEN_SPEED = 5f;

    /// <summary>
    /// Tries per game, set to 5, 6 or 7 by SetDifficultyBasedOnMission. It also selects which
    /// light-bar set is shown and which analytics event TagAnalytic sends.
    /// </summary>
    private int maxPossibleTries = 0;
    /// <summary>
    /// Tries remaining. StartGame fills it from maxPossibleTries, and CheckGuessResult lowers it
    /// once per run, wins included, so maxPossibleTries minus this value is the number of runs
    /// used.
    /// </summary>
    private int numTriesOnCounter = 0;

    private int[] correctCode;
    private int[] guessedCode;

    /// <summary>
    /// SPINNING_DIAL holds from the Run click until CheckGuessResult returns to SELECTING_CODE.
    /// While it holds, the digit buttons open no menus and SetUiButtons keeps Run off.
    /// </summary>
    private CodeBreakingState codeBreakingState;
    private enum CodeBreakingState
    {
        SELECTING_CODE,
        SPINNING_DIAL
    }

    // Codes & stuff
    public GameObject correctCodeText;

    // Overlay
    public GameObject darkOverlay;

    // Input Options
    public GameObject[] digitMenu;
    public GameObject[] digitText;
    public GameObject[] digitButton;
    /// <summary>
    /// One flag per possible digit, sized by MAX_INPUT_OPTIONS. EnableAllDigits sets every flag,
    /// and ProcessGuessedDigit clears the flag of a digit that is placed exactly or is absent from
    /// the code.
    /// </summary>
    private bool[] isDigitEnabled;
    public GameObject CodeBreakingHorizLayoutDigitPrefab;
    int numInputOptions = MAX_INPUT_OPTIONS;

    /// <summary>
    /// Exact slot matches in the current run. It is reset on the Run click and incremented by
    /// ProcessGuessedDigit, so it reaches 3 only when every slot matches.
    /// </summary>
    private int numCorrectCodeCorrectSlot;

    /// <summary>
    /// Set by SetGuessedCode when a digit option is chosen, so the next ended touch in Update
    /// closes the menus and rechecks Run.
    /// </summary>
    private bool isNumberTouched;

    // Hints
    public GameObject digit1ButtonHint;

    // Lightbars
    public GameObject lightBarParent;
    public GameObject[] lightBar;

    public GameObject lightBar_6Parent;
    public GameObject[] lightBar_6;

    public GameObject lightBar_7Parent;
    public GameObject[] lightBar_7;

    // Dial
    public GameObject dialBase;
    public GameObject dialNumberPrefab;
    /// <summary>
    /// Digit the dial points at, written by DialPointingTo. It is a float so that StartGame's 4.5
    /// matches no whole digit.
    /// </summary>
    private float dialDigit;

    // Popups
    public GameObject instructionPanel;
    public GameObject instructionPanelTitle;
    public GameObject instructionPanelText;
    public GameObject successPopup;
    public GameObject failPopup;
    public GameObject quitPopup;
    public GameObject successPopupMenuButton;
    public GameObject successPopupDeathStarButton;
    public GameObject successPopupNextButton;
    public GameObject successRewardImage;
    public GameObject failPopupReplayButton;
    public GameObject failPopupMenuButton;
    public GameObject failPopupSkipButton;
    public GameObject quitPopupOKButton;
    public GameObject quitPopupCancelButton;

    // Start Button
    public GameObject runButton;
    public GameObject runButtonOnGraphic;
    /// <summary>
    /// Tint for the Run graphic while pressed: 0–255 channel values divided down to Unity's 0–1
    /// range.
    /// </summary>
    private Color RUN_TOUCHED = new Color(255 / 255.0f, 221 / 255.0f, 102 / 255.0f, 255 / 255.0f);

    // Back button
    public GameObject backButton;

    // Gate
    public GameObject gateParent;
    public GameObject gateTop;
    public GameObject gateBottom;
    /// <summary>
    /// Gate start positions restored by StartGame. OpenGate then moves the top and bottom parts to
    /// y 5 and -5 and keeps x and z.
    /// </summary>
    private Vector3 GATE_PARENT_START = new Vector3(0.0f, 0.0f, -50.0f);
    private Vector3 GATE_TOP_START = new Vector3(-1.82f, 0.83f, 0.0f);
    private Vector3 GATE_BOTTOM_START = new Vector3(-1.82f, -1.54f, 0.0f);

    // R2-D2 Arm
    public GameObject r2D2Arm;
    /// <summary>
    /// End points for R2D2ArmAnimation: EXTEND moves to the turn position and RETRACT to the
    /// off-screen one, 4.28 units lower in y.
    /// </summary>
    private Vector3 R2D2_TURN_POS = new Vector3(1.22f, -1.22f, -10f);
    private Vector3 R2D2_OFFSCREEN_POS = new Vector3(1.22f, -5.5f, -10f);

    private enum R2D2_Animation
    {
        EXTEND,
        RETRACT
    }

    // GAME_OVER
    public bool isGameOver = false;
    /// <summary>
    /// Update reads this every frame to set Time.timeScale, so pausing and resuming go only through
    /// this flag.
    /// </summary>
    private bool isPaused = false;

    // Audio
    public AudioClip navCloseSfx;
    public AudioClip buttonPressSfx;
    public AudioClip buttonMovePressSfx;
    public AudioClip buttonMoveLoopSfx;
    public AudioClip buttonMoveReleaseSfx;
    public AudioClip popupSfx;
    public AudioClip navOpenSfx;
    public AudioClip successSfx;
    public AudioClip failSfx;
    public AudioClip allMissionsCompletedSfx;

    /// <summary>
    /// Call order matters. numInputOptions must be set before the dial numbers and digit menus are
    /// built from it, and the dial numbers must exist before StartGame's ClearDialGraphics looks
    /// them up by name.
    /// </summary>
    void Start()
    {
        isPaused = false;

        // SetUiButtons(false) does not read guessedCode, which StartGame has not allocated yet.
        // SetUiButtons(true) would read it through EnableRunIfValid.
        DisplayPopupInstructions();
        SetDifficultyBasedOnMission();
        InstantiateDialNumbers(numInputOptions);
        InstantiateDigitMenus();
        StartGame();
    }

    /// <summary>
    /// Any touch that ends after a digit was picked finalizes the choice. Time.timeScale is then
    /// rewritten from isPaused every frame, which overrides any other setting of it.
    /// </summary>
    void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Ended)
            {
                if (isNumberTouched == true)
                {
                    SetFinalGuessedNumber();
                }
            }
        }

        if (isPaused)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Time.timeScale is global and outlives the scene, so leaving while paused would keep the next
    /// scene at 0 without this reset.
    /// </summary>
    void OnDestroy()
    {
        isPaused = false;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Before game over this opens the quit popup. Afterwards it waits for the close sound and
    /// loads mission selection.
    /// </summary>
    public void OnBackButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        isPaused = true;

        if (isGameOver == false)
        {
            DisplayPopupQuit();
        }
        else
        {
            StartCoroutine(LoadSceneAfterAudio("MissionsSelectionScene", navCloseSfx.length));
        }
    }

    /// <summary>
    /// Closes the instruction popup shown by Start and enables input. It also starts blinking the
    /// first digit button, which keeps blinking until any digit menu opens.
    /// </summary>
    public void OnStartButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        instructionPanel.SetActive(false);
        darkOverlay.SetActive(false);
        SetUiButtons(true);
        ShowHints();
    }

    /// <summary>
    /// Each of the three digit handlers opens the menu for its zero-based slot, but only outside a
    /// dial spin; the sound plays either way.
    /// </summary>
    public void OnDigit1ButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(buttonPressSfx);

        if (codeBreakingState != CodeBreakingState.SPINNING_DIAL)
        {
            EnableDigitMenu(0);
        }
    }

    public void OnDigit2ButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(buttonPressSfx);

        if (codeBreakingState != CodeBreakingState.SPINNING_DIAL)
        {
            EnableDigitMenu(1);
        }
    }

    public void OnDigit3ButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(buttonPressSfx);

        if (codeBreakingState != CodeBreakingState.SPINNING_DIAL)
        {
            EnableDigitMenu(2);
        }
    }

    /// <summary>
    /// The touched and untouched handlers only tint the Run on-graphic; the run itself starts in
    /// OnRunButtonClicked.
    /// </summary>
    public void OnRunButtonTouched()
    {
        runButtonOnGraphic.GetComponent<Image>().color = RUN_TOUCHED;
    }

    public void OnRunButtonUntouched()
    {
        runButtonOnGraphic.GetComponent<Image>().color = Color.white;
    }

    /// <summary>
    /// Starts the check chain: the arm extends, the dial visits each guessed digit, the arm
    /// retracts, and CheckGuessResult scores the run. SetRunButton(false) makes Run
    /// non-interactable for the length of the chain.
    /// </summary>
    public void OnRunButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(buttonPressSfx);

        codeBreakingState = CodeBreakingState.SPINNING_DIAL;

        RemoveAllDigitMenus();
        SetRunButton(false);

        // ProcessGuessedDigit adds to this count over the three slots of one run, so it must start
        // at zero for each run.
        numCorrectCodeCorrectSlot = 0;

        StartCoroutine(R2D2ArmAnimation(R2D2_Animation.EXTEND));
    }

    public void OnSuccessPopupMenuButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        StartCoroutine(LoadSceneAfterAudio("MissionsSelectionScene", navCloseSfx.length));
    }

    public void OnSuccessPopupDeathStarButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        StartCoroutine(LoadSceneAfterAudio("DeathStarScene", navCloseSfx.length));
    }

    public void OnSuccessPopupNextButtonClicked()
    {
        // Advances to the next mission before loading the programming scene in mission mode.
        MonoSingleton<GameManager>.Instance.SetCurrentMission(MonoSingleton<GameManager>.Instance.GetCurrentMission() + 1);

        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        MonoSingleton<GameManager>.Instance.isMissionMode = true;
        StartCoroutine(LoadSceneAfterAudio("ProgrammingScene", navCloseSfx.length)); 
    }

    public void OnFailPopupReplayButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        // Reloads the current scene at once instead of waiting for the sound, which rebuilds the
        // game through Start with a new code.
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void OnFailPopupMenuButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        StartCoroutine(LoadSceneAfterAudio("MissionsSelectionScene", navCloseSfx.length));
    }

    public void OnFailPopupSkipButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        StartCoroutine(LoadSceneAfterAudio("MainMenuScene", navCloseSfx.length));
    }

    public void OnQuitPopupOKButtonClicked()
    {
        TagAnalytic(AnalyticsValue.exit_early);
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        // isPaused is cleared so that Update restores Time.timeScale to 1. The WaitForSeconds in
        // LoadSceneAfterAudio runs on scaled time and would not elapse at 0.
        isPaused = false;
        StartCoroutine(LoadSceneAfterAudio("MissionsSelectionScene", navCloseSfx.length));
    }

    public void OnQuitPopupCancelButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        // Returns to selecting after the quit popup is dismissed, unless the dial is still running.
        if (codeBreakingState != CodeBreakingState.SPINNING_DIAL)
            codeBreakingState = CodeBreakingState.SELECTING_CODE;        
        // SetUiButtons(true) rechecks Run through EnableRunIfValid but keeps it off if a spin is
        // still in progress.
        isPaused = false;
        SetUiButtons(true);
        darkOverlay.SetActive(false);
        quitPopup.SetActive(false);
    }

    /// <summary>
    /// A background tap finalizes the guess the same way an ended touch does.
    /// </summary>
    public void OnClickBackground()
    {
        SetFinalGuessedNumber();
    }

    /// <summary>
    /// After StartGame, this is the only place dialDigit changes. The loops in DialRotate and
    /// DialRotateTo wait until it equals their target, so a run ends only if this is called with
    /// each guessed digit.
    /// </summary>
    public void DialPointingTo(int digit)
    {
        dialDigit = digit;
    }

    /// <summary>
    /// position is 1-based and the arrays are 0-based. Example: the slots show 3, -, 5 and
    /// SetGuessedCode(2, 3) is called. UpdateButtons finds "3" in slot 1 and resets it to "-" and
    /// INVALID_DIGIT, then slot 2 becomes 3. No digit appears twice, and Run stays off until slot 1
    /// is filled again.
    /// </summary>
    public void SetGuessedCode(int position, int value)
    {
        this.isNumberTouched = true;

        digitText[position - 1].GetComponent<TextMeshProUGUI>().text = value.ToString();

        UpdateButtons(position, value);
        guessedCode[position - 1] = value;
        // Clears any green or red result look left on this slot from an earlier run.
        digitButton[position - 1].transform.GetChild(0).GetComponent<TextMeshProUGUI>().fontSharedMaterial = ChangeMaterial(Constants.MATERIAL_COLOR.WHITE);
        digitButton[position - 1].GetComponent<Image>().sprite = Resources.Load<Sprite>("MiniGame/MiniGame_CodeInput_Default");
    }

    /// <summary>
    /// Turns Run on only if all three slots hold digits, then hides every digit menu.
    /// </summary>
    public void SetFinalGuessedNumber()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(buttonPressSfx);

        EnableRunIfValid();
        RemoveAllDigitMenus();

        this.isNumberTouched = false;
    }

    /// <summary>
    /// Difficulty by mission: 5, 10 and 15 give digits 0–5 and 5 tries; 20, 25 and 30 give 0–7 and
    /// 6 tries; every other mission, 35 and 40 included, gives 0–9 and 7 tries.
    /// </summary>
    private void SetDifficultyBasedOnMission()
    {
        switch (MonoSingleton<GameManager>.Instance.GetCurrentMission())
        {
            // Difficulty 1
            case 5: numInputOptions = 6; maxPossibleTries = 5; break;
            case 10: numInputOptions = 6; maxPossibleTries = 5; break;
            case 15: numInputOptions = 6; maxPossibleTries = 5; break;

            // Difficulty 2
            case 20: numInputOptions = 8; maxPossibleTries = 6; break;
            case 25: numInputOptions = 8; maxPossibleTries = 6; break;
            case 30: numInputOptions = 8; maxPossibleTries = 6; break;

            // Difficulty 3
            case 35: numInputOptions = 10; maxPossibleTries = 7; break;
            case 40:
            default: numInputOptions = 10; maxPossibleTries = 7; break;
        }
    }

    /// <summary>
    /// Stopping the hint and hiding every menu first leaves only this slot's menu open.
    /// UpdateDigitMenu greys the digits already in use before the menu is shown.
    /// </summary>
    private void EnableDigitMenu(int index)
    {
        StopHints();
        RemoveAllDigitMenus();
        UpdateDigitMenu(index);
        digitMenu[index].SetActive(true);
    }

    /// <summary>
    /// Switches the back button, the three digit buttons and Run together. The false branch also
    /// hides the digit menus.
    /// </summary>
    private void SetUiButtons(bool state)
    {
        backButton.GetComponent<Button>().interactable = state;

        // Enabling the buttons does not force Run on. It rechecks the guess instead, and keeps Run
        // off while the dial runs.
        if (state == true && codeBreakingState != CodeBreakingState.SPINNING_DIAL)
        {
            EnableRunIfValid();
        }
        else
        {
            SetRunButton(false);
            RemoveAllDigitMenus();
        }

        for (int i = 0; i < NUM_CODE_DIGITS; i++)
        {
            digitButton[i].GetComponent<Button>().interactable = state;

            // Digit button labels are recoloured through a legacy Text child named "Text": white
            // when enabled and Constants.DISABLED_DARK_FILL when disabled.
            if (state == true)
            {
                digitButton[i].GetComponent<Button>().transform.FindChild("Text").gameObject.GetComponent<Text>().color = Color.white;
            }
            else
            {
                digitButton[i].GetComponent<Button>().transform.FindChild("Text").gameObject.GetComponent<Text>().color = Constants.DISABLED_DARK_FILL;
            }
        }
    }

    /// <summary>
    /// The body text is set to half the title size, so a 60-point title gives 30-point
    /// instructions.
    /// </summary>
    private void DisplayPopupInstructions()
    {
        darkOverlay.SetActive(true);
        SetUiButtons(false);

        instructionPanel.SetActive(true);
        float instructionPanelTitleFontSize = instructionPanelTitle.GetComponent<TextMeshProUGUI>().fontSize;
        float instructionPanelFontSize = instructionPanelTitleFontSize / 2f;

        instructionPanelText.GetComponent<TextMeshProUGUI>().fontSize = instructionPanelFontSize;
    }

    /// <summary>
    /// Plays the win sound, starts a robot sequence through BLEManager, shows the unlocked block
    /// and logs the win with the number of runs used.
    /// </summary>
    private void DisplayPopupSuccess()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(successSfx);
        MonoSingleton<BLEManager>.Instance.StartSequence(BLECodes.SequenceType.HIGH_LEVEL, BLECodes.MovementSequence.HappyDance_Compete);

        SetSuccessRewardImage();
        SetUiButtons(false);
        darkOverlay.SetActive(true);
        successPopup.SetActive(true);
        TagAnalytic(AnalyticsValue.succeed);
    }

    /// <summary>
    /// Looks up the block that the current mission unlocks, marks that Block as available, and
    /// loads its image by the character GetCharFromId returns.
    /// </summary>
    private void SetSuccessRewardImage()
    {
        int currentMission = MonoSingleton<GameManager>.Instance.GetCurrentMission();
        BlockID blockId = MonoSingleton<GameManager>.Instance.GetMissionLevelData(currentMission).unlockBlock;
        Block newBlock = MonoSingleton<GameManager>.Instance.GetBlockInfo(blockId);
        newBlock.isAvailable = true;

        successRewardImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("MiniGame/" + MonoSingleton<GameManager>.Instance.GetCharFromId(blockId));
    }

    private void DisplayPopupFail()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(failSfx);
        MonoSingleton<BLEManager>.Instance.StartSequence(BLECodes.SequenceType.HIGH_LEVEL, BLECodes.GetRandomDriveSequence(BLECodes.DriveSequence.Sad));

        SetUiButtons(false);
        darkOverlay.SetActive(true);
        failPopup.SetActive(true);
        TagAnalytic(AnalyticsValue.failed);
    }

    /// <summary>
    /// isPaused is already set by OnBackButtonClicked. Time and input stay stopped until OK leaves
    /// the scene or Cancel restores both.
    /// </summary>
    private void DisplayPopupQuit()
    {
        SetUiButtons(false);
        darkOverlay.SetActive(true);
        quitPopup.SetActive(true);
    }

    private void RemovePopupFail()
    {
        SetUiButtons(true);
        darkOverlay.SetActive(false);
        failPopup.SetActive(false);
    }

    /// <summary>
    /// Moves the arm, then continues the chain: after EXTEND it starts DialRotate, and after
    /// RETRACT it calls CheckGuessResult.
    /// </summary>
    private IEnumerator R2D2ArmAnimation(R2D2_Animation anim)
    {
        Vector3 endPos = new Vector3();
        switch (anim)
        {
            case R2D2_Animation.EXTEND:
                MonoSingleton<BLEManager>.Instance.StartSequence(BLECodes.SequenceType.HIGH_LEVEL, BLECodes.MovementSequence.Skynet_Reveal_Intro);
                endPos = R2D2_TURN_POS;
                break;

            case R2D2_Animation.RETRACT:
                endPos = R2D2_OFFSCREEN_POS;
                break;
        }

        r2D2Arm.SetActive(true);
        // Each 0.05-second step covers the fraction Time.deltaTime × 20 of the remaining distance,
        // and the loop stops within 0.02 units. Example: at 60 frames per second the fraction is
        // about a third, so the 4.28-unit retract takes 14 steps (4.28 × (2/3)^14 ≈ 0.015), or
        // about 0.7 seconds.
        while (Vector3.Distance(r2D2Arm.transform.localPosition, endPos) > 0.02f)
        {
            r2D2Arm.transform.localPosition = Vector3.Lerp(r2D2Arm.transform.localPosition, endPos, Time.deltaTime * ARM_EXTENSION_SPEED);
            yield return new WaitForSeconds(0.05f);
        }

        if (anim == R2D2_Animation.EXTEND) StartCoroutine(DialRotate());
        if (anim == R2D2_Animation.RETRACT) CheckGuessResult();
    }

    /// <summary>
    /// Visits the guessed digits in slot order. DialRotateTo and this loop poll the same dialDigit,
    /// so both finish once DialPointingTo reports the target.
    /// </summary>
    private IEnumerator DialRotate()
    {
        for (int i = 0; i < NUM_CODE_DIGITS; i++)
        {
            StartCoroutine(DialRotateTo(guessedCode[i]));

            while (dialDigit != guessedCode[i])
            {
                yield return new WaitForSeconds(0.05f);
            }
            // Each slot is scored before the pause, so the results appear one slot at a time.
            ProcessGuessedDigit(i);
            yield return new WaitForSeconds(SEC_WAIT_ON_DIGIT);
        }

        StartCoroutine(R2D2ArmAnimation(R2D2_Animation.RETRACT));
    }

    /// <summary>
    /// The direction is chosen again on every step by comparing dialDigit with the target, so a
    /// digit reported past the target makes the dial turn back. Dial numbers sit at 24 × digit −
    /// 110 degrees, so the starting 4.5 lies between 4 at −14 degrees and 5 at 10 degrees. Lower
    /// targets turn the dial by negative z, higher ones by positive z.
    /// </summary>
    private IEnumerator DialRotateTo(int targetDigit)
    {        
        float changeRotation = 0;
        float targetDigitAsFloat = (float)targetDigit;

        MonoSingleton<BLEManager>.Instance.StartSequence(BLECodes.SequenceType.HIGH_LEVEL, BLECodes.GetRandomDriveSequence(BLECodes.DriveSequence.Talk));

        while (dialDigit != targetDigitAsFloat)
        {
            if (dialDigit < targetDigitAsFloat)
            {
                changeRotation = DIAL_ROTATION_SPEED;
            }
            else if (dialDigit > targetDigitAsFloat)
            {
                changeRotation = -DIAL_ROTATION_SPEED;
            }

            Vector3 currentRotation = dialBase.transform.localEulerAngles;
            dialBase.transform.localEulerAngles = new Vector3(currentRotation.x, currentRotation.y, currentRotation.z + changeRotation);

            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Draws three distinct digits from 0 to numInputOptions − 1 by shuffling all options
    /// Fisher–Yates style and keeping the first three. Example with 6 options: 0..5 shuffled to
    /// 4,1,5,0,2,3 gives the code 4, 1, 5 and the text "415".
    /// </summary>
    private void SetCorrectCode(int numInputOptions)
    {
        int[] arr = new int[numInputOptions];
        for (int index = 0; index < arr.Length; index++)
        {
            arr[index] = index;
        }

        for (int i = 0; i < arr.Length; i++)
        {
            int tmp = arr[i];
            // Random.Range with int arguments excludes the upper bound, so randomIndex runs from
            // i to arr.Length - 1.
            int randomIndex = Random.Range(i, arr.Length);

            arr[i] = arr[randomIndex];
            arr[randomIndex] = tmp;
        }

        for (int i = 0; i < NUM_CODE_DIGITS; i++)
        {
            correctCode[i] = arr[i];
        }

        correctCodeText.GetComponent<Text>().text = correctCode[0].ToString() + correctCode[1].ToString() + correctCode[2].ToString();
    }

    /// <summary>
    /// Bar i shows child 1 while i is below triesOnCounter and child 0 otherwise. Example with 5
    /// tries and 3 left: bars 0–2 show child 1 and bars 3–4 show child 0. Any count other than 6 or
    /// 7 uses the five-bar set.
    /// </summary>
    private void SetTryCounter(int triesOnCounter)
    {
        if (maxPossibleTries == 6)
        {
            SetTryCounter_6(triesOnCounter);
            return;
        }
        if (maxPossibleTries == 7)
        {
            SetTryCounter_7(triesOnCounter);
            return;
        }
        // maxPossibleTries = 5
        for (int i = 0; i < maxPossibleTries; i++)
        {
            if (i < triesOnCounter)
            {
                lightBar[i].transform.GetChild(0).gameObject.SetActive(false);
                lightBar[i].transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                lightBar[i].transform.GetChild(0).gameObject.SetActive(true);
                lightBar[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same marking on the six-bar set, which StartGame shows when maxPossibleTries is 6.
    /// </summary>
    private void SetTryCounter_6(int triesOnCounter)
    {
        // maxPossibleTries = 6
        for (int i = 0; i < maxPossibleTries; i++)
        {
            if (i < triesOnCounter)
            {
                lightBar_6[i].transform.GetChild(0).gameObject.SetActive(false);
                lightBar_6[i].transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                lightBar_6[i].transform.GetChild(0).gameObject.SetActive(true);
                lightBar_6[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same marking on the seven-bar set, shown when maxPossibleTries is 7.
    /// </summary>
    private void SetTryCounter_7(int triesOnCounter)
    {
        // maxPossibleTries = 7
        for (int i = 0; i < maxPossibleTries; i++)
        {
            if (i < triesOnCounter)
            {
                lightBar_7[i].transform.GetChild(0).gameObject.SetActive(false);
                lightBar_7[i].transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                lightBar_7[i].transform.GetChild(0).gameObject.SetActive(true);
                lightBar_7[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// An exact match turns the slot and its dial number green and counts toward the win. A digit
    /// in the code at another slot gets green text on the default sprite, and a digit absent from
    /// the code goes red. Example: code 4,1,5 and guess 1,4,5 give two misplaced slots and one
    /// exact match, so the count is 1 and the run fails.
    /// </summary>
    private void ProcessGuessedDigit(int slot)
    {
        if (guessedCode[slot] == correctCode[slot])
        {
            MonoSingleton<BLEManager>.Instance.StartSequence(BLECodes.SequenceType.HIGH_LEVEL, BLECodes.GetRandomDriveSequence(BLECodes.DriveSequence.Happy));
            isDigitEnabled[guessedCode[slot]] = false;

            digitButton[slot].transform.GetChild(0).GetComponent<TextMeshProUGUI>().fontSharedMaterial = ChangeMaterial(Constants.MATERIAL_COLOR.GREEN);
            digitButton[slot].GetComponent<Image>().sprite = Resources.Load<Sprite>("MiniGame/MiniGame_CodeInput_Green");

            numCorrectCodeCorrectSlot++;

            // Dial numbers are found by the digit names InstantiateDialNumbers gave them. Their
            // sprites keep this colour across runs until ClearDialGraphics in StartGame.
            dialBase.gameObject.transform.FindChild(guessedCode[slot].ToString()).gameObject.transform.GetChild(0).GetComponent<TextMeshPro>().fontSharedMaterial = ChangeMaterial(Constants.MATERIAL_COLOR.GREEN);
            dialBase.gameObject.transform.FindChild(guessedCode[slot].ToString()).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("MiniGame/MiniGame_Dial_Number_Green");
        }
        else
        {
            // Exact matches are handled above, so any hit here is at another slot.
            bool codeIsInCorrectCode = false;
            for (int i = 0; i < NUM_CODE_DIGITS; i++)
            {
                if (guessedCode[slot] == correctCode[i])
                {
                    codeIsInCorrectCode = true;
                    break;
                }
            }

            if (codeIsInCorrectCode == true)
            {
                MonoSingleton<BLEManager>.Instance.StartSequence(BLECodes.SequenceType.HIGH_LEVEL, BLECodes.GetRandomDriveSequence(BLECodes.DriveSequence.Affectionate));
                digitButton[slot].GetComponent<Button>().interactable = true;
                digitButton[slot].transform.GetChild(0).GetComponent<TextMeshProUGUI>().fontSharedMaterial = ChangeMaterial(Constants.MATERIAL_COLOR.GREEN);
                digitButton[slot].GetComponent<Image>().sprite = Resources.Load<Sprite>("MiniGame/MiniGame_CodeInput_Default");

                dialBase.gameObject.transform.FindChild(guessedCode[slot].ToString()).gameObject.transform.GetChild(0).GetComponent<TextMeshPro>().fontSharedMaterial = ChangeMaterial(Constants.MATERIAL_COLOR.GREEN);
                // A dial number already green from an exact match keeps its green sprite;
                // otherwise it is reset to the default.
                if (dialBase.gameObject.transform.FindChild(guessedCode[slot].ToString()).GetComponent<SpriteRenderer>().sprite.name != "MiniGame_Dial_Number_Green")
                {
                    dialBase.gameObject.transform.FindChild(guessedCode[slot].ToString()).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("MiniGame/MiniGame_Dial_Number_Default");
                }
            }
            else if (codeIsInCorrectCode == false)
            {
                MonoSingleton<BLEManager>.Instance.StartSequence(BLECodes.SequenceType.HIGH_LEVEL, BLECodes.GetRandomDriveSequence(BLECodes.DriveSequence.Sad));
                isDigitEnabled[guessedCode[slot]] = false;
                digitButton[slot].GetComponent<Button>().interactable = true;
                digitButton[slot].transform.GetChild(0).GetComponent<TextMeshProUGUI>().fontSharedMaterial = ChangeMaterial(Constants.MATERIAL_COLOR.RED);
                digitButton[slot].GetComponent<Image>().sprite = Resources.Load<Sprite>("MiniGame/MiniGame_CodeInput_Red");

                dialBase.gameObject.transform.FindChild(guessedCode[slot].ToString()).gameObject.transform.GetChild(0).GetComponent<TextMeshPro>().fontSharedMaterial = ChangeMaterial(Constants.MATERIAL_COLOR.RED);
                dialBase.gameObject.transform.FindChild(guessedCode[slot].ToString()).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("MiniGame/MiniGame_Dial_Number_Red");
            }
        }
    }

    /// <summary>
    /// Empties every other slot whose displayed text equals value. It compares text, not
    /// guessedCode, and sets those slots to INVALID_DIGIT so Run stays off until they are refilled.
    /// </summary>
    private void UpdateButtons(int position, int value)
    {
        for (int i = 0; i < NUM_CODE_DIGITS; i++)
        {
            if ((i + 1) == position)
                continue;

            if (digitText[i].GetComponent<TextMeshProUGUI>().text == value.ToString())
            {
                digitText[i].GetComponent<TextMeshProUGUI>().text = "-";
                digitText[i].GetComponent<TextMeshProUGUI>().fontSharedMaterial = ChangeMaterial(Constants.MATERIAL_COLOR.WHITE);
                guessedCode[i] = INVALID_DIGIT;
                digitButton[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
                digitButton[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("MiniGame/MiniGame_CodeInput_Default");
            }
        }
    }

    /// <summary>
    /// Sets all MAX_INPUT_OPTIONS flags, however many digits the difficulty uses.
    /// </summary>
    private void EnableAllDigits()
    {
        for (int i = 0; i < MAX_INPUT_OPTIONS; i++)
        {
            isDigitEnabled[i] = true;
        }
    }

    private void RemoveAllDigitMenus()
    {
        for (int i = 0; i < NUM_CODE_DIGITS; i++)
        {
            for (int j = 0; j < numInputOptions; j++)
            {
                digitMenu[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Builds each slot's menu once, with one prefab per digit, named and labelled with that digit,
    /// under the menu's first child. StartGame hides the menus again afterwards.
    /// </summary>
    private void InstantiateDigitMenus()
    {
        for (int i = 0; i < NUM_CODE_DIGITS; i++)
        {
            digitMenu[i].SetActive(true);
            GameObject[] digitOptions = new GameObject[numInputOptions];

            for (int j = 0; j < numInputOptions; j++)
            {
                digitOptions[j] = Instantiate(CodeBreakingHorizLayoutDigitPrefab) as GameObject;
                digitOptions[j].transform.SetParent(digitMenu[i].transform.GetChild(0));
                digitOptions[j].name = j.ToString();
                digitOptions[j].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = j.ToString();
            }
        }
    }

    /// <summary>
    /// Greys every digit held by any slot, this one included, and highlights the rest. Example:
    /// with guesses 3, empty, empty and slot 2 open, only 3 is greyed.
    /// </summary>
    private void UpdateDigitMenu(int position)
    {
        bool isDigitFree = true;

        digitMenu[position].SetActive(true);
        GameObject[] digitOptions = new GameObject[numInputOptions];
        for (int i = 0; i < numInputOptions; i++)
        {
            // Digit i is read at child index i + 1, so the layout holds one child ahead of the
            // instantiated options.
            digitOptions[i] = digitMenu[position].transform.GetChild(0).transform.GetChild(i + 1).gameObject;
            digitOptions[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Constants.BLUE_HIGHLIGHT;

            isDigitFree = true;
            for (int k = 0; k < NUM_CODE_DIGITS; k++)
            {
                if (guessedCode[k] == i) //Flag has same value as a slots
                {
                    isDigitFree = false;
                    break;
                }
            }

            if (isDigitFree == false)
            {
                digitOptions[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.grey;
            }
            else
            {
                digitOptions[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Constants.BLUE_HIGHLIGHT;
            }
        }
    }

    /// <summary>
    /// Places the numbers on a circle of radius 1.8 around the dial, 24 degrees apart from −110
    /// degrees. The angle runs clockwise from straight up because x uses sine and y uses cosine, so
    /// 10 digits span −110 to 106 degrees.
    /// </summary>
    private void InstantiateDialNumbers(int numInputOptions)
    {
        Vector3 dialBasePos = dialBase.transform.position;

        for (int i = 0; i < numInputOptions; i++)
        {
            Vector3 newPos;
            float angle = 24f * i - 110f;
            newPos.x = dialBasePos.x + 1.8f * Mathf.Sin(angle * Mathf.Deg2Rad);
            newPos.y = dialBasePos.y + 1.8f * Mathf.Cos(angle * Mathf.Deg2Rad);
            newPos.z = dialBasePos.z - 10f;

            GameObject newNumber = Instantiate(dialNumberPrefab) as GameObject;
            newNumber.transform.position = new Vector3(newPos.x, newPos.y, newPos.z);
            // Rotating by −angle lines each number up with its spot on the ring. Parenting to
            // dialBase makes it turn with the dial, and its name is how ClearDialGraphics and
            // ProcessGuessedDigit find it later.
            newNumber.transform.rotation = Quaternion.Euler(0, 0, -angle);
            newNumber.transform.SetParent(dialBase.transform);
            newNumber.name = i.ToString();
            newNumber.transform.GetChild(0).GetComponent<TextMeshPro>().text = i.ToString();
        }
    }

    private void EnableRunIfValid()
    {
        bool enableRun = true;

        for (int i = 0; i < NUM_CODE_DIGITS; i++)
        {
            if (guessedCode[i] == INVALID_DIGIT)
            {
                enableRun = false;
                break;
            }
        }

        if (enableRun == true)
        {
            SetRunButton(true);
        }
        else
        {
            SetRunButton(false);
        }
    }

    /// <summary>
    /// Called only when the retract animation ends. The win branch also lowers the tries count, so
    /// TagAnalytic counts the winning run: a first-run win with 5 tries reports 5 − 4 = 1.
    /// </summary>
    private void CheckGuessResult()
    {
        // Success
        if (numCorrectCodeCorrectSlot == NUM_CODE_DIGITS)
        {
            numTriesOnCounter--;
            MonoSingleton<GameManager>.Instance.SetMinigameCompleted(MonoSingleton<GameManager>.Instance.GetMinigameCompleted());
            DisplayPopupSuccess();
        }
        else // Fail
        {
            // Example with 5 tries: the fifth miss brings the count to 0, all five bars show child
            // 0, and the fail popup opens. Earlier misses return to selecting with the last guess
            // kept and Run enabled at once.
            numTriesOnCounter--;
            SetTryCounter(numTriesOnCounter);

            // final guess failed
            if (numTriesOnCounter <= 0)
            {
                DisplayPopupFail();
            }
            else
            {
                codeBreakingState = CodeBreakingState.SELECTING_CODE;
                SetRunButton(true);
            }
        }
    }

    /// <summary>
    /// Child 0 shows while Run is off and child 1 while it is on. Each enable starts OpenGate,
    /// which ends at once if the gate is already open because its loop checks the distance first.
    /// </summary>
    private void SetRunButton(bool isActive)
    {
        runButton.GetComponent<Button>().interactable = isActive;

        runButton.transform.GetChild(0).gameObject.SetActive(!isActive);
        runButton.transform.GetChild(1).gameObject.SetActive(isActive);

        if (isActive)
        {
            this.StartCoroutine(OpenGate());            
        }
    }

    /// <summary>
    /// The arrays are allocated first because every later step reads them. Slots start as
    /// INVALID_DIGIT, so Run stays off until all three are chosen.
    /// </summary>
    private void StartGame()
    {
        correctCode = new int[NUM_CODE_DIGITS];
        guessedCode = new int[NUM_CODE_DIGITS];
        isDigitEnabled = new bool[MAX_INPUT_OPTIONS];

        SetCorrectCode(numInputOptions);
        EnableAllDigits();
        RemoveAllDigitMenus();
        ClearDialGraphics();
        ClearGuesses();

        gateParent.transform.localPosition = GATE_PARENT_START;
        gateTop.transform.localPosition = GATE_TOP_START;
        gateBottom.transform.localPosition = GATE_BOTTOM_START;

        SetRunButton(false);

        dialBase.transform.localEulerAngles = new Vector3(0, 0, 0);
        // 4.5 matches no whole digit, so the first DialRotateTo always turns the dial.
        dialDigit = 4.5f;

        numTriesOnCounter = maxPossibleTries;

        // All three bar parents are hidden, then only the set matching maxPossibleTries is shown,
        // with every bar marked as remaining.
        lightBarParent.SetActive(false);
        lightBar_6Parent.SetActive(false);
        lightBar_7Parent.SetActive(false);

        if (maxPossibleTries == 5)
        {
            lightBarParent.SetActive(true);
        }
        else if (maxPossibleTries == 6)
        {
            lightBar_6Parent.SetActive(true);
        }
        else if (maxPossibleTries == 7)
        {
            lightBar_7Parent.SetActive(true);
        }

        SetTryCounter(maxPossibleTries);

        isNumberTouched = false;

        codeBreakingState = CodeBreakingState.SELECTING_CODE;
    }

    /// <summary>
    /// Resets only the sprites of the dial numbers, found by name, and leaves their text materials
    /// as they are.
    /// </summary>
    private void ClearDialGraphics()
    {
        for (int i = 0; i < numInputOptions; i++)
        {
            dialBase.gameObject.transform.FindChild(i.ToString()).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("MiniGame/MiniGame_Dial_Number_Default");
        }
    }

    private void ClearGuesses()
    {
        for (int i = 0; i < NUM_CODE_DIGITS; i++)
        {
            guessedCode[i] = INVALID_DIGIT;
            digitButton[i].GetComponent<Button>().interactable = false;
            digitButton[i].GetComponent<Button>().interactable = true;
            digitButton[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "-";
            digitButton[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("MiniGame/MiniGame_CodeInput_Default");
        }
    }

    /// <summary>
    /// Slides the gate top up and the bottom down to y 5 and -5 from where they are, with the same
    /// Lerp scheme as the arm. It stops once the top is within 0.02 units.
    /// </summary>
    private IEnumerator OpenGate()
    {
        Vector3 gateTopEndPos = new Vector3(gateTop.transform.localPosition.x, 5f, gateTop.transform.localPosition.z);
        Vector3 gateBottomEndPos = new Vector3(gateBottom.transform.localPosition.x, -5f, gateBottom.transform.localPosition.z);
        while (Vector3.Distance(gateTop.transform.localPosition, gateTopEndPos) > 0.02f)
        {
            gateTop.transform.localPosition = Vector3.Lerp(gateTop.transform.localPosition, gateTopEndPos, Time.deltaTime * GATE_OPEN_SPEED);
            gateBottom.transform.localPosition = Vector3.Lerp(gateBottom.transform.localPosition, gateBottomEndPos, Time.deltaTime * GATE_OPEN_SPEED);
            yield return new WaitForSeconds(0.05f);
        }
    }

    private void ShowHints()
    {
        // The hint coroutine is started by name so that StopHints can stop it with StopCoroutine
        // and the same name.
        StartCoroutine("BlinkDigit1Button");
    }

    private void StopHints()
    {
        StopCoroutine("BlinkDigit1Button");
        digit1ButtonHint.SetActive(false);
    }

    /// <summary>
    /// Blinks one second on and one second off until stopped. The waits use scaled time, so the
    /// blinking freezes while paused.
    /// </summary>
    IEnumerator BlinkDigit1Button()
    {
        while (true)
        {
            digit1ButtonHint.SetActive(true);
            yield return new WaitForSeconds(1);
            digit1ButtonHint.SetActive(false);
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator ShowFingerHint()
    {
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Callers pass the close clip's length, so the sound can finish before the scene loads; the
    /// wait freezes while Time.timeScale is 0.
    /// </summary>
    IEnumerator LoadSceneAfterAudio(string scene, float length)
    {
        yield return new WaitForSeconds(length);
        Application.LoadLevel(scene);
    }

    /// <summary>
    /// Sends the result under the count attribute and the runs used as maxPossibleTries minus
    /// numTriesOnCounter. Games with 5 and 6 tries map to the level 1 and level 2 events; any other
    /// count maps to level 3.
    /// </summary>
    private void TagAnalytic(string result)
    {
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        attributes.Add(AnalyticsAttribute.count, result);
        attributes.Add(AnalyticsAttribute.tries, (maxPossibleTries - numTriesOnCounter).ToString());

        if (maxPossibleTries == 5)
        {
            MonoSingleton<Analytics>.Instance.TagEventWithAttributes(AnalyticsEvent.minigame_level1, attributes);
        }
        else if (maxPossibleTries == 6)
        {
            MonoSingleton<Analytics>.Instance.TagEventWithAttributes(AnalyticsEvent.minigame_level2, attributes);
        }
        else
        {
            MonoSingleton<Analytics>.Instance.TagEventWithAttributes(AnalyticsEvent.minigame_level3, attributes);
        }
    }

    /// <summary>
    /// Loads the font material for the colour from Resources by path. A colour without a case keeps
    /// the plain SDF BLUE material loaded first.
    /// </summary>
    Material ChangeMaterial(Constants.MATERIAL_COLOR color)
    {
        Material newMaterial = (Material) Resources.Load("Fonts/BEBASNEUE REGULAR SDF BLUE");
        switch (color)
        {
            case Constants.MATERIAL_COLOR.WHITE:
                Debug.Log("setting color white---------------------------");
                newMaterial = (Material)Resources.Load("Fonts/BEBASNEUE REGULAR SDF GLOW WHITE");
                break;
            case Constants.MATERIAL_COLOR.RED:
                Debug.Log("setting color red---------------------------");
                newMaterial = (Material)Resources.Load("Fonts/BEBASNEUE REGULAR SDF GLOW RED");
                break;
            case Constants.MATERIAL_COLOR.GREEN:
                Debug.Log("setting color green---------------------------");
                newMaterial = (Material)Resources.Load("Fonts/BEBASNEUE REGULAR SDF GLOW GREEN");
                break;
            case Constants.MATERIAL_COLOR.BLUE:
                Debug.Log("setting color blue---------------------------");
                newMaterial = (Material)Resources.Load("Fonts/BEBASNEUE REGULAR SDF GLOW BLUE");
                break;
            case Constants.MATERIAL_COLOR.YELLOW:
                Debug.Log("setting color yellow---------------------------");
                newMaterial = (Material)Resources.Load("Fonts/BEBASNEUE REGULAR SDF GLOW YELLOW");
                break;
        }

        return newMaterial;
    }

    private void ResetNumbersToWhite() {
    }
}

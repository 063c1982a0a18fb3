/*
 * Plays a random sound effect on a BLE toy when its dial turns or its button is pressed, and
 * powers the toy down after the button is held too long. EnableSFX subscribes once to BLEManager's
 * dial and button events and turns responses on, while DisableSFX only turns them off. Button
 * events set the held flag that Update uses to count time, and IsShuttingDown blocks repeat
 * shutdowns until BLEWasConnected clears it.
 */
using UnityEngine;

public class KnobSfxManager : MonoSingleton<KnobSfxManager> {
    [HideInInspector]
    public static bool created = false;

    /// <summary>
    /// Seconds the button must stay down before Update triggers shutdown; time is counted only
    /// while responses are enabled.
    /// </summary>
    const float LongPressDuration = 2.0f;

    /// <summary>
    /// On or off overall, should only be toggled with Enable/Disable by class users
    /// </summary>
    bool SFXResponseIsEnabled;
    bool subscribed;
    bool IsShuttingDown;

    /// <summary>
    /// Duration of button press
    /// </summary>
    float BtnDownDuration;
    /// <summary>
    /// Current button status
    /// </summary>
    bool BtnDown;

    public void Start()
    {
        if (!created)
        {
            OnCreate();
        }
    }

    public override void OnCreate()
    {
        if (created) return;
        DontDestroyOnLoad(this);
        created = true;
    }

    public void BLEWasConnected()
    {
        IsShuttingDown = false;
    }

    /// <summary>
    /// Reset button data and state
    /// </summary>
    /// <param name="down"></param>
    void UpdateBtnTimerState(bool down)
    {
        if (down)
        {
            BtnDown = true;
            BtnDownDuration = 0f;
        }
        else
        {
            BtnDown = false;
        }
    }

    void SubscribeToEvents()
    { 
        // Keeps repeated EnableSFX calls from adding the handlers again, since each extra += would
        // play another effect per event.
        if (subscribed)
        {
            return;
        }

        BLEManager.Instance.OnDialPositionChange += OnDialChange;
        BLEManager.Instance.OnButtonStateChange += OnButtonStateChange;

        SFXResponseIsEnabled = true;
        subscribed = true;
    }

    public void OnDialChange(BLEManager.TOY_DIAL_POSITION newPosition)
    {
        if (SFXResponseIsEnabled)
        {
            BLEManager.Instance.PlayPlaylist(BLECodes.GetRandomPlayListFromList(BLECodes.DialTurnSFXList));
        }
    }

    public void OnButtonStateChange(bool pressed)
    {
        Debug.Log("button state changed");
        if (pressed && SFXResponseIsEnabled)
        {
            Debug.Log("playing button press SFX");
            BLEManager.Instance.PlayPlaylist(BLECodes.GetRandomPlayListFromList(BLECodes.DialPressSFXList));
        }
        // Runs even while responses are disabled, so a press still restarts the timer at zero,
        // though Update ignores it until enabled.
        UpdateBtnTimerState(pressed);
    }


    public void EnableSFX()
    {
        Debug.Log("ButtonSFX Enabled");
        //have to resub because of reset of anim controller on reconnect
        SubscribeToEvents();
        SFXResponseIsEnabled = true;
        BtnDown = false;
        BtnDownDuration = 0f;
    }

    public void DisableSFX()
    {
        Debug.Log("ButtonSFX Disabled");
        SFXResponseIsEnabled = false;
        BtnDown = false;
    }

    void Update()
    {
        if (BtnDown && SFXResponseIsEnabled)
        {
            BtnDownDuration += Time.deltaTime;
            //Shut down if you hit 2 second limit
            if (BtnDownDuration > LongPressDuration && !IsShuttingDown)
            {
                Debug.Log(string.Format("Knob long-press shutdown initiated"));
                BLEManager.Instance.StartSequence(BLECodes.SequenceType.HIGH_LEVEL, (ushort)BLECodes.HLSequence.eHL_Going_To_Sleep_1);
                BLEManager.Instance.PowerDownToy();
                // Set after the shutdown calls so later long presses do nothing until
                // BLEWasConnected clears it.
                IsShuttingDown = true;
                BtnDown = false;
            }
        }
    }
}

/*
 * Runs a character gallery in which a click makes every Button non-interactive, hides the title
 * and the grid images, plays the character's clip, then sends a random response sequence through
 * SequenceManagerBLE. Coroutines started by name lead from DisplayExpandedChar through
 * PlayCharacter and StartSequence to HideExpandedChar. HideExpandedChar is reached by the sequence
 * end event, a ten-second timeout or a two-second fallback. It raises the static
 * charResizeEventHandler with SHRINK, which ImageLerp listeners answer by shrinking back.
 * ImageLerp then calls EnableAllButtons(true), since nothing in this class turns the buttons back
 * on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Kinds of resize sent through charResizeEventHandler; only SHRINK is raised in this class.
/// </summary>
public enum CharResizeEvent { EXPAND, SHRINK }


public class GallerySceneController_Resizing : MonoBehaviour
{
    #region Dev notes
    // Alt sceneController where the scane goes back to the same grid after the char has spoken
    #endregion


    public delegate void CharResizeEventHandler(CharResizeEvent eventEnum);
    /// <summary>
    /// Static, so subscribers attach to the class rather than an instance; ImageLerp adds itself in
    /// Expand and removes itself once its shrink finishes.
    /// </summary>
    public static event CharResizeEventHandler charResizeEventHandler;


    #region Member variables
    private const float MAX_SEQUENCE_SEC = 10f;
    #endregion


    #region Inspector variables
    public GameObject expandedCharParent;
    public GameObject gridButtonsGO;
    public Sprite[] expandedCharSprites;
    public GameObject title;
    #endregion


    #region Internal variables
    private enum ExpandedChar
    {
        C3PO = 0,
        CHEWBACCA = 1,
        DARTH_VADER = 2,
        BB8 = 3,
        FINN = 4,
        HAN_SOLO = 5,
        KYLO_REN = 6,
        /// <summary>
        /// Index 7 is LANDO; like the other values it indexes both expandedCharSprites and
        /// BLECodes.character_GalleryResponses.
        /// </summary>
        LANDO = 7,
        LUKE = 8,
        OBI_WAN = 9,
        PRINCESS_LEIA = 10,
        REY = 11
    };
    private GameObject expandedCharGO;
    private SequenceManagerBLE sequencePlayer;
    private BLECodes.HLSequence hlSequence;
    #endregion


    #region Inspector variables
    public AudioClip c3poClip;
    public AudioClip chewbaccaClip;
    public AudioClip darthVaderClip;
    public AudioClip bb8Clip;
    public AudioClip finnClip;
    public AudioClip hanSoloClip;
    public AudioClip kyloRenClip;
    public AudioClip landoClip;
    public AudioClip lukeClip;
    public AudioClip obiWanClip;
    public AudioClip princessLeiaClip;
    public AudioClip reyClip;
    public AudioClip navCloseSfxClip;

    public GameObject darkOverlay;
    #endregion



    /// <summary>
    /// Filled once in Start by FindObjectsOfType, which returns Buttons on active objects only, so
    /// buttons that are inactive or created after Start are not toggled by EnableAllButtons.
    /// </summary>
    private Button[] allButtons;



    #region Unity methods
    private void Awake()
    {
        
    }


	// Use this for initialization
	void Start ()
    {
        // Instantiate sequence player
        sequencePlayer = new SequenceManagerBLE();

        allButtons = FindObjectsOfType(typeof(Button)) as Button[];
    }


    // Update is called once per frame
    void Update ()
    {
    }


    private void OnDestroy()
    {
        StopCoroutine("ReturnToMenuTimeout");
    }
    #endregion



    #region Event handlers
    /// <summary>
    /// Always heads to MainMenuScene after the close sound's length, whether or not a character is
    /// enlarged.
    /// </summary>
    public void OnBackButtonClicked()
    {
        // play close sfx
        // (close expanded char sound plays when the char is closed)
        MonoSingleton<GameManager>.Instance.PlayClip(this.navCloseSfxClip);

       StartCoroutine(LoadSceneAfterAudio("MainMenuScene", navCloseSfxClip.length));
    }


    public void OnC3POClicked()
    {
        // Disabling every button first keeps a second click from starting another chain while this
        // one runs; each character handler does the same.
        EnableAllButtons(false);

        StartCoroutine("DisplayExpandedChar", ExpandedChar.C3PO);
    }


    public void OnChewbaccaClicked()
    {
        EnableAllButtons(false);

        StartCoroutine("DisplayExpandedChar", ExpandedChar.CHEWBACCA);
    }


    public void OnDarthVaderClicked()
    {
        EnableAllButtons(false);

        StartCoroutine("DisplayExpandedChar", ExpandedChar.DARTH_VADER);
    }


    public void OnBB8Clicked()
    {
        EnableAllButtons(false);

        StartCoroutine("DisplayExpandedChar", ExpandedChar.BB8);
    }


    public void OnFinnClicked()
    {
        EnableAllButtons(false);

        StartCoroutine("DisplayExpandedChar", ExpandedChar.FINN);
    }


    public void OnHanSoloClicked()
    {
        EnableAllButtons(false);

        StartCoroutine("DisplayExpandedChar", ExpandedChar.HAN_SOLO);
    }


    public void OnKyloRenClicked()
    {
        EnableAllButtons(false);

        StartCoroutine("DisplayExpandedChar", ExpandedChar.KYLO_REN);
    }


    public void OnLandoClicked()
    {
        EnableAllButtons(false);

        StartCoroutine("DisplayExpandedChar", ExpandedChar.LANDO);
    }


    public void OnLukeSkywalkerClicked()
    {
        EnableAllButtons(false);

        StartCoroutine("DisplayExpandedChar", ExpandedChar.LUKE);
    }


    public void OnObiWanKenobiClicked()
    {
        EnableAllButtons(false);

        StartCoroutine("DisplayExpandedChar", ExpandedChar.OBI_WAN);
    }


    public void OnPrincessLeiaClicked()
    {
        EnableAllButtons(false);

        StartCoroutine("DisplayExpandedChar", ExpandedChar.PRINCESS_LEIA);
    }


    public void OnReyClicked()
    {
        EnableAllButtons(false);

        StartCoroutine("DisplayExpandedChar", ExpandedChar.REY);
    }
    #endregion



    #region Node code
    /// <summary>
    /// Sets interactable on each cached Button; the click handlers call it with false, and
    /// ImageLerp calls it with true when its shrink ends.
    /// </summary>
    public void EnableAllButtons(bool val)
    {
        foreach(Button btn in allButtons)
        {
            btn.interactable = val;
        }
    }
    #endregion



    #region Coroutines
    /// <summary>
    /// Hides the title and the twelve grid images, then starts PlayCharacter after 0.05 seconds.
    /// </summary>
    private IEnumerator DisplayExpandedChar(ExpandedChar character)
    {
        title.SetActive(false);

        // instantiate expandedChar immediately
        int numButtons = 12;
        // Needs at least twelve children under gridButtonsGO.
        for (int i = 0; i < numButtons; i++)
        {
            gridButtonsGO.transform.GetChild(i).GetComponent<Image>().enabled = false;
        }

        yield return new WaitForSeconds(0.05f); // wait before playing character to load the character pic

        // play the character sound effect
        StartCoroutine("PlayCharacter", character);
    }


    private IEnumerator PlayCharacter(ExpandedChar character)
    {
        AudioClip clip;

        switch(character)
        {
            case ExpandedChar.C3PO:
                clip = c3poClip;
                break;
            case ExpandedChar.CHEWBACCA:
                clip = chewbaccaClip;
                break;
            case ExpandedChar.DARTH_VADER:
                clip = darthVaderClip;
                break;
            case ExpandedChar.BB8:
                clip = bb8Clip;
                break;
            case ExpandedChar.FINN:
                clip = finnClip;
                break;
            case ExpandedChar.HAN_SOLO:
                clip = hanSoloClip;
                break;
            case ExpandedChar.KYLO_REN:
                clip = kyloRenClip;
                break;
            case ExpandedChar.LANDO:
                clip = landoClip;
                break;
            case ExpandedChar.LUKE:
                clip = lukeClip;
                break;
            case ExpandedChar.OBI_WAN:
                clip = obiWanClip;
                break;
            case ExpandedChar.PRINCESS_LEIA:
                clip = princessLeiaClip;
                break;
            case ExpandedChar.REY:
            default:
                clip = reyClip;
                break;
        }

        MonoSingleton<GameManager>.Instance.PlayClip(clip);

        // Waits the clip's full length before the sequence, with no per-character override.
        yield return new WaitForSeconds(clip.length);


        StartCoroutine("StartSequence", character);
    }


    /// <summary>
    /// Clears pending work, then picks a random sequence for this character's index. It either
    /// waits for the end event with a 10-second backstop or falls back to a 2-second display.
    /// </summary>
    private IEnumerator StartSequence(ExpandedChar character)
    {
        yield return new WaitForSeconds(0.05f); // delay sending this sequence slightly so that the device doesn't get two sent at once

        // Clear all current sequences
        sequencePlayer.ClearPending();

        // Create the sequence for this character
        hlSequence = BLECodes.GetRandomSequenceFromList(BLECodes.character_GalleryResponses[(int)character]);

        // Start the sequence
        if (sequencePlayer.StartSequence(hlSequence)) // sequence started successfully
        {
            //Wait for sequence to end :)
            sequencePlayer.OnSequencesAndPlaylistsEnded += HideExpandedChar;
            // Started with the string overload so that HideExpandedChar and OnDestroy can stop it
            // by name.
            StartCoroutine("ReturnToMenuTimeout");
        }
        else // device could not load resources, just display the character for a few secs
        {
            StartCoroutine(DisplayExpandedChar2Sec());
        }
    }


    private IEnumerator ReturnToMenuTimeout()
    {
        yield return new WaitForSeconds(MAX_SEQUENCE_SEC);
        HideExpandedChar();
    }


    private IEnumerator DisplayExpandedChar2Sec()
    {
        yield return new WaitForSeconds(2f);
        HideExpandedChar();
    }


    /// <summary>
    /// Stops the timeout and drops the end-event handler so only the first of the two paths acts.
    /// It then restores the title and the grid images and raises SHRINK.
    /// </summary>
    private void HideExpandedChar()
    {
        StopCoroutine("ReturnToMenuTimeout");
        sequencePlayer.OnSequencesAndPlaylistsEnded -= HideExpandedChar;
        expandedCharParent.SetActive(false);
        title.SetActive(true);

        int numButtons = 12;
        for (int i = 0; i < numButtons; i++)
        {
            gridButtonsGO.transform.GetChild(i).GetComponent<Image>().enabled = true;
        }

        // Raises the static event directly. Subscribers such as ImageLerp respond by calling
        // Shrink, which animates back to the starting size and re-enables the buttons when done.
        charResizeEventHandler(CharResizeEvent.SHRINK);
    }


    /// <summary>
    /// Waits length seconds before loading so the close sound can finish; a 0.3-second clip delays
    /// the load by 0.3 seconds.
    /// </summary>
    private IEnumerator LoadSceneAfterAudio(string scene, float length)
    {
        yield return new WaitForSeconds(length);
        Application.LoadLevel(scene);
    }

    #endregion
}

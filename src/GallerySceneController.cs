/*
 * Runs a gallery screen of twelve character buttons. Tapping one hides the title and the grid,
 * shows that character's large sprite and plays its voice clip, then sends a randomly chosen
 * response sequence through SequenceManagerBLE. Control passes through coroutines started by name,
 * from DisplayExpandedChar to PlayCharacter to StartSequence, and ends in HideExpandedChar, which
 * restores the title and the grid. HideExpandedChar is reached by the sequence player's end event,
 * by a ten-second timeout, or after two seconds if the sequence cannot start.
 * isShowingExpandedChar records whether the large view is up, so the back button can choose
 * between reloading the gallery and leaving for the main menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class GallerySceneController : MonoBehaviour
{
    #region Dev notes
    // Alt sceneController where the scane goes back to the same grid after the char has spoken
    #endregion


    #region Member variables
    private const float MAX_SEQUENCE_SEC = 10f;
    #endregion


    #region Inspector variables
    /// <summary>
    /// Parent of the enlarged view; its second child (index 1) holds the Image that receives the
    /// chosen sprite.
    /// </summary>
    public GameObject expandedCharParent;
    /// <summary>
    /// Its first twelve children are the grid buttons. Their Images are hidden while a character is
    /// enlarged and shown again in HideExpandedChar.
    /// </summary>
    public GameObject gridButtonsGO;
    /// <summary>
    /// Indexed by the ExpandedChar value, so element order must follow the enum: DARTH_VADER (2)
    /// picks element 2, the third sprite.
    /// </summary>
    public Sprite[] expandedCharSprites;
    public GameObject title;
    #endregion


    #region Internal variables
    /// <summary>
    /// Values 0 to 11 double as indices into expandedCharSprites and
    /// BLECodes.character_GalleryResponses, so reordering them changes which sprite and response
    /// list each button gets.
    /// </summary>
    private enum ExpandedChar
    {
        C3PO = 0,
        CHEWBACCA = 1,
        DARTH_VADER = 2,
        BB8 = 3,
        FINN = 4,
        HAN_SOLO = 5,
        KYLO_REN = 6,
        JAWA = 7,
        LUKE = 8,
        OBI_WAN = 9,
        PRINCESS_LEIA = 10,
        REY = 11
    };
    private GameObject expandedCharGO;
    /// <summary>
    /// Created in Start and shared by every character's sequence.
    /// </summary>
    private SequenceManagerBLE sequencePlayer;
    private BLECodes.HLSequence hlSequence;
    #endregion

    
    #region Inspector variables
    /// <summary>
    /// Voice clips picked in PlayCharacter by a switch on ExpandedChar; each must be assigned,
    /// since PlayCharacter reads the chosen clip's length.
    /// </summary>
    public AudioClip c3poClip;
    public AudioClip chewbaccaClip;
    public AudioClip darthVaderClip;
    public AudioClip bb8Clip;
    public AudioClip finnClip;
    public AudioClip hanSoloClip;
    public AudioClip kyloRenClip;
    public AudioClip jawaClip;
    public AudioClip lukeClip;
    public AudioClip obiWanClip;
    public AudioClip princessLeiaClip;
    public AudioClip reyClip;
    /// <summary>
    /// Played by the back button; its length sets how long LoadSceneAfterAudio waits before
    /// switching scenes.
    /// </summary>
    public AudioClip navCloseSfxClip;
    #endregion


    #region Internal variables
    /// <summary>
    /// Set at the start of DisplayExpandedChar and cleared at the end of HideExpandedChar;
    /// OnBackButtonClicked branches on it.
    /// </summary>
    bool isShowingExpandedChar = false;
    #endregion



    #region Unity methods
    private void Awake()
    {
        
    }


	// Use this for initialization
	void Start ()
    {
        // Instantiate sequence player
        sequencePlayer = new SequenceManagerBLE();
    }


    // Update is called once per frame
    void Update ()
    {
	
	}


    private void OnDestroy()
    {
        // Stopping by name works because StartSequence started the timeout with the string
        // overload, the only form that StopCoroutine(string) can stop.
        StopCoroutine("ReturnToMenuTimeout");
    }
    #endregion



    #region Event handlers
    /// <summary>
    /// Stops all audio first so a character's voice does not overlap the close sound. Then it waits
    /// that sound's length before loading: GalleryScene if a character is enlarged, otherwise
    /// MainMenuScene.
    /// </summary>
    public void OnBackButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.StopAllAudio();

        // play close sfx
        // (close expanded char sound plays when the char is closed)
        MonoSingleton<GameManager>.Instance.PlayClip(this.navCloseSfxClip);

        // If the character is showing, then reload the gallery instead
        if (isShowingExpandedChar)
        {
            // Reloading the scene resets the grid, instead of waiting for HideExpandedChar to
            // restore it.
            StartCoroutine(LoadSceneAfterAudio("GalleryScene", navCloseSfxClip.length));
        }
        else
        {
            StartCoroutine(LoadSceneAfterAudio("MainMenuScene", navCloseSfxClip.length));
        }
    }


    public void OnC3POClicked()
    {
        // Started by name so the coroutine receives the enum as its single argument; each
        // character handler follows this pattern of starting the coroutine, then tagging
        // analytics.
        StartCoroutine("DisplayExpandedChar", ExpandedChar.C3PO);

        // count analytic events
        Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.character_in_gallery_selected, AnalyticsAttribute.character, AnalyticsValue.C3PO);
    }


    public void OnChewbaccaClicked()
    {
        StartCoroutine("DisplayExpandedChar", ExpandedChar.CHEWBACCA);

        // count analytic events
        Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.character_in_gallery_selected, AnalyticsAttribute.character, AnalyticsValue.chewbacca);
    }


    public void OnDarthVaderClicked()
    {
        StartCoroutine("DisplayExpandedChar", ExpandedChar.DARTH_VADER);

        // count analytic events
        Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.character_in_gallery_selected, AnalyticsAttribute.character, AnalyticsValue.darth_vader);
    }


    public void OnBB8Clicked()
    {
        StartCoroutine("DisplayExpandedChar", ExpandedChar.BB8);

        // count analytic events
        Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.character_in_gallery_selected, AnalyticsAttribute.character, AnalyticsValue.BB8);
    }


    public void OnFinnClicked()
    {
        StartCoroutine("DisplayExpandedChar", ExpandedChar.FINN);

        // count analytic events
        Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.character_in_gallery_selected, AnalyticsAttribute.character, AnalyticsValue.finn);
    }


    public void OnHanSoloClicked()
    {
        StartCoroutine("DisplayExpandedChar", ExpandedChar.HAN_SOLO);

        // count analytic events
        Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.character_in_gallery_selected, AnalyticsAttribute.character, AnalyticsValue.han_solo);
    }


    public void OnKyloRenClicked()
    {
        StartCoroutine("DisplayExpandedChar", ExpandedChar.KYLO_REN);

        // count analytic events
        Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.character_in_gallery_selected, AnalyticsAttribute.character, AnalyticsValue.kylo_ren);
    }


    /// <summary>
    /// Only tags the analytics event; no character display is started here, so the grid stays as it
    /// is.
    /// </summary>
    public void OnLandoClicked()
    {
        // count analytic events
        Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.character_in_gallery_selected, AnalyticsAttribute.character, AnalyticsValue.lando);
    }


    public void OnJawaClicked()
    {
        StartCoroutine("DisplayExpandedChar", ExpandedChar.JAWA);

        // count analytic events
        Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.character_in_gallery_selected, AnalyticsAttribute.character, AnalyticsValue.jawa);
    }


    public void OnLukeSkywalkerClicked()
    {
        StartCoroutine("DisplayExpandedChar", ExpandedChar.LUKE);

        // count analytic events
        Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.character_in_gallery_selected, AnalyticsAttribute.character, AnalyticsValue.luke);
    }


    public void OnObiWanKenobiClicked()
    {
        StartCoroutine("DisplayExpandedChar", ExpandedChar.OBI_WAN);

        // count analytic events
        Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.character_in_gallery_selected, AnalyticsAttribute.character, AnalyticsValue.obi_wan);
    }


    public void OnPrincessLeiaClicked()
    {
        StartCoroutine("DisplayExpandedChar", ExpandedChar.PRINCESS_LEIA);

        // count analytic events
        Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.character_in_gallery_selected, AnalyticsAttribute.character, AnalyticsValue.princess_leia);
    }


    public void OnReyClicked()
    {
        StartCoroutine("DisplayExpandedChar", ExpandedChar.REY);

        // count analytic events
        Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.character_in_gallery_selected, AnalyticsAttribute.character, AnalyticsValue.rey);
    }
    #endregion



    #region Coroutines
    /// <summary>
    /// Hides the title, knob sounds and grid, loads the character's sprite into the enlarged image
    /// and shows it, then hands on to PlayCharacter after 0.05 seconds.
    /// </summary>
    private IEnumerator DisplayExpandedChar(ExpandedChar character)
    {
        isShowingExpandedChar = true;

        // turn off labels
        title.SetActive(false);

        // turn off knob
        MonoSingleton<KnobSfxManager>.Instance.DisableSFX();

        // instantiate expandedChar immediately
        int numButtons = 12;
        // Loops over exactly twelve children, so gridButtonsGO needs at least that many; any
        // further children keep their state.
        for (int i = 0; i < numButtons; i++)
        {
            gridButtonsGO.transform.GetChild(i).GetComponent<Image>().enabled = false;
        }

        expandedCharGO = expandedCharParent.transform.GetChild(1).gameObject;
        expandedCharGO.GetComponent<Image>().sprite = expandedCharSprites[(int)character];
        // SetNativeSize resizes the Image to the new sprite's pixel size, so sprites of different
        // sizes each show at their own size.
        expandedCharGO.GetComponent<Image>().SetNativeSize();

        this.expandedCharParent.SetActive(true);

        yield return new WaitForSeconds(0.05f); // wait before playing character to load the character pic

        StartCoroutine("PlayCharacter", character);
    }


    /// <summary>
    /// Maps the character to its clip, plays it, and waits before starting the device sequence, so
    /// the voice and the sequence run one after the other.
    /// </summary>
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
            case ExpandedChar.JAWA:
                clip = jawaClip;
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
            // Any value not listed above also gets the Rey clip.
            default:
                clip = reyClip;
                break;
        }

        float waitTime = clip.length;
        // Han Solo's wait is fixed at 3 seconds whatever the clip length. A longer clip keeps
        // playing while the sequence starts, and a shorter one leaves a gap.
        if (clip == hanSoloClip)
        {
            waitTime = 3f;
        }

        // play the character sound effect (sound effects can be played even if a sequence is running)
        MonoSingleton<GameManager>.Instance.PlayClip(clip);

        yield return new WaitForSeconds(waitTime);


        StartCoroutine("StartSequence", character);
    }


    /// <summary>
    /// Clears pending work and picks a random sequence from this character's list. On success it
    /// waits for the player's end event with a 10-second backstop; on failure it shows the
    /// character for 2 seconds instead.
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
            // Both the end event and this timeout lead to HideExpandedChar, which stops the
            // timeout and unsubscribes, so whichever comes first hides the character and the other
            // then has no effect.
            StartCoroutine("ReturnToMenuTimeout");
        }
        else // device could not load resources, just display the character for a few secs
        {
            StartCoroutine(DisplayExpandedChar2Sec());
        }


    }


    /// <summary>
    /// Backstop of MAX_SEQUENCE_SEC (10 seconds) for when the end event does not arrive.
    /// </summary>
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
    /// Undoes DisplayExpandedChar: knob sounds back on, the large view hidden, the title and grid
    /// images shown again, and the flag cleared last.
    /// </summary>
    private void HideExpandedChar()
    {
        MonoSingleton<KnobSfxManager>.Instance.EnableSFX();

        StopCoroutine("ReturnToMenuTimeout");
        // Removing the handler keeps a later sequence end from calling this again while another
        // character is shown.
        sequencePlayer.OnSequencesAndPlaylistsEnded -= HideExpandedChar;
        expandedCharParent.SetActive(false);
        title.SetActive(true);

        int numButtons = 12;
        for (int i = 0; i < numButtons; i++)
        {
            gridButtonsGO.transform.GetChild(i).GetComponent<Image>().enabled = true;
        }

        isShowingExpandedChar = false;
    }


    /// <summary>
    /// Waits length seconds before loading, so the sound is heard before the scene changes; a
    /// 0.3-second close sound delays the load by 0.3 seconds.
    /// </summary>
    private IEnumerator LoadSceneAfterAudio(string scene, float length)
    {
        yield return new WaitForSeconds(length);
        Application.LoadLevel(scene);
    }
    #endregion

}

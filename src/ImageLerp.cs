using UnityEngine;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// Animates a gallery image between its scene position and size and the centre at three times the
/// size, over 10 steps.
/// </summary>
public class ImageLerp : MonoBehaviour
{
    // private variables
    private const float durationSec = 0.5f;
    /// <summary>
    /// Ten steps at periodDelta 0.05 s give about 0.5 s, matching durationSec, which is otherwise
    /// unused.
    /// </summary>
    private const float steps = 10f;
    private float periodDelta;

    // point & size variables
    private Vector3 startingPoint;
    private Vector2 startingSize;
    private Vector3 endingPoint;
    private Vector2 endingSize;
    private Vector3 currentPoint;
    private Vector2 currentSize;
    private Vector3 targetPoint;
    private Vector2 targetSize;
    
    public GameObject gallerySceneController;



    #region Unity methods
    // Use this for initialization
    void Start()
    {
        // ideally, set these in the scene
        this.startingPoint = gameObject.GetComponent<RectTransform>().localPosition;
        this.startingSize = gameObject.GetComponent<RectTransform>().sizeDelta;

        // hard coded values for now 
        this.endingPoint = new Vector3(0.0f, 0.0f, 0.0f);
        // Example: a 100 x 100 image grows to 300 x 300.
        this.endingSize = this.startingSize * 3;


        periodDelta = 0.05f;
    }


    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion



    #region Pubic functions
    public void Expand()
    {
        // turn on image so it's visible
        this.GetComponent<Image>().enabled = true;

        // turn off button
        this.GetComponent<Button>().interactable = false;

        this.currentPoint = this.startingPoint;
        this.currentSize = this.startingSize;

        this.targetPoint = this.endingPoint;
        this.targetSize = this.endingSize;

        // listen for resize events
        Debug.Log("listening to event");
        // Subscribes until the shrink returns the image to its starting point.
        GallerySceneController_Resizing.charResizeEventHandler += new GallerySceneController_Resizing.CharResizeEventHandler(EventListener);

        // Start the expand
        StartCoroutine("ResizeChar");
    }


    /// <summary>
    /// Starts from where the image is now; a resize still running is stopped first.
    /// </summary>
    public void Shrink()
    {
        StopCoroutine("ResizeChar");

        // set points and size
        this.currentPoint = this.gameObject.GetComponent<RectTransform>().localPosition;
        this.currentSize = this.gameObject.GetComponent<RectTransform>().sizeDelta;

        this.targetPoint = this.startingPoint;
        this.targetSize = this.startingSize;

        // Start the shrink
        StartCoroutine("ResizeChar");
    }
    #endregion


    private IEnumerator ResizeChar()
    {
        // Per-step delta; with steps 10, moving from (200, 0) to the centre shifts (-20, 0) each
        // step.
        Vector3 positionDelta = (this.targetPoint - this.currentPoint) / steps;
        Vector2 scaleDelta = (this.targetSize - this.currentSize) / steps;

        for (int i = 0; i < steps; i++)
        {
            yield return new WaitForSeconds(this.periodDelta);

            
            this.gameObject.GetComponent<RectTransform>().localPosition += positionDelta;
            this.gameObject.GetComponent<RectTransform>().sizeDelta += scaleDelta; // actually resize it
        }
        // the summed steps can drift by rounding, so the image ends exactly on its targets
        this.gameObject.GetComponent<RectTransform>().localPosition = this.targetPoint;
        this.gameObject.GetComponent<RectTransform>().sizeDelta = this.targetSize;

        // stop listening to event handler, only after it's done shrinking
        if(this.targetSize == this.startingSize)
        {
            Debug.Log("stop listening to event");
            // A new delegate over the same method and target removes the one added in Expand.
            GallerySceneController_Resizing.charResizeEventHandler -= new GallerySceneController_Resizing.CharResizeEventHandler(EventListener);

            gallerySceneController.GetComponent<GallerySceneController_Resizing>().EnableAllButtons(true);
        }
    }


    private void EventListener(CharResizeEvent eventEnum)
    {
        switch(eventEnum)
        {
            // EXPAND is ignored; expansion only starts from Expand.
            case CharResizeEvent.EXPAND:
                break;
            case CharResizeEvent.SHRINK:
            default:
                Shrink();
                break;
        }
    }
}

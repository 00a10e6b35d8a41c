/*
 * Scrolls the level strip horizontally by drag and by swipe, always keeping its x between -11.48
 * and 0. Update handles pointer drags, and eases toward a swipe target while lerping is true. The
 * swipe handlers, wired to SwipeDetector events, only set that target. The static startPosition
 * keeps the last x so the strip reopens where it was left.
 */
using UnityEngine;

public class LevelsInputHandler : MonoBehaviour {


    private bool lerping;
    public static float startPosition;

    private float newPos;
    private float oldPos;
    private float destPos;
    /// <summary>
    /// Easing factor: each frame closes speed × deltaTime of the remaining gap, about 8 × 0.0167 ≈
    /// 0.13 at 60 fps.
    /// </summary>
    private float speed = 8;

	// Use this for initialization
	void Start () {
        GameController.currentScreen = Screens.LevelsInputHandler;

        transform.position = new Vector3(Mathf.Clamp(startPosition, -11.48f, 0f), transform.position.y, transform.position.z);
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (GameController.currentScreen == Screens.LevelsInputHandler)
        {
            // box drags
            if (Input.GetButtonDown("Fire1") && ClickEnabled())
            {
                // A new press cancels any swipe ease and sets both samples to the pointer x, so
                // the first drag frame moves by zero.
                lerping = false;
                oldPos = newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
            }

            if (lerping)
            {
                transform.position = Vector3.Lerp
                    (transform.position, new Vector3(Mathf.Clamp(destPos, -11.48f, 0f), transform.position.y, transform.position.z)
                        , speed * Time.deltaTime);

            }
            else if (!lerping && Input.GetButton("Fire1") && ClickEnabled())
            {
                // Moves by the pointer's x change since the last frame, then clamps. A pointer
                // moving from 2.0 to 1.5 shifts the strip by -0.5.
                oldPos = newPos;
                newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
                if (newPos != oldPos && GameController.draggingEnabled)
                {
                    transform.position = new Vector3(Mathf.Clamp(transform.position.x + (newPos - oldPos )
                        , -11.48f, 0f), transform.position.y, transform.position.z);
                }
            }

            startPosition = transform.position.x;
        }
	}

    public void SwipeLeftAction()
    {
        if (ClickEnabled())
        {
            // A swipe shorter than 0.3 s eases the strip left by the swipe's x distance from its
            // current position. The target is clamped in Update, not here.
            if (SwipeDetector.mouseUpTime - SwipeDetector.mouseDownTime < 0.3f)
            {
                lerping = true;

                destPos = transform.position.x - Mathf.Abs(SwipeDetector.startPos.x - SwipeDetector.endPos.x);
            }
            else
            {
                destPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
            }
        }
    }    

    public void SwipeRightAction()
    {
        if (ClickEnabled())
        {
            if (SwipeDetector.mouseUpTime - SwipeDetector.mouseDownTime < 0.3f)
            {
                lerping = true;

                destPos = transform.position.x + Mathf.Abs(SwipeDetector.startPos.x - SwipeDetector.endPos.x);
            }
            else
            {
                destPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
            }
        }
    }

    private bool ClickEnabled()
    {
        // Input counts only when lastPopUpZIndex is exactly 0 and dragging is enabled.
        if (GameController.lastPopUpZIndex == 0f && GameController.draggingEnabled)
        {
            return true;
        }

        return false;
    }

    void OnEnable()
    {
        //Swipes
        SwipeDetector.SwipedLeft += SwipeLeftAction;
        // Subscribed in OnEnable and removed in OnDisable so the static events never call a
        // disabled handler.
        SwipeDetector.SwipedRight += SwipeRightAction;
    }

    void OnDisable()
    {
        //Swipes
        SwipeDetector.SwipedLeft -= SwipeLeftAction;
        SwipeDetector.SwipedRight -= SwipeRightAction;
    }
}

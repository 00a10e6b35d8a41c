/*
 * Turns each release of the Fire1 button into at most one swipe event, by comparing world-space
 * press and release points taken through the main camera. Presses and releases count only while
 * GameController.draggingEnabled is true. Positions and press/release times are kept in public
 * static fields, and the swipe events are static, so listeners subscribe without holding a
 * reference to the detector.
 */
using UnityEngine;

public class SwipeDetector : MonoBehaviour {

	public delegate void SwipeAction();
	public static event SwipeAction SwipedLeft;
	public static event SwipeAction SwipedRight;
	public static event SwipeAction SwipedUp;
	public static event SwipeAction SwipedDown;
	public float minSwipeDistY;
	public float minSwipeDistX;
	public static Vector3 startPos;
	public static Vector3 endPos;
	public static float mouseUpTime;
	public static float mouseDownTime;
	/// <summary>
	/// Counts live detectors; OnEnable increments and OnDisable decrements.
	/// </summary>
	public static int numOfSwipeDetectors; // numOfSwipeDetectors should always be 0 or 1

	private void OnEnable () {
		numOfSwipeDetectors++;
	}
	
	// Update is called once per frame
	private void Update () {

		// If dragging is disabled at press time, startPos keeps its previous value and the release
		// compares against that.
		if (Input.GetButtonDown("Fire1") && GameController.draggingEnabled) {
			startPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			mouseDownTime = Time.realtimeSinceStartup;
		}
		if (Input.GetButtonUp("Fire1") && GameController.draggingEnabled) {
			endPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			mouseUpTime = Time.realtimeSinceStartup;
			float swipeDistVertical = Mathf.Abs (startPos.y - endPos.y);
			float swipeDistHorizontal = Mathf.Abs (startPos.x - endPos.x);

			// swipe up or down
			if (swipeDistVertical > minSwipeDistY && swipeDistVertical >= swipeDistHorizontal) {
				// A negative start-minus-end value means the release point is higher in world y,
				// which is an up swipe.
				float swipeValue = startPos.y - endPos.y;
				if (swipeValue < 0) { // up swipe
					if (SwipedUp != null) {
						SwipedUp ();
					}
				} else if (swipeValue > 0) { // down swipe
					if (SwipedDown != null) {
						SwipedDown ();
					}
				}
			}

			// swipe left or right
			if (swipeDistHorizontal > minSwipeDistX && swipeDistHorizontal > swipeDistVertical) {
				float swipeValue = startPos.x - endPos.x;
				if (swipeValue < 0) { // right swipe
					if (SwipedRight != null) {
						SwipedRight ();
					}
				} else if (swipeValue > 0) { // left swipe
					if (SwipedLeft != null) {
						SwipedLeft ();
					}
				}
			}
		}
	}



	// OnDisable
	private void OnDisable() {
		numOfSwipeDetectors--;
	}
}

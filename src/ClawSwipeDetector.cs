/*
 * Turns a press and release over this object into one of four static swipe events. Distances are
 * measured in world units between the pointer positions at press and at release.
 */
using UnityEngine;

public class ClawSwipeDetector : MonoBehaviour
{
    public delegate void ClawSwipeAction();
	/// <summary>
	/// These events are static, so subscribers stay attached across objects until they remove
	/// themselves.
	/// </summary>
	public static event ClawSwipeAction SwipedLeft, SwipedRight, SwipedUp, SwipedDown;

	public float minSwipeDistY;
	public float minSwipeDistX;
	
	public static Vector3 startPos, endPos;
	public static float mouseUpTime, mouseDownTime;

	void OnMouseDown(){
		startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		mouseDownTime = Time.realtimeSinceStartup;
	}
	
	void OnMouseUp(){
		endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		mouseUpTime = Time.realtimeSinceStartup;
		float swipeDistVertical = Mathf.Abs(startPos.y - endPos.y);
		float swipeDistHorizontal = Mathf.Abs(startPos.x - endPos.x);
		
		// Vertical wins ties with >=, while horizontal needs to be strictly larger, so at most one
		// swipe fires. Example: from (0,0) to (1,1), this counts as a vertical swipe up if 1
		// exceeds minSwipeDistY.
		if(swipeDistVertical > minSwipeDistY  && swipeDistVertical >= swipeDistHorizontal){
			float vDistance = startPos.y - endPos.y;
			if(vDistance<0){
				if (SwipedUp != null) SwipedUp();
			}
			else if(vDistance>0){
				if (SwipedDown != null) SwipedDown();
			}
		}
		
		if(swipeDistHorizontal > minSwipeDistX  && swipeDistHorizontal > swipeDistVertical){
			float hDistance = startPos.x - endPos.x;
			if(hDistance<0){
				if (SwipedRight != null) SwipedRight();
			}
			else if(hDistance>0){
				if (SwipedLeft != null) SwipedLeft();
			}
		}
	}
}

/*
 * Moves this object's strip sideways. While the primary button is held, the strip follows the
 * pointer's world x; on release it eases toward destPos. Swipe events from SwipeDetector,
 * subscribed in OnEnable, first snap destPos to the nearest page with CalculatePos, then quick
 * swipes step one page, and NavPointPos moves the indicator to match. Nothing responds until
 * IntroWaitTime sets introTimePassed, or while the parent's z differs from
 * GameController.lastPopUpZIndex.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Drags and snaps the shop strip between five pages, but only once the intro delay has passed and
/// the shop is the topmost pop-up.
/// </summary>
public class ShopInputHandler : MonoBehaviour {

	public static ShopInputHandler Instance;

	public GameObject navPoint;
	public float 	speed;


	bool introTimePassed;
	
	float newPos;
	float oldPos;
	/// <summary>
	/// Frame time taken from realtimeSinceStartup, so the easing does not depend on Time.timeScale.
	/// </summary>
	float myDeltaTime;
	float lastTime;
	bool lerping = true;
	/// <summary>
	/// Half the 11.5 spacing between pages: a position within 5.75 of a page snaps to that page.
	/// </summary>
	float halfDistance = 5.75f;

	/// <summary>
	/// The pages' x positions, spaced 11.5 apart; index 0 is the leftmost view.
	/// </summary>
	public static float[] destValues = {0,-11.5f,-23,-34.5f,-46};
	[HideInInspector]
	public float	destPos;

	void Awake ()
	{
		Instance = this;
	}

	void  Start ()
	{
		myDeltaTime = Time.realtimeSinceStartup;

		StartCoroutine(IntroWaitTime());
	}

	void  Update ()
	{
		myDeltaTime = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;

		if(introTimePassed){
		if(transform.parent.position.z == GameController.lastPopUpZIndex){
		if(Input.GetButtonDown("Fire1")){
			lerping = false;
	    	oldPos = newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
		}
		if(Input.GetButtonUp("Fire1")){
			lerping = true;		
		}

		if(lerping){
			// Each frame closes the fraction speed*myDeltaTime of the remaining gap; with speed 10
			// and 0.02 s, that is 20%.
			transform.position = Vector3.Lerp (transform.position,new Vector3(destPos,transform.position.y,transform.position.z),speed*myDeltaTime);
		}
		else{
			oldPos = newPos;
			newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			
			// newPos is tracked even while dragging is disabled, so turning it back on does not
			// make the strip jump.
			if(newPos != oldPos && GameController.draggingEnabled){
				transform.position = new Vector3(transform.position.x + (newPos - oldPos),transform.position.y,transform.position.z);
			}
		}
		}
		}
	}
	
	public void SwipeLeftAction(){
		if(introTimePassed){
		if(transform.parent.position.z == GameController.lastPopUpZIndex){
		CalculatePos();
		// Steps only on swipes shorter than 0.3 s, and only from page 0 to 1 or 1 to 2. A release
		// at x=-4 snaps to 0, then steps to -11.5.
		if(((SwipeDetector.mouseUpTime - SwipeDetector.mouseDownTime) < 0.3f)){
			if(destPos == destValues[0]){
				destPos = destValues[1];
			}
			else if(destPos == destValues[1]){
				destPos = destValues[2];
			}
		}
		NavPointPos();
		}
		}
	}
	
	public void SwipeRightAction(){
		if(introTimePassed){
		if(transform.parent.position.z == GameController.lastPopUpZIndex){
		CalculatePos();
		if(((SwipeDetector.mouseUpTime - SwipeDetector.mouseDownTime) < 0.3f)){
			if(destPos == destValues[1]){
				destPos = destValues[0];
			}
			else if(destPos == destValues[2]){
				destPos = destValues[1];
			}			
		}
		NavPointPos();
		}
		}
	}

	/// <summary>
	/// Bands of width 11.5: x &gt;= -5.75 gives 0, [-17.25,-5.75) gives -11.5, and so on; below
	/// -51.75 destPos keeps its old value.
	/// </summary>
	void CalculatePos(){
		if(introTimePassed){
		if(transform.position.x >= destValues[0] - halfDistance){
			destPos = destValues[0];
		}
		else if(transform.position.x >= destValues[1] - halfDistance && transform.position.x < destValues[0] - halfDistance){
			destPos = destValues[1];
		}
		else if(transform.position.x >= destValues[2] - halfDistance && transform.position.x < destValues[1] - halfDistance){
			destPos = destValues[2];
		}								
		else if(transform.position.x >= destValues[3] - halfDistance && transform.position.x < destValues[2] - halfDistance){
			destPos = destValues[3];
		}															
		else if(transform.position.x >= destValues[4] - halfDistance && transform.position.x < destValues[3] - halfDistance){
			destPos = destValues[4];
		}
		}
	}
	
	/// <summary>
	/// Only the first three pages move the indicator (to -1.5, 0 and 1.5); on pages 3 and 4 it
	/// stays put.
	/// </summary>
	public void NavPointPos(){
		Vector3 oldPos = navPoint.transform.localPosition;
	
		if(destPos == destValues[0]){
			navPoint.transform.localPosition = new Vector3(-1.5f,oldPos.y,oldPos.z);
		}
		else if(destPos == destValues[1]){
			navPoint.transform.localPosition = new Vector3(0f,oldPos.y,oldPos.z);
		}
		else if(destPos == destValues[2]){
			navPoint.transform.localPosition = new Vector3(1.5f,oldPos.y,oldPos.z);
		}
	}
	
	/// <summary>
	/// Zero scale hides the strip for 0.2 s while input is still blocked.
	/// </summary>
	IEnumerator IntroWaitTime(){
		transform.localScale = new Vector3(0,0,0);
	
		yield return new WaitForSeconds(0.2f);
		
		transform.localScale = new Vector3(1,1,1);

		introTimePassed = true;
	}
	
	void OnEnable(){
		SwipeDetector.SwipedLeft += SwipeLeftAction;
		SwipeDetector.SwipedRight += SwipeRightAction;
		AnalyticsController.ShopActivated();
	}
	
	void OnDisable(){
		SwipeDetector.SwipedLeft -= SwipeLeftAction;
		SwipeDetector.SwipedRight -= SwipeRightAction;
		
		Instance = null;
	}
}

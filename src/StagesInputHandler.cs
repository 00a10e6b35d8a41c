/*
 * Scrolls the stage strip across five stages. A drag follows the pointer's x, and on release the
 * strip eases toward destPos. A swipe snaps to the nearest stage, then a quick, short swipe steps
 * one stage. destPosIndex is static, so a new instance's Start restores the last stage directly.
 * Movement only happens while no stage icon is clicked and lastPopUpZIndex is 0. Each swipe also
 * disables every child's collider for 0.3 s and plays the animation on the child at destPosIndex.
 */
using UnityEngine;
using System.Collections;

public class StagesInputHandler : MonoBehaviour {

	public GameObject navPoint;
	public float 	speed;

	/// <summary>
	/// Static, so it outlives this instance; it must stay in 0..4 because Start and
	/// EnableStageSelection index with it.
	/// </summary>
	public static int destPosIndex = 0;
	
	float newPos;
	float oldPos;
	float destPos;
	bool lerping = true;
	/// <summary>
	/// Half the spacing of 6 between stages.
	/// </summary>
	float halfDistance = 3;
	
	float[] destValues = {0,-6,-12,-18,-24};
	/// <summary>
	/// Indicator x for each stage, in the same order as destValues.
	/// </summary>
	float[] navValues = {-1.06f,-0.5516545f,-0.03784317f,0.4738013f,0.9866698f};

	void  Start ()
	{
		GameController.currentScreen = Screens.Stages;

		// Places the strip with no easing, so the last viewed stage shows at once.
		destPos = destValues[destPosIndex];
		transform.position = new Vector3(destPos,transform.position.y,transform.position.z);
	}
	
	void  Update ()
	{
		if(!StagesScene.stageIconClicked && GameController.lastPopUpZIndex == 0){ // if player is able to move, then let him
			
		if(Input.GetButtonDown("Fire1")){
			lerping = false;
	    	oldPos = newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
		}
		else if(Input.GetButtonUp("Fire1")){ // start function to see where my camera has to go
			lerping = true;		
		}

		if(lerping){ // lerp to position
			// Uses Time.deltaTime, so unlike the shop strip this easing stops when timeScale is 0.
			transform.position = Vector3.Lerp (transform.position,new Vector3(destPos,transform.position.y,transform.position.z),speed * Time.deltaTime);
		}
		else{ // while click-drag on screen
	    	oldPos = newPos;
	    	newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
	    	
	    	if(newPos != oldPos && GameController.draggingEnabled){
	    		transform.position = new Vector3(transform.position.x + (newPos - oldPos),transform.position.y,transform.position.z);
	    	}
		}
		}
	}
	
	void SwipeLeftAction(){
		// Compares this object's own z, not its parent's.
		if(transform.position.z == GameController.lastPopUpZIndex && !StagesScene.stageIconClicked){
		CalculatePos(); // calculate which point to go
		// Steps only when the swipe lasts under 100, moves under 3 horizontally, and is not
		// already on the last stage. At x=-5 the snap gives index 1 (-6), and the step gives index
		// 2 (-12).
		if(((SwipeDetector.mouseUpTime - SwipeDetector.mouseDownTime) < 100) && Mathf.Abs(SwipeDetector.startPos.x - SwipeDetector.endPos.x) < 3 && destPosIndex != destValues.Length - 1){
			// then move camera
			destPos = destValues[destPosIndex + 1];
			destPosIndex++;
		}
		NavPointPos();
		StartCoroutine(EnableStageSelection()); // just for animation, to get less bad effect, when the camera is moving
		}
	}
	
	void SwipeRightAction(){
		if(transform.position.z == GameController.lastPopUpZIndex && !StagesScene.stageIconClicked){
		CalculatePos();
		if(((SwipeDetector.mouseUpTime - SwipeDetector.mouseDownTime) < 100) && Mathf.Abs(SwipeDetector.startPos.x - SwipeDetector.endPos.x) < 3 && destPosIndex != 0){

			destPos = destValues[destPosIndex - 1];
			destPosIndex--;
		}	
		NavPointPos();
		StartCoroutine(EnableStageSelection());
		}
	}
	
	/// <summary>
	/// Bands: x &gt;= -3 gives index 0, [-9,-3) gives 1, [-15,-9) gives 2, [-21,-15) gives 3,
	/// [-27,-21) gives 4; below -27 both fields keep their values.
	/// </summary>
	void CalculatePos(){ // go to the nearest position
		if(transform.position.x >= destValues[0] - halfDistance){
			destPos = destValues[0];
			destPosIndex = 0;
		}
		else if(transform.position.x >= destValues[1] - halfDistance && transform.position.x < destValues[0] - halfDistance){
			destPos = destValues[1];
			destPosIndex = 1;
		}
		else if(transform.position.x >= destValues[2] - halfDistance && transform.position.x < destValues[1] - halfDistance){
			destPos = destValues[2];
			destPosIndex = 2;
		}								
		else if(transform.position.x >= destValues[3] - halfDistance && transform.position.x < destValues[2] - halfDistance){
			destPos = destValues[3];
			destPosIndex = 3;
		}															
		else if(transform.position.x >= destValues[4] - halfDistance && transform.position.x < destValues[3] - halfDistance){
			destPos = destValues[4];
			destPosIndex = 4;
		}
	}
	
	/// <summary>
	/// Exact float equality works here because destPos is only ever assigned from destValues.
	/// </summary>
	void NavPointPos(){
		Vector3 oldPos = navPoint.transform.localPosition;
	
		if(destPos == destValues[0]){
			navPoint.transform.localPosition = new Vector3(navValues[0],oldPos.y,oldPos.z);
		}
		else if(destPos == destValues[1]){
			navPoint.transform.localPosition = new Vector3(navValues[1],oldPos.y,oldPos.z);
		}
		else if(destPos == destValues[2]){
			navPoint.transform.localPosition = new Vector3(navValues[2],oldPos.y,oldPos.z);
		}
		else if(destPos == destValues[3]){
			navPoint.transform.localPosition = new Vector3(navValues[3],oldPos.y,oldPos.z);
		}
		else if(destPos == destValues[4]){
			navPoint.transform.localPosition = new Vector3(navValues[4],oldPos.y,oldPos.z);
		}
	}

	/// <summary>
	/// Every child needs a Collider2D, and the children must be in stage order, since destPosIndex
	/// picks the child to animate.
	/// </summary>
	IEnumerator EnableStageSelection(){
		foreach(Transform child in gameObject.transform){ // diabled border stage selection
			child.gameObject.GetComponent<Collider2D>().enabled =	false;
		}
		
		gameObject.transform.GetChild(destPosIndex).GetComponent<Animation>().Play(); // play animation

		// Stage taps stay blocked during this wait, while the strip is still easing toward the new
		// stage.
		yield return new WaitForSeconds(0.3f); // wait
	
		foreach(Transform child in gameObject.transform){ // enabled again border stage selection
			child.gameObject.GetComponent<Collider2D>().enabled =	true;
		}
	}
	
	void OnEnable(){ // register swipe listeners
		SwipeDetector.SwipedLeft += SwipeLeftAction;
		SwipeDetector.SwipedRight += SwipeRightAction;
	}
	
	/// <summary>
	/// Removing the handlers stops the static events from calling this object once it is disabled.
	/// </summary>
	void OnDisable(){ // unregister swipe listeners
		SwipeDetector.SwipedLeft -= SwipeLeftAction;
		SwipeDetector.SwipedRight -= SwipeRightAction;
	}
}

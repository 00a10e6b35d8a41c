using UnityEngine;

/// <summary>
/// Stretches the spring graphic so it always spans from the plank to the bottom of the stage nav
/// point.
/// </summary>
public class Spring : MonoBehaviour {

	public GameObject objStageNav;
	public GameObject objSpring;
	public GameObject objPlank;

	float distance;
	float springImgHeight = 3.95f; // see image pivot , height, other measurements
	float stageNavImgHalf = 0.39f; // see image pivot , height, other measurements

	void  Start (){
	}
	
	void Update (){
		
		// Example: nav y 2.39 and plank y 0 give distance 2.0, so the y scale is 2.0/3.95, about
		// 0.51, and the centre is at y 1.0.
		distance = objStageNav.transform.localPosition.y - stageNavImgHalf - objPlank.transform.localPosition.y; // calculating the distance between the plank and the navigation point
	
		//set the spring's height according to the navigation point's distance from the plank
		objSpring.transform.localScale = new Vector3(objSpring.transform.localScale.x,distance/springImgHeight,objSpring.transform.localScale.z);
	
		//set the spring's bottom position
		objSpring.transform.localPosition = new Vector3(objSpring.transform.localPosition.x,objPlank.transform.localPosition.y + distance/2,objSpring.transform.localPosition.z);
	}
	
	//keep the distance between the plank and the navigation point
	void FixedUpdate (){
		// Locks the nav point to local x 0 after each physics step, so it can only move
		// vertically.
		objStageNav.transform.localPosition = new Vector3(0,objStageNav.transform.localPosition.y,objStageNav.transform.localPosition.z);
	}
}

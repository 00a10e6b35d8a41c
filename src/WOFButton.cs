/*
 * Spin button for the wheel. Pressing swaps the sprite, stops the button's animator, turns on the
 * wheel's hinge motor and marks the level's bonus as shown. Releasing disables the button and sets
 * the static isClicked that WOFArrow waits on. It also turns the motor off one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WOFButton : MonoBehaviour {

	public Sprite imgNormal;
	public Sprite imgActive;
	public GameObject wheel;
	public Text btnText;

	public static bool isClicked;

	// Use this for initialization
	private void Start () {
		isClicked = false;
	}
	
	// Update is called once per frame
	private void Update () {
		
	}

	// OnMouseUp
	private void OnMouseUp () {
		GetComponent<SpriteRenderer> ().sprite = imgNormal;
		StartCoroutine (waitTime ());
		// Disabling the collider allows one spin per button.
		GetComponent<Collider2D> ().enabled = false;
		isClicked = true;

		btnText.text = "Wait";
	}

	// OnMouseDown
	private void OnMouseDown () {
		GetComponent<SpriteRenderer> ().sprite = imgActive;
		GetComponent<Animator> ().enabled = false;
		wheel.GetComponent<HingeJoint2D> ().useMotor = true;
		// Writes "1" into the in-memory level data. Nothing is saved here.
		GameController.data ["stages"] [GameController.currentStage] ["levels"] [GameController.currentLevel] ["bonusShowed"] = "1";

		btnText.text = string.Empty;
	}

	// waitTime
	private IEnumerator waitTime () {
		yield return new WaitForSeconds (1f);
		wheel.GetComponent<HingeJoint2D> ().useMotor = false;
	}
}

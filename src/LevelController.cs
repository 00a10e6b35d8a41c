/*
 * Runs one level. Start resets the static counters, counts the children of the "Toys" object as
 * objectives and sets the screen to Play. CheckUncollectedToys compares collectedObjectives plus
 * destroyedToys with that total. When they meet, it either offers the FixToys pop-up or shows the
 * Result pop-up, each guarded by its flag so it starts once. OnDisable clears the static instance
 * and constraint, so the next level starts clean.
 */
using UnityEngine;
using System.Collections;

public class LevelController : MonoBehaviour {
	public static LevelController Instance = null;

	public GameObject fixClawButton;

	public static int totalObjectives = 0;
	public static int collectedObjectives = 0;
	public static int destroyedToys = 0;

	private float clickPos = 0f;

	public static float constraintValue = 0f;
	public static LevelSellect.ConstraintType constraintType = LevelSellect.ConstraintType.none;

	[HideInInspector]
	public bool resultShowed = false;
	[HideInInspector]
	public bool fixToysPreparing = false;
	[HideInInspector]
	public int timesToysWereFixed = 0;
	private GameObject toys;

	[HideInInspector]
	public float lastTimeFixPopupShowed = -3f;


	void Awake(){
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		destroyedToys = collectedObjectives = totalObjectives = 0;
		resultShowed = false;

		GameController.currentScreen = Screens.Play;
		Vector3 pos = Claw.Instance.transform.position;
		Claw.Instance.transform.position = new Vector3(pos.x, 2.51f, pos.z);

		toys = GameObject.Find ("Toys");
		totalObjectives = toys.transform.childCount;

		Music.Instance.PlayLevelMusic ();
		StartCoroutine (EveryplayHelper.CallEveryplay ());


	}
		

	public void CheckUncollectedToys(float wait){

		ProgressBar.Instance.UpdateProgress ();

	
		if (!resultShowed && !fixToysPreparing && (collectedObjectives + destroyedToys) == totalObjectives) {
			// Fix Toys is offered only when some toys were destroyed and the score would give no
			// stars.
			if (destroyedToys > 0 && ResultScreen.CalculateStars () == 0) {
				StartCoroutine (ShowFixToys ());
			}else{
				StartCoroutine (ShowResult (wait));
			}
		}
	}

	IEnumerator ShowResult(float wait){

		resultShowed = true;
		yield return new WaitForSeconds (wait);


		// If another pop-up is open, waits until the stack is empty, polling each fixed step, then
		// waits 0.05 s more.
		if (!ResultScreen.isActive && GameController.PopUps.Count > 0) {
			while (GameController.PopUps.Count > 0) {
				yield return new WaitForFixedUpdate ();
			}
			yield return new WaitForSeconds (0.05f);
		}

		if (!ResultScreen.isActive) {
			EveryplayHelper.StopEveryplay ();
			GameController.Instance.InstantiatePopUp ("Result");
			ControlsManager.Instance.SetControlsEnabledState (false);


			GameObject toys = GameObject.Find ("Toys");
			toys.SetActive (false);
		}
	}

	public void CallShowResult(){
	
		StartCoroutine (ShowResult (1.2f));
	}

	IEnumerator ShowFixToys(){

		fixToysPreparing = true;



		yield return new WaitForSeconds (3f);

		// Keeps at least 3 s between Fix Toys pop-ups. If the last one was at 10 s and it is now
		// 11.5 s, it waits 1.8 s and passes at 13.3 s.
		while (Time.timeSinceLevelLoad - Instance.lastTimeFixPopupShowed < 3f) {
			yield return new WaitForSeconds (1.8f);

		}

		lastTimeFixPopupShowed = Time.timeSinceLevelLoad;
		ControlsManager.Instance.SetControlsEnabledState (false);
		Target.SetAction (Target.Actions.Destroyed);
		GameController.Instance.InstantiatePopUp ("FixToys");
		Time.timeScale = 0f;
	


	}
	public void FixToysAction(){
		foreach (Transform child in toys.transform) {
			// Only inactive toys are reset to their start position and shown again; destroyedToys
			// then returns to 0.
			if (!child.gameObject.activeSelf) {
				child.gameObject.GetComponent<Toy> ().SetStartPos ();
				child.gameObject.SetActive (true);
			
			}
		}
		destroyedToys = 0;
		timesToysWereFixed ++;
	}

	public void FixClawEfect(){
		StartCoroutine (FixClawEfectAction ());
	}

	IEnumerator FixClawEfectAction(){
	
		SoundEffects.Instance.PowerUpSound();
		yield return new WaitForSeconds (0.001f);
		SpecialEffects.Instance.ClawFixed (new Vector3 (Claw.Instance.clawCircle.transform.position.x, Claw.Instance.clawCircle.transform.position.y, -0.5f));
	}

	void OnDisable(){
		Instance = null;
		resultShowed = false;
		constraintValue = 0;
		constraintType = LevelSellect.ConstraintType.none;


	}

}

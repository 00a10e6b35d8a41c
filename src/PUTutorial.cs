using UnityEngine;
using System.Collections;

/// <summary>
/// Power-up tutorial of the level where the power-up panel first opens (stage 0, level 2): a hint
/// for the bomb, then for gravity once the bomb has gone off, then for decrease once gravity has
/// worn off. Each hint hides when its button is pressed. Go is the overlay that is up while a hint
/// is being introduced; the buttons do not advance the tutorial while it is up.
/// </summary>
public class PUTutorial : MonoBehaviour {

	public static PUTutorial Instance;

	public GameObject Go;
	public GameObject bombHint, gravityHint, decreaseHint;
	public float introTime = 1f;

	enum Steps {Bomb, BombExplosion, Gravity, GravityEnd, Decrease, Done};
	Steps step;

	void Awake () {
		Instance = this;
	}

	void Start () {
		if (GameController.currentStage != 0 || GameController.currentLevel != 2) {
			gameObject.SetActive (false);
			return;
		}
		step = Steps.Bomb;
		StartCoroutine (ShowHint (bombHint));
	}

	IEnumerator ShowHint (GameObject hint) {
		Go.SetActive (true);
		hint.SetActive (true);
		yield return new WaitForSeconds (introTime);
		Go.SetActive (false);
	}

	/// <summary>
	/// The bomb button was pressed: its hint hides and the gravity hint waits for the explosion.
	/// </summary>
	public void StartGravityTutorial () {
		if (step == Steps.Bomb) {
			bombHint.SetActive (false);
			step = Steps.BombExplosion;
		}
	}

	public void CallActivateGravityTutorial () {
		if (step == Steps.BombExplosion) {
			step = Steps.Gravity;
			StartCoroutine (ShowHint (gravityHint));
		}
	}

	public IEnumerator GravityBtnPressed () {
		if (step == Steps.Gravity) {
			gravityHint.SetActive (false);
			step = Steps.GravityEnd;
		}
		yield break;
	}

	public IEnumerator StartDecreaseTutorial () {
		if (step == Steps.GravityEnd) {
			step = Steps.Decrease;
			yield return StartCoroutine (ShowHint (decreaseHint));
		}
	}

	public IEnumerator DecreaseBtnPressed () {
		if (step == Steps.Decrease) {
			decreaseHint.SetActive (false);
			step = Steps.Done;
		}
		yield break;
	}

	void OnDisable () {
		Instance = null;
	}
}

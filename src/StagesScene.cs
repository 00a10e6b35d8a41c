/*
 * Drives one stage icon in the stage picker. At start it marks the icon unlocked or locked from
 * saved data. Each frame it fades the icon and its two labels by their distance from x = 0. A
 * click works only on the icon whose index matches StagesInputHandler.destPosIndex. That click
 * disables the sibling icons, blocks the back action and loads the stage one second later. The
 * static stageIconClicked flag is shared by every icon, so only the first accepted click goes
 * through until a Start resets it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StagesScene : MonoBehaviour {

	public enum Actions {Stage0,Stage1,Stage2,Stage3,Stage4};
	public Actions Action;
	public static bool stageIconClicked;
	public Text textStageStars;
	public Text textStageName;

	// local 
	private int stageIndex;
	private bool stageUnlocked;
	private SpriteRenderer sRenderer;
	private float opacity = 0.6f;

	// Use this for initialization
	private void Start () {
		stageIconClicked = false;
		// The stage number is the text after the five-letter "Stage" prefix of the enum name, so
		// Stage3 gives 3. Entries must keep the form StageN.
		stageIndex = int.Parse (Action.ToString ().Substring(5));
		sRenderer = GetComponent<SpriteRenderer> ();
			
		// Unlocked
		if (GameController.data ["stages"] [stageIndex] ["locked"].Value == "n" || LevelPopups.StageCanBeUnlocked(stageIndex)) {
			LevelPopups.StageUnlockAction (stageIndex, false);
			stageUnlocked = true;
			// Child 0 is the unlocked visual and child 2 the locked one, so the order of this
			// object's children matters.
			gameObject.transform.GetChild (0).gameObject.SetActive (true);

		// Locked
		} else {
			stageUnlocked = false;
			gameObject.transform.GetChild (2).gameObject.SetActive (true);
		}
	}



	// Update is called once per frame
	private void Update () {
		// Opacity
		Color color = sRenderer.color;
		// Worked values with opacity 0.6: at x = 0, distance is 2 and alpha is 1. At x = ±1,
		// distance is 1, the decrease is 0.5 × 0.6 = 0.3 and alpha is 0.7. At x = ±2, alpha is
		// 0.4, matching the outside value, so there is no jump at the edges.
		if (transform.position.x >= -2 && transform.position.x <= 2) {
			float distance = 2 - Mathf.Abs (transform.position.x);
			float decreaseAmount = Mathf.Abs(distance/2 - 1) * opacity;
			color.a = 1 - decreaseAmount;
		} else {
			color.a = 1 - opacity;
		}

		// Setting opacity
		sRenderer.color = color;
		textStageStars.color = color;
		textStageName.color = color;
	}



	// OnMouseUpAsButton
	private void OnMouseUpAsButton() {
		// All four must hold: the icon is the selected one, the stage is unlocked, no icon was
		// clicked yet, and the click lies in the allowed area.
		if (CenterIconSelected() && stageUnlocked && !stageIconClicked && GameController.InClickedArea()) {
			stageIconClicked = true;
			// The loop also turns off this icon's own collider, so the next two lines re-enable
			// it, now as a solid collider rather than a trigger.
			foreach (Transform child in transform.parent.gameObject.transform) {
				child.gameObject.GetComponent<Collider2D> ().enabled = false;
			}
			GetComponent<Collider2D> ().enabled = true;
			GetComponent<Collider2D> ().isTrigger = false;

			GameObject.Find ("SpringObstacle").SetActive (false);

			GameController.backDisabled = true;
			StagesInputHandler.destPosIndex = int.Parse(Action.ToString().Substring(Action.ToString().Length - 1));
			LevelsInputHandler.startPosition = 0;

			SoundEffects.Instance.SpringSound ();
			StartCoroutine (LoadStage ());
		}
	}



	// Return true if stage icon is located in the center of screen
	private bool CenterIconSelected() {
		if (stageIndex == StagesInputHandler.destPosIndex) {
			return true;
		}
		return false;
	}



	// Load the stage
	private IEnumerator LoadStage () {
		// The wait uses scaled game time. The scene name passed on is the enum entry's name, such
		// as Stage2.
		yield return new WaitForSeconds (1f);
		FadeScript.Instance.LevelLoader (Action.ToString());
	}



	// OnDisable
	private void OnDisable() {
		// Clears the back block when the icon goes away, so leaving the scene does not keep back
		// disabled.
		GameController.backDisabled = false;
	}
}

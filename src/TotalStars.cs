/*
 * At start, writes the player's total stars over a maximum into a label, optionally moving the
 * label near the top-right corner of the main camera view.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalStars : MonoBehaviour {

	public Text textComp;
	public bool authomaticPlacement;
	public bool showMaxStars; // Show max starts of the game
	
	// Use this for initialization
	private void Start () {
		if (authomaticPlacement) {
			Vector3 textPosition = transform.position;
			// Viewport x of 1 is the right edge and y of 1 the top edge. The label sits 1.7 units
			// in from the right and 0.7 units down from the top.
			textPosition.x = Camera.main.ViewportToWorldPoint(Vector3.right).x - 1.7f;
			textPosition.y = Camera.main.ViewportToWorldPoint(Vector3.up).y - 0.7f;
			transform.position = textPosition;
		}

		if (showMaxStars) {
			// The maximum is per-stage stars times the stage count, so 15 per stage and 5 stages
			// give total/75.
			textComp.text = GameController.data["totalStars"].Value + "/" + (GameController.data["maxStageStars"].AsInt * GameController.data["stages"].Count).ToString();
		} else {
			textComp.text = GameController.data["totalStars"].Value + "/" + GameController.data["maxStageStars"].Value;
		}
	}

}

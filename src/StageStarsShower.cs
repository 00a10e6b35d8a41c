/*
 * Shows one stage's earned stars over the per-stage maximum, read from saved data once at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageStarsShower : MonoBehaviour {

	public Text textComp;

	[Range(0,4)]
	public int stageIndex;

	// Use this for initialization
	private void Start () {
		textComp.text = GameController.data["stages"][stageIndex]["stars"].Value + "/" + GameController.data["maxStageStars"].Value;
	}
}

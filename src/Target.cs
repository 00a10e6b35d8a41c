/*
 * Builds the target panel for the current level. It loads a prefab named from stage and level,
 * places it under this object, and marks its toy slots according to a static action. The marking
 * pairs the n-th child of the scene's Toys object with the n-th child of the loaded target, so
 * both must list toys in the same order. SetAction must be called before Start, which reads the
 * action once.
 */
using UnityEngine;

public class Target : MonoBehaviour {

	public enum Actions {ShowAll, CurrentStates, Destroyed};
	/// <summary>
	/// Static, so the choice outlives the object. Until set, it is ShowAll, the first enum value.
	/// </summary>
	private static Actions action;

	// Use this for initialization
	private void Start () {
		// Instantiate
		GameObject target = (GameObject)Instantiate (Resources.Load ("Target/" + GameController.currentStage + "-" + GameController.currentLevel));
		target.transform.parent = gameObject.transform;
		target.transform.localPosition = new Vector3 (0, 0, -0.01f);
		target.transform.localScale = Vector3.one;

		// Destroyed mode hides every slot whose toy is still active, leaving only the slots of
		// destroyed toys visible.
		if (action == Actions.Destroyed) {
			int i = 0;
			GameObject toysParent = GameObject.Find ("Toys");
			foreach (Transform toy in toysParent.transform) {
				if (toy.gameObject.activeSelf) {
					target.transform.GetChild (i).gameObject.SetActive (false);
				}
				i++;
			}
		} else if (action == Actions.CurrentStates) {
			int i = 0;
			GameObject toysParent = GameObject.Find ("Toys");
			foreach (Transform toy in toysParent.transform) {
				if (!toy.gameObject.activeSelf) {
					GameObject toyCover = (GameObject)Instantiate (Resources.Load("ToyCoverDestroyed"));
					toyCover.transform.SetParent (target.transform.GetChild(i));
					toyCover.GetComponent<RectTransform> ().localPosition = Vector3.zero;
					toyCover.GetComponent<RectTransform> ().localScale = Vector3.one;
				} else if (toy.GetComponent<Toy>().collected){
					GameObject toyCover = (GameObject)Instantiate (Resources.Load("ToyCoverCollected"));
					toyCover.transform.SetParent (target.transform.GetChild(i));
					toyCover.GetComponent<RectTransform> ().localPosition = Vector3.zero;
					toyCover.GetComponent<RectTransform> ().localScale = Vector3.one;
				}
				i++;
			}
		}

		// Discover popup
		if (action == Actions.ShowAll || action == Actions.CurrentStates) {
			string toyString = string.Empty;
			foreach (Transform toy in target.transform) {
				toyString = toy.GetComponent<TargetToy> ().toy.ToString ();
				if (GameController.data ["toyCollection"] [toyString] ["counter"].AsInt == 0) {
					GameObject newObjText = (GameObject)Instantiate (Resources.Load ("ToyElements/NewToyText"));
					newObjText.transform.SetParent (toy.transform);
					newObjText.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 45, 0);
					newObjText.GetComponent<RectTransform> ().localScale = Vector3.one;
				}
			}
		}
	}



	public static void SetAction(Actions a) {
		action = a;
	}
}

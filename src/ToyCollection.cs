/*
 * Shows one collection slot. At start it reads the saved counter for its toy and either brightens
 * the image, frame and name and shows "xN", or hides the counter. The static UpdateCollection is
 * the writing side. After a level, it adds one to the counter of each collected toy under the
 * scene's Toys object, then saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToyCollection : MonoBehaviour {

	public Toys toy;

	// local
	private GameObject toyImage;
	private GameObject counterObj; // counter object
	private Text counterText; // counter text
	private Text toyName;

	// Use this for initialization
	private void Start () {
		// Expected children: 0 is the toy image, 1 the counter holder whose first child is the
		// text, and 2 the name.
		toyImage = transform.GetChild (0).gameObject;
		counterObj = transform.GetChild (1).gameObject;
		counterText = counterObj.transform.GetChild (0).GetComponent<Text> ();
		toyName = transform.GetChild (2).GetComponent<Text> ();
		ShowData ();
	}

	// Show collected toy count
	private void ShowData() {
		if (GameController.data ["toyCollection"] [toy.ToString()] ["counter"].AsInt > 0) {
			toyImage.GetComponent<Image> ().color = Color.white;
			gameObject.GetComponent<Image> ().color = Color.white;
			toyName.color = Color.white;
			counterText.text = "x" + GameController.data ["toyCollection"] [toy.ToString()] ["counter"].Value;
		} else {
			counterObj.SetActive (false);
		}
	}

	// Update collection count
	public static void UpdateCollection(int stars) {
		// A zero-star result counts nothing and saves nothing.
		if (stars == 0) {
			return;
		}

		string toyString = string.Empty;
		GameObject toysParent = GameObject.Find ("Toys");
		foreach (Transform toy in toysParent.transform) {
			if (toy.GetComponent<Toy> ().collected) {
				toyString = toy.GetComponent<Toy> ().toy.ToString();
				// Counters are stored as strings, so "2" is read as 2 and written back as "3".
				GameController.data ["toyCollection"] [toyString] ["counter"] = (GameController.data ["toyCollection"] [toyString] ["counter"].AsInt + 1).ToString ();
			}
		}
		// Saves once after all counters are updated.
		GameController.Instance.SaveData ();
	}
}

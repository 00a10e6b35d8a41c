using UnityEngine;

public class ToyCollectionButton : MonoBehaviour {

	// Use this for initialization
	private void Start () {
	}

	// Button action
	private void OnMouseUpAsButton () {
		// Opens the collection popup and reports the press to analytics.
		GameController.Instance.InstantiatePopUp ("ToyCollection");
		AnalyticsController.ToyCollectionPressed ();
	}
}

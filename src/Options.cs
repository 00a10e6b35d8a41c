using UnityEngine;



public class Options : MonoBehaviour {

	// Use this for initialization
	void Start () {

		
		// Marks options as the current screen.
		GameController.currentScreen = Screens.Options;
	}
}

using UnityEngine;



public class Credits : MonoBehaviour {

	// Use this for initialization
	void Start () {

		
		// Marks credits as the current screen.
		GameController.currentScreen = Screens.Credits;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

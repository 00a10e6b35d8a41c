using UnityEngine;
using UnityEngine.UI;


public class CurrentLevelShower : MonoBehaviour {

	// Use this for initialization
	void Start () {

		Text txt = gameObject.GetComponent<Text>();
		// Levels are stored from zero but shown from one.
		txt.text = (GameController.currentLevel+1) + "";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AddCoinsTimer : MonoBehaviour {

	private Text textComp;

	// Use this for initialization
	void Start () {
		textComp = gameObject.GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () {

		// Copies CoinTimer's text every frame. CoinTimer.Instance must exist before the first
		// Update.
		textComp.text = CoinTimer.Instance.textTime;

	}
}

/*
 * Creates the persistent game controller once and caps the frame rate.
 */
using UnityEngine;

public class CallGameController : MonoBehaviour {

	void Awake () {
        Application.targetFrameRate = 62;
		// Instantiate appends (Clone) to the name, so this lookup finds an earlier copy and
		// prevents a duplicate.
		if (GameObject.Find("GameController(Clone)") == null)
		{
            GameObject gameController = (GameObject)Instantiate(Resources.Load("GameController"));
            DontDestroyOnLoad(gameController);
            
		}
	}
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}

using UnityEngine;

public class TutorialPopUp : MonoBehaviour {

    public delegate void TutorialPopupAction();
    public static event TutorialPopupAction PopupClosed;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Closing the popup means disabling or destroying it, which raises PopupClosed.
    /// </summary>
    void OnDisable()
    {
        if (PopupClosed != null)
        {
            PopupClosed();
        }
    }
	
}

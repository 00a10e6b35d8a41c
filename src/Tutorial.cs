/*
 * Opens the tutorial popup 0.4 s after start, disabling controls and pausing time. Controls come
 * back on when TutorialPopUp raises PopupClosed.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(showTutorialPopup());
	}

    private IEnumerator showTutorialPopup()
    {
        // The wait comes before timeScale is set to 0, since a scaled WaitForSeconds would not
        // finish while time is paused.
        yield return new WaitForSeconds(0.4f);
        ControlsManager.Instance.SetControlsEnabledState(false);
        GameController.Instance.InstantiatePopUp("Tutorial");
        Time.timeScale = 0f;
    }

    private void TutorialPopupClosed()
    {
        ControlsManager.Instance.SetControlsEnabledState(true);
    }

    void OnEnable()
    {
        TutorialPopUp.PopupClosed += TutorialPopupClosed;
    }

    void OnDisable()
    {
        TutorialPopUp.PopupClosed -= TutorialPopupClosed;
    }
}

/*
 * Opens and closes the power-ups panel through its parent's animator. The panel is hidden on stage
 * 0 levels 0 and 1 and opens on its own one second into level 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpsButton : MonoBehaviour
{
    Animator powerUpsAnimator;

    /// <summary>
    /// Static and set to true in each Awake, so a new scene starts with the button usable.
    /// </summary>
    public static bool isBtnEnabled;

    void Awake() {
        if(GameController.currentStage == 0) {
            if(GameController.currentLevel == 0 || GameController.currentLevel == 1) {
                transform.parent.gameObject.SetActive(false);
            }
        }

        powerUpsAnimator = transform.parent.GetComponent<Animator>();

        isBtnEnabled = true;
    }

    // Use this for initialization
    void Start ()
    {
        if(GameController.currentStage == 0 && GameController.currentLevel == 2) {
            StartCoroutine(CallManageBtn());
        }
    }

    void OnMouseUpAsButton ()
    {
        if (isBtnEnabled) {
            ManageBtn();
        }
    }

    IEnumerator CallManageBtn() {
        yield return new WaitForSeconds(1);
        ManageBtn();
    }

    private void ManageBtn() {
        SoundEffects.Instance.PopUpSound();
        // PowerUpsState starts at 0; the first toggle sets it to 1 and later toggles flip the
        // sign, so the states run 0, 1, -1, 1.
        if (powerUpsAnimator.GetInteger("PowerUpsState") == 0) {
			powerUpsAnimator.SetInteger ("PowerUpsState", 1);
        } else {
			powerUpsAnimator.SetInteger("PowerUpsState", powerUpsAnimator.GetInteger("PowerUpsState") * -1);
        }
    }
}

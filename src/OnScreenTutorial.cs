/*
 * Shows one tutorial prompt, chosen by stage and level, when the scene starts. Stage 0 level 0
 * runs a chained sequence driven by input events. First the joystick prompt appears; a joystick
 * click hides it and schedules the grab prompt. A grab click then hides that prompt and schedules
 * a timed basket prompt. Other matching levels show a single prompt for five seconds. The click
 * handlers are hooked in OnEnable and unhooked in OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityStandardAssets.CrossPlatformInput;

public class OnScreenTutorial : MonoBehaviour
{
    public Transform fadeImg;
    public RectTransform joystickTutorial, grabBtnTutorial, BasketTutorial, electricityTutorial, timerTutorial, pillowTutorial, cannonTutorial, waterTutorial, teeterTutorial;

    /// <summary>
    /// Each flag lets its step run once; grabTutorialDisplayedOnce also stops a grab click made
    /// before the grab prompt appears from skipping ahead.
    /// </summary>
    bool joystickClickedOnce, grabClickedOnce, grabTutorialDisplayedOnce;

    // Use this for initialization
    void Start ()
    {
        // Stages 1 to 4 match on stage alone, so every level of those stages shows its prompt,
        // while stage 0 shows prompts only on levels 0, 1 and 8.
        if (GameController.currentStage == 0 && GameController.currentLevel == 0) {
            StartCoroutine(ShowTutorialPopup());
        } else if (GameController.currentStage == 0 && GameController.currentLevel == 1) {
            StartCoroutine(ShowElectricityTutorial());
        } else if (GameController.currentStage == 0 && GameController.currentLevel == 8) {
            StartCoroutine(ShowTimerTutorial());
        } else if (GameController.currentStage == 1) {
            StartCoroutine(ShowPillowTutorial());
        } else if (GameController.currentStage == 2) {
            StartCoroutine(ShowCannonTutorial());
        } else if (GameController.currentStage == 3) {
            StartCoroutine(ShowWaterTutorial());
        } else if (GameController.currentStage == 4) {
            StartCoroutine(ShowTeeterTutorial());
        }
    }

    IEnumerator ShowTutorialPopup() {
        yield return new WaitForSeconds(0.4f);
        fadeImg.gameObject.SetActive(true);
        joystickTutorial.gameObject.SetActive(true);
    }

    public void JoystickClicked() {
        // The level check matters because the handler is subscribed on every level; elsewhere the
        // clicks are ignored.
        if (!joystickClickedOnce && GameController.currentStage == 0 && GameController.currentLevel == 0) {
            Debug.Log("Tutorial #2");
            StartCoroutine(ShowGrabBtnTutorial());
            // The fade is hidden at once and shown again with the grab prompt three seconds later.
            fadeImg.gameObject.SetActive(false);
            joystickTutorial.gameObject.SetActive(false);
            joystickClickedOnce = true;
        }
    }

    IEnumerator ShowGrabBtnTutorial() {
        yield return new WaitForSeconds(3);
        Debug.Log("Tutorial #3");
        fadeImg.gameObject.SetActive(true);
        grabBtnTutorial.gameObject.SetActive(true);
        grabTutorialDisplayedOnce = true;
    }

    public void GrabBtnClicked() {
        if (grabTutorialDisplayedOnce && !grabClickedOnce && GameController.currentStage == 0 && GameController.currentLevel == 0) {
            Debug.Log("Tutorial #4");
            StartCoroutine(ShowBasketTutorial());
            fadeImg.gameObject.SetActive(false);
            grabBtnTutorial.gameObject.SetActive(false);
            grabClickedOnce = true;
        }
    }

    /// <summary>
    /// The basket prompt appears three seconds after the grab click and stays for four seconds,
    /// with no fade.
    /// </summary>
    IEnumerator ShowBasketTutorial() {
        yield return new WaitForSeconds(3);
        BasketTutorial.gameObject.SetActive(true);
        Debug.Log("Tutorial #5");
        yield return new WaitForSeconds(4);
        BasketTutorial.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shown immediately and hidden after five seconds; the prompts below work the same way.
    /// </summary>
    IEnumerator ShowElectricityTutorial() {
        electricityTutorial.gameObject.SetActive(true);
        yield return new WaitForSeconds(5);
        electricityTutorial.gameObject.SetActive(false);
    }

    IEnumerator ShowTimerTutorial() {
        timerTutorial.gameObject.SetActive(true);
        yield return new WaitForSeconds(5);
        timerTutorial.gameObject.SetActive(false);
    }

    IEnumerator ShowPillowTutorial() {
        pillowTutorial.gameObject.SetActive(true);
        yield return new WaitForSeconds(5);
        pillowTutorial.gameObject.SetActive(false);
    }

    IEnumerator ShowCannonTutorial() {
        cannonTutorial.gameObject.SetActive(true);
        yield return new WaitForSeconds(5);
        cannonTutorial.gameObject.SetActive(false);
    }

    IEnumerator ShowWaterTutorial() {
        waterTutorial.gameObject.SetActive(true);
        yield return new WaitForSeconds(5);
        waterTutorial.gameObject.SetActive(false);
    }

    IEnumerator ShowTeeterTutorial() {
        teeterTutorial.gameObject.SetActive(true);
        yield return new WaitForSeconds(5);
        teeterTutorial.gameObject.SetActive(false);
    }

    void OnEnable() {
        // These are static events, so removing the handlers in OnDisable keeps a disabled or
        // destroyed tutorial from receiving clicks.
        UnityStandardAssets.CrossPlatformInput.Joystick.OnClicked += JoystickClicked;
        ClawControls.OnClicked += GrabBtnClicked;
    }

    void OnDisable() {
        UnityStandardAssets.CrossPlatformInput.Joystick.OnClicked -= JoystickClicked;
        ClawControls.OnClicked -= GrabBtnClicked;
    }
}

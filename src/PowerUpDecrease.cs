/*
 * Shrinks toys as a power-up paid from the decrease help count. A press starts enableDecrease only
 * when the button is enabled, no shrink is active and the count is above 0. After a short effect,
 * every direct child of the Toys object is scaled to 75% and the count drops by one. The static
 * decreaseEnabled flag is reset in Start and OnDisable, so each scene begins cleared.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PowerUpDecrease : MonoBehaviour {
    GameObject toys;

    public Text textComp;
    public Sprite imgNormal, imgDisabled;

    [HideInInspector]
    public bool isBtnEnabled = true;
    public static bool decreaseEnabled = false;

    void Start() {
        decreaseEnabled = false;
        toys = GameObject.Find("Toys");
        textComp.text = GameController.data["helps"]["decrease"].Value;
        if (GameController.data["helps"]["decrease"].AsInt == 0) {
            GetComponent<SpriteRenderer>().sprite = imgDisabled;
        }
    }

    void OnMouseUpAsButton() {
        if(isBtnEnabled && !decreaseEnabled && GameController.data["helps"]["decrease"].AsInt > 0) {
            StartCoroutine(enableDecrease());
        }

        // Also notifies the power-up tutorial whenever its Go object is inactive, whether or not a
        // shrink started.
        if (PUTutorial.Instance != null && !PUTutorial.Instance.Go.activeSelf) {
            StartCoroutine(PUTutorial.Instance.DecreaseBtnPressed());
        }
    }

    IEnumerator enableDecrease() {
        // Setting the flag blocks further presses, since the button checks it, also while the
        // effect plays.
        decreaseEnabled = true;
        SoundEffects.Instance.PowerUpSound();
        Instantiate(Resources.Load("DecreaseEffect"));
        SoundEffects.Instance.PowerUpSound();

        // The 1.2 second wait lets the effect play before the toys change size.
        yield return new WaitForSeconds(1.2f);

        foreach (Transform toy in toys.transform) {
            // x and y are multiplied by 0.75, so a scale of 1 becomes 0.75; z is set to 1.
            toy.transform.localScale = new Vector3(toy.transform.localScale.x*0.75f, toy.transform.localScale.y*0.75f, 1f);
        }

        GameController.data["helps"]["decrease"].Value = (GameController.data["helps"]["decrease"].AsInt - 1).ToString();
        textComp.text = GameController.data["helps"]["decrease"].Value;
        GetComponent<SpriteRenderer>().sprite = imgDisabled;
    }

    IEnumerator disableDecrease() {
        yield return new WaitForSeconds(15);
        foreach (Transform toy in toys.transform) {
            // Dividing by 0.75 undoes the shrink: a scale of 0.75 returns to 1.
            toy.transform.localScale = new Vector3(toy.transform.localScale.x/0.75f, toy.transform.localScale.y/0.75f, 1f);
        }

        if (GameController.data["helps"]["decrease"].AsInt > 0) {
            GetComponent<SpriteRenderer>().sprite = imgNormal;
        }
        decreaseEnabled = false;
    }

    public void EnableButton() {
        isBtnEnabled = true;
        GetComponent<SpriteRenderer>().sprite = imgNormal;
    }

    public void DisableButton() {
        isBtnEnabled = false;
        GetComponent<SpriteRenderer>().sprite = imgDisabled;
    }

    void OnDisable() {
        decreaseEnabled = false;
    }
}

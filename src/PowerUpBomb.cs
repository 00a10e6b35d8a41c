/*
 * Spends the fixclaw help count. Each enabled press with a count above 0 spawns the PowerUpBomb
 * prefab, lowers the count, updates the label and greys the button out once the count reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpBomb : MonoBehaviour
{
    public Text textComp;
    public Sprite imgNormal, imgDisabled;

    [HideInInspector]
    public bool isBtnEnabled = true;

    void Start() {
        textComp.text = GameController.data["helps"]["fixclaw"].Value;
        if(GameController.data["helps"]["fixclaw"].AsInt == 0) {
            GetComponent<SpriteRenderer>().sprite = imgDisabled;
        }
    }

    void OnMouseDown() {
        if (isBtnEnabled && GameController.data["helps"]["fixclaw"].AsInt > 0) {
            Instantiate(Resources.Load("PowerUpBomb"));
            GameController.data["helps"]["fixclaw"] = (GameController.data["helps"]["fixclaw"].AsInt - 1).ToString();
            textComp.text = GameController.data["helps"]["fixclaw"].Value;

            if (GameController.data["helps"]["fixclaw"].AsInt == 0) {
                GetComponent<SpriteRenderer>().sprite = imgDisabled;
            }
        }

        // Runs on every press, whether or not a use was spent, and starts the gravity tutorial if
        // that tutorial exists and its Go object is inactive.
        if (PUTutorial.Instance != null && !PUTutorial.Instance.Go.activeSelf) {
            PUTutorial.Instance.StartGravityTutorial();
        }
    }

    /// <summary>
    /// Enable and disable set the sprite directly, whatever the remaining count.
    /// </summary>
    public void EnableButton() {
        isBtnEnabled = true;
        GetComponent<SpriteRenderer>().sprite = imgNormal;
    }

    public void DisableButton() {
        isBtnEnabled = false;
        GetComponent<SpriteRenderer>().sprite = imgDisabled;
    }
}

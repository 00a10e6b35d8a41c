/*
 * Lets toys float and follow the device's tilt for 15 seconds, paid from the gravity help count. A
 * press starts enableGravity, which waits 1.2 seconds for the effect, then removes gravity from
 * uncollected toys and turns on each one's first child. It also freezes the claw's bodies and sets
 * gravityEnabled, so FixedUpdate pushes the toys by the accelerometer. disableGravity then
 * restores gravity and the claw and prompts the decrease tutorial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PowerUpGravity : MonoBehaviour {
    GameObject toys;

    float force = 50f;

    public Text textComp;
    public Sprite imgNormal, imgDisabled, imgBubble;

    [HideInInspector]
    public bool isBtnEnabled = true;
    /// <summary>
    /// Static, and reset in Start and OnDisable, so each scene starts with the float off.
    /// </summary>
    public static bool gravityEnabled = false;
    // Set from the press until the float starts, so a second press during the effect's wait is ignored.
    bool starting;

    void Start() {
        gravityEnabled = false;
        toys = GameObject.Find("Toys");

        textComp.text = GameController.data["helps"]["gravity"].Value;
        if (GameController.data["helps"]["gravity"].AsInt == 0) {
            GetComponent<SpriteRenderer>().sprite = imgDisabled;
        }
    }

    void FixedUpdate() {
        if (gravityEnabled) {
            // Force follows tilt: acceleration x 0.2 gives 10 sideways. y has 0.4 added, so a flat
            // device with y 0 pushes up by about 11.8 and y -1 pushes down by about 17.6.
            Vector2 vec = new Vector2(force * Input.acceleration.x, (force/1.7f) * (Input.acceleration.y+0.4f));
            foreach (Transform toy in toys.transform) { 
                // Collected toys are skipped, so the tilt forces do not move them.
                if(!toy.GetComponent<Toy>().collected) {
                    toy.GetComponent<Rigidbody2D>().AddForce(vec);
                }
            }
        }        
    }

    void OnMouseUpAsButton() {
        if(isBtnEnabled && !gravityEnabled && !starting && GameController.data["helps"]["gravity"].AsInt > 0) {
            starting = true;
            StartCoroutine(enableGravity());
        }

        if (PUTutorial.Instance != null && !PUTutorial.Instance.Go.activeSelf) {
            StartCoroutine(PUTutorial.Instance.GravityBtnPressed());
        }
    }

    /// <summary>
    /// True makes every claw body kinematic, so physics forces stop moving the claw while the toys
    /// float; false hands the bodies back to physics.
    /// </summary>
    void ManageClaw(bool state) {
        Claw.Instance.chainMover.GetComponent<Rigidbody2D>().isKinematic = state;
        Claw.Instance.tapes.GetComponent<Rigidbody2D>().isKinematic = state;
        Claw.Instance.clawCircle.GetComponent<Rigidbody2D>().isKinematic = state;
        Claw.Instance.leftPart.GetComponent<Rigidbody2D>().isKinematic = state;
        Claw.Instance.rightPart.GetComponent<Rigidbody2D>().isKinematic = state;
    }

    IEnumerator enableGravity() {
        SoundEffects.Instance.PowerUpSound();
        Instantiate(Resources.Load("GravityEffect"));

        yield return new WaitForSeconds(1.2f);

        foreach (Transform toy in toys.transform) {
            if (!toy.GetComponent<Toy>().collected) {
                toy.GetComponent<Rigidbody2D>().gravityScale = 0f;
                toy.GetChild(0).gameObject.SetActive(true);
            }
        }
        // The flag is set only after gravity is removed, so the tilt forces begin on weightless
        // toys.
        gravityEnabled = true;
        starting = false;

        ManageClaw(true);

        StartCoroutine(disableGravity());

        GameController.data["helps"]["gravity"] = (GameController.data["helps"]["gravity"].AsInt - 1).ToString();
        textComp.text = GameController.data["helps"]["gravity"].Value;
        GetComponent<SpriteRenderer>().sprite = imgDisabled;
    }

    IEnumerator disableGravity() {
        yield return new WaitForSeconds(15);
        foreach (Transform toy in toys.transform) {
            // Gravity and the child object are restored on every toy, collected or not.
            toy.GetComponent<Rigidbody2D>().gravityScale = 1f;
            toy.GetChild(0).gameObject.SetActive(false);
        }

        gravityEnabled = false;

        ManageClaw(false);

        // The normal sprite returns only if the button is still enabled and uses remain.
        if (isBtnEnabled && GameController.data["helps"]["gravity"].AsInt > 0) {
            GetComponent<SpriteRenderer>().sprite = imgNormal;
        }

        if (PUTutorial.Instance != null && !PUTutorial.Instance.Go.activeSelf) {
            StartCoroutine(PUTutorial.Instance.StartDecreaseTutorial());
        }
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
        gravityEnabled = false;
    }
}

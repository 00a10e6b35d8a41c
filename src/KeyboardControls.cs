/*
 * Maps the keyboard onto the claw each frame while a claw with tapes exists. The left and right
 * arrows drive the chain slider's motor and the down arrow opens the claw. Holding A closes the
 * claw and also drives the on-screen grab button through ClawControls.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class KeyboardControls : MonoBehaviour {

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        if(Claw.Instance != null && Claw.Instance.tapes != null) {
            //WARNING: Unfortunetly this won't work with mobile chain and controlMode "Button Pair"
            if (Input.GetKey(KeyCode.LeftArrow)) {

                // The motor is a struct copy, so it is changed and then assigned back. With no
                // arrow held, the speed returns to 0, which stops the chain.
                var motor = Claw.Instance.chainMoverSlider2D.motor;
                motor.motorSpeed = 4f;
                Claw.Instance.chainMoverSlider2D.motor = motor;

            } else if (Input.GetKey(KeyCode.RightArrow)) {

                var motor = Claw.Instance.chainMoverSlider2D.motor;
                motor.motorSpeed = -4f;
                Claw.Instance.chainMoverSlider2D.motor = motor;

            } else {
                var motor = Claw.Instance.chainMoverSlider2D.motor;
                motor.motorSpeed = 0;
                Claw.Instance.chainMoverSlider2D.motor = motor;
            }

            if (Input.GetKeyDown(KeyCode.UpArrow)) {
            } else if (Input.GetKeyDown(KeyCode.DownArrow)) {
                Claw.Instance.OpenClaw();
            }

            // Press and release pair up: A down closes the claw and A up reopens it.
            if (Input.GetKeyDown(KeyCode.A)) {
                Claw.Instance.CloseClaw();
                ClawControls.Instance.BtnDown();
            } else if (Input.GetKeyUp(KeyCode.A)) {
                Claw.Instance.OpenClaw();
                ClawControls.Instance.BtnUp();
            }
        }
    }
}

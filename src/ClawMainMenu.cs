/*
 * Animates the menu's claw: device tilt drives a wheel joint motor sideways, and a small state
 * machine moves the wheel joint anchor down until the chain mover passes a depth, then back up to
 * a fixed limit. The jaws close at the bottom if open. GoDownClaw starts a drop, and enabled
 * gravity freezes the vertical movement.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class ClawMainMenu : MonoBehaviour
{
    public static ClawMainMenu Instance;

    public GameObject leftPart;
    public GameObject rightPart;
    public GameObject clawCircle;
    public GameObject moverHolder;
    public GameObject chainMover;
    public GameObject tapes;
    public float hForce;
    public float vForce;
    public static float defaultMotorTorque = 1000.0f;
    private float motorSpeed;
    [HideInInspector]
    public WheelJoint2D wheelMover;

    [HideInInspector]
    public bool inputEnabled;
    public enum ClawStates
    {
        Idle,
        Up,
        Down
    }
    [HideInInspector]
    public ClawStates clawState;
    [HideInInspector]
    public ClawActions clawAction;
    public enum ClawActions
    {
        Opened,
        Closed
    }
    /// <summary>
    /// Anchor y at which the upward move stops and the claw returns to Idle.
    /// </summary>
    private float clawUpLimit = 2.07f;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        wheelMover = tapes.GetComponent<WheelJoint2D>();
        inputEnabled = true;
    }

    void FixedUpdate()
    {
        if (tapes != null)
        {  
            
            if (inputEnabled)
            {
                if (Input.acceleration.x != 0)
                {
                    JointMotor2D jointMotor2D = wheelMover.motor;
                    // Speed is hForce times the negated tilt: with hForce 10, a tilt of 0.2 gives
                    // -2; a reading of exactly 0 leaves the last speed in place.
                    jointMotor2D.motorSpeed = hForce * -Input.acceleration.x;
                    wheelMover.motor = jointMotor2D;
                }    
            }
            if (!PowerUpGravity.gravityEnabled)
            {
                if (clawState == ClawStates.Down)
                {
                    // Each physics step shifts the anchor by vForce, so the move speed depends on
                    // the fixed timestep; x is reset to 0 every time.
                    wheelMover.anchor = new Vector2(0, wheelMover.anchor.y + vForce);
                    // The end of the drop is judged by the chain mover's local height, not by the
                    // anchor value.
                    if(chainMover.transform.localPosition.y > 6.1f)
                    {
                        GoUpClaw();
                        if (clawAction == ClawActions.Opened)
                            CloseClaw();
                    }
                }
                else if (clawState == ClawStates.Up)
                {
                    wheelMover.anchor = new Vector2(0, wheelMover.anchor.y - vForce);
                    // Clamping stops overshoot: at 2.1 with vForce 0.05 the anchor becomes 2.05,
                    // is reset to 2.07, and the claw goes Idle.
                    if (wheelMover.anchor.y < clawUpLimit)
                    {
                        wheelMover.anchor = new Vector2(0, clawUpLimit);                           
                        clawState = ClawStates.Idle;                        
                    }
                }
            }       
        }
    }
    public void OpenClaw()
    {
        // Directions match Claw.OpenClaw: left jaw positive, right negative.
        if (leftPart != null)
        {
            HingeJoint2D hingeJoint2D = leftPart.GetComponent<HingeJoint2D>();
            JointMotor2D jointMotor2D = hingeJoint2D.motor;
            jointMotor2D.motorSpeed = Mathf.Abs(jointMotor2D.motorSpeed);
            hingeJoint2D.motor = jointMotor2D;
        }
        if (rightPart != null)
        {
            HingeJoint2D hingeJoint2D = rightPart.GetComponent<HingeJoint2D>();
            JointMotor2D jointMotor2D = hingeJoint2D.motor;
            jointMotor2D.motorSpeed = -Mathf.Abs(jointMotor2D.motorSpeed);
            hingeJoint2D.motor = jointMotor2D;
        }
        clawAction = ClawActions.Opened;
    }
    public void CloseClaw()
    {
        if (leftPart != null)
        {
            HingeJoint2D hingeJoint2D = leftPart.GetComponent<HingeJoint2D>();
            JointMotor2D jointMotor2D = hingeJoint2D.motor;
            jointMotor2D.motorSpeed = -Mathf.Abs(jointMotor2D.motorSpeed);
            hingeJoint2D.motor = jointMotor2D;
        }
        if (rightPart != null)
        {
            HingeJoint2D hingeJoint2D = rightPart.GetComponent<HingeJoint2D>();
            JointMotor2D jointMotor2D = hingeJoint2D.motor;
            jointMotor2D.motorSpeed = Mathf.Abs(jointMotor2D.motorSpeed);
            hingeJoint2D.motor = jointMotor2D;
        }
        clawAction = ClawActions.Closed;
    }
    public void GoUpClaw()
    {       
        clawState = ClawStates.Up;        
    }
    public void GoDownClaw()
    {     
        clawState = ClawStates.Down;
    }
    void OnDisable()
    {
        // Unlike the game claw there is no counter, so disabling always clears Instance.
        Instance = null;
    }
}

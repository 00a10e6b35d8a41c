/*
 * Drives the player's physics claw: a slider joint on the chain mover moves it sideways, one on
 * the tapes raises and lowers it, and hinge motors on the two jaws open and close it. Input axes
 * are read each physics step and routed through ClawControls, which writes the sideways motor via
 * the static Instance. Opening schedules a delayed damping of the jaws and circle; closing cancels
 * it and undoes the damping. Fixing spawns a replacement claw and disables this one, with
 * clawsCounter keeping Instance on the live claw.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

public class Claw : MonoBehaviour
{
    public static Claw Instance;
    /// <summary>
    /// Counts enabled claws; incremented in Awake and decremented in OnDisable, it decides when
    /// Instance is cleared.
    /// </summary>
    public static int clawsCounter;
    public Rigidbody2D myBody;
    public GameObject leftPart;
    public GameObject rightPart;
    public GameObject clawCircle;
    public GameObject chainMover;
    public GameObject tapes;
    public Sprite clawCircleHoverImg;
    [HideInInspector]
    public Sprite clawCircleImg;
    public static float defaultMotorTorque = 500.0f;
    [HideInInspector]
    public int timesClawWasFixed;
    [HideInInspector]
    public float hForce;
    private float motorSpeed;
    public float moveForce = 5;
    [HideInInspector]
    public SliderJoint2D chainMoverSlider2D;
    public enum ClawStates
    {
        Idle,
        Up,
        Down
    }
    [HideInInspector]
    public ClawActions clawAction;

    public enum ClawActions
    {
        Opened,
        Closed
    }
    private float motorDownSpeed;
    private float motorUpSpeed;
    private Vector3 startPos;
    private bool stabilized;

    void Awake()
    {
        Instance = this;
        clawsCounter++;
        startPos = transform.position;
        hForce = 3.5f;

        chainMoverSlider2D = chainMover.GetComponent<SliderJoint2D>();
    }

    void Start()
    {       
        clawCircleImg = clawCircle.GetComponent<SpriteRenderer>().sprite;
        SliderJoint2D sliderJoint2D = tapes.GetComponent<SliderJoint2D>();
        // Both speeds share the magnitude of the tapes motor plus 0.3 with opposite signs: a
        // configured speed of -2 or 2 gives 2.3 down and -2.3 up.
        motorDownSpeed = Mathf.Abs(sliderJoint2D.motor.motorSpeed) + 0.3f;
        motorUpSpeed = -(Mathf.Abs(sliderJoint2D.motor.motorSpeed) + 0.3f);
        // Stabilizes the jaws one second after start, as if the claw had just been opened.
        StartCoroutine("CallClawStabilization");
    }
    
    void FixedUpdate()
    {   
        // Both horizontal directions go through BtnDown, which sets the sideways speed from the
        // axis; the action passed only tells BtnUp later which direction to stop.
        if (CrossPlatformInputManager.GetAxis("Horizontal") > 0)
        {
            ClawControls.Instance.BtnDown(ClawControls.Actions.Right);
        }
        else if (CrossPlatformInputManager.GetAxis("Horizontal") < 0)
        {
            ClawControls.Instance.BtnDown(ClawControls.Actions.Left);
        }
        if (CrossPlatformInputManager.GetAxis("Vertical") > 0)
        {
            GoDownUpClawMove();
        }
        else if (CrossPlatformInputManager.GetAxis("Vertical") < 0)
        {
            GoDownUpClawMove();
        }
        // Motors stop only when both axes are centered, so holding vertical input alone keeps the
        // last sideways speed.
        if(CrossPlatformInputManager.GetAxis("Horizontal") == 0 && CrossPlatformInputManager.GetAxis("Vertical")==0)
        {
            ClawControls.Instance.BtnUpJoystick();
            DownUpClawStop();

        }
    }
    public void OpenClaw()
    {
        if (ControlsManager.Instance.CheckIfControlsEnabled())   
        {
            if (leftPart.activeSelf)
            {
                HingeJoint2D hingeJoint2D = leftPart.GetComponent<HingeJoint2D>();
                JointMotor2D jointMotor2D = hingeJoint2D.motor;
                // Abs keeps the configured magnitude and sets only direction: positive for the
                // left jaw and negative for the right opens them, the reverse closes them.
                jointMotor2D.motorSpeed = Mathf.Abs(jointMotor2D.motorSpeed);
                hingeJoint2D.motor = jointMotor2D;
            }
            if (rightPart.activeSelf)
            {
                HingeJoint2D hingeJoint2D = rightPart.GetComponent<HingeJoint2D>();
                JointMotor2D jointMotor2D = hingeJoint2D.motor;
                jointMotor2D.motorSpeed = -Mathf.Abs(jointMotor2D.motorSpeed);
                hingeJoint2D.motor = jointMotor2D;
            }
            StartCoroutine("CallClawStabilization");
            clawAction = ClawActions.Opened;
        }
    }
    public void CloseClaw()
    {
            // Cancelled before the controls check, so a pending stabilization is dropped even when
            // the close itself is ignored.
            StopCoroutine("CallClawStabilization");
        if (ControlsManager.Instance.CheckIfControlsEnabled()) 
        {
            if (leftPart.activeSelf)
            {
                HingeJoint2D hingeJoint2D = leftPart.GetComponent<HingeJoint2D>();
                JointMotor2D jointMotor2D = hingeJoint2D.motor;
                jointMotor2D.motorSpeed = -Mathf.Abs(jointMotor2D.motorSpeed);
                hingeJoint2D.motor = jointMotor2D;
            }
            if (rightPart.activeSelf)
            {
                HingeJoint2D hingeJoint2D = rightPart.GetComponent<HingeJoint2D>();
                JointMotor2D jointMotor2D = hingeJoint2D.motor;
                jointMotor2D.motorSpeed = Mathf.Abs(jointMotor2D.motorSpeed);
                hingeJoint2D.motor = jointMotor2D;
            }
            // Divides drag by 100 to undo the multiply in ClawStabilization, only after one.
            ResetClawStabilization();
            clawAction = ClawActions.Closed;
        }
    }
    IEnumerator CallClawStabilization()
    {
        // WaitForSeconds uses scaled time, so the delay does not elapse while Time.timeScale is 0.
        yield return new WaitForSeconds(1);
        ClawStabilization();
    }
    public void GoUpClaw()
    {        
        SliderJoint2D sliderJoint2D = tapes.GetComponent<SliderJoint2D>();
        JointMotor2D jointMotor2D = sliderJoint2D.motor;
        jointMotor2D.motorSpeed = motorUpSpeed;
        sliderJoint2D.motor = jointMotor2D;
    }
    public void GoDownUpClawMove()
    {
        SliderJoint2D sliderJoint2D = tapes.GetComponent<SliderJoint2D>();
        JointMotor2D jointMotor2D = sliderJoint2D.motor;
        // Scales the vertical axis by -2: full up (1) gives -2, the same sign GoUpClaw uses, and
        // half down (-0.5) gives 1.
        jointMotor2D.motorSpeed = CrossPlatformInputManager.GetAxis("Vertical") * -2;
        sliderJoint2D.motor = jointMotor2D;
    }
    public void DownUpClawStop()
    {
        SliderJoint2D sliderJoint2D = tapes.GetComponent<SliderJoint2D>();
        JointMotor2D jointMotor2D = sliderJoint2D.motor;
        jointMotor2D.motorSpeed = 0;
        sliderJoint2D.motor = jointMotor2D;
        // Resets ClawControls.Instance's action to ClawClick, so its BtnUp no longer stops a
        // direction.
        ClawControls.Instance.Action = ClawControls.Actions.ClawClick;                
    }
    private void ClawStabilization()
    {
        // Requires all three hinge parts to be active; a claw with a missing part is never
        // stabilized.
        if (!stabilized && leftPart.activeSelf && rightPart.activeSelf && clawCircle.activeSelf)
        {            
            stabilized = true;
            clawCircle.GetComponent<HingeJoint2D>().useLimits = true;
            rightPart.GetComponent<Rigidbody2D>().angularVelocity = 0;
            leftPart.GetComponent<Rigidbody2D>().angularVelocity = 0;
            clawCircle.GetComponent<Rigidbody2D>().angularVelocity = 0;
            rightPart.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            leftPart.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            clawCircle.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            // Multiplies rather than sets; skipped while already stabilized, so drag is only ever
            // its base value or 100 times it.
            rightPart.GetComponent<Rigidbody2D>().angularDrag *= 100;
            leftPart.GetComponent<Rigidbody2D>().angularDrag *= 100;
            clawCircle.GetComponent<Rigidbody2D>().angularDrag *= 100;
        }
        
    }

    private void ResetClawStabilization()
    {
        
        // If a part was lost while stabilized, this does nothing and the remaining parts keep the
        // raised drag and limits.
        if (stabilized && leftPart.activeSelf && rightPart.activeSelf && clawCircle.activeSelf)
        {
            stabilized = false;
            clawCircle.GetComponent<HingeJoint2D>().useLimits = false;
            rightPart.GetComponent<Rigidbody2D>().angularDrag /= 100;
            leftPart.GetComponent<Rigidbody2D>().angularDrag /= 100;
            clawCircle.GetComponent<Rigidbody2D>().angularDrag /= 100;
        }
    }

    public void FixClaw()
    {
        timesClawWasFixed++;
        ControlsManager.Instance.SetControlsEnabledState(false);
        // Awake runs inside Instantiate, so Instance already refers to the new claw on the next
        // line and clawsCounter is briefly 2.
        Instantiate(Resources.Load("Claw"), startPos, Quaternion.identity);
        Instance.timesClawWasFixed = timesClawWasFixed;
        // Disabling calls OnDisable, which drops the counter back to 1 and so leaves Instance on
        // the new claw.
        gameObject.SetActive(false);
        LevelController.Instance.fixClawButton.SetActive(false);
        LevelController.Instance.FixClawEfect();

    }

    public int GetDestroyedParts()
    {
        // Counts inactive parts among tapes, jaws and circle, from 0 for an intact claw to 4.
        int val = 0;
        
        if (tapes.activeSelf == false)
        {
            val++;
        }
        if (leftPart.activeSelf == false)
        {
            val++;
        }
        if (rightPart.activeSelf == false)
        {
            val++;
        }
        if (clawCircle.activeSelf == false)
        {
            val++;
        }
        return val;
    }

    public void CallFixClawPopup()
    {
        if (!LevelController.Instance.resultShowed)
        {
            LevelController.Instance.lastTimeFixPopupShowed = Time.timeSinceLevelLoad;
            ControlsManager.Instance.SetControlsEnabledState(false);
            GameController.Instance.InstantiatePopUp("FixClaw");
            Time.timeScale = 0;   
        } 
    }
    void OnDisable()
    {
        clawsCounter--;
        // Instance is cleared only when no claw remains enabled, never while a replacement exists.
        if (clawsCounter == 0)
        {
            Instance = null;
        }
    }
}

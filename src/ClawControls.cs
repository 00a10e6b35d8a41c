/*
 * Handles on-screen claw buttons and the joystick, each button carrying its own Action. Start
 * places the button relative to the camera's viewport edges. Press and release handlers act on
 * Claw.Instance: grab presses close the claw and swap its circle sprite, directional presses set
 * the chain mover's motor speed, and releases stop that motor or reopen the claw. Handlers do
 * nothing while controls are disabled or the time scale is zero.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class ClawControls : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each button's Awake, so it refers to whichever button woke last.
    /// </summary>
    public static ClawControls Instance;
    public delegate void GrabBtnClicked();
    /// <summary>
    /// Raised on every accepted grab press, before the claw closes and whether or not gravity is
    /// active.
    /// </summary>
    public static event GrabBtnClicked OnClicked;
    public Actions Action;
    /// <summary>
    /// Per-button flag set when a grab press closes the claw; a release reopens the claw only if it
    /// is set.
    /// </summary>
    bool clawBtnTapped;
    private int counter;
    public GameObject mobileJoystick;

    public enum Actions
    {
        Left,
        Right,
        Down,
        ClawClick
    }
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        clawBtnTapped = false;
        if (Action == Actions.Left)
        {
            Vector3 pos = transform.position;
            // Viewport (0,1) gives the left edge x and (1,0) the bottom edge y, so this places the
            // button 0.85 right of the left edge and 0.7 above the bottom.
            pos.x = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)).x + 0.85f;
            pos.y = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).y + 0.7f;
            transform.position = pos;
        }
        else if (Action == Actions.Right)
        {
            Vector3 pos = transform.position;
            pos.x = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)).x + 2.2f;
            pos.y = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).y + 0.7f;
            transform.position = pos;
        }
        else if (Action == Actions.Down)
        {
            Vector3 pos = transform.position;
            // Viewport (1,0) x is the right edge, so the down and grab buttons sit 2.3 and 1 units
            // in from the right.
            pos.x = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x - 2.3f;
            pos.y = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).y + 0.7f;
            transform.position = pos;
        }
        else if (Action == Actions.ClawClick)
        {
            Vector3 pos = transform.position;
            pos.x = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x - 1;
            pos.y = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).y + 0.9f;
            transform.position = pos;
        }
    }
    // For when the user clicks on desktop
    public void BtnDown()
    {
        if (ControlsManager.Instance.CheckIfControlsEnabled() && Time.timeScale !=0)
        {
            if (OnClicked != null)
            {
                OnClicked();
            }
            if (!PowerUpGravity.gravityEnabled)
            {
                clawBtnTapped = true;
                Claw.Instance.CloseClaw();
                Claw.Instance.clawCircle.GetComponent<SpriteRenderer>().sprite = Claw.Instance.clawCircleHoverImg;
            }
        }
    }
    // For when the user clicks on mobile
    public void BtnDown(Actions a)
    {
        Action = a;
        if (ControlsManager.Instance.CheckIfControlsEnabled() && Time.timeScale != 0)
        {
            if (Action == Actions.Left)
            {
                JointMotor2D jointMotor2D = Claw.Instance.chainMoverSlider2D.motor;
                // Both directions use the same formula, so the sign comes from the axis: full
                // right (1) gives -3 and full left (-1) gives 3.
                jointMotor2D.motorSpeed = CrossPlatformInputManager.GetAxis("Horizontal") * -3;
                Claw.Instance.chainMoverSlider2D.motor = jointMotor2D;
            }
            else if (Action == Actions.Right)
            {
                JointMotor2D jointMotor2D = Claw.Instance.chainMoverSlider2D.motor;
                jointMotor2D.motorSpeed = CrossPlatformInputManager.GetAxis("Horizontal") * -3;
                Claw.Instance.chainMoverSlider2D.motor = jointMotor2D;
            }
            else if (clawBtnTapped && !PowerUpGravity.gravityEnabled)
            {
                clawBtnTapped = false;
                Claw.Instance.OpenClaw();
            }
        }
    }
    public void BtnUp()
    {
        if (ControlsManager.Instance.CheckIfControlsEnabled() && Time.timeScale != 0)
        {
            if (Action == Actions.Left)
            {
                // Stops only a positive speed, the one a left move produces, so releasing Left
                // does not halt a rightward motion.
                if (Claw.Instance.chainMoverSlider2D.motor.motorSpeed > 0)
                {
                    JointMotor2D jointMotor2D = Claw.Instance.chainMoverSlider2D.motor;
                    jointMotor2D.motorSpeed = 0;
                    Claw.Instance.chainMoverSlider2D.motor = jointMotor2D;
                }
            }
            else if (Action == Actions.Right)
            {
                if (Claw.Instance.chainMoverSlider2D.motor.motorSpeed < 0)
                {
                    JointMotor2D jointMotor2D = Claw.Instance.chainMoverSlider2D.motor;
                    jointMotor2D.motorSpeed = 0;
                    Claw.Instance.chainMoverSlider2D.motor = jointMotor2D;
                }
            }
            // Runs for every action, so any release reopens a claw this button closed and restores
            // the normal circle sprite.
            if (clawBtnTapped && !PowerUpGravity.gravityEnabled)
            {
                clawBtnTapped = false;
                Claw.Instance.OpenClaw();
                Claw.Instance.clawCircle.GetComponent<SpriteRenderer>().sprite = Claw.Instance.clawCircleImg;
            }
        }
    }
    public void BtnUpJoystick()
    {
        if (ControlsManager.Instance.CheckIfControlsEnabled() && Time.timeScale != 0)
        {
            JointMotor2D jointMotor2D = Claw.Instance.chainMoverSlider2D.motor;
            jointMotor2D.motorSpeed = 0;
            Claw.Instance.chainMoverSlider2D.motor = jointMotor2D;
        }
    }
}

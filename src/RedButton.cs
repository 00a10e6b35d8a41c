/*
 * A pressure button that, when hit by a Toy's polygon collider, reverses the motor of the doors'
 * slider or hinge joint. After btnWaitTime seconds it reverses the motor back. The collision and
 * trigger handlers do the same press steps, and the waitTime coroutine undoes them, returning
 * sprite, collider and motor direction to their start state.
 */
using UnityEngine;
using System.Collections;

public class RedButton : MonoBehaviour
{

    public enum Actions { Slider, 
                          Hinge }
    public Actions Action;

    public GameObject doors;
    public float btnWaitTime;

    public Sprite imgNormal;
    public Sprite imgPressed;

    /// <summary>
    /// Start sets only one of these, matching Action; any Action other than Slider uses the hinge.
    /// </summary>
    SliderJoint2D sliderMover;
    HingeJoint2D hingeMover;

    // Use this for initialization
    void Start()
    {
        // SET COMPONENTS
        if (Action == Actions.Slider)
        {
            sliderMover = doors.GetComponent<SliderJoint2D>();
        }
        else
        {
            hingeMover = doors.GetComponent<HingeJoint2D>();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Toy")
        {
            // Exact type check: only a PolygonCollider2D counts, not other collider types on the
            // same toy.
            if (coll.collider.GetType() == typeof(PolygonCollider2D))
            {
                // PRESSED STATE
                GetComponent<SpriteRenderer>().sprite = imgPressed;
                // Disabling the box collider blocks further presses until waitTime turns it back
                // on.
                GetComponent<BoxCollider2D>().enabled = false;

                // RED BTN SOUND
                SoundEffects.Instance.RedBtnSound();

                if (Action == Actions.Slider)
                {
                    // JointMotor2D is a struct, so it is copied, changed and assigned back.
                    // Flipping the sign reverses the doors: a speed of 3 becomes -3, then 3 again
                    // after the wait.
                    JointMotor2D motor = sliderMover.motor;
                    motor.motorSpeed = -motor.motorSpeed;
                    sliderMover.motor = motor;
                }
                else
                {
                    JointMotor2D motor = hingeMover.motor;
                    motor.motorSpeed = -motor.motorSpeed;
                    hingeMover.motor = motor;
                }

                StartCoroutine(waitTime());
            }
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Toy")
        {
            if (coll.GetType() == typeof(PolygonCollider2D))
            {
                // PRESSED STATE
                GetComponent<SpriteRenderer>().sprite = imgPressed;
                GetComponent<BoxCollider2D>().enabled = false;

                // RED BTN SOUND
                SoundEffects.Instance.RedBtnSound();

                if (Action == Actions.Slider)
                {
                    JointMotor2D motor = sliderMover.motor;
                    motor.motorSpeed = -motor.motorSpeed;
                    sliderMover.motor = motor;
                }
                else
                {
                    JointMotor2D motor = hingeMover.motor;
                    motor.motorSpeed = -motor.motorSpeed;
                    hingeMover.motor = motor;
                }

                StartCoroutine(waitTime());
            }
        }
    }

    /// <summary>
    /// Restores the normal sprite and collider and negates the motor speed a second time, so the
    /// doors return to their first direction.
    /// </summary>
    IEnumerator waitTime()
    {
        yield return new WaitForSeconds(btnWaitTime);
        GetComponent<SpriteRenderer>().sprite = imgNormal;
        GetComponent<BoxCollider2D>().enabled = true;

        if (Action == Actions.Slider)
        {
            JointMotor2D motor = sliderMover.motor;
            motor.motorSpeed = -motor.motorSpeed;
            sliderMover.motor = motor;
        }
        else
        {
            JointMotor2D motor = hingeMover.motor;
            motor.motorSpeed = -motor.motorSpeed;
            hingeMover.motor = motor;
        }
    }

}

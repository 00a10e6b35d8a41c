using UnityEngine;
using System.Collections;

public class SliderObject : MonoBehaviour {

	public float changeSideTime;
	private SliderJoint2D sliderMover;
	
	void Start () {
		sliderMover = gameObject.GetComponent<SliderJoint2D>();
		StartCoroutine(ChangeSide());
	}
	
	/// <summary>
	/// Flips the joint motor's direction every changeSideTime seconds, indefinitely.
	/// </summary>
	IEnumerator ChangeSide () {

		yield return new WaitForSeconds(changeSideTime);

		// used to change the motor direction of the slider object on an interval
		JointMotor2D motor = sliderMover.motor;
		motor.motorSpeed = -motor.motorSpeed;
		sliderMover.motor = motor;
		
		StartCoroutine(ChangeSide());
	}
}

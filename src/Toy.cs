using UnityEngine;
using System.Collections;

public class Toy : MonoBehaviour {

	public Toys toy;
	public bool collected;

	private Vector3 startPos;

	// Use this for initialization
	private void Start () {
		collected = false;
		// Remembers the local position from Start so SetStartPos can put the toy back.
		startPos = transform.localPosition;
	}


	// set start Position
	public void SetStartPos() {
		transform.localPosition = startPos;
	}

	// Continoues collision detection enabled for a few seconds
	public void TemporaryContinuousCollision() {
		// Continuous detection for three seconds stops fast toys passing through colliders; a
		// repeat call restarts the timer.
		GetComponent<Rigidbody2D> ().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		StopCoroutine ("WaitTime");
		StartCoroutine ("WaitTime");
	}
	// Continues collision detection disabled after a few seconds
	private IEnumerator WaitTime() {
		yield return new WaitForSeconds (3f);
		GetComponent<Rigidbody2D> ().collisionDetectionMode = CollisionDetectionMode2D.Discrete;
	}
}

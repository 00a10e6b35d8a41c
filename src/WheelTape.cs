/*
 * When the claw touches this tape, by collision or trigger, it waits 0.15 s and then tells the
 * claw to go up.
 */
using UnityEngine;
using System.Collections;

public class WheelTape : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Claw")
        {
            // Each contact starts its own coroutine, so several contacts can call GoUpClaw more
            // than once.
            StartCoroutine(ClawGoUp());
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Claw")
        {
            StartCoroutine(ClawGoUp());
        }
    }

    IEnumerator ClawGoUp()
    {
        yield return new WaitForSeconds(0.15f);
        Claw.Instance.GoUpClaw();
    }
}

/*
 * When an object tagged Claw hits this wall, every claw part that exists gets a leftward velocity
 * of 1.
 */
using UnityEngine;

public class RightWall : MonoBehaviour {

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.transform.tag == "Claw")
        {
            // Each part is null-checked on its own, so a missing part does not stop the others.
            // The velocity is set, not added, so it replaces whatever the part had.
            if (Claw.Instance.leftPart != null)
            {
                Claw.Instance.leftPart.GetComponent<Rigidbody2D>().velocity = new Vector2(-1, 0);
            }

            if (Claw.Instance.rightPart != null)
            {
                Claw.Instance.rightPart.GetComponent<Rigidbody2D>().velocity = new Vector2(-1, 0);
            }


            if (Claw.Instance.tapes != null)
            {
                Claw.Instance.tapes.GetComponent<Rigidbody2D>().velocity = new Vector2(-1, 0);
            }

            if (Claw.Instance.clawCircle != null)
            {
                Claw.Instance.clawCircle.GetComponent<Rigidbody2D>().velocity = new Vector2(-1, 0);
            }

            if (Claw.Instance.chainMover != null)
            {
                Claw.Instance.chainMover.GetComponent<Rigidbody2D>().velocity = new Vector2(-1, 0);
            }
        }
    }
}

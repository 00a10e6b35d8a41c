/*
 * Bounces toys off a pillow. A collision while the animator is in its Empty state plays the
 * activation animation and sound. A toy that hits with its polygon collider is also launched.
 */
using UnityEngine;

public class Pillow : MonoBehaviour {

    public float xforce, yforce;

    Animator anim;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
	}
    
    void OnCollisionEnter2D(Collision2D coll) {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Empty")) {
            anim.SetTrigger("activate");
            SoundEffects.Instance.PillowSound();

            if (coll.gameObject.tag == "Toy" && coll.collider.GetType() == typeof(PolygonCollider2D)) {
                coll.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                // Random.Range with ints returns 1 to 4, so xforce 100 spins the toy at -100 to
                // -400.
                coll.gameObject.GetComponent<Rigidbody2D>().angularVelocity = -xforce * Random.Range(1, 5);
                coll.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(xforce, yforce));
                Debug.Log("Collider enter :), ime: " + coll.gameObject.name);
            }
		}
    }
}

/*
 * Pushes and slows bodies inside the water trigger.
 */
using UnityEngine;

public class Water : MonoBehaviour {

    public Vector2 Force;

    // Use this for initialization
	void Start () {
	
	}

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.GetComponent<Rigidbody2D>() != null)
        {
            if (other.tag != "Claw")
            {
                if (other.GetType() == typeof(PolygonCollider2D))
                {
                    // Each physics step, non-Claw bodies whose collider is exactly a
                    // PolygonCollider2D get Force added and lose 1% of their velocity. From
                    // damping alone, 10 becomes 9.9 after one step and about 3.7 after 100.
                    other.GetComponent<Rigidbody2D>().AddForce(Force);

                    Vector2 vel = other.GetComponent<Rigidbody2D>().velocity;
                    vel.x *= 0.99f;
                    vel.y *= 0.99f;

                    other.GetComponent<Rigidbody2D>().velocity = vel;
                }
            }
        }
    }
}

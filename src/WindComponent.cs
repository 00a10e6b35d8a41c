/*
 * Adds the constant Force each physics step to bodies in the trigger whose collider is exactly a
 * PolygonCollider2D, skipping anything tagged Claw.
 */
using UnityEngine;

public class WindComponent : MonoBehaviour {

    public Vector2 Force;

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.GetComponent<Rigidbody2D>() != null)
        {
            if (other.tag != "Claw")
            {
                if (other.GetType() == typeof(PolygonCollider2D))
                {
                    other.GetComponent<Rigidbody2D>().AddForce(Force);
                }
            }
        }
    }
}

using UnityEngine;

/// <summary>
/// Drives the wheel clockwise, capping the spin at -29 degrees per second.
/// </summary>
public class WheelRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {
        // Torque is added every frame, so the cap below is what keeps the speed from rising.
        GetComponent<Rigidbody2D>().AddTorque(-30);
        if (GetComponent<Rigidbody2D>().angularVelocity < -29)
        {
            GetComponent<Rigidbody2D>().angularVelocity = -29;
        }
	}
}

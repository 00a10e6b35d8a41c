using UnityEngine;

public class addTeeterForce : MonoBehaviour {
	public float xForce;
	public float yForce;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D coll){
		// Only the toy's polygon collider is pushed, as the cannon does.
		if(coll.gameObject.tag == "Toy" && coll.GetType() == typeof(PolygonCollider2D)){
			coll.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(xForce, yForce));
		}
	}
}

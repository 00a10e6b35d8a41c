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
	}
}

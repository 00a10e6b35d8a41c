using UnityEngine;

public class TargetToy : MonoBehaviour {

	/// <summary>
	/// Names which toy this target slot stands for; read by Target to look up the collection
	/// counter.
	/// </summary>
	public Toys toy;

	// Use this for initialization
	private void Start () {
		
	}
}

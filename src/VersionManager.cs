using UnityEngine;

public class VersionManager : MonoBehaviour {

	/// <summary>
	/// Kept as a static string so it can be read without an instance.
	/// </summary>
	public static string gameVersion = "1.1.7"; // Needed for Version checker

	// Use this for initialization
	private void Start () {
		
	}
}

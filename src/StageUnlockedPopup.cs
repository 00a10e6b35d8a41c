/*
 * Keeps a static flag raised while this popup exists, clearing it on disable.
 */
using UnityEngine;

public class StageUnlockedPopup : MonoBehaviour {

	public static bool isActive;

	private void Awake() {
		isActive = true;
	}
	private void OnDisable () {
		isActive = false;
	}
}

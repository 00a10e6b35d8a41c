/*
 * Static hub that tells listeners diamonds, coins or fixclaw values changed. Each Action method
 * raises its event only when something is subscribed.
 */
using UnityEngine;

public class ValueEvents : MonoBehaviour {

	public delegate void VEvents();
	public static event VEvents DiamondsUpdate;
	public static event VEvents CoinsUpdate;
	public static event VEvents FixclawUpdate;

	// Use this for initialization
	private void Start () {

	}
	
	// Update is called once per frame
	private void Update () {
	}

	public static void DiamondsUpdateAction() {
		if (DiamondsUpdate != null) {
			DiamondsUpdate ();
		}
	}
	public static void CoinsUpdateAction() {
		if (CoinsUpdate != null) {
			CoinsUpdate ();
		}

		// Runs on every coins update, whether or not anyone subscribed.
		CoinTimer.Instance.CheckFullCoins ();
	}
	public static void FixclawUpdateAction() {
		if (FixclawUpdate != null) {
			FixclawUpdate ();
		}
	}
}

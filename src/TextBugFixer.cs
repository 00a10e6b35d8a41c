/*
 * Waits 0.2 s, or 1 s for the Result variant, then switches every Text found at start off and
 * straight back on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TextBugFixer : MonoBehaviour {

	public enum Actions{Shop, Result};
	public Actions Action;

	// local
	private Text[] texts;

	// Use this for initialization
	private void Start () {
		// Only Text objects active at Start are collected. The null check skips any that were
		// destroyed during the wait.
		texts = FindObjectsOfType (typeof(Text)) as Text[];
		float time = 0.2f;
		if (Action == Actions.Result) {
			time = 1f;
		}
		StartCoroutine (fix(time));
	}

	// fix
	private IEnumerator fix(float time) {
		yield return new WaitForSeconds (time);
		foreach (Text txt in texts) {
			if (txt != null) {
				txt.enabled = !txt.enabled;
				txt.enabled = !txt.enabled;
			}
		}
	}

	// Update is called once per frame
	private void Update () {
		
	}
}

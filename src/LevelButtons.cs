/*
 * Places an in-level HUD element against the camera edges once in Start, according to the Button
 * setting. Pause sits 0.5 units in from the top-right corner, PowerUps and FixClaw sit below it at
 * 1.10 and 1.35 from the top, and Counter sits 0.5 in from the top-left corner.
 */
using UnityEngine;

public class LevelButtons : MonoBehaviour {
	public enum Buttons{Pause, PowerUps, Counter, FixClaw}
	public Buttons Button;

	// Use this for initialization
	void Start () {
		
		if (Button == Buttons.Pause) {
			
			Vector3 temp = transform.position;
			// Offsets are world units measured from viewport corners, so positions follow the
			// camera's size and aspect.
			temp.x = Camera.main.ViewportToWorldPoint (new Vector3 (1, 0, 0)).x - 0.5f;
			temp.y = Camera.main.ViewportToWorldPoint (new Vector3 (0, 1, 0)).y - 0.5f;
			transform.position = temp;
			


		} else if (Button == Buttons.PowerUps) {
			

			Vector3 temp = transform.position;
			temp.x = Camera.main.ViewportToWorldPoint (new Vector3(1, 0, 0)).x - 0.5f;
			temp.y = Camera.main.ViewportToWorldPoint (new Vector3(0, 1, 0)).y - 1.10f;
			transform.position = temp;
			

		} else if (Button == Buttons.FixClaw){
			Vector3 temp = transform.position;
			temp.x = Camera.main.ViewportToWorldPoint (new Vector3(1, 0, 0)).x - 0.5f;
			temp.y = Camera.main.ViewportToWorldPoint (new Vector3(0, 1, 0)).y - 1.35f;
			transform.position = temp;

		} else if(Button == Buttons.Counter){
			Vector3 temp = transform.position;
			temp.x = Camera.main.ViewportToWorldPoint (new Vector3(0, 0, 0)).x + 0.5f;
			temp.y = Camera.main.ViewportToWorldPoint (new Vector3(0, 1, 0)).y - 0.5f;
			transform.position = temp;
		} 
		
	}
}

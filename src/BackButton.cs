/*
 * Back button that places itself in the bottom-left corner of the camera view unless
 * customPosition is set. It calls GameController.backButton on click and blocks dragging while
 * pressed.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {
	public bool customPosition = false;

	private float backBtnWidth = 1.4f;
	private float backBtnHeight = 1.41f;


	// Use this for initialization
	void Start () {
		if (!customPosition) {
			Vector3 temp = transform.position;
			temp.x = Camera.main.ViewportToWorldPoint (new Vector3 (0, 1, 0)).x + backBtnWidth / 2f;
			temp.y = Camera.main.ViewportToWorldPoint (new Vector3 (1, 0, 0)).y + backBtnHeight / 2f;
			transform.position = temp;

		}
	}

	void OnMouseUpAsButton(){
		GameController.Instance.backButton();
	}

	void OnMouseDown(){
		
		GameController.draggingEnabled = false;
	}

	void OnMouseUp(){
		GameController.draggingEnabled = true;
	}

}

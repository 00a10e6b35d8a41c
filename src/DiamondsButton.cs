/*
 * Shows the diamond count, which refreshes on the DiamondsUpdate event, and opens the Shop popup
 * unless a shop is already open. Pressing the button blocks dragging until release.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondsButton : MonoBehaviour {

	public Text textComp;
	public bool authomaticPlacement;
	
	// Use this for initialization
	void Start () {
	
		if(authomaticPlacement){
			Vector3 newpos = transform.position;
			// The button goes 2.7 right of and 0.7 below the top-left corner of the view.
			newpos.x = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)).x+2.7f;
			newpos.y = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)).y-0.7f;
			transform.position = newpos;
		}
		DiamondsUpdate();
		
	}
	

	void OnMouseUpAsButton(){
		// A non-null ShopInputHandler.Instance means a shop is already open.
		if(ShopInputHandler.Instance == null)
			GameController.Instance.InstantiatePopUp("Shop");
	}

	void OnMouseDown(){
		GameController.draggingEnabled = false;
	}
	void OnMouseUp(){
		GameController.draggingEnabled = true;
	}

	void DiamondsUpdate(){
		textComp.text = GameController.data["diamonds"].Value;
	}

	void OnEnable(){
    	ValueEvents.DiamondsUpdate += DiamondsUpdate;
	}

	void OnDisable(){
		ValueEvents.DiamondsUpdate -= DiamondsUpdate;
	}
}

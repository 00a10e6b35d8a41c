/*
 * Shows the coin count and opens the AddCoins popup when coins are below fullCoins. At or above
 * fullCoins, the sprite and collider are turned off. The count refreshes on the CoinsUpdate event,
 * which is joined in OnEnable and left in OnDisable. Pressing the button blocks dragging until
 * release.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsButton : MonoBehaviour {

	public Text textComp;
	public bool authomaticPlacement;

	SpriteRenderer sr;
	Collider2D      col;
	// Use this for initialization
	void Start () {
	
		if(authomaticPlacement){
			Vector3 newpos = transform.position;
			// X is fixed, and y sits 0.7 below the top of the camera view.
			newpos.x = 1.26f;
			newpos.y = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)).y-0.7f;
			transform.position = newpos;
		}
		// OnEnable runs before Start, so an update event can arrive while these are still null,
		// which the checks in UpdateText allow for.
		sr  = gameObject.GetComponent<SpriteRenderer>();
		col = gameObject.GetComponent<Collider2D>();
		
		UpdateText();
	}
	

	void UpdateText(){
		textComp.text = GameController.data["coins"].Value;
		if(GameController.data["coins"].AsInt >= GameController.data["fullCoins"].AsInt){
			if(sr!=null)
				sr.enabled = false;
			if(col!=null)
				col.enabled = false;		
		}else{
			if(sr!=null)
				sr.enabled = true;
			if(col!=null)
				col.enabled = true;	
		}
	}



	void OnMouseUpAsButton(){
		if(GameController.data["coins"].AsInt < GameController.data["fullCoins"].AsInt){
			GameController.Instance.InstantiatePopUp("AddCoins");
		}else{
			SoundEffects.Instance.PlayClick();
		}
	}

	void OnMouseDown(){
		// Keeps a press on the button from also dragging in the game.
		GameController.draggingEnabled = false;
	}
	void OnMouseUp(){
		GameController.draggingEnabled = true;
	}


	void CoinsUpdateAction(){
		UpdateText();
	}

	void OnEnable(){
    	ValueEvents.CoinsUpdate += CoinsUpdateAction;
	}

	void OnDisable(){
		ValueEvents.CoinsUpdate -= CoinsUpdateAction;
	}
}

/*
 * Gives a sprite button press feedback. On press it either scales the button up by 10% or swaps to
 * the active sprite, and it restores the normal look on release or exit. The public Action methods
 * let other code drive the same feedback without mouse events.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {

	public bool isButtonScaler;
	Vector3 buttonScale; 

	public Sprite imgNormal;
	public Sprite imgActive;

	public bool soundDisabled;

	// Use this for initialization
	void Start () {
	
		// The scale captured here is the baseline that release and exit restore to.
		buttonScale =  transform.localScale;
		
	}

	void OnMouseUpAsButton(){
		ActionOnMouseUpAsButton();
	}
	void OnMouseExit(){
		ActionOnMouseExit();
	}

	void OnMouseDown(){
		ActionOnMouseDown();
	}

	public void ActionOnMouseUpAsButton(){ 
		
		if(isButtonScaler){
			transform.localScale = buttonScale;
		}else{
			GetComponent<SpriteRenderer>().sprite = imgNormal;
			
			// Only sprite-swapping buttons play the click, and only inside the clicked area.
			if(GameController.InClickedArea() && !soundDisabled) SoundEffects.Instance.PlayClick();
		}
	}
	public void ActionOnMouseExit(){
		if(isButtonScaler){
			transform.localScale = buttonScale;
		}else{
			GetComponent<SpriteRenderer>().sprite = imgNormal;
		}
	}
	public void ActionOnMouseDown(){
		if(isButtonScaler){
			transform.localScale =  1.1f * buttonScale;
		}else{
			GetComponent<SpriteRenderer>().sprite = imgActive;
		}
	}


}

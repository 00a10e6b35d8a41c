/*
 * Shows its effect only while its popup is topmost. On each PopUpEvent after the first, it
 * compares the z index taken in Awake with GameController.lastPopUpZIndex. The first event instead
 * re-reads that index, and this skip happens once per component.
 */
using UnityEngine;

public class ShopEffectIssue : MonoBehaviour {
	/* Used to Update Shop Object Effects at First Instantiation While They're Active */
	public bool skippedFirstEvent = false;
	private float myPopUpZIndex = 0;

	public GameObject effect;

	void Awake(){
		myPopUpZIndex = GameController.lastPopUpZIndex;
		if (effect == null){
			effect = gameObject;
		}
	}

	void PopUpEventAction(){
		if (skippedFirstEvent){
			if (myPopUpZIndex == GameController.lastPopUpZIndex){
				effect.SetActive (true);
			}else{
				effect.SetActive (false);
			}
		}else{
			myPopUpZIndex = GameController.lastPopUpZIndex;
			skippedFirstEvent = true;
		}
	}

	void OnEnable(){
		GameController.PopUpEvent += PopUpEventAction;
	}

	void OnDisable(){
		GameController.PopUpEvent -= PopUpEventAction;
	}
}

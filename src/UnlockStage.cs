/*
 * Shows and carries out the diamond purchase of one stage. The price and required stars are shown
 * at start. A click inside the allowed area either pays: it debits the diamonds, notifies
 * listeners, saves and unlocks. Or, when diamonds fall short, it opens the buy-diamonds shop
 * primed with the shortfall.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockStage : MonoBehaviour {

	public Text priceText;
	public Text requiredStarsText;

	[Range(0,4)]
	public int stageIndex; 

	// Use this for initialization
	private void Start () {
		priceText.text = GetPrice (stageIndex).ToString ();
		requiredStarsText.text = LevelPopups.StageUnlockRequiredStars (stageIndex).ToString ();
	}
	
	/// <summary>
	/// Forwards to the public method, so the same action can also be called directly.
	/// </summary>
	void OnMouseUpAsButton(){
		ActionOnMouseUpAsButton();
	}

	public void ActionOnMouseUpAsButton() {
		if (GameController.InClickedArea ()) {
			int price = GetPrice (stageIndex);
			if (GameController.data ["diamonds"].AsInt >= price) { // spend diamonds
				IAP.DebitBalance (price);
				ValueEvents.DiamondsUpdateAction ();
				GameController.Instance.SaveData ();
				LevelPopups.StageUnlockAction(stageIndex, true);
			} else {
				// Example: price 2000 with 1500 diamonds sets required to 500.
				int requiredDiamonds = price - GameController.data ["diamonds"].AsInt;
				ShopBuyDiamonds.required = requiredDiamonds;
				GameController.Instance.InstantiatePopUp ("Shop/BuyDiamonds");
			}
		}
	}

	/// <summary>
	/// The price is 1000 times the stage index for stages 1-4, and 0 for anything else.
	/// </summary>
	private int GetPrice(int index) {
		int price = 0;
		if (stageIndex == 1) {
			price = 1000;
		} else if (stageIndex == 2) {
			price = 2000;
		} else if (stageIndex == 3) {
			price = 3000;
		} else if (stageIndex == 4) {
			price = 4000;
		}
		return price;
	}
}

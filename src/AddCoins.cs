/*
 * Drives a shop button that turns diamonds into coins (Buy) or grants coins for a watched rewarded
 * video (Free); MagicPack has no branch here. Purchases go through the static BuyCoins, which
 * updates GameController.data, fires the value events and saves. The static isActive flag lets
 * GameController.backButton see that a Buy button is on screen, so it can finish the purchase
 * after diamonds are bought.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AddCoins : MonoBehaviour {
	public enum Actions{Buy, Free, MagicPack};
	public Actions Action;
	public static bool isActive;

	public Text textPrice;

	void Start(){
		if (Action == Actions.Buy) {
			textPrice.text = "" + Shop.coins0Price;
		} else if (Action == Actions.Free) {
			CheckAdAvailability ();
		}
	}
	static public void BuyCoins (){
		if (GameController.data ["diamonds"].AsInt >= Shop.coins0Price) {
			IAP.DebitBalance (Shop.coins0Price);
			GameController.data ["coins"] = "" + (GameController.data ["coins"].AsInt + Shop.coins0Gain);
			ValueEvents.CoinsUpdateAction ();
			ValueEvents.DiamondsUpdateAction ();
			GameController.Instance.SaveData ();
		}
	}

	static public void BuyCoinsButton(){
		if (GameController.data ["diamonds"].AsInt >= Shop.coins0Price) {
			BuyCoins ();
			GameController.Instance.backButton ();
			LevelPopups.Instance.Show ();
		} else {
			// The shortfall is passed to the diamond shop. For example, a price of 10 with 4
			// diamonds gives 6.
			int required = Shop.coins0Price - GameController.data ["diamonds"].AsInt;
			ShopBuyDiamonds.required = required;
			GameController.Instance.InstantiatePopUp ("Shop/BuyDiamonds");
		}
	}

	void OnMouseUpAsButton(){
		if (Action == Actions.Buy) {
			BuyCoinsButton ();
		} else if (Action == Actions.Free) {

			CheckAdAvailability ();

			if (Advertisement.isSupported && Advertisement.isInitialized && Advertisement.IsReady ("rewardedVideo")) {
				
				Advertisement.Show ("rewardedVideo", new ShowOptions
				{
					resultCallback = result => {
						// Coins are granted only when the video was watched to the end; any other
						// result changes nothing.
						if (result == ShowResult.Finished) {
							GameController.data ["coins"] = "" + (GameController.data ["coins"].AsInt + 3);
							ValueEvents.CoinsUpdateAction ();
							GameController.Instance.SaveData ();
							GameController.Instance.backButton ();
							LevelPopups.Instance.Show ();
						}
					}
				});

			}
		}
	}

	void CheckAdAvailability(){
		if (!Advertisement.isSupported || !Advertisement.isInitialized || !Advertisement.IsReady ("rewardedVideo")) {

			// Hides the whole parent, so no Free button is offered while no ad is ready.
			transform.parent.gameObject.SetActive (false);

		} 
	}

	void OnEnable(){
		if(Action == Actions.Buy) isActive = true;
	}

	void OnDisable(){
		if(Action == Actions.Buy) isActive = false;
	}
}

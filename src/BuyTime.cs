/*
 * One of two buttons on the out-of-time popup. Buy spends diamonds at a price that grows with each
 * showing; Free plays a rewarded video. Both refill the level timer and close the popup. If the
 * Buy popup is disabled without a refill, the level result is shown instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class BuyTime : MonoBehaviour {

	public enum Actions{Buy, Free}
	public Actions Action;
	public Text text;

	int price;

	public static bool timeRefilled = false;
	public static BuyTime Instance;

	void Awake() {
		if(Action == Actions.Buy) Instance = this;
	}
	// Use this for initialization
	void Start () {
		// Both variants reset this static flag when they start.
		timeRefilled = false;

		if (Action == Actions.Buy) {
			// The first showing costs 200 and the second 400, because the counter is raised only
			// after the price is computed.
			price = 200 * (LevelTimer.Instance.timesBuyTimeWasShowed+1);
			text.text = price.ToString ();
			LevelTimer.Instance.timesBuyTimeWasShowed++;
		}
		else if (Action == Actions.Free) {
			CheckAdAvailability ();
		}
	}
	void OnMouseUpAsButton()
	{
		if (Action == Actions.Buy) {
			if (GameController.data ["diamonds"].AsInt >= price) {
				BuyTimeAction ();
			} else {
				// The shortfall is handed to the diamond shop popup.
				int requiredDiamonds = price - GameController.data ["diamonds"].AsInt;
				ShopBuyDiamonds.required = requiredDiamonds;
				GameController.Instance.InstantiatePopUp ("Shop/BuyDiamonds");
			}
		} else if (Action == Actions.Free) {
			CheckAdAvailability ();
			if (Advertisement.isSupported && Advertisement.isInitialized && Advertisement.IsReady ("rewardedVideo")) {
				ShowOptions options = new ShowOptions();
				options.resultCallback = delegate (ShowResult result) {
					if (result == ShowResult.Finished) {
						RefillTime ();
					}
				};
				Advertisement.Show ("rewardedVideo", options);
			}
		}
	}
	public void BuyTimeAction(){
		if (GameController.data ["diamonds"].AsInt >= price) {
			IAP.DebitBalance (price);
			ValueEvents.DiamondsUpdateAction ();
			RefillTime ();
		}
	}

	void RefillTime(){
		// The flag is set before backButton, so when the popup is disabled, OnDisable sees a
		// refill and skips showing the result.
		timeRefilled = true;
		LevelTimer.Instance.ResetCounter ();
		GameController.Instance.backButton();
	}

	void CheckAdAvailability() {
		// With no ad ready, the Free button and its label are hidden.
		if ((!Advertisement.isSupported || !Advertisement.isInitialized || !Advertisement.IsReady ("rewardedVideo"))) {
			gameObject.SetActive (false);
			text.gameObject.SetActive (false);
		}
	}

	void OnDisable(){
		
		if (Action == Actions.Buy) Instance = null;

		if (Action == Actions.Buy && timeRefilled == false) {
			LevelController.Instance.CallShowResult ();
		}
	}
}

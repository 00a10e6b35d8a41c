/*
 * Buy and Free buttons on the broken-claw popup. Buy charges 50 × (times fixed + 1) × destroyed
 * parts, then debits, saves, fixes the claw and closes. A shortfall opens the diamond shop
 * instead. Free fixes the claw only after a rewarded video finishes. Every click is logged to
 * analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class FixClaw : MonoBehaviour {

	public enum Actions{Buy, Free}
	public Actions Action;
	public Text text;

	int price;

	public static FixClaw Instance;

	void Awake() {
		// Only the Buy variant registers as Instance, and it clears itself in OnDisable.
		if(this.Action == Actions.Buy) Instance = this;
	}


	// Use this for initialization
	void Start () {
		if (Action == Actions.Buy) {
			// Example: fixed once before with 3 destroyed parts gives 50 × 2 × 3 = 300.
			price = 50 * (Claw.Instance.timesClawWasFixed + 1) * Claw.Instance.GetDestroyedParts();
			text.text = price.ToString ();
		}
		else if (Action == Actions.Free) {
			CheckAdAvailability ();
		}
	}

	void OnMouseUpAsButton()
	{
		if (Action == Actions.Buy) {
			if (GameController.data ["diamonds"].AsInt >= price) {
				FixClawAction ();
			} else {
				int requiredDiamonds = price - GameController.data ["diamonds"].AsInt;
				ShopBuyDiamonds.required = requiredDiamonds;
				GameController.Instance.InstantiatePopUp ("Shop/BuyDiamonds");
			}
		} else if (Action == Actions.Free) {
			CheckAdAvailability ();
			if (Advertisement.isSupported && Advertisement.isInitialized && Advertisement.IsReady ("rewardedVideo")) {
				ShowOptions options = new ShowOptions();
				// The callback runs when the ad ends, and fixes only on a finished view.
				options.resultCallback = delegate (ShowResult result) {
					if (result == ShowResult.Finished) {
						Claw.Instance.FixClaw ();
						GameController.Instance.backButton ();
					}
				};
				Advertisement.Show ("rewardedVideo", options);
			}
		}
		// This runs for every branch, and the Free variant logs a price of 0 because it never sets
		// price.
		AnalyticsController.FixClaw (price, GameController.data ["diamonds"].AsInt, Action.ToString());
	}

	public void FixClawAction(){
		// The balance is checked again because this method is public and can be called directly.
		if (GameController.data ["diamonds"].AsInt >= price) {
			IAP.DebitBalance (price);
			ValueEvents.DiamondsUpdateAction ();
			GameController.Instance.SaveData ();
			Claw.Instance.FixClaw ();
			GameController.Instance.backButton ();
		}
	}

	void CheckAdAvailability() {
		if ((!Advertisement.isSupported || !Advertisement.isInitialized || !Advertisement.IsReady ("rewardedVideo"))) {
			gameObject.SetActive (false);
		}
	}

	void OnDisable(){
		if(Action == Actions.Buy) Instance = null;
	}


}

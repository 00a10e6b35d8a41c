/*
 * Buy and Free buttons on the destroyed-toys popup. Buy charges 50 × (times fixed + 1) × destroyed
 * toys; Free plays a rewarded video. Both hand the repair to LevelController.FixToysAction and
 * close the popup. When the Buy popup is disabled, it clears fixToysPreparing and shows the result
 * if every objective is either collected or destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class FixToys : MonoBehaviour {

	public enum Actions{Buy, Free}
	public Actions Action;
	public Text text;

	public static FixToys Instance;

	int price;

	void Awake() {
		if(this.Action == Actions.Buy) Instance = this;
	}

	// Use this for initialization
	void Start () {
		if (Action == Actions.Buy) {
			// Example: 2 destroyed toys, never fixed before, gives 50 × 1 × 2 = 100.
			price = 50 * (LevelController.Instance.timesToysWereFixed + 1) * LevelController.destroyedToys;
			text.text = price.ToString ();
		}
		else if (Action == Actions.Free) {
			CheckAdAvailability ();
		}
	}

	public void FixToysButton(){
		// FixToysButton checks the balance itself, so a short balance does nothing here.
		if (GameController.data ["diamonds"].AsInt >= price) {
			IAP.DebitBalance (price);
			GameController.Instance.SaveData ();
			ValueEvents.DiamondsUpdateAction ();
			FixToysAction ();
		}
	}

	void OnMouseUpAsButton()
	{
		if (Action == Actions.Buy) {
			if (GameController.data ["diamonds"].AsInt >= price) {
				FixToysButton ();
			} else {
				int requiredDiamonds = price - GameController.data ["diamonds"].AsInt;
				ShopBuyDiamonds.required = requiredDiamonds;
				GameController.Instance.InstantiatePopUp ("Shop/BuyDiamonds");
			}
		} else if (Action == Actions.Free) {
			CheckAdAvailability ();
			if (Advertisement.isSupported && Advertisement.isInitialized && Advertisement.IsReady ("rewardedVideo")) {
				ShowOptions options = new ShowOptions();
				// The repair runs only if the video plays to the end.
				options.resultCallback = delegate (ShowResult result) {
					if (result == ShowResult.Finished) {
						FixToysAction ();
					}
				};
				Advertisement.Show ("rewardedVideo", options);
			}
		}
	}


	void FixToysAction(){
		LevelController.Instance.FixToysAction ();
		GameController.Instance.backButton();
	}

	void CheckAdAvailability() {
		if ((!Advertisement.isSupported || !Advertisement.isInitialized || !Advertisement.IsReady ("rewardedVideo"))) {
			gameObject.SetActive (false);
		}
	}
	
	void OnDisable(){
		if(Action == Actions.Buy) Instance = null;

		// The check skips all of this when no LevelController instance exists.
		if (Action == Actions.Buy && LevelController.Instance != null) {
			LevelController.Instance.fixToysPreparing = false;
			// Example: 5 objectives with 3 collected and 2 destroyed are all accounted for, so the
			// result is shown.
			if (LevelController.collectedObjectives + LevelController.destroyedToys == LevelController.totalObjectives) {
				LevelController.Instance.CallShowResult ();
			}
		}
	}


}

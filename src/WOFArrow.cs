/*
 * Resolves a wheel-of-fortune spin. The arrow's trigger records the name of the last segment it
 * touched. Once the wheel's angular velocity is zero while WOFButton.isClicked is set, the
 * matching reward is granted and shown. One random amount from 1 to 4, picked at start, is used
 * for every reward kind. A reward matches only if the segment is named bombs, coins, diamonds,
 * none or ads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class WOFArrow : MonoBehaviour {

	public GameObject wheel;
	public GameObject wheelButton;
	public GameObject next;
	public Text textSeparator;
	public Text textAmount;

	public GameObject bombs;
	public GameObject coins;
	public GameObject diamonds;
	public GameObject none;
	public GameObject ads;

	private int randomNumber;
	private string onReward;

	// Use this for initialization
	private void Start () {
		// The integer overload excludes the upper bound, so the amount is 1 to 4.
		randomNumber = Random.Range (1, 5);
	}
	
	// Update is called once per frame
	private void Update () {
		// Resetting isClicked at the end makes this block run once per spin. The velocity must be
		// exactly zero.
		if (wheel.GetComponent<Rigidbody2D> ().angularVelocity == 0 && WOFButton.isClicked) {
			// Rewarded
			if (onReward == "bombs") {
				bombs.SetActive (true);
				// The bombs segment adds to the helps.fixclaw count, stored as a string.
				GameController.data ["helps"] ["fixclaw"] = (GameController.data ["helps"] ["fixclaw"].AsInt + randomNumber).ToString();
				ValueEvents.FixclawUpdateAction ();
			} else if (onReward == "coins") {
				coins.SetActive (true);
				GameController.data ["coins"] = (GameController.data ["coins"].AsInt + randomNumber).ToString ();
				ValueEvents.CoinsUpdateAction ();
			} else if (onReward == "diamonds") {
				diamonds.SetActive (true);
				IAP.CreditBalance (randomNumber);
				ValueEvents.DiamondsUpdateAction ();
			} else if (onReward == "none") {
				none.SetActive (true);
			} else if (onReward == "ads") {
				ads.SetActive (true);
			}

			// Popup behaviour
			wheelButton.SetActive (false);
			next.SetActive (true);

			// Particles
			if (onReward != "none" && onReward != "ads") {
				textSeparator.text = "x";
				textAmount.text = randomNumber.ToString ();
				// The effect plays at the bombs object's position, pulled to z -2.5.
				SpecialEffects.Instance.Result (new Vector3 (bombs.transform.position.x, bombs.transform.position.y, -2.5f));
				SoundEffects.Instance.ResultSound ();
			}	

			//Show rewarded ad
			if (onReward == "ads" && Advertisement.isSupported && Advertisement.isInitialized && Advertisement.IsReady ("rewardedVideo")) {
				Advertisement.Show ("rewardedVideo", new ShowOptions { 
					resultCallback = result => {

						//Ad completed with success
						if (result == ShowResult.Finished) {
							GameController.Instance.InstantiatePopUp ("Reward");
						}
					}
				});
			}

			// Other
			WOFButton.isClicked = false;
		}
	}


	// OnTriggerEnter2D
	private void OnTriggerEnter2D (Collider2D other) {
		// Each new trigger overwrites the last, so the reward is the last segment entered before
		// the wheel stops.
		onReward = other.gameObject.name;
	}
}

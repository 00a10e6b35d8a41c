/*
 * Grants a reward when the popup starts. If RewardAdvertisement is set, it grants 10 coins and
 * clears the flag so the bonus applies once. Otherwise it grants a random diamond, coin or
 * fix-claw reward. In both cases it then plays the result effect and sound.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class RewardPopUp : MonoBehaviour {
	public Text quantityText;
	public GameObject DiamondImg;
	public GameObject CoinImg;
	public GameObject BombImg;
	public GameObject GravityImg;
	public GameObject DecreaseImg;
	private int randomQuantity;
	private int randomReward;

	public static bool RewardAdvertisement;

	void Start(){
        if (RewardAdvertisement){
            CoinImg.SetActive (true);
            GameController.data["coins"] = (GameController.data["coins"].AsInt + 10).ToString();
            ValueEvents.CoinsUpdateAction();
            quantityText.text = "10";
            RewardAdvertisement = false;
		}else{
            RandomReward();
		}
		SpecialEffects.Instance.Result(new Vector3(0, 0, -2.5f));
        SoundEffects.Instance.ResultSound();
	}

	void RandomReward(){
		// Range excludes its upper bound, so the choice is 0, 1 or 2. Diamonds come out as 30 to
		// 49, and the other rewards as 1 or 2.
		randomReward = UnityEngine.Random.Range(0, 3);

		// Marks this level's bonus as shown in the saved data.
		GameController.data["stages"][GameController.currentStage]["levels"][GameController.currentLevel]["bonusShowed"] = "1";

		if (randomReward == 0){ //DIAMONDS
            randomQuantity = UnityEngine.Random.Range(30, 50);
			DiamondImg.SetActive (true);
            IAP.CreditBalance(randomQuantity);
            ValueEvents.DiamondsUpdateAction();
		}else if (randomReward == 1){ //COINS
            randomQuantity = UnityEngine.Random.Range(1, 3);
            CoinImg.SetActive(true);
            GameController.data["coins"] = (GameController.data["coins"].AsInt + randomQuantity).ToString();
            ValueEvents.CoinsUpdateAction();
		}else if (randomReward == 2){ //BOMB
            randomQuantity = UnityEngine.Random.Range(1, 3);
            // This reward is shown with the bomb image, but the amount is added to helps.fixclaw.
            BombImg.SetActive(true);
            GameController.data["helps"]["fixclaw"] = (GameController.data["helps"]["fixclaw"].AsInt + randomQuantity).ToString();
            ValueEvents.FixclawUpdateAction();
        }
		quantityText.text = randomQuantity.ToString();
	}
}

/*
 * Central singleton that holds the saved game state as a SimpleJSON tree in the static data field,
 * stored as one string under the "data" PlayerPrefs key. Other scripts read and change data
 * directly and call SaveData, and LoadData seeds it from startData on first run. Pop-ups are kept
 * as a stack: InstantiatePopUp pushes an object and a z value onto PopUps and ZIndexes,
 * DestroyPopUp pops both, and PopUpEvent fires after each change. backButton, bound to Escape,
 * unwinds that stack first and only then moves between screens through FadeScript. Start must run
 * before any pop-up call, since it creates both lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using UnityEngine.Advertisements;
using System;
public class GameController : MonoBehaviour {
	/// <summary>
	/// Set in Awake; the last GameController to wake replaces any earlier one.
	/// </summary>
	public static GameController Instance;


	public static bool isDevelopmentMode = true; 


	public static Screens currentScreen;
	public static JSONNode data;
	public static int currentStage;
	public static int currentLevel;
	public static string debugMessage = "sima";
	/// <summary>
	/// Z of the topmost pop-up, or 0 when none is open; backButton uses 0 to know the game may
	/// resume.
	/// </summary>
	public static float lastPopUpZIndex;
	public static List<float> ZIndexes;
	public static List<GameObject> PopUps;
	public static float shakeTime = 0.7f;
	/// <summary>
	/// Half-width, in world units, of the square that InClickedArea tests around the touch start.
	/// </summary>
	public static float ClickArea = 0.15f;
	public static bool soundsEnabled = true;
	public static bool draggingEnabled = true;

	public List<GameObject> Prefabs;

	/// <summary>
	/// ISO-8601 style UTC timestamp with milliseconds, used for lastTimeApplicationInactive.
	/// </summary>
	public static string timeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'";


	/// <summary>
	/// Default save: five stages of twelve levels each, with only the first stage unlocked and the
	/// first level of every stage unlocked. All numbers are stored as strings and read back with
	/// AsInt or AsFloat.
	/// </summary>
	string startData = "{\"coins\":\"10\",\"fullCoins\":\"10\",\"helps\":{\"fixclaw\":\"5\"},\"diamonds\":\"100\",\"totalStars\":\"0\",\"maxStageStars\":\"36\",\"stages\":[{\"stars\":\"0\",\"locked\":\"n\",\"levels\":[{\"locked\":\"n\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"}]},{\"stars\":\"0\",\"locked\":\"y\",\"levels\":[{\"locked\":\"n\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"}]},{\"stars\":\"0\",\"locked\":\"y\",\"levels\":[{\"locked\":\"n\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"}]},{\"stars\":\"0\",\"locked\":\"y\",\"levels\":[{\"locked\":\"n\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"}]},{\"stars\":\"0\",\"locked\":\"y\",\"levels\":[{\"locked\":\"n\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"},{\"locked\":\"y\",\"stars\":\"0\",\"bonusShowed\":\"0\"}]}],\"toyCollection\":{\"Star\":{\"counter\":\"0\"},\"Duck\":{\"counter\":\"0\"},\"Candy\":{\"counter\":\"0\"},\"CandyStick\":{\"counter\":\"0\"},\"Bear\":{\"counter\":\"0\"},\"Airplane\":{\"counter\":\"0\"},\"BaseBall\":{\"counter\":\"0\"},\"BasketBall\":{\"counter\":\"0\"},\"BombonCherry\":{\"counter\":\"0\"},\"BombonLemon\":{\"counter\":\"0\"},\"BombonBlueberry\":{\"counter\":\"0\"},\"BombonMint\":{\"counter\":\"0\"},\"Bus\":{\"counter\":\"0\"},\"CarRed\":{\"counter\":\"0\"},\"CarYellow\":{\"counter\":\"0\"},\"DiamondBig\":{\"counter\":\"0\"},\"DiamondSmallBlue\":{\"counter\":\"0\"},\"DiamondSmallRed\":{\"counter\":\"0\"},\"FootBall\":{\"counter\":\"0\"},\"Horse\":{\"counter\":\"0\"},\"Lolipop\":{\"counter\":\"0\"},\"Racket\":{\"counter\":\"0\"},\"Ring\":{\"counter\":\"0\"},\"Rocket\":{\"counter\":\"0\"},\"Rugby\":{\"counter\":\"0\"},\"Skateboard\":{\"counter\":\"0\"},\"TennisBall\":{\"counter\":\"0\"},\"Tractor\":{\"counter\":\"0\"},\"Ship\":{\"counter\":\"0\"},\"Crabe\":{\"counter\":\"0\"},\"GoldFish\":{\"counter\":\"0\"}},\"activities\":{\"facebookPageClicked\":\"n\",\"twitterPageClicked\":\"n\",\"rateUsClicked\":\"n\"},\"other\":{\"totalPlayedTime\":\"0\", \"lastTimeRateUsShowed\":\"\", \"lastTimeApplicationInactive\":\"\"}}";


	public static bool backDisabled = false;
	public delegate void PopUpDelegate();
	/// <summary>
	/// Raised after every push, pop or clear of the pop-up stack.
	/// </summary>
	public static event PopUpDelegate PopUpEvent;

	void Awake(){
		Instance = this;
		// Ads are initialized and data is loaded in Awake, so other scripts' Start methods can
		// read data.
		InitAds ();
		LoadData();
	}

	void InitAds(){
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
	}

	void OnLevelWasLoaded(){


	}


	// Use this for initialization
	void Start () {
		ZIndexes = new List<float>();
		PopUps = new List<GameObject>();
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			backButton ();
		}else if(Input.GetKeyDown(KeyCode.E)){
			SoundEffects.Instance.ClawDestroyedSound ();
			SpecialEffects.Instance.ClawDestroyed (new Vector3 (0f, 0f, -0.5f));
		}
	}
		
	public void backButton(){
		// Ignored during a fade transition or while backDisabled is set.
		if (currentScreen == Screens.Fade || backDisabled)
			return;


		// With pop-ups open, Back acts on the top pop-up. The branches are tried in order, so the
		// result and stage-unlocked cases win when they are the only pop-up.
		if (PopUps.Count > 0) {
			if (ResultScreen.isActive && PopUps.Count == 1) {
				Music.Instance.PlayStartMusic ();
				FadeScript.Instance.LevelLoader ("Stage" + currentStage);
			} else if (StageUnlockedPopup.isActive && PopUps.Count == 1) {
				StageUnlockedPopup.isActive = false;

				FadeScript.Instance.LevelLoader ("Stages");
			}else if (AddCoins.isActive && ShopSuccess.isActive) {
				// Two pops remove the success pop-up and the one beneath it. BuyCoins then retries
				// the coin purchase, which only goes through if the diamonds now cover the price.
				DestroyPopUp ();
				DestroyPopUp ();
				AddCoins.BuyCoins ();
				LevelPopups.Instance.Show ();
			}else if(FixClaw.Instance != null && ShopSuccess.isActive){
				// The claw, toy and time purchases follow the same pattern: close the success
				// pop-up, clear its flag, then rerun the pending action.
				DestroyPopUp();
				ShopSuccess.isActive = false;
				FixClaw.Instance.FixClawAction();
			
			}else if(FixToys.Instance != null && ShopSuccess.isActive){
				DestroyPopUp();
				ShopSuccess.isActive = false;
				FixToys.Instance.FixToysButton();
			}else if(BuyTime.Instance != null && ShopSuccess.isActive){
				DestroyPopUp();
				ShopSuccess.isActive = false;
				BuyTime.Instance.BuyTimeAction();
			}
			else {
				DestroyPopUp ();
				// Gameplay resumes only once the last pop-up is gone, which DestroyPopUp signals
				// by resetting lastPopUpZIndex to 0.
				if (currentScreen == Screens.Play && lastPopUpZIndex == 0f) {
					Time.timeScale = 1f;
					EveryplayHelper.ResumeEveryplay ();
					ControlsManager.Instance.SetControlsEnabledState (true);
				}
			}


			SoundEffects.Instance.PlayClick ();
		} else if (currentScreen == Screens.MainMenu) {
			SoundEffects.Instance.PlayClick ();
			// Saves before quitting, so the latest state reaches PlayerPrefs.
			SaveData ();
			Application.Quit ();
		} else if(currentScreen == Screens.Stages){
			SoundEffects.Instance.PlayClick ();
			FadeScript.Instance.LevelLoader ("MainMenu");
		}else if(currentScreen == Screens.Options){
			SoundEffects.Instance.PlayClick ();
			FadeScript.Instance.LevelLoader ("MainMenu");
		}else if(currentScreen == Screens.Credits){
			SoundEffects.Instance.PlayClick ();
			FadeScript.Instance.LevelLoader ("Options");
		}else if(currentScreen == Screens.LevelsInputHandler){
			SoundEffects.Instance.PlayClick ();
			FadeScript.Instance.LevelLoader ("Stages");
		}else if(currentScreen == Screens.Play){
			// In play with no pop-up open, Back pauses: recording and controls stop and the Pause
			// pop-up opens. timeScale is set to 0 only after the pop-up is created.
			EveryplayHelper.PauseEveryplay();
			ControlsManager.Instance.SetControlsEnabledState (false);
			Target.SetAction (Target.Actions.CurrentStates);
			InstantiatePopUp ("Pause");
			Time.timeScale = 0f;
		
		}
	}

	public void LoadData(){
	
		// An existing save wins over startData; a new install parses startData and writes it at
		// once.
		if (PlayerPrefs.HasKey ("data")) {
			string source = PlayerPrefs.GetString ("data");
			data = JSON.Parse (source);

		} else {
			data = JSON.Parse (startData);
			SaveData ();
		}

		// The first three stages are unlocked on every load, whatever the save holds.
		data ["stages"] [0] ["locked"] = "n";
		data ["stages"] [1] ["locked"] = "n";
		data ["stages"] [2] ["locked"] = "n";
	}

	public void SaveData(){
		string saveString = data.ToString ();
		PlayerPrefs.SetString ("data", saveString);
		PlayerPrefs.Save ();
	}

	public void ResetData(){
		// The coin and diamond balances survive a reset: they are copied out, the save is deleted
		// and rebuilt from startData, then they are written back.
		string coins = data ["coins"].Value;
		string dias = data ["diamonds"].Value;

		PlayerPrefs.DeleteKey ("data");
		LoadData();

		data ["coins"] = coins;
		data ["diamonds"] = dias;

		SaveData ();

		CoinTimer.Instance.CheckFullCoins ();
	}

	public void UnlockContent(){
		// Unlocks all five stages and every level, then relocks levels 1 onward of stage 4, so
		// only its first level is open.
		data ["stages"] [0] ["locked"] = "n";
		data ["stages"] [1] ["locked"] = "n";
		data ["stages"] [2] ["locked"] = "n";
		data ["stages"] [3] ["locked"] = "n";
		data ["stages"] [4] ["locked"] = "n";

		// The loop bound is taken from stage 0, so all stages are assumed to have the same level
		// count.
		for (int j = 0; j < data ["stages"][0]["levels"].Count; j++) {
			data ["stages"] [0] ["levels"] [j] ["locked"] = "n";
			data ["stages"] [1] ["levels"] [j] ["locked"] = "n";
			data ["stages"] [2] ["levels"] [j] ["locked"] = "n";
			data ["stages"] [3] ["levels"] [j] ["locked"] = "n";
			data ["stages"] [4] ["levels"] [j] ["locked"] = "n";
		}
		for (int j = 1; j < data ["stages"][0]["levels"].Count; j++) {
			data ["stages"] [4] ["levels"] [j] ["locked"] = "y";
		}

		// Refills coins to fullCoins and sets diamonds to 5000; these edits stay in memory until a
		// later SaveData.
		data ["coins"] = data ["fullCoins"].Value;
		data ["diamonds"] = "5000";

		CoinTimer.Instance.CheckFullCoins ();
	}
	
	public void InstantiatePopUp(string name){
		float zind = -1.0f;

		// Z values step down by one per open pop-up (-1, then -2, then -3), so each new pop-up
		// gets a lower z than the one below it.
		if (ZIndexes.Count == 0) {
			ZIndexes.Add (zind);
		} else {
			zind = ZIndexes [ZIndexes.Count - 1] - 1.0f;
			ZIndexes.Add (zind);
		}

		int index = -1;
		int i = 0;
		// A prefab in the Prefabs list with a matching name is used first; otherwise the name is
		// loaded as a Resources path, such as "Shop/BuyDiamonds".
		foreach (GameObject obj in Prefabs) {
			if (obj.name == name) {
				index = i;
				break;
			}
			i++;

		}
			

		GameObject popUp;
		if (index == -1) {
			popUp = (GameObject)Instantiate (Resources.Load (name));
		} else {
			popUp = Instantiate (Prefabs [index]);
		}

	

		popUp.transform.position = new Vector3(0f, 0f, zind);


		PopUps.Add (popUp);
		lastPopUpZIndex = zind;
		SoundEffects.Instance.PopUpSound ();


		if (PopUpEvent != null) {
			PopUpEvent ();
		}
	}

	/// <summary>
	/// Pops the top pop-up. The caller must make sure one is open, since RemoveAt throws on an
	/// empty list.
	/// </summary>
	public void DestroyPopUp(){
		//destroy last PopUp
		ZIndexes.RemoveAt (ZIndexes.Count - 1);
		Destroy(PopUps[PopUps.Count - 1]);
		PopUps.RemoveAt (PopUps.Count - 1);

		if (ZIndexes.Count == 0) {
			lastPopUpZIndex = 0.0f;
		} else {
			lastPopUpZIndex = ZIndexes [ZIndexes.Count - 1];
		}

		if (PopUpEvent != null) {
			PopUpEvent ();
		}
	}

	public void RemoveAllPopUps(){
		// Empties both lists and resets the top z without calling Destroy on the pop-ups, and
		// restores normal time scale.
		ZIndexes.Clear ();
		PopUps.Clear ();
		lastPopUpZIndex = 0.0f;
		Time.timeScale = 1f;

		if (PopUpEvent != null) {
			PopUpEvent ();
		}
	}

	public static bool InClickedArea(){
		Vector3 clickedPosition = SwipeDetector.startPos;
		Vector3 currentPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);

		// True when the pointer is within ClickArea of the touch start on both axes. For example,
		// with a start of (1, 1), a pointer at (1.1, 0.9) passes, while (1.2, 1) fails because 0.2
		// > 0.15.
		if (currentPosition.x >= clickedPosition.x - ClickArea && 
			currentPosition.x <= clickedPosition.x + ClickArea &&
			currentPosition.y >= clickedPosition.y - ClickArea &&
			currentPosition.y <= clickedPosition.y + ClickArea) {

			return true;
		} else {
			return false;
		}
	}

	public void OnApplicationQuit(){
		// Time.time is the scaled time of this session, so each quit adds it to the stored total;
		// periods with timeScale 0 add nothing.
		float totalPlayedTime = data ["other"] ["totalPlayedTime"].AsFloat + Time.time;
		data ["other"]["totalPlayedTime"] = totalPlayedTime.ToString();

		AnalyticsController.ApplicationQuit (totalPlayedTime);

		data ["other"] ["lastTimeApplicationInactive"] = System.DateTime.UtcNow.ToString (timeFormat);
		SaveData ();
	}

	public void OnApplicationPause (bool pause){
		if (pause == true) {
			// Going to the background, by pause or by losing focus, stamps the UTC time and saves.
			data ["other"] ["lastTimeApplicationInactive"] = System.DateTime.UtcNow.ToString (timeFormat);
			SaveData ();
		}
	}

	void OnApplicationFocus (bool focus){
		if (focus == false) {
			data ["other"] ["lastTimeApplicationInactive"] = System.DateTime.UtcNow.ToString (timeFormat);
			SaveData ();
		

		}
	}


}

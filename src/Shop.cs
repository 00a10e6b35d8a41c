/*
 * Drives every button of the shop popup, with one enum value per button. A tap counts only when it
 * ends near where the swipe began; CheckAction then runs that button's action. Diamond packs go
 * through IAP for real money, coin and fix-claw packs are paid from the diamond balance, and tabs
 * scroll the shop. A pack the player cannot afford opens the BuyDiamonds popup with the shortfall.
 */
using UnityEngine;
using System;
using SimpleJSON;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
	public enum Actions {Diamonds0, Diamonds1, Diamonds2, Diamonds3, Coins0, Coins1, Coins2, Coins3, FixClaw0, FixClaw1, FixClaw2, FixClaw3, Tab0, Tab1, Tab2, TabsHolder};
	public Actions Action;

	public const float diamonds0Price = 0.99f;
	public const float diamonds1Price = 1.99f;
	public const float diamonds2Price = 2.99f;
	public const float diamonds3Price = 5.99f;

	/// <summary>
	/// Diamonds each pack grants. ShopBuyDiamonds compares the shortfall against these, and
	/// IAP.ProcessPurchase credits the same amounts, so keep them equal.
	/// </summary>
	public const int diamonds0Gain = 300;
	public const int diamonds1Gain = 700;
	public const int diamonds2Gain = 1600;
	public const int diamonds3Gain = 5000;

	/// <summary>
	/// Coin and fix-claw packs are paid in diamonds at these prices and grant the matching Gain
	/// amount.
	/// </summary>
	public const int coins0Price = 250;
	public const int coins1Price = 550;
	public const int coins2Price = 1200;
	public const int coins3Price = 3000;

	public const int coins0Gain = 10;
	public const int coins1Gain = 25;
	public const int coins2Gain = 55;
	public const int coins3Gain = 240;

	public const int fixclaw0Price = 250;
	public const int fixclaw1Price = 550;
	public const int fixclaw2Price = 1200;
	public const int fixclaw3Price = 3000;

	public const int fixclaw0Gain = 5;
	public const int fixclaw1Gain = 40;
	public const int fixclaw2Gain = 85;
	public const int fixclaw3Gain = 250;

	void Start(){
		if (Action == Actions.TabsHolder){
			Vector3 pos = transform.position;
			// Pins the tab row 0.56 world units below the top edge of the main camera's view,
			// whatever the screen's aspect.
			pos.y = Camera.main.ViewportToWorldPoint (new Vector3 (0, 1, 0)).y - 0.56f;
			transform.position =  pos;
		}
	}

	void OnMouseUpAsButton(){
		// A release far from the swipe start counts as a swipe and is ignored, unless no swipe
		// detector exists, in which case every tap counts.
		if (ClickArea () || SwipeDetector.numOfSwipeDetectors == 0){
			CheckAction ();
		}
	}

	/// <summary>
	/// Tests a square of half-width GameController.ClickArea around the swipe start. With start (0,
	/// 0) and ClickArea 0.2, a release at (0.15, -0.1) is a click, but one at (0.3, 0) is not.
	/// </summary>
	bool ClickArea(){
		Vector3 startPos = SwipeDetector.startPos;
		Vector3 clickPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		if (clickPos.x >= startPos.x - GameController.ClickArea && clickPos.x <= startPos.x + GameController.ClickArea && clickPos.y >= startPos.y - GameController.ClickArea && clickPos.y <= startPos.y + GameController.ClickArea){
			return true;
		}
		return false;
	}

	void CheckAction(){
		if (Action == Actions.Diamonds0){
            if (IAP.IsInitialized())
            {
                // ShopSuccess.Action is set before purchasing so that the Success popup opened by
                // ProcessPurchase shows diamonds. InitiatePurchase may still do nothing, for
                // example while another purchase is pending.
                ShopSuccess.Action = ShopSuccess.Actions.Diamonds;
                IAP.InitiatePurchase("diamonds0");
            }
            else
            {
                GameController.Instance.InstantiatePopUp("Shop/Failed");
            }
		}else if (Action == Actions.Diamonds1){
            if (IAP.IsInitialized()){
                ShopSuccess.Action = ShopSuccess.Actions.Diamonds;
                IAP.InitiatePurchase("diamonds1");
            }else{
                GameController.Instance.InstantiatePopUp("Shop/Failed");
            }
		}else if (Action == Actions.Diamonds2){
            if (IAP.IsInitialized()){
                ShopSuccess.Action = ShopSuccess.Actions.Diamonds;
                IAP.InitiatePurchase("diamonds2");
            }else{
                GameController.Instance.InstantiatePopUp("Shop/Failed");
            }
		}else if (Action == Actions.Diamonds3){
            if (IAP.IsInitialized())
            {
                ShopSuccess.Action = ShopSuccess.Actions.Diamonds;
                IAP.InitiatePurchase("diamonds3");
            }
            else
            {
                GameController.Instance.InstantiatePopUp("Shop/Failed");
            }
		}else if (Action == Actions.Coins0){
			// An affordable pack is debited first, which already saves. The gain is then added and
			// saved again so it persists: 300 diamonds buying Coins0 leaves 50 diamonds and adds
			// 10 coins. Both value events refresh the coin and diamond displays.
			if (GameController.data["diamonds"].AsInt >= coins0Price){
				IAP.DebitBalance (coins0Price);
				GameController.data["coins"] = (GameController.data["coins"].AsInt + coins0Gain).ToString();
				ValueEvents.CoinsUpdateAction ();
				ValueEvents.DiamondsUpdateAction ();
				GameController.Instance.SaveData ();
                ShopSuccess.Action = ShopSuccess.Actions.Coins;
                GameController.Instance.InstantiatePopUp("Shop/Success");
			}else{
				BuyDiamonds (coins0Price);
			}
		}else if (Action == Actions.Coins1){
			if (GameController.data["diamonds"].AsInt >= coins1Price){
				IAP.DebitBalance (coins1Price);
				GameController.data["coins"] = (GameController.data["coins"].AsInt + coins1Gain).ToString();
				ValueEvents.CoinsUpdateAction ();
				ValueEvents.DiamondsUpdateAction ();
				GameController.Instance.SaveData ();
                ShopSuccess.Action = ShopSuccess.Actions.Coins;
                GameController.Instance.InstantiatePopUp("Shop/Success");
			}else{
				BuyDiamonds (coins1Price);
			}
		}else if (Action == Actions.Coins2){
			if (GameController.data["diamonds"].AsInt >= coins2Price){
				IAP.DebitBalance (coins2Price);
				GameController.data["coins"] = (GameController.data["coins"].AsInt + coins2Gain).ToString();
				ValueEvents.CoinsUpdateAction ();
				ValueEvents.DiamondsUpdateAction ();
				GameController.Instance.SaveData ();
                ShopSuccess.Action = ShopSuccess.Actions.Coins;
                GameController.Instance.InstantiatePopUp("Shop/Success");
			}else{
				BuyDiamonds (coins2Price);
			}
		}else if (Action == Actions.Coins3){
			if (GameController.data["diamonds"].AsInt >= coins3Price){
				IAP.DebitBalance (coins3Price);
				GameController.data["coins"] = (GameController.data["coins"].AsInt + coins3Gain).ToString();
				ValueEvents.CoinsUpdateAction ();
				ValueEvents.DiamondsUpdateAction ();
				GameController.Instance.SaveData ();
                ShopSuccess.Action = ShopSuccess.Actions.Coins;
                GameController.Instance.InstantiatePopUp("Shop/Success");
			}else{
				BuyDiamonds (coins3Price);
			}
		}else if (Action == Actions.FixClaw0){
			if (GameController.data["diamonds"].AsInt >= fixclaw0Price){
				IAP.DebitBalance (fixclaw0Price);
				GameController.data["helps"]["fixclaw"] = (GameController.data["helps"]["fixclaw"].AsInt + fixclaw0Gain).ToString();
				ValueEvents.FixclawUpdateAction ();
				ValueEvents.DiamondsUpdateAction ();
				GameController.Instance.SaveData ();
                ShopSuccess.Action = ShopSuccess.Actions.Fixclaw;
                GameController.Instance.InstantiatePopUp("Shop/Success");
			}else{
				BuyDiamonds (fixclaw0Price);
			}
		}else if (Action == Actions.FixClaw1){
			if (GameController.data["diamonds"].AsInt >= fixclaw1Price){
				IAP.DebitBalance (fixclaw1Price);
				GameController.data["helps"]["fixclaw"] = (GameController.data["helps"]["fixclaw"].AsInt + fixclaw1Gain).ToString();
				ValueEvents.FixclawUpdateAction ();
				ValueEvents.DiamondsUpdateAction ();
				GameController.Instance.SaveData ();
                ShopSuccess.Action = ShopSuccess.Actions.Fixclaw;
                GameController.Instance.InstantiatePopUp("Shop/Success");
			}else{
				BuyDiamonds (fixclaw1Price);
			}
		}else if (Action == Actions.FixClaw2){
			if (GameController.data["diamonds"].AsInt >= fixclaw2Price){
				IAP.DebitBalance (fixclaw2Price);
				GameController.data["helps"]["fixclaw"] = (GameController.data["helps"]["fixclaw"].AsInt + fixclaw2Gain).ToString();
				ValueEvents.FixclawUpdateAction ();
				ValueEvents.DiamondsUpdateAction ();
				GameController.Instance.SaveData ();
                ShopSuccess.Action = ShopSuccess.Actions.Fixclaw;
                GameController.Instance.InstantiatePopUp("Shop/Success");
			}else{
				BuyDiamonds (fixclaw2Price);
			}
		}else if (Action == Actions.FixClaw3){
			if (GameController.data["diamonds"].AsInt >= fixclaw3Price){
				IAP.DebitBalance (fixclaw3Price);
				GameController.data["helps"]["fixclaw"] = (GameController.data["helps"]["fixclaw"].AsInt + fixclaw3Gain).ToString();
				ValueEvents.FixclawUpdateAction ();
				ValueEvents.DiamondsUpdateAction ();
				GameController.Instance.SaveData ();
                ShopSuccess.Action = ShopSuccess.Actions.Fixclaw;
                GameController.Instance.InstantiatePopUp("Shop/Success");
			}else{
				BuyDiamonds (fixclaw3Price);
			}
		}else if (Action == Actions.Tab0){
			// Tabs scroll the shop to destination indexes 0 to 2; ObjectivePU also uses index 2,
			// for Bomb.
			ShopInputHandler.Instance.destPos = ShopInputHandler.destValues [0];
			ShopInputHandler.Instance.NavPointPos ();
		}else if (Action == Actions.Tab1){
			ShopInputHandler.Instance.destPos = ShopInputHandler.destValues [1];
			ShopInputHandler.Instance.NavPointPos ();
		}else if (Action == Actions.Tab2){
			ShopInputHandler.Instance.destPos = ShopInputHandler.destValues [2];
			ShopInputHandler.Instance.NavPointPos ();
		}
        // Runs for every action that passed the click test, including failed purchases and the tab
        // holder.
        AnalyticsController.ShopItemPressed(Action.ToString());
    }

	/// <summary>
	/// The shortfall must be set before the popup opens, because ShopBuyDiamonds reads it in Start.
	/// For example, price 1200 with 450 diamonds gives 750, which selects the 1600-diamond pack.
	/// </summary>
	void BuyDiamonds(int price){
		int required = price - GameController.data["diamonds"].AsInt;
		ShopBuyDiamonds.required = required;
		GameController.Instance.InstantiatePopUp ("Shop/BuyDiamonds");
	}
}

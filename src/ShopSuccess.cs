/*
 * Shows a purchase confirmation whose title and icon are chosen once in Start from the static
 * Action, so Action must be set before the object starts. isActive follows the enabled state so
 * other code can test it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSuccess : MonoBehaviour {
	
	public enum Actions {Coins,Fixclaw,Diamonds}
	public static Actions Action;

	public Text titleText;

	public GameObject DiamondImg;
	public GameObject CoinImg;
	public GameObject FixclawImg;

	public static bool isActive = false;
	
	void Start ()
	{
		if(Action == Actions.Diamonds){
			titleText.text = "Diamonds added";
			DiamondImg.SetActive(true);
		}
		else if(Action == Actions.Coins){
			titleText.text = "Coins added";
			CoinImg.SetActive(true);
		}
		else if(Action == Actions.Fixclaw){
			titleText.text = "Fix claw added";	
			FixclawImg.SetActive(true);
		}
	}
	
	void OnEnable(){
		isActive = true;
	}
	
	void OnDisable(){
		isActive = false;
	}
}

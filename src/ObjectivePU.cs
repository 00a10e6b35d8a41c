/*
 * Tapping a power-up icon opens the Shop popup, unless a shop is already open, and scrolls it to
 * that power-up's section; Bomb, Gravity and Decrease use destination indexes 2, 3 and 4.
 */
using UnityEngine;

public class ObjectivePU : MonoBehaviour {
	public enum Actions {Bomb, Gravity, Decrease};
	public Actions Action;
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

	void OnMouseUpAsButton(){
		if (ShopInputHandler.Instance == null){
			// The next lines read ShopInputHandler.Instance, so this call must have created it.
			GameController.Instance.InstantiatePopUp ("Shop");
			if (Action == Actions.Bomb){
				ShopInputHandler.Instance.destPos = ShopInputHandler.destValues [2];
			}else if (Action == Actions.Gravity){
				ShopInputHandler.Instance.destPos = ShopInputHandler.destValues [3];
			}else if (Action == Actions.Decrease){
				ShopInputHandler.Instance.destPos = ShopInputHandler.destValues [4];
			}
			ShopInputHandler.Instance.NavPointPos ();
		}
	}
}

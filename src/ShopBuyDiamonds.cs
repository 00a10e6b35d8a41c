/*
 * Shows the smallest diamond pack whose gain exceeds the shortfall, so required 299 shows g0, 300
 * shows g1, and 1600 or more shows g3; isActive lets IAP close this popup.
 */
using UnityEngine;

public class ShopBuyDiamonds : MonoBehaviour {
	public static int required;
	public GameObject g0, g1, g2, g3;

	public static bool isActive = false;

	// Use this for initialization
	void Start ()
    {
        isActive = true;
        if (required < Shop.diamonds0Gain) {
			g0.SetActive (true);
		}else if (required < Shop.diamonds1Gain) {
			g1.SetActive (true);
		}else if (required < Shop.diamonds2Gain) {
			g2.SetActive (true);
		}else{
			g3.SetActive (true);
		}
	}
	// Update is called once per frame
	void Update () {}

    void OnDisable()
    {
        isActive = false;
    }
}

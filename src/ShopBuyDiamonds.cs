using UnityEngine;

public class ShopBuyDiamonds : MonoBehaviour {
	public static int required;
	public GameObject g0, g1, g2, g3;

	public static bool isActive = false;

	// Use this for initialization
	void Start ()
    {
        isActive = true;
        if (required < 300) {
			g0.SetActive (true);
		}else if (required < 700) {
			g1.SetActive (true);
		}else if (required < 1600) {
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

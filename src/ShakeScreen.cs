using UnityEngine;

/// <summary>
/// Static fields let any script start a shake by setting shakeTime.
/// </summary>
public class ShakeScreen : MonoBehaviour {

    public static float shakeTime;
    public static float shakeAmount = 0.1f;
    public static float decreaseFactor = 1;

    public static Vector3 oldPos;

    // Use this for initialization
    void Start () {
        takeCameraPosition();
	}
	
	// Update is called once per frame
	void Update () {
        if (shakeTime > 0)
        {
            Vector3 tempPos = oldPos + Random.insideUnitSphere * shakeAmount;
            // The z is forced to -10 so the random offset never moves the camera along the view
            // axis.
            tempPos.z = -10;
            Camera.main.transform.localPosition = tempPos;
            shakeTime -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            // Clamps a negative remainder to 0 and puts the camera back at oldPos.
            shakeTime = 0;
            Camera.main.transform.localPosition = oldPos;
        }
	}

    public static void takeCameraPosition()
    {
        oldPos = Camera.main.transform.localPosition;
    }
}

/*
 * Regenerates coins over real time. Each coinTime seconds adds one coin to the saved data until it
 * reaches fullCoins. On start, focus or resume, Timer resets the countdown, seeds the frame clock
 * and lets InitCheck credit whole coins for the time since the stored inactive stamp. CallTimer
 * then starts counting if coins are below the cap. Update drains timeLeft every frame and
 * refreshes textTime, which reads "Full" whenever no countdown is running.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class CoinTimer : MonoBehaviour
{

    public static float coinTime = 300;

    private float timeLeft;
    private float seconds;
    private float minutes;
    [HideInInspector]
    public string textTime;

    /// <summary>
    /// Frame delta from realtimeSinceStartup, which Time.timeScale does not affect, so the
    /// countdown keeps running while the game is paused.
    /// </summary>
    private float myDeltaTime;
    private float lastTime;

    [HideInInspector]
    public bool counting = false;

    //NOTE: Singleton
    public static CoinTimer Instance;

    void Awake() {
        Instance = this;
    }

    void Start() {
        Timer();
    }

    void OnApplicationFocus(bool focus) {
        if (focus) {
            Timer();
        }
    }

    public void OnApplicationPause(bool pause) {
        //NOTE: Only when resuming as first Pause event is called before focus event (first pause, then focus)
        if (!pause) {
            Timer();
        }
    }

    void Timer() {
        ResetData();

        // Seeds the last frame's time with now, so the first Update after a start or a resume
        // does not subtract the time spent away, which InitCheck has already credited.
        lastTime = Time.realtimeSinceStartup;
        InitCheck();
        CallTimer();
    }

    void Update() {
        myDeltaTime = Time.realtimeSinceStartup - lastTime;
        lastTime = Time.realtimeSinceStartup;

        if (counting) {
            UpdateData();

            if (timeLeft <= 0) {
                // After the coin is added, the countdown restarts at coinTime, and CheckFullCoins
                // stops counting if that coin reached the cap.
                GameController.data["coins"] = (GameController.data["coins"].AsInt + 1).ToString();
                ValueEvents.CoinsUpdateAction();

                ResetData();
                CheckFullCoins();
            }
        }
    }
    public void InitCheck() {
        DateTime timeInactive;
        // The credit is skipped when coins are already full or the stored stamp fails to parse; in
        // the full case CheckFullCoins also stops counting.
        if (!Instance.CheckFullCoins() && DateTime.TryParseExact(GameController.data["other"]["lastTimeApplicationInactive"].Value, GameController.timeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out timeInactive)) {
            // Only whole intervals count: 1000 s away with coinTime 300 gives 3 coins, and the
            // clamp keeps the result between the current count and fullCoins, so 4 coins with a
            // cap of 5 becomes 5.
            int coins = (int)(DateTime.UtcNow.Subtract(timeInactive).TotalSeconds / coinTime);
            GameController.data["coins"] = Mathf.Clamp(GameController.data["coins"].AsFloat + coins, GameController.data["coins"].AsFloat, GameController.data["fullCoins"].AsFloat).ToString();
            GameController.data["other"]["lastTimeApplicationInactive"] = DateTime.UtcNow.ToString(GameController.timeFormat);
        }
    }
    public void CallTimer() {
        if (GameController.data["coins"].AsInt < GameController.data["fullCoins"].AsInt) {
            counting = true;
        }
    }
    void UpdateData() {
        timeLeft -= myDeltaTime;
        // For timeLeft 125.4, seconds is 5 and minutes is 2, shown as "2:05".
        seconds = ((int)(timeLeft % 60f));
        minutes = ((int)(timeLeft / 60f));
        textTime = string.Format("{0:0}:{1:00}", minutes, seconds);
    }
    public void ResetData() {
        timeLeft = coinTime;
        seconds = minutes = 0;
        textTime = "Full";
    }
    public bool CheckFullCoins() {
        bool full = false;
        if (GameController.data["coins"].AsInt >= GameController.data["fullCoins"].AsInt) {
            counting = false;
            ResetData();
            full = true;
        }
        return full;
    }
}

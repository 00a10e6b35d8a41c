/*
 * Runs the level countdown when the level uses the timer constraint; otherwise the object disables
 * itself in Awake. A coroutine ticks once a second, showing the time left and filling the chart by
 * 1/constraintValue. When the chart is full, it shows the BuyTime popup, disables controls and
 * sets Time.timeScale to 0. ResetCounter restores the full time and an empty chart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelTimer : MonoBehaviour
{
    //NOTE: Singleton
    public static LevelTimer Instance;

    Image imgTimer;
    float currentTimer;

    [HideInInspector]
    public bool isPopUpShowed;

    public GameObject TimerChart;
    public Text TimerText;

    [HideInInspector]
    public int timesBuyTimeWasShowed;

    void Awake() {
        Instance = this;
        if (LevelController.constraintType != LevelSellect.ConstraintType.timer) {
            this.gameObject.SetActive(false);
        }
    }

	// Use this for initialization
	void Start ()
    {
        imgTimer = TimerChart.GetComponent<Image>();
        ResetCounter();
        StartCoroutine(UpdateTime());
	}

    IEnumerator UpdateTime() {
        if (!isPopUpShowed && !LevelController.Instance.resultShowed) {
            if (imgTimer.fillAmount < 1) {
                // With 65 seconds left the text reads "1:05"; a zero is padded whenever the
                // remainder is below 10.
                TimerText.text = ((int)(currentTimer/60f)).ToString() + ":"
                    + (currentTimer%60f < 10 ? "0" : string.Empty)
                    + (currentTimer%60f);
                imgTimer.fillAmount += 1f / LevelController.constraintValue;
            } else {
                isPopUpShowed = true;
                LevelController.Instance.lastTimeFixPopupShowed = Time.timeSinceLevelLoad;
                ControlsManager.Instance.SetControlsEnabledState(false);
                GameController.Instance.InstantiatePopUp("BuyTime");

                // WaitForSeconds uses scaled time, so with timeScale 0 the loop stays suspended
                // until the scale is restored.
                Time.timeScale = 0;
            }
        }
        yield return new WaitForSeconds(1);
        currentTimer--;
        StartCoroutine(UpdateTime());
    }

    public void ResetCounter() {
        currentTimer = LevelController.constraintValue;
        imgTimer.fillAmount = 0;
        isPopUpShowed = false;
    }

    void OnDisable() {
        Instance = null;
    }
}

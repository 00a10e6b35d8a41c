/*
 * Drives level-to-level flow and the popups around it, using the static levelNext and levelRestart
 * flags that Start reads when this object starts. When levelNext is set it moves to the next
 * level, or unlocks the next stage once a stage's levels run out. Show finds the chosen level's
 * LevelSellect child and copies its constraint and type into LevelController. It then opens the
 * Objective popup if coins remain, or the AddCoins popup if not. RateUs, LevelBonus and the static
 * stage helpers all key off GameController.currentStage, GameController.currentLevel and the
 * entries in GameController.data.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.Globalization;

public class LevelPopups : MonoBehaviour
{
    /// <summary>
    /// Read by Start; levelNext is checked first, so it wins when both flags are set.
    /// </summary>
    public static bool levelRestart;
    public static bool levelNext;

    /// <summary>
    /// Bonus kind of the level found by GetLevelData; LevelBonus branches on it.
    /// </summary>
    private LevelSellect.levelType lvlType;

    public static LevelPopups Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (levelNext)
        {
            // Stage index 4 with any level index of 0 or more goes straight to MoreLevelsSoon,
            // before the level or stage steps below run.
            if (GameController.currentStage == 4 && GameController.currentLevel + 1 > 0)
            {
                levelNext = false;
                GameController.Instance.InstantiatePopUp("MoreLevelsSoon");
                return;
            }

            // Level index 11 is the last one in a stage. Below it, the index is raised before Show
            // so GetLevelData picks up the next level. At 11, the next stage is unlocked only if
            // it passes StageCanBeUnlocked, and StagesInputHandler.destPosIndex is set to it.
            if (GameController.currentLevel < 11)
            {
                GameController.currentLevel++;
                Show();
            }
            else if (GameController.currentStage + 1 < GameController.data["stages"].Count)
            {
                if (StageCanBeUnlocked(GameController.currentStage + 1))
                {
                    StagesInputHandler.destPosIndex = GameController.currentStage + 1;
                    StageUnlockAction(GameController.currentStage + 1, true);
                }
            }
            else
            {
                levelNext = false;
                GameController.Instance.InstantiatePopUp("MoreLevelsSoon");
            }
        }
        else if (levelRestart)
        {
            levelRestart = false;

            Show();
        }

    }

    /// <summary>
    /// Scans direct children, each expected to hold a LevelSellect on its first child, and copies
    /// the entry that matches the current stage and level. With no match, the previous constraint
    /// and type stay as they were.
    /// </summary>
    private void GetLevelData()
    {
        foreach (Transform child in transform)
        {
            LevelSellect ls = child.GetChild(0).GetComponent<LevelSellect>();

            if (ls != null)
            {
                if (ls.stageNumber == GameController.currentStage && ls.levelNumber == GameController.currentLevel)
                {
                    LevelController.constraintValue = ls.constraintValue;
                    LevelController.constraintType = ls.constraintType;
                    lvlType = ls.lvlType;
                    break;
                }
            }
        }
    }

    public void Show()
    {
		GetLevelData();

		// With 0 coins or fewer the objective is not shown, AddCoins opens instead and RateUs is
		// not reached.
		if (GameController.data ["coins"].AsInt > 0)
		{		
			Target.SetAction (Target.Actions.ShowAll);
			GameController.Instance.InstantiatePopUp ("Objective");

			RateUs ();
		} else {
			GameController.Instance.InstantiatePopUp ("AddCoins");
		}
    }

    /// <summary>
    /// Acts only on the next-level path and clears levelNext there. The popup needs Time.time above
    /// 600 seconds since startup, plus either no stored show time or one more than a day old. For
    /// example, if it was shown at 10:00 UTC, it can only appear again after 10:00 UTC the next
    /// day.
    /// </summary>
    private void RateUs()
    {
        if (levelNext)
        {
            levelNext = false;
            if (GameController.data["activities"]["rateUsClicked"].Value == "n")
            {
                // SHOW RATE US POPUP    
                if (GameController.data["other"]["lastTimeRateUsShowed"].Value == string.Empty &&
                    Time.time > 600)
                {
                    GameController.Instance.InstantiatePopUp("RateUs");
                    // The stored time is UTC in timeFormat and is read back as UTC.
                    GameController.data["other"]["lastTimeRateUsShowed"] = DateTime.UtcNow.ToString(GameController.timeFormat);
                }
                else if (GameController.data["other"]["lastTimeRateUsShowed"].Value != string.Empty)
                {
                    if (DateTime.UtcNow.Subtract(DateTime.ParseExact(GameController.data["other"]["lastTimeRateUsShowed"].Value, GameController.timeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal)).TotalDays > 1
                        && Time.time > 600)
                    {
                        GameController.Instance.InstantiatePopUp("RateUs");
                        GameController.data["other"]["lastTimeRateUsShowed"] = DateTime.UtcNow.ToString(GameController.timeFormat);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs only while the level's bonusShowed value is "0". An ads level plays an ad only when the
    /// ad service is supported, initialized and ready, and levelType.none does nothing.
    /// </summary>
    public void LevelBonus()
    {        

        if (GameController.data["stages"][GameController.currentStage]["levels"][GameController.currentLevel]["bonusShowed"].Value == "0")
        {
            if (lvlType == LevelSellect.levelType.ads)
            {
                if (Advertisement.isSupported && Advertisement.isInitialized && Advertisement.IsReady())
                {
                    Advertisement.Show();
                }
            }
            else if (lvlType == LevelSellect.levelType.reward)
            {
                GameController.Instance.InstantiatePopUp("Reward");
            }
            else if (lvlType == LevelSellect.levelType.wheel)
            {
                GameController.Instance.InstantiatePopUp("WheelOfFortune");
            }
        }
    }

    #region Locking unlocking stages
    /// <summary>
    /// Stage 0 is always unlockable. Any other stage needs total stars of at least
    /// StageUnlockRequiredStars, and the previous stage's level at index lastLevel must have locked
    /// set to "n". lastLevel comes from the level count of the stage being checked.
    /// </summary>
    public static bool StageCanBeUnlocked(int index)
    {
        if (index == 0)
        {
            return true;
        }

        int lastLevel = GameController.data["stages"][index]["levels"].Count - 1;
        int totalStars = GameController.data["totalStars"].AsInt;
        int requiredStars = StageUnlockRequiredStars(index);
        string prevStageLevelLocked = GameController.data["stages"][index - 1]["levels"][lastLevel]["locked"].Value;


        if (totalStars >= requiredStars && prevStageLevelLocked == "n")
        {
            return true;
        }

        return false; 
    }

    /// <summary>
    /// Requires 70% of a full stage's stars for every stage before this one, truncated. With
    /// maxStageStars 36, stage 2 needs (int)(0.7 × 36 × 2) = (int)50.4 = 50.
    /// </summary>
    public static int StageUnlockRequiredStars(int index)
    {  
        return (int)(0.7f * GameController.data["maxStageStars"].AsInt * index);
    }

    /// <summary>
    /// Does nothing unless the stage is still locked ("y"), so repeated calls save and show the
    /// congratulations popup at most once per stage.
    /// </summary>
    public static void StageUnlockAction(int index, bool showCongratulations)
	{
		if (GameController.data ["stages"] [index] ["locked"].Value == "y") {
			GameController.data ["stages"] [index] ["locked"] = "n";
			GameController.Instance.SaveData ();

			if (showCongratulations) {
				GameController.Instance.InstantiatePopUp ("StageUnlocked");
			}
		}
    }
    #endregion

    /// <summary>
    /// Clears the static reference so Instance does not point at a disabled object.
    /// </summary>
    void OnDisable()
    {
        Instance = null;
    }
}

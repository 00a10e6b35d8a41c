/*
 * Sends named gameplay and UI events to Unity Analytics through static helpers, so callers need no
 * instance of the component. Each helper builds a fresh parameter dictionary and passes it with a
 * fixed event name to Analytics.CustomEvent. Most events attach the current screen or a level name
 * read from static GameController fields, plus seconds since the last scene load, so values
 * reflect game state at the moment of the call. Only ShopItemPressed derives a value before
 * sending, and ResultScreen reads live counters from the claw and level controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsController : MonoBehaviour
{
    void Start()
    {   
        
    }  
    /// <summary>
    /// For buying - item: Diamonds, Coins, FixClaw, Tab
    /// </summary>
    public static void ShopItemPressed(string item)
    {
        // Stays empty when no keyword matches, so the event still sends with an empty ItemType.
        string itemType = string.Empty;

        // Matching is a case-sensitive substring test taken in this order, so the first keyword
        // found wins: "Buy100Coins" gives "Coins", and a name holding both "Diamonds" and "Coins"
        // gives "Diamonds". A null item throws before any event is sent.
        if (item.Contains("Diamonds"))
        {
            itemType = "Diamonds";
        }
        else if (item.Contains("Coins"))
        {
            itemType = "Coins";
        }
        else if (item.Contains("FixClaw"))
        {
            itemType = "FixClaw";
        }
        else if (item.Contains("Tab"))
        {
            itemType = "Tab";
        }

        // Item carries the full caller string and ItemType only the matched keyword.
        Analytics.CustomEvent("ShopItemPressed", new Dictionary<string, object>
        {
            {"Item", item},
            {"ItemType",itemType},
            {"ScreenName", GameController.currentScreen},
            {"TimeSinceLevelLoad", UnityEngine.Time.timeSinceLevelLoad}
        });
    }
    /// <summary>
    /// When shop is activated
    /// </summary>
    public static void ShopActivated()
    {
        Analytics.CustomEvent("ShopActivated", new Dictionary<string, object>
        { 
            { "ScreenName", GameController.currentScreen},
            {"TimeSinceLevelLoad", UnityEngine.Time.timeSinceLevelLoad}
        });
    }
    /// <summary>
    /// When the application quits, with the total played time
    /// </summary>
    public static void ApplicationQuit(float val)
    {
        // Sends the caller's value unchanged; unlike the other events it carries no screen, level
        // or timing data.
        Analytics.CustomEvent("ApplicationQuit", new Dictionary<string, object>
        {
            {"totalPlayedTime", val}
        });
    }
    /// <summary>
    /// For share screenshot
    /// </summary>
    public static void ShareSchreenshotPressed()
    {
        // The level name joins stage and level with a hyphen, so stage 2, level 5 is sent as
        // "2-5".
        Analytics.CustomEvent("ShareSchreenshotPressed", new Dictionary<string, object>
        {
            {"LevelName",GameController.currentStage+"-"+GameController.currentLevel},
            {"TimeSinceLevelLoad", UnityEngine.Time.timeSinceLevelLoad}
        });
    }
    /// <summary>
    /// For twitter button
    /// </summary>
    public static void TwitterPressed()
    {
        Analytics.CustomEvent("TwitterPressed", new Dictionary<string, object>
        {
            { "ScreenName", GameController.currentScreen},
            {"TimeSinceLevelLoad", UnityEngine.Time.timeSinceLevelLoad}
        });
    }
    /// <summary>
    /// For facebook button
    /// </summary>
    public static void FacebookPressed()
    {
        Analytics.CustomEvent("FacebookPressed", new Dictionary<string, object>
        {
            { "ScreenName", GameController.currentScreen},
            {"TimeSinceLevelLoad", UnityEngine.Time.timeSinceLevelLoad}
        });
    }
    /// <summary>
    /// For freeClaims
    /// </summary>
    public static void FreeClaimsPressed()
    {
        Analytics.CustomEvent("FreeClaimsPressed", new Dictionary<string, object>
        {
            { "ScreenName", GameController.currentScreen},
            {"TimeSinceLevelLoad", UnityEngine.Time.timeSinceLevelLoad}
        });
    }
    /// <summary>
    /// For toyCollection button
    /// </summary>
    public static void ToyCollectionPressed()
    {
        Analytics.CustomEvent("ToyCollectionPressed", new Dictionary<string, object>
        {
            { "ScreenName", GameController.currentScreen},
            {"LevelName", GameController.currentStage+"-"+GameController.currentLevel},
            { "TimeSinceLevelLoad", UnityEngine.Time.timeSinceLevelLoad}
        });
    }
    /// <summary>
    /// When the claw is destroyed
    /// </summary>
    public static void DestroyClaw(string destroyerType)
    {
        // destroyerType is sent exactly as the caller passes it, alongside the level and time.
        Analytics.CustomEvent("DestroyClaw", new Dictionary<string, object>
        {
            {"LevelName",GameController.currentStage+"-"+GameController.currentLevel},
            {"TimeSinceLevelLoad", UnityEngine.Time.timeSinceLevelLoad},
            {"DestroyerType", destroyerType}
        });
    }
    /// <summary>
    /// When the claw is fixed - price, available money and fix type
    /// </summary>
    public static void FixClaw(int price, int availableMoney,string fixType)
    {
        // Price, money and fix type are sent as given; nothing checks that the money covers the
        // price.
        Analytics.CustomEvent("FixClaw", new Dictionary<string, object>
        {
            {"LevelName", GameController.currentStage+"-"+GameController.currentLevel},
            {"Price",price},
            {"AvailableMoney",availableMoney},
            {"TimeSinceLevelLoad", UnityEngine.Time.timeSinceLevelLoad},
            {"FixType",fixType}
        });
    }
    /// <summary>
    /// level result - status, stars, time, nr of times fixed claw and toys, toys collected
    /// </summary>
    public static void ResultScreen(int stars)
    {
        // Status comes from stars alone: any value above 0 gives "Passed", while 0 or a negative
        // count gives "Failed". Claw.Instance must be set when this runs, since it is cleared once
        // every claw has been disabled.
        Analytics.CustomEvent("LevelResult", new Dictionary<string, object>
        {
            { "Name", GameController.currentStage + "-" + GameController.currentLevel },
            { "Status", stars > 0 ? "Passed" : "Failed" },
            { "Stars", stars },           
            { "TimeSinceLevelLoad", UnityEngine.Time.timeSinceLevelLoad },
            { "ClawFixedTimes", Claw.Instance.timesClawWasFixed },
            { "ToysFixedTimes", LevelController.Instance.timesToysWereFixed},
            { "TotalToys", LevelController.totalObjectives},
            { "CollectedToys", LevelController.collectedObjectives},
        });     
    }
}

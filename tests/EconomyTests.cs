/*
 * Exercises the game's paid features through the Player frame loop. Each test starts a game,
 * builds a level or stage with the Game and Level helpers, taps objects by name and steps frames.
 * It then checks the open popups, price labels, Time.timeScale and the diamond, coin and help
 * counts in GameController.data. When a balance falls short, a BuyDiamonds popup opens and
 * ShopBuyDiamonds.required holds the shortfall; the test then covers it with Purchase, which
 * completes a product itself because the store declines every payment. The asserted labels show
 * prices rising with each use: claw fix 100 then 200, toys 150 then 300, and time 200, 400, 600.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>Fix claw, fix toys, buy time and the level timer, coins, shop and store, rewards.</summary>
public class EconomyTests : GameTest
{
    /// <summary>
    /// The game's live data tree; tests set balances on it directly as strings and read them back
    /// with AsInt.
    /// </summary>
    static JSONNode Data { get { return GameController.data; } }

    /// <summary>
    /// Click spends two frames, Press then Release, so every tap also advances time by two default
    /// steps of 1/60 s. The mouse messages reach the found object only if it has an enabled
    /// Collider2D.
    /// </summary>
    static void Tap(string name) { Player.Click(GameObject.Find(name)); }

    static string Label(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>
    /// Gives the product straight to the IAP script's ProcessPurchase, since the store declines
    /// every InitiatePurchase. UnityPurchasing.controller is set only when the Initialize callback
    /// has run on a frame, so this needs a frame to have passed after initializing.
    /// </summary>
    static void Purchase(string product)
    {
        GameController.Instance.GetComponent<IAP>().ProcessPurchase(new PurchaseEventArgs(UnityPurchasing.controller.products.WithID(product)));
    }

    /// <summary>
    /// The claw is broken three times. The first fix fails for want of diamonds and then goes
    /// through by an ad, the second is paid from the balance, and the third is paid with diamonds
    /// bought mid-fix, so the level result reports three fixes.
    /// </summary>
    [Fact]
    public void FixClawCostsDiamondsByPartsOrAnAd()
    {
        Game.Start();
        Prefabs.Register();
        Level.Play();
        Spike spike = Level.Add<Spike>("Spike");
        Claw first = Claw.Instance;
        // After both side parts are hit the fix button is tapped; the third break below hits only
        // the tapes, and the same button still opens the popup.
        Level.Collide(spike, first.leftPart.transform);
        Level.Collide(spike, first.rightPart.transform);
        Tap("FixClawButton");
        Player.Frame();
        Assert.Equal(new[] { "FixClaw(Clone)" }, Game.PopUpNames());
        Assert.Equal(0f, Time.timeScale);
        // FreeFix is absent here because Advertisement.ready has not yet been set; it appears once
        // it is.
        Assert.Null(GameObject.Find("FreeFix"));
        Assert.Equal("100", Label("BuyFix"));

        Data["diamonds"] = "70";
        // With 70 diamonds against a price of 100, BuyDiamonds opens over FixClaw and records the
        // 30 missing (100 − 70). The analytics event logs the price, the balance and FixType Buy.
        Tap("BuyFix");
        Assert.Equal(new[] { "FixClaw(Clone)", "BuyDiamonds(Clone)" }, Game.PopUpNames());
        Assert.Equal(30, ShopBuyDiamonds.required);
        var fixEvent = Analytics.events.Last().Value;
        Assert.Equal(new object[] { 100, 70, "Buy" }, new[] { fixEvent["Price"], fixEvent["AvailableMoney"], fixEvent["FixType"] });
        // Two Escape presses close both popups, and time runs again.
        Game.Key(KeyCode.Escape);
        Game.Key(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);

        // With an ad ready, FreeFix replaces the claw with a fresh one and deactivates the old
        // one. It also hides the fix button and spawns the fixed effect.
        Advertisement.ready = true;
        Tap("FixClawButton");
        Player.Frame();
        Tap("FreeFix");
        Player.Frame();
        Assert.Empty(GameController.PopUps);
        Assert.NotSame(first, Claw.Instance);
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(0, Claw.Instance.GetDestroyedParts());
        Assert.False(Level.controller.fixClawButton.activeSelf);
        Assert.NotNull(GameObject.Find("clawFixedEffect(Clone)"));
        Assert.Equal("Free", Analytics.events.Last().Value["FixType"]);

        Level.Collide(spike, Claw.Instance.leftPart.transform);
        Level.Collide(spike, Claw.Instance.rightPart.transform);
        Tap("FixClawButton");
        Player.Frame();
        // After one fix the price reads 200. With 220 diamonds the buy goes through at once and
        // leaves 20, which is already saved in PlayerPrefs under data.
        Assert.Equal("200", Label("BuyFix"));
        Data["diamonds"] = "220";
        Tap("BuyFix");
        Assert.Empty(GameController.PopUps);
        Assert.Equal("20", JSON.Parse(PlayerPrefs.GetString("data"))["diamonds"].Value);
        Assert.Equal(0, Claw.Instance.GetDestroyedParts());

        Claw fixedOnce = Claw.Instance;
        Level.Collide(spike, fixedOnce.tapes.transform);
        Tap("FixClawButton");
        Player.Frame();
        // The 20 diamonds left fall short, so BuyDiamonds opens. Purchase swaps it for Success,
        // and one Escape then closes both, applies the fix and leaves 170.
        Tap("BuyFix");
        Purchase("diamonds0");
        Assert.Equal(new[] { "FixClaw(Clone)", "Success(Clone)" }, Game.PopUpNames());
        Game.Key(KeyCode.Escape);
        Assert.False(fixedOnce.gameObject.activeSelf);
        Assert.Equal(170, Data["diamonds"].AsInt);
        Assert.Empty(GameController.PopUps);
        Assert.Equal(1f, Time.timeScale);
        // The result is checked after 1.3 s of frames, and its LevelResult event counts the three
        // fixes.
        Level.controller.CallShowResult();
        Player.Run(1.3f);
        Assert.Equal(3, Analytics.events.Last(e => e.Key == "LevelResult").Value["ClawFixedTimes"]);
    }

    /// <summary>
    /// Moves one toy, destroys every toy with the spike, and 3.1 s later finds FixToys open. Buying
    /// brings all toys back to active, puts the moved one at (-2, 0, 0) and zeroes the destroyed
    /// count. A second loss raises the price from 150 to 300, and closing that popup leads to the
    /// result.
    /// </summary>
    [Fact]
    public void FixToysRestoresDestroyedToysAndClosingShowsTheResult()
    {
        Game.Start();
        Prefabs.Register();
        Level.Play();
        Spike spike = Level.Add<Spike>("Spike");
        // Moved off (-2, 0, 0) so the fix can be seen to restore the position as well as the
        // activity.
        Level.toys[0].transform.localPosition = new Vector3(3, 3, 0);
        foreach (Toy toy in Level.toys) Level.Collide(spike, toy);
        Player.Run(3.1f);
        Assert.Equal(new[] { "FixToys(Clone)" }, Game.PopUpNames());
        Player.Frame();
        Assert.Equal("150", Label("BuyToys"));
        Tap("BuyToys");
        // 50 short at a price of 150.
        Assert.Equal(50, ShopBuyDiamonds.required);
        Purchase("diamonds0");
        Game.Key(KeyCode.Escape);
        Assert.Equal(250, Data["diamonds"].AsInt);
        Assert.All(Level.toys, toy => Assert.True(toy.gameObject.activeSelf));
        Assert.Equal(new Vector3(-2, 0, 0), Level.toys[0].transform.localPosition);
        Assert.Equal(0, LevelController.destroyedToys);
        Assert.Empty(GameController.PopUps);
        Assert.Equal(1f, Time.timeScale);

        foreach (Toy toy in Level.toys) Level.Collide(spike, toy);
        Player.Run(3.1f);
        Player.Frame();
        Assert.Equal("300", Label("BuyToys"));
        Game.Key(KeyCode.Escape);
        Player.Run(1.3f);
        Assert.Equal(new[] { "Result(Clone)" }, Game.PopUpNames());
    }

    /// <summary>
    /// Loads a Level scene with a 3 s limit and adds a LevelTimer with a Chart image and a Clock
    /// text. The timer is added in both cases; with no timer constraint the test expects it to be
    /// gone.
    /// </summary>
    static void TimedLevel(bool timer)
    {
        Game.Load("Level", () =>
        {
            LevelController.constraintType = timer ? LevelSellect.ConstraintType.timer : LevelSellect.ConstraintType.none;
            LevelController.constraintValue = 3;
            Level.Scene();
            LevelTimer clock = Game.Add<LevelTimer>("Timer");
            clock.TimerChart = Game.Obj("Chart", clock.gameObject, typeof(Image));
            clock.TimerText = Game.Text("Clock", clock.gameObject);
        });
    }

    /// <summary>
    /// A 3 s limit counts down on the Clock label ("0:03", then "0:01" after 2.5 s) and at zero
    /// opens BuyTime, stopping time and the controls. Each purchase of time raises the price by 200
    /// (200, 400, 600). Closing the third popup unbought ends the level with the result.
    /// </summary>
    [Fact]
    public void LevelTimerOpensBuyTimeWhichRefillsOrEndsTheLevel()
    {
        Game.Start();
        Prefabs.Register();
        TimedLevel(false);
        Assert.Null(LevelTimer.Instance);
        Assert.Null(GameObject.Find("Timer"));

        TimedLevel(true);
        Assert.Equal("0:03", Label("Clock"));
        Player.Run(2.5f);
        Assert.Equal("0:01", Label("Clock"));
        Assert.Empty(GameController.PopUps);
        Player.Run(1f);
        Assert.Equal(new[] { "BuyTime(Clone)" }, Game.PopUpNames());
        Assert.Equal(0f, Time.timeScale);
        Assert.False(ControlsManager.Instance.CheckIfControlsEnabled());
        Player.Frame();
        Assert.Equal("200", Label("BuyTimeButton"));
        Assert.Null(GameObject.Find("FreeTime"));
        // No ad is ready, so only the paid button shows, and the shop records 100 missing against
        // the price of 200.
        Tap("BuyTimeButton");
        Assert.Equal(100, ShopBuyDiamonds.required);
        Purchase("diamonds0");
        Game.Key(KeyCode.Escape);
        // One frame after closing, the controls are back, the chart fill reads 0 and time runs at
        // normal speed.
        Player.Frame();
        Assert.Equal(200, Data["diamonds"].AsInt);
        Assert.Empty(GameController.PopUps);
        Assert.True(ControlsManager.Instance.CheckIfControlsEnabled());
        Assert.Equal(0f, GameObject.Find("Chart").GetComponent<Image>().fillAmount);
        Assert.Equal(1f, Time.timeScale);
        Player.Run(4.5f);
        Assert.Equal(new[] { "BuyTime(Clone)" }, Game.PopUpNames());
        Player.Frame();
        Assert.Equal("400", Label("BuyTimeButton"));
        // With exactly 400 diamonds the second buy goes through without the shop; 4.5 s later the
        // third popup asks 600.
        Data["diamonds"] = "400";
        Tap("BuyTimeButton");
        Player.Run(4.5f);
        Player.Frame();
        Assert.Equal("600", Label("BuyTimeButton"));
        Game.Key(KeyCode.Escape);
        Player.Run(1.3f);
        Assert.Equal(new[] { "Result(Clone)" }, Game.PopUpNames());
    }

    /// <summary>
    /// Restarts from one save folder to test credit for time away. Being away 1000 s lifts 3 coins
    /// to 6, and a day away fills them to 10, where counting stops and the timer reads Full. The
    /// asserted counts fit one coin per 300 s of play: the timer reads 3:00 after 120 s, and the
    /// seventh coin comes 180 s later.
    /// </summary>
    [Fact]
    public void CoinsRefillOverTimeAndAreCreditedForTimeAway()
    {
        string folder = Game.NewSaveFolder();
        Game.Start(folder);
        Data["coins"] = "3";
        // The away time is written as a UTC timestamp in the game's timeFormat and saved before
        // the next Start reads it.
        Data["other"]["lastTimeApplicationInactive"] = DateTime.UtcNow.AddSeconds(-1000).ToString(GameController.timeFormat);
        GameController.Instance.SaveData();

        Game.Start(folder);
        Assert.Equal(6, Data["coins"].AsInt);
        Assert.True(CoinTimer.Instance.counting);
        // Frames of 1 s keep these long runs short: 120 frames here, 180 below.
        Player.Run(120f, 1f);
        Assert.Equal("3:00", CoinTimer.Instance.textTime);
        Player.Run(180f, 1f);
        Assert.Equal(7, Data["coins"].AsInt);
        Assert.True(CoinTimer.Instance.counting);
        // Pause sends OnApplicationPause and moves only realtimeSinceStartup by 400 s, with no
        // frames, and the count stays at 7.
        Player.Pause(400f);
        Player.Frame();
        Assert.Equal(7, Data["coins"].AsInt);

        Data["other"]["lastTimeApplicationInactive"] = DateTime.UtcNow.AddDays(-1).ToString(GameController.timeFormat);
        GameController.Instance.SaveData();
        Game.Start(folder);
        Assert.Equal(10, Data["coins"].AsInt);
        Assert.False(CoinTimer.Instance.counting);
        Assert.Equal("Full", CoinTimer.Instance.textTime);
    }

    /// <summary>
    /// The coins button opens AddCoins. Paying 250 diamonds, covered by a bought pack, adds 10
    /// coins (7 → 17) and then the Objective popup shows. With an ad ready, FreeCoins adds 3 (2 →
    /// 5).
    /// </summary>
    [Fact]
    public void CoinsButtonAndAddCoinsTradeDiamondsOrAnAdForCoins()
    {
        Game.Start();
        Prefabs.Register();
        Game.Load("Stage0", () =>
        {
            NavigationTests.Stage0();
            CoinsButton coins = Game.Button<CoinsButton>("CoinsButton");
            coins.textComp = Game.Text("CoinsText", coins.gameObject);
            Game.Obj("CoinsTimer", null, typeof(Text), typeof(AddCoinsTimer));
        });
        // Before the coins are changed, the button's collider is off, so a tap on it would send
        // nothing.
        Assert.False(GameObject.Find("CoinsButton").GetComponent<Collider2D>().enabled);
        Data["coins"] = "7";
        // After changing the count the test calls CoinsUpdateAction and CallTimer. One frame later
        // the text shows 7, and the timer label matches CoinTimer's text, starting at 4:59.
        ValueEvents.CoinsUpdateAction();
        CoinTimer.Instance.CallTimer();
        Player.Frame();
        Assert.Equal("7", Label("CoinsText"));
        Assert.Equal(CoinTimer.Instance.textTime, Label("CoinsTimer"));
        Assert.StartsWith("4:59", Label("CoinsTimer"));

        Tap("CoinsButton");
        Player.Frame();
        Assert.Equal(new[] { "AddCoins(Clone)" }, Game.PopUpNames());
        Assert.Equal("250", Label("BuyCoins"));
        Assert.Null(GameObject.Find("FreeHolder"));
        Tap("BuyCoins");
        Assert.Equal(150, ShopBuyDiamonds.required);
        Purchase("diamonds0");
        Assert.Equal(new[] { "AddCoins(Clone)", "Success(Clone)" }, Game.PopUpNames());
        Game.Key(KeyCode.Escape);
        Assert.Equal(150, Data["diamonds"].AsInt);
        Assert.Equal(17, Data["coins"].AsInt);
        // Closing Success leaves Objective as the only popup, and the button's sprite is hidden.
        Assert.Equal(new[] { "Objective(Clone)" }, Game.PopUpNames());
        Assert.False(GameObject.Find("CoinsButton").GetComponent<SpriteRenderer>().enabled);
        Game.Key(KeyCode.Escape);
        Advertisement.ready = true;

        Data["coins"] = "2";
        ValueEvents.CoinsUpdateAction();
        Tap("CoinsButton");
        Player.Frame();
        Tap("FreeCoins");
        Assert.Equal(5, Data["coins"].AsInt);
        Assert.Equal(new[] { "Objective(Clone)" }, Game.PopUpNames());
    }

    /// <summary>
    /// Covers shop paging, coin and fix-claw trades paid from the balance, store purchases that
    /// come back unpaid, and one purchase the test completes itself.
    /// </summary>
    [Fact]
    public void ShopPagesCoinTradesAndTheStoreAnswerUnpaidUnlessATestPays()
    {
        Game.Start();
        Prefabs.Register();
        Game.Load("Stage0", () =>
        {
            NavigationTests.Stage0();
            DiamondsButton diamonds = Game.Button<DiamondsButton>("DiamondsButton");
            diamonds.textComp = Game.Text("DiamondsText", diamonds.gameObject);
            foreach (ObjectivePU.Actions link in new[] { ObjectivePU.Actions.Gravity, ObjectivePU.Actions.Decrease })
                Game.Button<ObjectivePU>(link.ToString()).Action = link;
        });
        // Each objective link scrolls the shop strip to a set page: -34.5 and -46 are three and
        // four steps of the 11.5 spacing seen after Tab1 and the swipe.
        Tap("Gravity");
        Assert.Equal(-34.5f, ShopInputHandler.Instance.destPos);
        Game.Key(KeyCode.Escape);
        Tap("Decrease");
        Assert.Equal(-46f, ShopInputHandler.Instance.destPos);
        Game.Key(KeyCode.Escape);

        // A second tap on the diamonds button still leaves a single Shop popup.
        Tap("DiamondsButton");
        Tap("DiamondsButton");
        Assert.Equal(new[] { "Shop(Clone)" }, Game.PopUpNames());
        Assert.Equal("ShopActivated", Analytics.events.Last(e => e.Key.StartsWith("Shop")).Key);
        Player.Run(0.3f);
        Tap("Tab1");
        Assert.Equal("Tab", Analytics.events.Last().Value["ItemType"]);
        Player.Run(1f);
        Transform strip = ShopInputHandler.Instance.transform;
        Assert.Equal(-11.5f, strip.position.x, 1);
        Assert.Equal(0f, GameObject.Find("NavPoint").transform.localPosition.x);
        // A swipe moves the strip one page on, to -23, and the nav point to x 1.5.
        Game.Swipe(1f, 0f);
        Player.Run(1f);
        Assert.Equal(-23f, strip.position.x, 1);
        Assert.Equal(1.5f, GameObject.Find("NavPoint").transform.localPosition.x);

        // With too few diamonds, each item opens BuyDiamonds showing its own page.
        foreach (var (item, page) in new[] { ("Coins0", "g0"), ("Coins1", "g1"), ("Coins3", "g3") })
        {
            Tap(item);
            Player.Frame();
            Assert.True(GameObject.Find("BuyDiamonds(Clone)").transform.Find(page).gameObject.activeSelf);
            Game.Key(KeyCode.Escape);
        }
        // With 300 diamonds, Coins0 costs 250, leaving 50, and sets the coins to 20. FixClaw0 has
        // the same price (100 leaves 150 to find) and leaves the fix-claw helps at 10.
        Data["diamonds"] = "300";
        Tap("Coins0");
        Player.Frame();
        Assert.Equal(new[] { 50, 20 }, new[] { Data["diamonds"].AsInt, Data["coins"].AsInt });
        Assert.Equal("Coins added", Label("Title"));
        Game.Key(KeyCode.Escape);
        Data["diamonds"] = "100";
        Tap("FixClaw0");
        Assert.Equal(150, ShopBuyDiamonds.required);
        Game.Key(KeyCode.Escape);
        Data["diamonds"] = "300";
        Tap("FixClaw0");
        Player.Frame();
        Assert.Equal(new[] { 50, 10 }, new[] { Data["diamonds"].AsInt, Data["helps"]["fixclaw"].AsInt });
        Assert.Equal("Fix claw added", Label("Title"));
        Game.Key(KeyCode.Escape);

        // A diamond pack goes to the store, which answers PaymentDeclined on the next frame, so
        // Failed replaces BuyDiamonds and the balance stays 50.
        Tap("Coins1");
        Tap("Diamonds1");
        Assert.Equal(new[] { "Shop(Clone)", "BuyDiamonds(Clone)" }, Game.PopUpNames());
        Player.Frame();
        Assert.Equal(new[] { "Shop(Clone)", "Failed(Clone)" }, Game.PopUpNames());
        Game.Key(KeyCode.Escape);
        Tap("Diamonds0");
        Player.Frame();
        Assert.Equal(new[] { "Shop(Clone)", "Failed(Clone)" }, Game.PopUpNames());
        Assert.Equal(50, Data["diamonds"].AsInt);
        Game.Key(KeyCode.Escape);

        // Completing diamonds3 by hand lifts 50 to 5050, updates the label and the title, and
        // saves the balance.
        Purchase("diamonds3");
        Player.Frame();
        Assert.Equal(5050, Data["diamonds"].AsInt);
        Assert.Equal("5050", Label("DiamondsText"));
        Assert.Equal("Diamonds added", Label("Title"));
        Assert.Equal("5050", JSON.Parse(PlayerPrefs.GetString("data"))["diamonds"].Value);
    }

    /// <summary>
    /// Opens rewards at level 4 until all three kinds have shown, at most 60 times. Each reward
    /// gives only one of diamonds (30 to 49), coins or fix-claw helps (1 or 2), shows the amount as
    /// Quantity and marks the level's bonus. An ad reward adds 10 coins and clears its flag. The
    /// wheel pays nothing while turning and credits its coin prize once it stops, and its ads
    /// segment opens a Reward popup.
    /// </summary>
    [Fact]
    public void RewardsAndTheWheelCreditTheirPrizeOnce()
    {
        Game.Start();
        Prefabs.Register();
        GameController.currentLevel = 4;
        HashSet<int> kinds = new HashSet<int>();
        for (int i = 0; i < 60 && kinds.Count < 3; i++)
        {
            int[] before = { Data["diamonds"].AsInt, Data["coins"].AsInt, Data["helps"]["fixclaw"].AsInt };
            GameController.Instance.InstantiatePopUp("Reward");
            Player.Frame();
            int[] gain = { Data["diamonds"].AsInt - before[0], Data["coins"].AsInt - before[1], Data["helps"]["fixclaw"].AsInt - before[2] };
            // FindIndex gives 0, 1 or 2 for diamonds, coins or helps.
            int kind = Array.FindIndex(gain, g => g != 0);
            Assert.Single(gain, g => g != 0);
            Assert.InRange(gain[kind], kind == 0 ? 30 : 1, kind == 0 ? 49 : 2);
            Assert.Equal(gain[kind].ToString(), Label("Quantity"));
            kinds.Add(kind);
            Game.Key(KeyCode.Escape);
        }
        Assert.Equal(3, kinds.Count);
        Assert.Equal("1", Data["stages"][0]["levels"][4]["bonusShowed"].Value);
        Data["coins"] = "10";
        RewardPopUp.RewardAdvertisement = true;
        GameController.Instance.InstantiatePopUp("Reward");
        Player.Frame();
        Assert.Equal(20, Data["coins"].AsInt);
        Assert.False(RewardPopUp.RewardAdvertisement);
        Game.Key(KeyCode.Escape);

        GameController.currentLevel = 5;
        GameController.Instance.InstantiatePopUp("WheelOfFortune");
        Player.Frame();
        Rigidbody2D wheel = GameObject.Find("Wheel").GetComponent<Rigidbody2D>();
        wheel.angularVelocity = 300;
        Tap("Spin");
        Assert.True(wheel.GetComponent<HingeJoint2D>().useMotor);
        Assert.Equal("1", Data["stages"][0]["levels"][5]["bonusShowed"].Value);
        Assert.Equal("Wait", Label("SpinText"));
        // The message stands for the arrow passing the coins segment.
        GameObject.Find("Arrow").SendMessage("OnTriggerEnter2D", GameObject.Find("coins").GetComponent<Collider2D>());
        // While the wheel still turns, the motor is off 1.05 s later and no coins are paid;
        // stopping it and running 0.1 s more credits 1 to 4 coins.
        Player.Run(1.05f);
        Assert.False(wheel.GetComponent<HingeJoint2D>().useMotor);
        Assert.Equal(20, Data["coins"].AsInt);
        wheel.angularVelocity = 0;
        Player.Run(0.1f);
        int prize = Data["coins"].AsInt - 20;
        Assert.InRange(prize, 1, 4);
        Assert.Equal(prize.ToString(), Label("Amount"));
        Assert.True(GameObject.Find("CoinsIcon").activeSelf);
        Assert.True(GameObject.Find("Next").activeSelf);
        Assert.Null(GameObject.Find("Spin"));
        Game.Key(KeyCode.Escape);

        Advertisement.ready = true;
        GameController.Instance.InstantiatePopUp("WheelOfFortune");
        Player.Frame();
        GameObject.Find("Wheel").GetComponent<Rigidbody2D>().angularVelocity = 300;
        Tap("Spin");
        GameObject.Find("Arrow").SendMessage("OnTriggerEnter2D", GameObject.Find("ads").GetComponent<Collider2D>());
        GameObject.Find("Wheel").GetComponent<Rigidbody2D>().angularVelocity = 0;
        Player.Frame();
        Assert.Equal(new[] { "WheelOfFortune(Clone)", "Reward(Clone)" }, Game.PopUpNames());
    }
}

/*
 * Checks navigation through the GameTest harness: the pop-up stack and the back key, faded scene
 * loads, the main menu and social pages, the stage strip and its unlocks, the level strip, the
 * LevelPopups flow, and operations on the save data. The static builders MainMenu, Stages and
 * Stage0 create the minimum objects each scene's components need. Game.Load runs a builder for a
 * scene, and a later Game.Load of the same scene rebuilds it. Assertions compare the live save
 * tree (Data) with the copy written to PlayerPrefs to show when a change has been saved. Some
 * tests reset statics such as the TZ variable because they outlive the test.
 */
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

/// <summary>Pop-ups and the back key, scene changes, main menu, stages, level strip, save-data operations.</summary>
public class NavigationTests : GameTest
{
    /// <summary>
    /// Reads the live save tree held by GameController, so it sees changes before they are written
    /// to PlayerPrefs.
    /// </summary>
    static JSONNode Data { get { return GameController.data; } }

    /// <summary>
    /// Each new pop-up sits one unit closer on z. Escape destroys only the top one and moves
    /// lastPopUpZIndex back by one.
    /// </summary>
    [Fact]
    public void PopUpsStackAndBackClosesOnlyTheTopOne()
    {
        Game.Start();
        int events = 0;
        GameController.PopUpDelegate count = () => events++;
        GameController.PopUpEvent += count;
        GameController.Instance.InstantiatePopUp("Pause");
        GameController.Instance.InstantiatePopUp("Reward");
        GameController.PopUpEvent -= count;
        Assert.Equal(2, events);
        // Two pop-ups get z -1 and -2, and lastPopUpZIndex follows the top one. Both raise
        // PopUpEvent, so the count is 2.
        Assert.Equal(new[] { -1f, -2f }, GameController.PopUps.Select(p => p.transform.position.z));
        Assert.Equal(-2f, GameController.lastPopUpZIndex);

        GameObject top = GameController.PopUps[1];
        Game.Key(KeyCode.Escape);
        Assert.True(top == null);
        Assert.Equal(new[] { "Pause(Clone)" }, Game.PopUpNames());
        Assert.Equal(-1f, GameController.lastPopUpZIndex);
        // Closing the last pop-up returns the z index to 0 and does not request a quit.
        Game.Key(KeyCode.Escape);
        Assert.Empty(GameController.PopUps);
        Assert.Equal(0f, GameController.lastPopUpZIndex);
        Assert.False(Application.quitRequested);
    }

    /// <summary>
    /// With no pop-up open, Escape fades to the parent scene of the current screen.
    /// </summary>
    [Theory]
    [InlineData(Screens.Stages, "MainMenu")]
    [InlineData(Screens.LevelsInputHandler, "Stages")]
    [InlineData(Screens.Credits, "Options")]
    public void BackWithNoPopUpLeavesTheScreen(Screens screen, string scene)
    {
        Game.Start();
        GameController.currentScreen = screen;
        Game.Key(KeyCode.Escape);
        Assert.Equal(Screens.Fade, GameController.currentScreen);
        // A second Escape during the fade still ends in the same parent scene after 0.3 s.
        Game.Key(KeyCode.Escape);
        Player.Run(0.3f);
        Assert.Equal(scene, Game.SceneName);
    }

    /// <summary>
    /// Builds the minimal Level scene needed for ControlsManager: a camera, background and joystick
    /// images, and a grab button.
    /// </summary>
    static void PlayControls()
    {
        Game.Camera();
        ControlsManager controls = Game.Add<ControlsManager>("ControlsManager");
        controls.bgHolder = Game.Obj("Bg", null, typeof(Image));
        controls.joystickDot = Game.Obj("Dot", null, typeof(Image));
        Game.Obj("Grab", controls.gameObject, typeof(ClawControls), typeof(Button)).GetComponent<ClawControls>().Action = ClawControls.Actions.ClawClick;
    }

    /// <summary>
    /// Escape during play opens Pause, which stops time and disables controls. Time and controls
    /// return only when the last pop-up closes.
    /// </summary>
    [Fact]
    public void BackInPlayPausesUntilTheLastPopUpCloses()
    {
        Game.Start();
        Game.Load("Level", PlayControls);
        GameController.currentScreen = Screens.Play;
        Player.Run(0.2f);
        Assert.True(ControlsManager.Instance.CheckIfControlsEnabled());

        Game.Key(KeyCode.Escape);
        Assert.Equal(new[] { "Pause(Clone)" }, Game.PopUpNames());
        Assert.Equal(0f, Time.timeScale);
        Assert.False(ControlsManager.Instance.CheckIfControlsEnabled());
        // With Tutorial on top of Pause, the first Escape closes only Tutorial and time stays at
        // 0.
        GameController.Instance.InstantiatePopUp("Tutorial");
        Game.Key(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Game.Key(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(ControlsManager.Instance.CheckIfControlsEnabled());
    }

    /// <summary>
    /// LevelLoader clears pop-ups, restores timeScale to 1 and starts the fade. The scene changes
    /// after the fade, and only the most recent request is loaded.
    /// </summary>
    [Fact]
    public void LevelLoaderEmptiesPopUpsAndLoadsOnlyTheLatestSceneAfterTheFade()
    {
        Game.Start();
        GameController controller = GameController.Instance;
        Animator fade = FadeScript.Instance.GetComponent<Animator>();
        GameController.Instance.InstantiatePopUp("Shop");
        Time.timeScale = 0f;
        FadeScript.Instance.LevelLoader("Options");
        FadeScript.Instance.LevelLoader("Stages");
        Assert.Equal(Screens.Fade, GameController.currentScreen);
        Assert.Equal(1, fade.GetInteger("FadeState"));
        Assert.Empty(GameController.PopUps);
        Assert.Equal(1f, Time.timeScale);
        // At 0.2 s the scene is still MainMenu, and by 0.3 s it is Stages rather than Options. The
        // GameController instance survives the load and the fade state returns to 0.
        Player.Run(0.2f);
        Assert.Equal("MainMenu", Game.SceneName);
        Player.Run(0.1f);
        Assert.Equal("Stages", Game.SceneName);
        Assert.Same(controller, GameController.Instance);
        Assert.Equal(0, fade.GetInteger("FadeState"));
    }

    /// <summary>
    /// Builds a main menu with a closed claw, a logo, four action buttons and a social panel. Each
    /// social page button gets a Gift child at index 0.
    /// </summary>
    static void MainMenu()
    {
        ClawMainMenu claw = Game.Add<ClawMainMenu>("Claw");
        claw.gameObject.AddComponent<Animator>().enabled = false;
        claw.leftPart = Game.Obj("Left", claw.gameObject, typeof(HingeJoint2D));
        claw.rightPart = Game.Obj("Right", claw.gameObject, typeof(HingeJoint2D));
        claw.clawCircle = Game.Obj("Circle", claw.gameObject);
        claw.chainMover = Game.Obj("ChainMover", claw.gameObject);
        claw.tapes = Game.Obj("Tapes", claw.gameObject, typeof(WheelJoint2D));
        Game.Obj("Logo", null, typeof(Rigidbody2D), typeof(ClawLogo));
        Game.Button<MainMenuScene>("Play").Action = MainMenuScene.Actions.PlayButton;
        Game.Button<MainMenuScene>("Options").Action = MainMenuScene.Actions.OptionsButton;
        Game.Button<MainMenuScene>("Shop").Action = MainMenuScene.Actions.ShopButton;
        Game.Button<MainMenuScene>("Video").Action = MainMenuScene.Actions.Video;
        GameObject social = Game.Obj("Social", null, typeof(MainMenuScene));
        foreach (MainMenuScene.Actions page in new[] { MainMenuScene.Actions.Facebook, MainMenuScene.Actions.Twitter })
        {
            Game.Button<MainMenuScene>(page.ToString(), social).Action = page;
            Game.Obj("Gift", social.transform.GetChild(social.transform.childCount - 1).gameObject);
        }
        social.GetComponent<MainMenuScene>().Action = MainMenuScene.Actions.SocialMedia;
    }

    /// <summary>
    /// Main menu buttons open their pop-ups or scenes, and the Play button first runs the claw's
    /// opening animation.
    /// </summary>
    [Fact]
    public void MainMenuItemsOpenTheirScreensAndPopUps()
    {
        Game.Start();
        Prefabs.Register();
        Game.Load("MainMenu", MainMenu);
        Game.On("Stages", Game.Camera);
        Assert.Equal(ClawMainMenu.ClawActions.Closed, ClawMainMenu.Instance.clawAction);

        // Clicking Shop twice still leaves a single Shop pop-up.
        Player.Click(GameObject.Find("Shop"));
        Player.Click(GameObject.Find("Shop"));
        Assert.Equal(new[] { "Shop(Clone)" }, Game.PopUpNames());
        Game.Key(KeyCode.Escape);

        // With no ad ready, Video opens FreeClaimsUnavailable and logs FreeClaimsPressed. With an
        // ad ready, it shows the rewarded video and a Reward pop-up.
        Player.Click(GameObject.Find("Video"));
        Assert.Equal(new[] { "FreeClaimsUnavailable(Clone)" }, Game.PopUpNames());
        Assert.Equal("FreeClaimsPressed", Analytics.events.Last().Key);
        Game.Key(KeyCode.Escape);
        Advertisement.ready = true;
        Player.Click(GameObject.Find("Video"));
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.shown);
        Assert.Equal(new[] { "Reward(Clone)" }, Game.PopUpNames());
        Game.Key(KeyCode.Escape);

        // Play opens the claw and sets the logo's drag to 1. The claw animator starts by 0.35 s.
        // The scene is still MainMenu at 0.9 s and is Stages by 1.4 s.
        Player.Click(GameObject.Find("Play"));
        Assert.Equal(ClawMainMenu.ClawActions.Opened, ClawMainMenu.Instance.clawAction);
        Assert.Equal(1f, GameObject.Find("Logo").GetComponent<Rigidbody2D>().drag);
        Player.Run(0.35f);
        Assert.True(GameObject.Find("Claw").GetComponent<Animator>().enabled);
        Player.Run(0.55f);
        Assert.Equal("MainMenu", Game.SceneName);
        Player.Run(0.5f);
        Assert.Equal("Stages", Game.SceneName);

        Game.Load("MainMenu");
        // Opening Options from the menu and pressing Escape there returns to MainMenu.
        Game.On("Options", () => Game.Obj("Options", null, typeof(Options)));
        Player.Click(GameObject.Find("Options"));
        Player.Run(0.3f);
        Assert.Equal("Options", Game.SceneName);
        Game.Key(KeyCode.Escape);
        Player.Run(0.3f);
        Assert.Equal("MainMenu", Game.SceneName);
    }

    /// <summary>
    /// The first visit to each social page opens its link, saves the visit, gives a reward and
    /// hides that page's gift. A later visit gives nothing.
    /// </summary>
    [Fact]
    public void SocialPagesRewardTheFirstVisitOnly()
    {
        Game.Start();
        Game.Load("MainMenu", MainMenu);
        GameObject facebook = GameObject.Find("Facebook");
        Player.Click(facebook);
        Assert.Equal("https://social-page.example/fan", Application.openedURLs.Single());
        Assert.Equal("y", Data["activities"]["facebookPageClicked"].Value);
        Assert.Equal(new[] { "Reward(Clone)" }, Game.PopUpNames());
        Assert.False(facebook.transform.GetChild(0).gameObject.activeSelf);
        Game.Key(KeyCode.Escape);

        // After a reload the Facebook gift stays hidden because the visit flag is saved, while the
        // Twitter gift still shows.
        Game.Load("MainMenu");
        Assert.False(GameObject.Find("Facebook").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(GameObject.Find("Twitter").transform.GetChild(0).gameObject.activeSelf);
        Player.Click(GameObject.Find("Facebook"));
        Assert.Empty(GameController.PopUps);
        Player.Click(GameObject.Find("Twitter"));
        Assert.Equal("https://microblog.example/fan", Application.openedURLs.Last());
        Assert.Equal(new[] { "Reward(Clone)" }, Game.PopUpNames());
    }

    /// <summary>
    /// Kept so that assertions can read the text components built by Stages.
    /// </summary>
    static Text stageStars, totalStars;

    /// <summary>
    /// Builds the stage strip with five icons 6 units apart. Each icon's first three children are
    /// Unlocked, Border and Locked, in that order, which Locked relies on. It also adds star
    /// counters for stage 1 and in total, and an unlock button for stage 3.
    /// </summary>
    static void Stages()
    {
        Game.Camera();
        Game.Add<SwipeDetector>("Swipes").minSwipeDistX = 0.5f;
        Game.Obj("SpringObstacle");
        StagesInputHandler strip = Game.Add<StagesInputHandler>("Strip");
        strip.speed = 10;
        strip.navPoint = Game.Obj("NavPoint");
        for (int i = 0; i < 5; i++)
        {
            StagesScene icon = Game.Obj("Stage" + i, strip.gameObject, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animation)).AddComponent<StagesScene>();
            icon.transform.localPosition = new Vector3(6 * i, 0, 0);
            icon.Action = (StagesScene.Actions)i;
            foreach (string marker in new[] { "Unlocked", "Border", "Locked" })
                Game.Obj(marker, icon.gameObject).SetActive(false);
            icon.textStageStars = Game.Text("Stars", icon.gameObject);
            icon.textStageName = Game.Text("Name", icon.gameObject);
        }
        StageStarsShower shower = Game.Add<StageStarsShower>("StageStars");
        shower.stageIndex = 1;
        shower.textComp = stageStars = Game.Text("Text", shower.gameObject);
        TotalStars total = Game.Add<TotalStars>("TotalStars");
        total.showMaxStars = true;
        total.textComp = totalStars = Game.Text("Text", total.gameObject);
        UnlockStage unlock = Game.Button<UnlockStage>("Unlock3");
        unlock.transform.position = new Vector3(0, -3, 0);
        unlock.stageIndex = 3;
        unlock.priceText = Game.Text("Price", unlock.gameObject);
        unlock.requiredStarsText = Game.Text("Required", unlock.gameObject);
    }

    /// <summary>
    /// Reads the active state of the Locked marker, the third child of the given stage icon.
    /// </summary>
    static bool Locked(int stage)
    {
        return GameObject.Find("Strip").transform.GetChild(stage).GetChild(2).gameObject.activeSelf;
    }

    /// <summary>
    /// Icons show lock state and star counts. A swipe centres the next stage, and only a tap on the
    /// centred stage loads it.
    /// </summary>
    [Fact]
    public void StageIconsSwipesAndTapOpenTheCentredStage()
    {
        Game.Start();
        Data["stages"][1]["stars"] = "7";
        Data["totalStars"] = "9";
        Game.Load("Stages", Stages);
        Assert.Equal(Screens.Stages, GameController.currentScreen);
        Assert.Equal(new[] { false, false, false, true, true }, Enumerable.Range(0, 5).Select(Locked));
        // Stage 1 has 7 stars out of 36, and the total is 9 out of 180. Stage 3 costs 3000 and
        // needs 75 stars.
        Assert.Equal("7/36", stageStars.text);
        Assert.Equal("9/180", totalStars.text);
        Assert.Equal("3000", GameObject.Find("Unlock3").GetComponent<UnlockStage>().priceText.text);
        Assert.Equal("75", GameObject.Find("Unlock3").GetComponent<UnlockStage>().requiredStarsText.text);

        // A swipe moves destPosIndex to 1. The strip shifts by one icon spacing to x -6, and stage
        // 1's animation plays once.
        Game.Swipe(1f, 0f);
        Player.Run(2f);
        Assert.Equal(1, StagesInputHandler.destPosIndex);
        Assert.Equal(-6f, GameObject.Find("Strip").transform.position.x, 1);
        Assert.Equal(-0.5516545f, GameObject.Find("NavPoint").transform.localPosition.x, 4);
        Assert.Equal(1, GameObject.Find("Stage1").GetComponent<Animation>().timesPlayed);

        // Stage2 is not centred, so tapping it loads nothing. Tapping the centred Stage1 blocks
        // back and disables the other colliders until its scene loads, and then back is allowed
        // again.
        Player.Click(GameObject.Find("Stage2"));
        Player.Run(1.5f);
        Assert.Equal("Stages", Game.SceneName);
        Player.Click(GameObject.Find("Stage1"));
        Assert.True(GameController.backDisabled);
        Assert.False(GameObject.Find("Stage2").GetComponent<Collider2D>().enabled);
        Player.Run(1.5f);
        Assert.Equal("Stage1", Game.SceneName);
        Assert.False(GameController.backDisabled);
    }

    /// <summary>
    /// Stage 3 unlocks only when there are at least 75 total stars and the last level of stage 2 is
    /// unlocked. Stage 4 needs 100 stars.
    /// </summary>
    [Fact]
    public void StageUnlocksByStarsAndLastLevelOfThePreviousStage()
    {
        Game.Start();
        Data["totalStars"] = "75";
        Assert.False(LevelPopups.StageCanBeUnlocked(3));
        Data["stages"][2]["levels"][11]["locked"] = "n";
        Assert.True(LevelPopups.StageCanBeUnlocked(3));
        Data["totalStars"] = "74";
        Assert.False(LevelPopups.StageCanBeUnlocked(3));
        Assert.Equal(100, LevelPopups.StageUnlockRequiredStars(4));

        // When the conditions are met, loading the strip unlocks stage 3 and saves it without
        // opening a pop-up.
        Data["totalStars"] = "75";
        Game.Load("Stages", Stages);
        Assert.False(Locked(3));
        Assert.Equal("n", JSON.Parse(PlayerPrefs.GetString("data"))["stages"][3]["locked"].Value);
        Assert.Empty(GameController.PopUps);
    }

    /// <summary>
    /// Unlocking with diamonds spends the price when the balance covers it. Otherwise it opens
    /// BuyDiamonds with the shortfall.
    /// </summary>
    [Fact]
    public void UnlockStageSpendsDiamondsOrAsksForTheShortfall()
    {
        Game.Start();
        Game.Load("Stages", Stages);
        Player.Click(GameObject.Find("Unlock3"));
        Assert.Equal(new[] { "BuyDiamonds(Clone)" }, Game.PopUpNames());
        // A shortfall of 2900 against the price of 3000 means the starting balance is 100.
        Assert.Equal(2900, ShopBuyDiamonds.required);
        Assert.Equal("y", Data["stages"][3]["locked"].Value);
        Game.Key(KeyCode.Escape);

        // With 3500 diamonds, paying 3000 leaves 500, unlocks the stage in saved data and shows
        // StageUnlocked.
        Data["diamonds"] = "3500";
        Player.Click(GameObject.Find("Unlock3"));
        Assert.Equal(500, Data["diamonds"].AsInt);
        Assert.Equal("n", JSON.Parse(PlayerPrefs.GetString("data"))["stages"][3]["locked"].Value);
        Assert.Equal(new[] { "StageUnlocked(Clone)" }, Game.PopUpNames());
    }

    /// <summary>
    /// Kept so that tests can reach the level buttons built by Stage0.
    /// </summary>
    internal static LevelSellect[] levels;

    /// <summary>
    /// Builds a strip of 12 level holders 2 units apart from x -4. Each holder's child 0 is its
    /// level button and child 1 its star sprite, and the level type cycles through the four values
    /// with i % 4.
    /// </summary>
    internal static void Stage0()
    {
        Game.Camera();
        Game.Add<SwipeDetector>("Swipes").minSwipeDistX = 0.5f;
        GameObject strip = Game.Obj("Levels", null, typeof(LevelsInputHandler), typeof(LevelPopups));
        levels = new LevelSellect[12];
        for (int i = 0; i < 12; i++)
        {
            GameObject holder = Game.Obj("Holder" + i, strip);
            holder.transform.localPosition = new Vector3(2 * i - 4, 0, 0);
            LevelSellect level = levels[i] = Game.Button<LevelSellect>("Level" + i, holder);
            level.levelNumber = i;
            level.lvlType = (LevelSellect.levelType)(i % 4);
            level.imgLocked = new Sprite { name = "locked" };
            level.imgStars2 = new Sprite { name = "stars2" };
            Game.Obj("Number", level.gameObject);
            Game.Obj("Stars", holder, typeof(SpriteRenderer));
        }
    }

    /// <summary>
    /// Level buttons show earned stars or a lock. Swipes move the strip within its limits, and a
    /// tap on an unlocked level opens its objective or asks for coins.
    /// </summary>
    [Fact]
    public void LevelButtonsShowStarsOrLockAndTapOpensObjective()
    {
        Game.Start();
        LevelsInputHandler.startPosition = -30f;
        Data["stages"][0]["levels"][0]["stars"] = "2";
        Game.Load("Stage0", Stage0);
        Assert.Equal(Screens.LevelsInputHandler, GameController.currentScreen);
        // The start position of -30 is not kept, and the strip sits at x -11.48. Level 0 shows its
        // 2-star sprite, while level 1 shows the lock, has its collider off and hides its stars.
        Assert.Equal(-11.48f, GameObject.Find("Levels").transform.position.x, 3);
        Assert.Equal("stars2", GameObject.Find("Holder0").transform.GetChild(1).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("locked", levels[1].GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(levels[1].GetComponent<Collider2D>().enabled);
        Assert.False(GameObject.Find("Holder1").transform.GetChild(1).gameObject.activeSelf);

        Transform strip = GameObject.Find("Levels").transform;
        // A swipe one way leaves the strip at -11.48. A swipe the other way moves it 2 units, one
        // holder spacing, to -9.48. A long swipe stops it at 0.
        Game.Swipe(0f, -1f);
        Player.Run(1f);
        Assert.Equal(-11.48f, strip.position.x, 3);
        Game.Swipe(0f, 1f);
        Player.Run(2f);
        Assert.Equal(-9.48f, strip.position.x, 2);
        Game.Swipe(0f, 30f);
        Player.Run(1f);
        Assert.Equal(0f, strip.position.x, 3);

        // Tapping the locked level leaves currentLevel and the pop-ups unchanged. Tapping level 0
        // sets it as current and opens Objective. With 0 coins, the same tap opens AddCoins
        // instead.
        GameController.currentLevel = 5;
        Player.Click(levels[1].gameObject);
        Assert.Empty(GameController.PopUps);
        Player.Click(levels[0].gameObject);
        Assert.Equal(0, GameController.currentLevel);
        Assert.Equal(new[] { "Objective(Clone)" }, Game.PopUpNames());
        Game.Key(KeyCode.Escape);
        Data["coins"] = "0";
        Player.Click(levels[0].gameObject);
        Assert.Equal(new[] { "AddCoins(Clone)" }, Game.PopUpNames());
    }

    /// <summary>
    /// A Next or Restart flag is handled when the level strip loads. It then reopens the objective,
    /// unlocks the next stage, or reports that no more levels exist.
    /// </summary>
    [Fact]
    public void NextAndRestartOnReturnToTheLevelStrip()
    {
        Game.Start();
        GameController.currentStage = 0;
        GameController.currentLevel = 3;
        LevelPopups.levelNext = true;
        Game.Load("Stage0", Stage0);
        // Next from level 3 moves to level 4, opens its objective and clears the flag. Restart
        // then keeps level 4.
        Assert.Equal(4, GameController.currentLevel);
        Assert.Equal(new[] { "Objective(Clone)" }, Game.PopUpNames());
        Assert.False(LevelPopups.levelNext);

        LevelPopups.levelRestart = true;
        Game.Load("Stage0");
        Assert.Equal(4, GameController.currentLevel);
        Assert.Equal(new[] { "Objective(Clone)" }, Game.PopUpNames());

        // Next from stage 2's last level opens nothing until stage 3's conditions hold. Once they
        // hold, it unlocks stage 3, centres the strip on index 3 and shows StageUnlocked, and
        // Escape leads to the Stages scene.
        Game.Prefab("StageUnlocked", popUp => popUp.AddComponent<StageUnlockedPopup>());
        GameController.currentStage = 2;
        GameController.currentLevel = 11;
        LevelPopups.levelNext = true;
        Game.Load("Stage2", Stage0);
        Assert.Empty(GameController.PopUps);
        Data["stages"][2]["levels"][11]["locked"] = "n";
        Data["totalStars"] = "75";
        Game.Load("Stage2");
        Assert.Equal(new[] { "StageUnlocked(Clone)" }, Game.PopUpNames());
        Assert.Equal("n", Data["stages"][3]["locked"].Value);
        Assert.Equal(3, StagesInputHandler.destPosIndex);
        Game.Key(KeyCode.Escape);
        Player.Run(0.3f);
        Assert.Equal("Stages", Game.SceneName);

        // Next in stage 4 shows MoreLevelsSoon. Because the flag was used up, the later load of
        // Stage2 opens no pop-up.
        GameController.currentStage = 4;
        GameController.currentLevel = 0;
        LevelPopups.levelNext = true;
        Game.Load("Stage4", Stage0);
        Assert.Equal(new[] { "MoreLevelsSoon(Clone)" }, Game.PopUpNames());
        GameController.currentStage = 2;
        Game.Load("Stage2");
        Assert.Empty(GameController.PopUps);
    }

    /// <summary>
    /// RateUs appears after ten minutes of play, and after that only when its saved timestamp is at
    /// least a day old.
    /// </summary>
    [Fact]
    public void RateUsComesAfterTenMinutesAndOnceADay()
    {
        Game.Start();
        GameController.currentLevel = 0;
        LevelPopups.levelNext = true;
        Game.Load("Stage0", Stage0);
        Assert.Equal(new[] { "Objective(Clone)" }, Game.PopUpNames());
        Assert.Equal("", Data["other"]["lastTimeRateUsShowed"].Value);

        // After 600 s the next-level load adds RateUs after Objective and stores when it was
        // shown. An immediate repeat does not show it.
        Player.Run(600f, 1f);
        LevelPopups.levelNext = true;
        Game.Load("Stage0");
        Assert.Equal(new[] { "Objective(Clone)", "RateUs(Clone)" }, Game.PopUpNames());
        Assert.NotEqual("", Data["other"]["lastTimeRateUsShowed"].Value);

        LevelPopups.levelNext = true;
        Game.Load("Stage0");
        Assert.Equal(new[] { "Objective(Clone)" }, Game.PopUpNames());
        // Under two TZ settings, a stamp 26 hours old shows RateUs and one 20 hours old does not.
        // ClearCachedData makes the local time zone reread TZ.
        foreach (var (zone, hours, shown) in new[] { ("Asia/Tokyo", 26, true), ("America/Los_Angeles", 20, false) })
        {
            System.Environment.SetEnvironmentVariable("TZ", zone);
            System.TimeZoneInfo.ClearCachedData();
            Data["other"]["lastTimeRateUsShowed"] = System.DateTime.UtcNow.AddHours(-hours).ToString(GameController.timeFormat);
            LevelPopups.levelNext = true;
            Game.Load("Stage0");
            Assert.Equal(shown, Game.PopUpNames().Contains("RateUs(Clone)"));
        }
        // TZ and the cached zone are restored so later tests use the default local time.
        System.Environment.SetEnvironmentVariable("TZ", null);
        System.TimeZoneInfo.ClearCachedData();
    }

    /// <summary>
    /// The level type chooses the level bonus, none, WheelOfFortune or Reward, until the
    /// bonusShowed flag is set.
    /// </summary>
    [Fact]
    public void LevelBonusFollowsTheLevelTypeUntilShown()
    {
        Game.Start();
        Advertisement.ready = true;
        Game.Load("Stage0", Stage0);
        string[] expected = { null, "WheelOfFortune(Clone)", "Reward(Clone)", null };
        for (int level = 0; level < 4; level++)
        {
            GameController.currentLevel = level;
            // Show opens the objective pop-up, which is cleared first so that only the bonus
            // pop-up is left to check.
            LevelPopups.Instance.Show();
            GameController.Instance.RemoveAllPopUps();
            LevelPopups.Instance.LevelBonus();
            Assert.Equal(expected[level], GameController.PopUps.Select(p => p.name).SingleOrDefault());
            GameController.Instance.RemoveAllPopUps();
        }
        // Exactly one ad is recorded over the four levels.
        Assert.Equal(new[] { "" }, Advertisement.shown);
        Data["stages"][0]["levels"][2]["bonusShowed"] = "1";
        GameController.currentLevel = 2;
        LevelPopups.Instance.Show();
        GameController.Instance.RemoveAllPopUps();
        LevelPopups.Instance.LevelBonus();
        Assert.Empty(GameController.PopUps);
    }

    /// <summary>
    /// A data reset keeps coins and diamonds but resets stars and locks. UnlockContent opens stage
    /// content and sets the balances.
    /// </summary>
    [Fact]
    public void ResetKeepsCoinsAndDiamondsAndUnlockOpensContent()
    {
        Game.Start();
        Data["coins"] = "4";
        Data["diamonds"] = "321";
        Data["totalStars"] = "30";
        Data["stages"][0]["levels"][5]["locked"] = "n";
        GameController.Instance.ResetData();
        JSONNode saved = JSON.Parse(PlayerPrefs.GetString("data"));
        Assert.Equal("4", saved["coins"].Value);
        Assert.Equal("321", saved["diamonds"].Value);
        Assert.Equal("0", saved["totalStars"].Value);
        Assert.Equal("y", saved["stages"][0]["levels"][5]["locked"].Value);

        // UnlockContent unlocks the last level of stages 0 to 3 and the first level of stage 4,
        // leaves stage 4's second level locked, and sets coins to 10 and diamonds to 5000.
        GameController.Instance.UnlockContent();
        Assert.All(Enumerable.Range(0, 4), s => Assert.Equal("n", Data["stages"][s]["levels"][11]["locked"].Value));
        Assert.Equal("n", Data["stages"][4]["levels"][0]["locked"].Value);
        Assert.Equal("y", Data["stages"][4]["levels"][1]["locked"].Value);
        Assert.Equal("10", Data["coins"].Value);
        Assert.Equal("5000", Data["diamonds"].Value);

        // Loading the Credits scene makes Credits the current screen.
        Game.Load("Credits", () => Game.Obj("Credits", null, typeof(Credits)));
        Assert.Equal(Screens.Credits, GameController.currentScreen);
    }
}

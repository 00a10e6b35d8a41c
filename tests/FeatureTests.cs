/*
 * Checks the game's features by driving them through the test host and asserting on what they
 * leave behind. The features covered are the Target prefab in each display mode, the toy
 * collection pop-up, both swipe detectors, click areas, self-placing helpers, camera sizing and
 * shake, sounds, music and effects, analytics fields, and Everyplay recording. Each test starts a
 * fresh world with Game.Start, builds objects through Game.Build so they open together, then
 * advances frames or seconds with Player before asserting. Static state outlives a test, such as
 * the swipe events, Analytics.events and GameController fields, so tests unsubscribe handlers or
 * clear and set what they read.
 */
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

/// <summary>Targets and the toy collection, helpers, sound and effects, analytics and Everyplay.</summary>
public class FeatureTests : GameTest
{
    /// <summary>
    /// Shortcut to the game's JSON store; writing into it before a level plays seeds the saved toy
    /// data the game reads.
    /// </summary>
    static JSONNode Data { get { return GameController.data; } }

    /// <summary>
    /// Sets the static display mode before building, so the Target reads it when it opens. One
    /// frame lets it fill its slots. It returns the first child, which Marks treats as the holder
    /// of one slot per toy.
    /// </summary>
    static GameObject Target(Target.Actions mode)
    {
        // The global:: prefix is needed because this method's name hides the Target type inside
        // the class.
        global::Target.SetAction(mode);
        GameObject target = null;
        Game.Build(() => target = Game.Obj("Target" + mode, null, typeof(Target)));
        Player.Frame();
        return target.transform.GetChild(0).gameObject;
    }

    static string[] Marks(GameObject target)
    {
        // Lists each slot as its children's names joined by spaces, prefixed with "hidden " when
        // the slot is inactive. For example, an inactive empty slot gives "hidden ", and an active
        // slot with two children gives "ToyCoverDestroyed(Clone) NewToyText(Clone)".
        return target.transform.Cast<Transform>().Select(slot => (slot.gameObject.activeSelf ? "" : "hidden ") + string.Join(" ", slot.Cast<Transform>().Select(c => c.name))).ToArray();
    }

    [Fact]
    public void TargetMarksToysByModeAndTheCollectionShowsCounters()
    {
        Game.Start();
        // The cover prefabs need only a RectTransform; the Target clones them into slots, which
        // gives the "(Clone)" names the asserts expect.
        foreach (string cover in new[] { "ToyCoverDestroyed", "ToyCoverCollected", "ToyElements/NewToyText" })
            Game.Prefab(cover, prefab => prefab.AddComponent<RectTransform>());
        // Registered under "0-0", the same stage-level pair the level below plays with and the
        // analytics report as LevelName. It has one TargetToy per toy.
        Game.Prefab("Target/0-0", target =>
        {
            foreach (Toys toy in new[] { Toys.Duck, Toys.Bear, Toys.Owl })
                Game.Add<TargetToy>(toy.ToString(), target).toy = toy;
        });
        // Duck gets a saved counter of 2, so it counts as seen before; Bear and Owl have no entry.
        Data["toyCollection"]["Duck"]["counter"] = "2";
        Level.Play(0, 0, Toys.Duck, Toys.Bear, Toys.Owl);
        // Duck leaves the basket trigger and is collected, a Spike hits Bear and destroys it, and
        // Owl is left alone.
        Level.Drop(Level.toys[0]);
        Level.Collide(Level.Add<Spike>("Spike"), Level.toys[1]);

        GameObject all = Target(global::Target.Actions.ShowAll);
        Assert.Equal(new Vector3(0, 0, -0.01f), all.transform.localPosition);
        // In ShowAll mode only the toys with no saved counter, Bear and Owl, get the new-toy text.
        Assert.Equal(new[] { "", "NewToyText(Clone)", "NewToyText(Clone)" }, Marks(all));
        // CurrentStates shows this level's outcome per toy: Duck collected, Bear destroyed and
        // new, Owl only new.
        Assert.Equal(new[] { "ToyCoverCollected(Clone)", "ToyCoverDestroyed(Clone) NewToyText(Clone)", "NewToyText(Clone)" }, Marks(Target(global::Target.Actions.CurrentStates)));
        // Destroyed mode keeps only Bear's slot visible.
        Assert.Equal(new[] { "hidden ", "", "hidden " }, Marks(Target(global::Target.Actions.Destroyed)));

        // The pop-up holds entries for Duck and Owl only. Each picture starts black, so a white
        // picture later shows the game recoloured it.
        Game.Prefab("ToyCollection", popUp =>
        {
            foreach (Toys toy in new[] { Toys.Duck, Toys.Owl })
            {
                ToyCollection item = Game.Obj(toy.ToString(), popUp, typeof(Image), typeof(ToyCollection)).GetComponent<ToyCollection>();
                item.toy = toy;
                Game.Add<Image>("Picture", item.gameObject).color = Color.black;
                Game.Text("Counter", Game.Obj("CounterHolder", item.gameObject));
                Game.Text("Name", item.gameObject);
            }
        });
        Level.Add<ToyCollectionButton>("CollectionButton");
        Player.Click(GameObject.Find("CollectionButton"));
        // One frame after the click lets the opened pop-up start and fill its entries.
        Player.Frame();
        Assert.Equal("ToyCollection(Clone)", Game.PopUpNames().Last());
        Assert.Equal("0-0", Analytics.events.Last(e => e.Key == "ToyCollectionPressed").Value["LevelName"]);
        Transform duck = GameObject.Find("ToyCollection(Clone)").transform.Find("Duck");
        // The saved "2" is shown as "x2", and Duck's picture turns white because it has a count.
        // Owl has none, so its counter holder is hidden.
        Assert.Equal("x2", duck.Find("CounterHolder/Counter").GetComponent<Text>().text);
        Assert.Equal(Color.white, duck.Find("Picture").GetComponent<Image>().color);
        Assert.False(GameObject.Find("ToyCollection(Clone)").transform.Find("Owl/CounterHolder").gameObject.activeSelf);
    }

    [Fact]
    public void SwipesAreClassifiedByDistanceAndDirection()
    {
        Game.Start();
        Game.Build(() =>
        {
            SwipeDetector swipes = Game.Add<SwipeDetector>("Swipes");
            // A move must exceed 0.5 world units on an axis to count as a swipe on that axis.
            swipes.minSwipeDistX = swipes.minSwipeDistY = 0.5f;
            ClawSwipeDetector claw = Game.Button<ClawSwipeDetector>("ClawSwipe");
            claw.minSwipeDistX = claw.minSwipeDistY = 0.5f;
        });
        string seen = "";
        // Each handler appends a letter, so the string records both which swipes fired and their
        // order.
        SwipeDetector.SwipeAction left = () => seen += "L", right = () => seen += "R", up = () => seen += "U", down = () => seen += "D";
        SwipeDetector.SwipedLeft += left; SwipeDetector.SwipedRight += right; SwipeDetector.SwipedUp += up; SwipeDetector.SwipedDown += down;
        // The traces run as follows: 0 to 2 gives R, 2 to 0 gives L, 0 to 0.3 is under the 0.5
        // limit and gives nothing, and 1 to 0 at y 0 gives L.
        Game.Swipe(0, 2);
        Game.Swipe(2, 0);
        Game.Swipe(0, 0.3f);
        Game.Swipe(1, 0, 0);
        UnityEngine.Camera cam = UnityEngine.Camera.main;
        // Each release is 0.6 across and 1 up or down. The horizontal move also passes 0.5, but
        // the larger vertical move decides, giving U then D.
        foreach (float toY in new[] { 1f, -1f })
        {
            Input.mousePosition = cam.WorldToScreenPoint(Vector3.zero);
            Input.PressButton("Fire1");
            Player.Frame();
            Input.mousePosition = cam.WorldToScreenPoint(new Vector3(0.6f, toY, 0));
            Input.ReleaseButton("Fire1");
            Player.Frame();
        }
        // The events are static, so the handlers must come off or they would keep firing in later
        // tests.
        SwipeDetector.SwipedLeft -= left; SwipeDetector.SwipedRight -= right; SwipeDetector.SwipedUp -= up; SwipeDetector.SwipedDown -= down;
        Assert.Equal("RLLUD", seen);

        string claws = "";
        ClawSwipeDetector.ClawSwipeAction clawLeft = () => claws += "L", clawUp = () => claws += "U";
        ClawSwipeDetector.SwipedLeft += clawLeft; ClawSwipeDetector.SwipedUp += clawUp;
        GameObject pad = GameObject.Find("ClawSwipe");
        // These moves give left, then up, then nothing, because (0.1, 0.1) passes neither limit;
        // that is why the expected string is "LU".
        foreach (Vector3 to in new[] { new Vector3(-1, 0.2f, 0), new Vector3(0.2f, 1, 0), new Vector3(0.1f, 0.1f, 0) })
        {
            Player.Press(pad);
            Input.mousePosition = cam.WorldToScreenPoint(to);
            Player.Release(pad);
        }
        ClawSwipeDetector.SwipedLeft -= clawLeft; ClawSwipeDetector.SwipedUp -= clawUp;
        Assert.Equal("LU", claws);
    }

    [Fact]
    public void ButtonsRespondOnlyInsideTheClickAreaAndHelpersPlaceThemselves()
    {
        Game.Start();
        Sprite normal = new Sprite { name = "normal" }, active = new Sprite { name = "active" };
        Game.Build(() =>
        {
            Game.Add<SwipeDetector>("Swipes");
            // A scaler button grows to 1.1 while held and returns to 1 on release.
            Game.Button<ButtonScript>("Scaler").isButtonScaler = true;
            ButtonScript swap = Game.Button<ButtonScript>("Swap");
            swap.imgNormal = normal;
            swap.imgActive = active;
            Game.Button<BackButton>("Back");
            Game.Add<LevelButtons>("Counter").Button = LevelButtons.Buttons.Counter;
            Game.Add<ClawControls>("Down").Action = ClawControls.Actions.Down;
            CoinsButton coins = Game.Add<CoinsButton>("Coins");
            DiamondsButton diamonds = Game.Add<DiamondsButton>("Diamonds");
            TotalStars stars = Game.Add<TotalStars>("Stars");
            // With automatic placement on, these helpers move themselves on start to the spots
            // asserted below.
            coins.authomaticPlacement = diamonds.authomaticPlacement = stars.authomaticPlacement = true;
            coins.textComp = diamonds.textComp = stars.textComp = Game.Text("Values");
            Game.Obj("Fixer", null, typeof(TextBugFixer));
            // A Label disabled at build must still be disabled after a second with the
            // TextBugFixer present.
            Game.Text("Label").enabled = false;
        });
        // One frame lets every script start, which is when the helpers place themselves.
        Player.Frame();
        GameObject scaler = GameObject.Find("Scaler"), swapper = GameObject.Find("Swap");
        Player.Press(scaler);
        Assert.Equal(1.1f, scaler.transform.localScale.x, 4);
        Player.Release(scaler);
        Assert.Equal(1f, scaler.transform.localScale.x);

        Player.Press(swapper);
        Assert.Same(active, swapper.GetComponent<SpriteRenderer>().sprite);
        Player.Release(swapper);
        Assert.Same(normal, swapper.GetComponent<SpriteRenderer>().sprite);
        // A press and release inside the click area plays exactly one click sound.
        Assert.Equal(1, Level.Sounds().Count(s => s == "clickSound"));
        Player.Press(swapper);
        // Moving the pointer 200 pixels before release ends the touch outside the area, so the
        // count stays at one.
        Input.mousePosition += new Vector3(200, 0, 0);
        Player.Release(swapper);
        Assert.Equal(1, Level.Sounds().Count(s => s == "clickSound"));

        UnityEngine.Camera cam = UnityEngine.Camera.main;
        // The expected positions are offsets from the bottom-left corner of the view in world
        // units, and from its negated x and y.
        Vector3 corner = cam.ViewportToWorldPoint(new Vector3(0, 0, 0));
        Assert.True(new Vector3(corner.x + 0.7f, corner.y + 0.705f, 0) == GameObject.Find("Back").transform.position);
        Assert.True(new Vector3(corner.x + 0.5f, -corner.y - 0.5f, 0) == GameObject.Find("Counter").transform.position);
        Assert.True(new Vector3(-corner.x - 2.3f, corner.y + 0.7f, 0) == GameObject.Find("Down").transform.position);
        Assert.True(new Vector3(1.26f, -corner.y - 0.7f, 0) == GameObject.Find("Coins").transform.position);
        Assert.True(new Vector3(corner.x + 2.7f, -corner.y - 0.7f, 0) == GameObject.Find("Diamonds").transform.position);
        Assert.True(new Vector3(-corner.x - 1.7f, -corner.y - 0.7f, 0) == GameObject.Find("Stars").transform.position);
        Player.Press(GameObject.Find("Back"));
        // Dragging is off while Back is held and on again after release; at the main menu, Back
        // also requests quit.
        Assert.False(GameController.draggingEnabled);
        Player.Release(GameObject.Find("Back"));
        Assert.True(GameController.draggingEnabled);
        Assert.True(Application.quitRequested);
        Player.Run(1f);
        Assert.False(GameObject.Find("Label").GetComponent<Text>().enabled);
    }

    [Fact]
    public void CameraSizeFitsTabletsOrLetterboxesAndTheScreenShakes()
    {
        Game.Start();
        Screen.width = 1024;
        Screen.height = 768;
        Game.Build(() => Game.Obj("Sized", null, typeof(Camera), typeof(CameraSize)));
        // A 1024x768 screen counts as a tablet, gets an orthographic size of 3.84, and needs no
        // background camera.
        Assert.True(CameraSize.isTablet);
        Assert.Equal(3.84f, UnityEngine.Camera.main.orthographicSize);
        Assert.Null(GameObject.Find("BackgroundCam"));

        Screen.width = 2560;
        Screen.height = 1080;
        Game.Build(() => Game.Obj("Wide", null, typeof(Camera), typeof(CameraSize)));
        Rect rect = GameObject.Find("Wide").GetComponent<Camera>().rect;
        Assert.False(CameraSize.isTablet);
        // The 2560x1080 view is narrowed to a centred 0.75 of the width, leaving 0.125 on each
        // side, since 0.125 + 0.75 + 0.125 = 1. Values are rounded to 4 places to absorb float
        // noise.
        Assert.Equal(new[] { 0.125f, 0f, 0.75f, 1f }, new[] { rect.x, rect.y, rect.width, rect.height }.Select(v => (float)System.Math.Round(v, 4)));
        Camera background = GameObject.Find("BackgroundCam").GetComponent<Camera>();
        // The background camera draws first, at the lowest depth, and clears to a solid colour
        // behind the narrowed view.
        Assert.Equal(int.MinValue, background.depth);
        Assert.Equal(CameraClearFlags.SolidColor, background.clearFlags);

        Game.Build(() => Game.Obj("Shaker", null, typeof(ShakeScreen)));
        // The first frame starts the shaker; the shake time is set only after that.
        Player.Frame();
        ShakeScreen.shakeTime = 0.5f;
        Player.Frame();
        Vector3 shaken = UnityEngine.Camera.main.transform.localPosition;
        // The shake keeps the camera's z at -10 and moves it by at most 0.1 in x and y.
        Assert.Equal(-10f, shaken.z);
        Assert.InRange(new Vector2(shaken.x, shaken.y).magnitude, 0f, 0.1f);
        // After 0.55 s, longer than the 0.5 s shake, the timer has run down to 0.
        Player.Run(0.55f);
        Assert.Equal(0f, ShakeScreen.shakeTime);
    }

    [Fact]
    public void SoundsPlayWhileEnabledMusicChangesAndEffectsAppearInPlace()
    {
        Game.Start();
        // The 0.5 s clip length drives the collision case. Of the three collision requests, only
        // two are expected: the second comes at once, within the clip length, while the third
        // comes after 0.6 s.
        SoundEffects.Instance.collisionSound.length = 0.5f;
        // Each call is made by reflection, using the method name as written.
        foreach (string call in new[] { "PlayClick", "PillowSound", "CoinInserterSound", "Star3Sound", "JupiSound", "PlayCollision", "PlayCollision" })
            typeof(SoundEffects).GetMethod(call).Invoke(SoundEffects.Instance, null);
        Player.Run(0.6f);
        SoundEffects.Instance.PlayCollision();
        GameController.soundsEnabled = false;
        // A click with sounds disabled must add nothing to the list.
        SoundEffects.Instance.PlayClick();
        GameController.soundsEnabled = true;
        Assert.Equal(new[] { "clickSound", "pillowSound", "coinInserterSound", "star3Sound", "jupiSound", "collisionSound", "collisionSound" }, Level.Sounds());

        AudioSource music = Music.Instance.GetComponent<AudioSource>();
        Music.Instance.PlayStartMusic();
        Assert.Equal("startMusic", music.clip.name);
        Music.Instance.PlayRandomMusic();
        Assert.Equal("music0", music.clip.name);
        Assert.True(music.isPlaying);

        SpecialEffects.Instance.Water(new Vector3(1, 2, -0.5f));
        SpecialEffects.Instance.GlassBreak(new Vector3(3, 0, 0));
        GameObject mark = new GameObject("EffectPos");
        mark.transform.localPosition = new Vector3(-1, 1, 0);
        mark.transform.localRotation = Quaternion.Euler(0, 0, 90);
        SpecialEffects.Instance.Cannon(mark);
        // The water effect appears at the exact point given, z included, and carries a
        // ShopEffectIssue component.
        Assert.True(new Vector3(1, 2, -0.5f) == GameObject.Find("waterEffect(Clone)").transform.position);
        Assert.NotNull(GameObject.Find("waterEffect(Clone)").GetComponent<ShopEffectIssue>());
        // The cannon effect copies the marker's 90° z rotation.
        Assert.Equal(90f, GameObject.Find("cannonEffect(Clone)").transform.eulerAngles.z, 3);
        Player.Run(1.1f);
        // The glass-break effect has removed itself after 1.1 s.
        Assert.Null(GameObject.Find("glassBreakEffect(Clone)"));

        GameController.Instance.InstantiatePopUp("Shop");
        SpecialEffects.Instance.Basket1(Vector3.zero);
        GameObject effect = GameObject.Find("basketEffect1(Clone)");
        GameController.Instance.InstantiatePopUp("Reward");
        // A basket effect made while the Shop pop-up is open is hidden once the Reward pop-up
        // opens.
        Assert.False(effect.activeSelf);
    }

    [Fact]
    public void AnalyticsEventsCarryTheirFields()
    {
        Game.Start();
        // Clearing the events makes the indexes below count from this test's first event.
        Analytics.events.Clear();
        foreach (string item in new[] { "Diamonds0", "CoinsTab", "FixClaw1", "Tab2", "Other" })
            AnalyticsController.ShopItemPressed(item);
        // The item type is taken from the item name: Diamonds0, CoinsTab, FixClaw1 and Tab2 give
        // Diamonds, Coins, FixClaw and Tab, while an unmatched name gives "".
        Assert.Equal(new[] { "Diamonds", "Coins", "FixClaw", "Tab", "" }, Analytics.events.Select(e => (string)e.Value["ItemType"]));
        Assert.Equal(Screens.MainMenu, Analytics.events[0].Value["ScreenName"]);
        GameController.currentStage = 2;
        GameController.currentLevel = 7;
        AnalyticsController.DestroyClaw("Spike");
        AnalyticsController.ShareSchreenshotPressed();
        // Index 5 is the DestroyClaw event, after the five shop events; stage 2 and level 7 make
        // the LevelName "2-7".
        Assert.Equal(new object[] { "2-7", "Spike" }, new[] { Analytics.events[5].Value["LevelName"], Analytics.events[5].Value["DestroyerType"] });
        Assert.Equal("ShareSchreenshotPressed", Analytics.events.Last().Key);
    }

    [Fact]
    public void ScreenshotsKeepTheWorstMomentAndRecordingFollowsPlay()
    {
        Game.Start();
        Everyplay.SetReadyForRecording(true);
        Level.Play();
        // Recording does not start as soon as play begins, but is on within 2 s.
        Assert.False(Everyplay.IsRecording());
        Player.Run(2f);
        Assert.True(Everyplay.IsRecording());
        Assert.Equal(EveryplayHelper.ScreenshotState.NotTaken, EveryplayHelper.screenshotState);
        MonoBehaviour host = Level.controller;
        // Each pair is a requested state and the state expected afterwards. ClawDestroyed outranks
        // ToyDestroyed, which outranks Basket, and a lower state never replaces a higher one.
        foreach (var (state, kept) in new[] {
            (EveryplayHelper.ScreenshotState.Basket, EveryplayHelper.ScreenshotState.Basket),
            (EveryplayHelper.ScreenshotState.ToyDestroyed, EveryplayHelper.ScreenshotState.ToyDestroyed),
            (EveryplayHelper.ScreenshotState.Basket, EveryplayHelper.ScreenshotState.ToyDestroyed),
            (EveryplayHelper.ScreenshotState.ClawDestroyed, EveryplayHelper.ScreenshotState.ClawDestroyed),
            (EveryplayHelper.ScreenshotState.ToyDestroyed, EveryplayHelper.ScreenshotState.ClawDestroyed) })
        {
            // The state is checked right after StartCoroutine, so it must be set before the
            // coroutine's first yield.
            host.StartCoroutine(EveryplayHelper.TakeScreenshot(state));
            Assert.Equal(kept, EveryplayHelper.screenshotState);
        }

        GameController.currentScreen = Screens.Play;
        // On the Play screen, Escape pauses recording and a second Escape resumes it.
        Game.Key(KeyCode.Escape);
        Assert.True(Everyplay.IsPaused());
        Game.Key(KeyCode.Escape);
        Assert.False(Everyplay.IsPaused());
        Level.controller.CallShowResult();
        // Recording has stopped within 1.3 s of the result being shown.
        Player.Run(1.3f);
        Assert.False(Everyplay.IsRecording());

        EveryplayHelper.TakeThumbnail();
        Assert.Equal(Screen.width, EveryplayHelper.screenshot.width);
        EveryplayHelper.PlayLastRecording();
        Assert.Equal(1, Everyplay.recordingsPlayed);
    }
}

/*
 * Plays levels of the claw game through the GameTest harness and checks each in-level behaviour by
 * its visible effect: claw controls, toys reaching the basket, hazards and obstacles, and the
 * result screen with its saved progress. Every test starts with Game.Start and Level.Play and then
 * steps time with Player.Frame or Player.Run. Time thresholds are checked by running just short of
 * a delay and then just past it. Finish ends a level with a chosen count of collected and
 * destroyed toys. Several tests reset static state such as Time.timeScale and the LevelPopups
 * flags, because that state lives across tests.
 */
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>Playing a level, hazards and obstacles, the result.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Reads the live save tree held by GameController, so it sees changes before they are written
    /// to PlayerPrefs.
    /// </summary>
    static JSONNode Data { get { return GameController.data; } }

    /// <summary>
    /// Keyboard, grab button and axis input all reach the claw's joint motors, but only while
    /// controls are enabled and Time.timeScale is not zero.
    /// </summary>
    [Fact]
    public void ControlsDriveTheClawOnlyWhileEnabledAndTimeRuns()
    {
        Game.Start();
        Level.Play();
        Claw claw = Claw.Instance;
        Assert.Equal(Screens.Play, GameController.currentScreen);
        Assert.Equal(2.51f, claw.transform.position.y);
        Assert.Equal(3, LevelController.totalObjectives);
        Assert.Equal("levelMusic", GameController.Instance.GetComponent<AudioSource>().clip.name);

        // Left arrow gives chainMover a motor speed of 4 and right arrow gives -4. Once no key is
        // held, the speed drops back to 0.
        Input.PressKey(KeyCode.LeftArrow);
        Player.Frame();
        Assert.Equal(4f, Level.Motor(claw.chainMover));
        Input.ReleaseKey(KeyCode.LeftArrow);
        Input.PressKey(KeyCode.RightArrow);
        Player.Frame();
        Assert.Equal(-4f, Level.Motor(claw.chainMover));
        Input.ReleaseKey(KeyCode.RightArrow);
        Player.Frame();
        Assert.Equal(0f, Level.Motor(claw.chainMover));

        // Holding A closes the claw with the two jaw motors at -200 and 200. Releasing A reopens
        // it, which flips the left jaw to 200.
        Input.PressKey(KeyCode.A);
        Player.Frame();
        Assert.Equal(Claw.ClawActions.Closed, claw.clawAction);
        Assert.Equal(-200f, Level.Motor(claw.leftPart));
        Assert.Equal(200f, Level.Motor(claw.rightPart));
        Assert.Same(Level.hover, claw.clawCircle.GetComponent<SpriteRenderer>().sprite);
        Rigidbody2D left = claw.leftPart.GetComponent<Rigidbody2D>();
        Assert.Equal(0.05f, left.angularDrag);
        Input.ReleaseKey(KeyCode.A);
        Player.Frame();
        Assert.Equal(Claw.ClawActions.Opened, claw.clawAction);
        Assert.Equal(200f, Level.Motor(claw.leftPart));

        // Counts OnClicked events so the test can later prove that the disabled and paused presses
        // raised none.
        int clicks = 0;
        ClawControls.GrabBtnClicked count = () => clicks++;
        ClawControls.OnClicked += count;
        Player.Run(0.4f);
        Level.grab.BtnDown();
        Assert.Equal(Claw.ClawActions.Closed, claw.clawAction);
        // Right after closing, the jaw's angular drag is still 0.05. Only after about 1.1 s of
        // running does it reach 5.
        Assert.Equal(0.05f, left.angularDrag, 5);
        Level.grab.BtnUp();
        Assert.Equal(Claw.ClawActions.Opened, claw.clawAction);
        Player.Run(1.1f);
        Assert.Equal(5f, left.angularDrag, 4);
        // This press is ignored because controls are disabled.
        ControlsManager.Instance.SetControlsEnabledState(false);
        Level.grab.BtnDown();
        // This press is ignored even with controls enabled, because timeScale is 0. So far only
        // the first BtnDown has counted, which gives one click in total.
        Time.timeScale = 0;
        ControlsManager.Instance.SetControlsEnabledState(true);
        Level.grab.BtnDown();
        ClawControls.OnClicked -= count;
        Assert.Equal(1, clicks);
        Assert.Equal(Claw.ClawActions.Opened, claw.clawAction);
        // Time.timeScale is global and would otherwise stay 0 for the tests that follow.
        Time.timeScale = 1;

        // The keyboard component is disabled first so that its zero input cannot overwrite the
        // axis values set below.
        GameObject.Find("Keyboard").GetComponent<KeyboardControls>().enabled = false;
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        CrossPlatformInputManager.SetAxis("Vertical", 0.5f);
        Player.Frame();
        // A horizontal axis of 1 gives chainMover -3, and a vertical axis of 0.5 gives the tapes
        // -1.
        Assert.Equal(-3f, Level.Motor(claw.chainMover));
        Assert.Equal(-1f, Level.Motor(claw.tapes));
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        Player.Frame();
        Assert.Equal(0f, Level.Motor(claw.chainMover));
        Assert.Equal(0f, Level.Motor(claw.tapes));
    }

    /// <summary>
    /// A toy counts once, only after it truly lands in the basket, and the last of the three toys
    /// opens the Result pop-up.
    /// </summary>
    [Fact]
    public void ToysLeavingTheBasketAreCountedOnceAndTheLastEndsTheLevel()
    {
        Game.Start();
        Level.Play();
        Toy duck = Level.toys[0];
        // Neither of the two drops with explicit arguments counts as collected.
        Level.Drop(duck, 7);
        Level.Drop(duck, 5, -1);
        Assert.False(duck.collected);
        // Two default drops still raise collectedObjectives only to 1, so a repeated drop cannot
        // count the same toy twice.
        Level.Drop(duck);
        Level.Drop(duck);
        Assert.True(duck.collected);
        Assert.Equal(1, LevelController.collectedObjectives);
        Assert.Equal(0.7f, duck.transform.localScale.x, 4);
        Assert.Equal(1f, duck.GetComponent<Rigidbody2D>().gravityScale);
        Assert.False(duck.transform.GetChild(0).gameObject.activeSelf);
        Assert.Contains("basketSound", Level.Sounds());
        // With 3 objectives, one collected toy fills 1/3 of the bar. Only the star object at index
        // 1 is active, which shows that the active index follows the collected count.
        Assert.Equal(1f / 3f, Level.bar.progressBar.fillAmount, 4);
        Assert.Equal(new[] { false, true, false, false }, Level.bar.stars.Select(s => s.activeSelf));
        // Collecting a toy writes a screenshot file to persistentDataPath under
        // EveryplayHelper.screenshotName.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, EveryplayHelper.screenshotName)));

        // When the tapes leave the basket trigger, their motor is set to -1.5.
        Level.basket.SendMessage("OnTriggerExit2D", Claw.Instance.tapes.GetComponent<Collider2D>());
        Assert.Equal(-1.5f, Level.Motor(Claw.Instance.tapes), 4);

        // Turning the basket and swapping its Left and Right sides changes where a drop counts.
        // The default drop no longer collects, while the two drops with explicit arguments do.
        Level.basket.basketTurned = true;
        Level.basket.Left.transform.localPosition = new Vector3(1, 0, 0);
        Level.basket.Right.transform.localPosition = new Vector3(-1, 0, 0);
        Level.Drop(Level.toys[1]);
        Assert.False(Level.toys[1].collected);
        Level.Drop(Level.toys[1], 5.5f, -1);
        Level.Drop(Level.toys[2], 4.5f, -1);
        // All three toys are now collected, so only the last star, at index 3, is active.
        Assert.Equal(new[] { false, false, false, true }, Level.bar.stars.Select(s => s.activeSelf));
        // The Result pop-up is still absent after 1.1 s and appears by 1.3 s. It also disables
        // controls and destroys the Toys, Obstacles and claw objects.
        Player.Run(1.1f);
        Assert.Empty(GameController.PopUps);
        Player.Run(0.2f);
        Assert.Equal(new[] { "Result(Clone)" }, Game.PopUpNames());
        Assert.False(ControlsManager.Instance.CheckIfControlsEnabled());
        Assert.Null(GameObject.Find("Toys"));
        Assert.Null(GameObject.Find("Obstacles"));
        Assert.Null(GameObject.Find("Claw(Clone)"));
    }

    /// <summary>
    /// A spike destroys toys and claw parts. When all toys are lost, the FixToys pop-up appears
    /// instead of a result.
    /// </summary>
    [Fact]
    public void SpikesDestroyToysAndClawPartsAndZeroStarsOfferFixToys()
    {
        Game.Start();
        Level.Play();
        Spike spike = Level.Add<Spike>("Spike");
        Level.Collide(spike, Level.toys[0]);
        Assert.False(Level.toys[0].gameObject.activeSelf);
        Assert.Equal(1, LevelController.destroyedToys);
        Assert.Contains("poofSound", Level.Sounds());
        Assert.NotNull(GameObject.Find("toyDestroyedEffect(Clone)"));

        // Losing a claw part shows the fix-claw button and raises the destroyed-part count to 1.
        Level.Collide(spike, Claw.Instance.leftPart.transform);
        Assert.False(Claw.Instance.leftPart.activeSelf);
        Assert.True(Level.controller.fixClawButton.activeSelf);
        Assert.Equal(1, Claw.Instance.GetDestroyedParts());

        // Both the trigger path and the collision path destroy a toy. Together with the first toy,
        // destroyedToys reaches 3.
        spike.SendMessage("OnTriggerEnter2D", Level.toys[1].GetComponent<Collider2D>());
        Level.Collide(spike, Level.toys[2]);
        Assert.Equal(3, LevelController.destroyedToys);
        // The FixToys pop-up waits between 2.9 s and 3.1 s, then pauses time and disables
        // controls.
        Player.Run(2.9f);
        Assert.Empty(GameController.PopUps);
        Player.Run(0.2f);
        Assert.Equal(new[] { "FixToys(Clone)" }, Game.PopUpNames());
        Assert.Equal(0f, Time.timeScale);
        Assert.False(ControlsManager.Instance.CheckIfControlsEnabled());
    }

    /// <summary>
    /// Each spike's waitTime sets its own show/hide cycle, and a timer image on each holder fills
    /// with the progress of that cycle.
    /// </summary>
    [Fact]
    public void TimedSpikesShowAndHideInTurns()
    {
        Game.Start();
        Level.Play();
        // Builds three holders, each with Top and Bottom timer images and a spike. The spikes get
        // waitTime values of 2, -1 and 0.
        Spike[] spikes = new Spike[3];
        Game.Build(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject holder = Game.Obj("Holder" + i);
                foreach (string end in new[] { "Top", "Bottom" })
                    Game.Add<Image>("TimerImg", Game.Obj("Canvas", Game.Obj(end, holder)));
                spikes[i] = Game.Obj("Spike", holder, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Spike)).GetComponent<Spike>();
                spikes[i].showHideEnabled = true;
                spikes[i].waitTime = new[] { 2, -1, 0 }[i];
            }
        });
        Player.Frame();
        Assert.True(spikes[0].GetComponent<SpriteRenderer>().enabled);
        Assert.False(spikes[1].GetComponent<Collider2D>().enabled);
        // After 1.05 s, the 2 s spike's timer is about half full (1.05 / 2, checked to one
        // decimal). The -1 spike's collider is on, and the 0 spike's timer is full.
        Player.Run(1.05f);
        Assert.Equal(0.5f, GameObject.Find("Holder0").transform.Find("Top/Canvas/TimerImg").GetComponent<Image>().fillAmount, 1);
        Assert.True(spikes[1].GetComponent<Collider2D>().enabled);
        Assert.Equal(1f, GameObject.Find("Holder2").transform.Find("Top/Canvas/TimerImg").GetComponent<Image>().fillAmount);
        Player.Run(1f);
        // By 2.05 s the first spike is hidden, with both sprite and collider off. By 4.05 s its
        // collider is back on.
        Assert.False(spikes[0].GetComponent<SpriteRenderer>().enabled);
        Assert.False(spikes[0].GetComponent<Collider2D>().enabled);
        Player.Run(2f);
        Assert.True(spikes[0].GetComponent<Collider2D>().enabled);
    }

    /// <summary>
    /// Cannon, pillow, water, wind and teeter change a toy's velocity, but a claw part's velocity
    /// stays zero.
    /// </summary>
    [Fact]
    public void CannonPillowWaterWindAndTeeterPushToysOnly()
    {
        Game.Start();
        Level.Play();
        Rigidbody2D toy = Level.toys[0].GetComponent<Rigidbody2D>();
        Cannon cannon = Level.Add<Cannon>("Cannon");
        cannon.xForce = 100;
        cannon.yForce = 200;
        cannon.EffectPos = cannon.gameObject;
        // The cannon discards the starting velocity of (5, 5) and spin of 9. Forces of 100 and 200
        // give (2, 4), and halving the forces on the pillow gives (1, 2).
        toy.velocity = new Vector2(5, 5);
        toy.angularVelocity = 9;
        Level.Collide(cannon, toy);
        Assert.Equal(new Vector2(2, 4), toy.velocity);
        Assert.Equal(0f, toy.angularVelocity);
        Assert.Equal(CollisionDetectionMode2D.Continuous, toy.collisionDetectionMode);
        Assert.Contains("cannonSound", Level.Sounds());
        // The cannon switches the toy to continuous collision detection, which returns to discrete
        // after about 3.1 s.
        Player.Run(3.1f);
        Assert.Equal(CollisionDetectionMode2D.Discrete, toy.collisionDetectionMode);

        Pillow pillow = Level.Add<Pillow>("Pillow", typeof(Animator));
        pillow.xforce = 50;
        pillow.yforce = 100;
        Player.Frame();
        // The pillow fires its activate trigger once. A second hit while its animator is in the
        // Activated state adds no further trigger.
        Level.Collide(pillow, toy);
        Assert.Equal(new Vector2(1, 2), toy.velocity);
        Assert.InRange(toy.angularVelocity, -200, -50);
        Assert.Equal(new[] { "activate" }, pillow.GetComponent<Animator>().triggers);
        pillow.GetComponent<Animator>().Play("Activated");
        Level.Collide(pillow, toy);
        Assert.Single(pillow.GetComponent<Animator>().triggers);

        toy.velocity = Vector2.zero;
        // Water and wind add to the velocity instead of replacing it: water gives y 0.99 and wind
        // then adds -1 on x. The teeter then adds 2 on y and keeps x, giving (-1, 2.99).
        Level.Add<Water>("Water").Force = new Vector2(0, 50);
        GameObject.Find("Water").SendMessage("OnTriggerStay2D", toy.GetComponent<Collider2D>());
        Assert.Equal(new Vector2(0, 0.99f), toy.velocity);
        Level.Add<WindComponent>("Wind").Force = new Vector2(-50, 0);
        GameObject.Find("Wind").SendMessage("OnTriggerStay2D", toy.GetComponent<Collider2D>());
        Assert.Equal(new Vector2(-1, 0.99f), toy.velocity);
        addTeeterForce teeter = Level.Add<addTeeterForce>("Teeter");
        teeter.yForce = 100;
        teeter.SendMessage("OnTriggerEnter2D", toy.GetComponent<Collider2D>());
        Assert.Equal(new Vector2(-1, 2.99f), toy.velocity);

        // The same triggers applied to the tapes leave their velocity at zero.
        Rigidbody2D part = Claw.Instance.tapes.GetComponent<Rigidbody2D>();
        foreach (string pusher in new[] { "Water", "Wind" })
            GameObject.Find(pusher).SendMessage("OnTriggerStay2D", part.GetComponent<Collider2D>());
        teeter.SendMessage("OnTriggerEnter2D", part.GetComponent<Collider2D>());
        Assert.Equal(Vector2.zero, part.velocity);
    }

    /// <summary>
    /// Obstacles drive their joint motors on timers, glass breaks on accumulated damage, and wheel
    /// tapes and walls act on the claw.
    /// </summary>
    [Fact]
    public void ObstaclesMoveTheirJointsBreakAndTurnTheClaw()
    {
        Game.Start();
        Level.Play();
        Rigidbody2D toy = Level.toys[0].GetComponent<Rigidbody2D>();
        RedButton red = Level.Add<RedButton>("RedButton");
        red.doors = Game.Obj("Doors", red.gameObject, typeof(SliderJoint2D));
        red.doors.GetComponent<SliderJoint2D>().motor = new JointMotor2D { motorSpeed = 2 };
        red.btnWaitTime = 1;
        red.imgPressed = new Sprite { name = "pressed" };
        SliderObject slider = Level.Add<SliderObject>("Slider", typeof(SliderJoint2D));
        slider.GetComponent<SliderJoint2D>().motor = new JointMotor2D { motorSpeed = 3 };
        slider.changeSideTime = 1;
        Player.Frame();
        // A toy pressing the red button reverses the door motor from 2 to -2, disables the
        // button's collider and shows the pressed sprite. After btnWaitTime of 1 s, both are
        // restored.
        Level.Collide(red, toy);
        Assert.Equal(-2f, Level.Motor(red.doors));
        Assert.False(red.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("pressed", red.GetComponent<SpriteRenderer>().sprite.name);
        Player.Run(1.05f);
        Assert.Equal(2f, Level.Motor(red.doors));
        Assert.True(red.GetComponent<BoxCollider2D>().enabled);
        // The slider reverses its motor sign every changeSideTime: -3 after the first second, then
        // 3 after the next.
        Assert.Equal(-3f, Level.Motor(slider.gameObject));
        Player.Run(1f);
        Assert.Equal(3f, Level.Motor(slider.gameObject));

        MaterialObstacle glass = Level.Add<MaterialObstacle>("Glass");
        glass.maxHealth = 10;
        glass.img3 = new Sprite { name = "3" };
        glass.img2 = new Sprite { name = "2" };
        glass.img1 = new Sprite { name = "1" };
        Player.Frame();
        // With maxHealth 10, hits of 3, 3 and 2 bring the total damage to 3, 6 and 8, which shows
        // sprites 3, 2 and 1. A further 5 brings it to 13, and the glass is destroyed and leaves a
        // break effect.
        foreach (string sprite in new[] { "3", "2", "1" })
        {
            Level.Collide(glass, toy, sprite == "1" ? 2 : 3);
            Assert.Equal(sprite, glass.GetComponent<SpriteRenderer>().sprite.name);
        }
        Level.Collide(glass, toy, 5);
        Player.Frame();
        Assert.True(glass == null);
        Assert.NotNull(GameObject.Find("glassBreakEffect(Clone)"));

        GameObject tapes = Claw.Instance.tapes;
        // After the wheel tape touches the tapes, the fastest tape motor seen over six frames is
        // -1.5.
        Level.Collide(Level.Add<WheelTape>("WheelTape"), tapes.transform);
        Player.Run(0.1f);
        float fastest = 0;
        for (int i = 0; i < 6; i++) { Player.Frame(); fastest = Mathf.Min(fastest, Level.Motor(tapes)); }
        Assert.Equal(-1.5f, fastest, 4);
        // Hitting the right wall sets the claw's left jaw and chain mover moving at (-1, 0).
        Level.Collide(Level.Add<RightWall>("RightWall"), tapes.transform);
        Assert.Equal(new Vector2(-1, 0), Claw.Instance.leftPart.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(new Vector2(-1, 0), Claw.Instance.chainMover.GetComponent<Rigidbody2D>().velocity);
        // The wheel turns at -0.6 after one frame and at -29 after another second.
        Rigidbody2D wheel = Level.Add<WheelRotation>("Wheel", typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
        Player.Frame();
        Assert.Equal(-0.6f, wheel.angularVelocity, 4);
        Player.Run(1f);
        Assert.Equal(-29f, wheel.angularVelocity);

        Spring spring = Level.Add<Spring>("Spring");
        spring.objStageNav = Game.Obj("Nav", spring.gameObject);
        spring.objStageNav.transform.localPosition = new Vector3(1, 2.39f, 0);
        spring.objPlank = Game.Obj("Plank", spring.gameObject);
        spring.objSpring = Game.Obj("Coil", spring.gameObject);
        Player.Frame();
        // After one frame the spring sets the nav x position to 0, scales the coil to 2 / 3.95 on
        // y and moves the coil to y 1.
        Assert.Equal(0f, spring.objStageNav.transform.localPosition.x);
        Assert.Equal(2f / 3.95f, spring.objSpring.transform.localScale.y, 4);
        Assert.Equal(1f, spring.objSpring.transform.localPosition.y, 4);
    }

    /// <summary>
    /// Ends the current level with the first collect toys dropped into the basket and the next
    /// destroy toys hit by a new spike, so collect + destroy must not exceed the toy count. With
    /// fewer than 3 toys handled the level does not end by itself, so CallShowResult forces it. The
    /// 1.3 s run passes the Result pop-up's delay, and the method returns that pop-up's
    /// ResultScreen.
    /// </summary>
    static ResultScreen Finish(int collect, int destroy)
    {
        Spike spike = Level.Add<Spike>("Spike");
        for (int i = 0; i < collect; i++) Level.Drop(Level.toys[i]);
        for (int i = collect; i < collect + destroy; i++) Level.Collide(spike, Level.toys[i]);
        if (collect + destroy < 3) Level.controller.CallShowResult();
        Player.Run(1.3f);
        return GameController.PopUps.Last().GetComponent<ResultScreen>();
    }

    /// <summary>
    /// Stars come from the share of toys collected. Only a better result overwrites the saved
    /// stars, and every collected toy raises its collection counter.
    /// </summary>
    [Fact]
    public void ResultSavesBetterStarsUnlocksTheNextLevelAndCountsToys()
    {
        Game.Start();
        // With 3 objectives, collecting 0, 1, 2 and 3 toys gives 0, 1, 2 and 3 stars.
        Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { 0, 1, 2, 3 }.Select(n => { LevelController.totalObjectives = 3; LevelController.collectedObjectives = n; return ResultScreen.CalculateStars(); }));
        Level.Play();
        ResultScreen result = Finish(2, 1);
        Assert.Equal(2, ResultScreen.stars);
        Assert.Equal("COMPLETED", result.textResult.text);
        Assert.Equal("Level 1", result.textCurLevel.text);
        Assert.Equal(1, result.controls.GetComponent<Animator>().GetInteger("State"));
        JSONNode saved = JSON.Parse(PlayerPrefs.GetString("data"));
        // The saved data is read back to prove the result was written to PlayerPrefs. Level, stage
        // and total stars all become 2, and the next level in the stage is unlocked.
        Assert.Equal(new[] { "2", "2", "2", "n" }, new[] { saved["stages"][0]["levels"][0]["stars"], saved["stages"][0]["stars"], saved["totalStars"], saved["stages"][0]["levels"][1]["locked"] }.Select(n => n.Value));
        Assert.Equal(new[] { 1, 1, 0 }, new[] { "Duck", "Bear", "Ship" }.Select(t => saved["toyCollection"][t]["counter"].AsInt));
        var levelResult = Analytics.events.Last(e => e.Key == "LevelResult").Value;
        Assert.Equal("0-0", levelResult["Name"]);
        Assert.Equal("Passed", levelResult["Status"]);
        Assert.Equal(3, levelResult["TotalToys"]);
        // After 1.5 s, only the animators of the two earned stars are enabled.
        Player.Run(1.5f);
        Assert.Equal(new[] { true, true, false }, new[] { result.star1, result.star2, result.star3 }.Select(s => s.GetComponent<Animator>().enabled));

        // A 1-star replay keeps the saved 2 stars and total, but still adds to the Duck counter. A
        // later 3-star run raises both the level stars and the total to 3.
        Level.Play(0, 0, Toys.Duck, Toys.Owl, Toys.Ship);
        result = Finish(1, 2);
        Assert.Equal(1, ResultScreen.stars);
        Assert.Equal("2", Data["totalStars"].Value);
        Assert.Equal("2", Data["stages"][0]["levels"][0]["stars"].Value);
        Assert.Equal(2, Data["toyCollection"]["Duck"]["counter"].AsInt);
        Level.Play(0, 0, Toys.Owl, Toys.Owl, Toys.Owl);
        Finish(3, 0);
        Assert.Equal("3", Data["stages"][0]["levels"][0]["stars"].Value);
        Assert.Equal("3", Data["totalStars"].Value);
        Assert.Equal(3, JSON.Parse(PlayerPrefs.GetString("data"))["toyCollection"]["Owl"]["counter"].AsInt);

        // In stage 4, finishing level 0 leaves level 1 locked.
        Level.Play(4, 0);
        Finish(3, 0);
        Assert.Equal("3", Data["stages"][4]["levels"][0]["stars"].Value);
        Assert.Equal("y", Data["stages"][4]["levels"][1]["locked"].Value);

        // Collecting no toys fails the level: the text reads FAILED, the animator state is 2, and
        // the next level stays locked.
        Level.Play(0, 5);
        result = Finish(0, 0);
        Assert.Equal("FAILED", result.textResult.text);
        Assert.Equal(2, result.controls.GetComponent<Animator>().GetInteger("State"));
        Assert.Equal("Failed", Analytics.events.Last().Value["Status"]);
        Assert.Equal("y", Data["stages"][0]["levels"][6]["locked"].Value);
    }

    /// <summary>
    /// Each result button returns to the Stage1 strip. Next and Restart also set their LevelPopups
    /// flag, and only Next shows an ad.
    /// </summary>
    [Theory]
    [InlineData(ResultScreenButton.Actions.Next)]
    [InlineData(ResultScreenButton.Actions.Restart)]
    [InlineData(ResultScreenButton.Actions.Menu)]
    public void ResultButtonsReturnToTheStageStrip(ResultScreenButton.Actions button)
    {
        Game.Start();
        Advertisement.ready = true;
        Level.Play(1, 3);
        Finish(3, 0);
        Player.Click(GameObject.Find(button.ToString()));
        Assert.Equal(button == ResultScreenButton.Actions.Next, LevelPopups.levelNext);
        Assert.Equal(button == ResultScreenButton.Actions.Restart, LevelPopups.levelRestart);
        Assert.Equal(button == ResultScreenButton.Actions.Next ? 1 : 0, Advertisement.shown.Count);
        Assert.Equal("startMusic", GameController.Instance.GetComponent<AudioSource>().clip.name);
        Player.Run(0.3f);
        Assert.Equal("Stage1", Game.SceneName);
        // The flags are static and would otherwise carry into later tests.
        LevelPopups.levelNext = LevelPopups.levelRestart = false;
    }

    /// <summary>
    /// The video button shows the screenshot full width and shares it through an Android intent.
    /// </summary>
    [Fact]
    public void VideoShowsTheScreenshotAndSharesItThroughAndroid()
    {
        Game.Start();
        Level.Play();
        Finish(3, 0);
        ResultScreenButton video = null;
        Game.Build(() =>
        {
            GameObject panel = Game.Obj("Panel");
            Game.Obj("Shade", panel).SetActive(false);
            video = Game.Button<ResultScreenButton>("Video", panel);
            video.Action = ResultScreenButton.Actions.Video;
            Game.Add<RawImage>("Shot", Game.Obj("Frame", video.gameObject));
        });
        // After one frame the hidden Shade is active again and the shot texture is as wide as the
        // screen.
        Player.Frame();
        Assert.True(GameObject.Find("Shade").activeSelf);
        Assert.Equal(Screen.width, video.transform.Find("Frame/Shot").GetComponent<RawImage>().texture.width);
        // The click adds the screenshot as the intent's stream extra and starts the activity as
        // the last Android call.
        Player.Click(video.gameObject);
        Assert.Contains("android.content.Intent.putExtra(EXTRA_STREAM, fromFile)", AndroidJavaObject.calls);
        Assert.Equal("currentActivity.startActivity(android.content.Intent)", AndroidJavaObject.calls.Last());
    }
}

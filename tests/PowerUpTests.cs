/*
 * The tests build scene fixtures with small helpers, then drive frames, time and input through
 * Player and read the results back from objects, save data and animator parameters. Panel and
 * OnScreen wire the tutorial scripts' public fields to hint objects that start inactive, so any
 * hint that later appears was switched on by the code under test. Shown goes through
 * GameObject.Find, which finds only active objects, so it means "active in the scene" rather than
 * "exists". Each test calls Game.Start before Level.Play and Game.Build.
 */
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Power-ups with their tutorial, on-screen tutorials and the tutorial pop-up.</summary>
public class PowerUpTests : GameTest
{
    /// <summary>
    /// Shortcut to the shared save tree, used to seed help counts before the panel is built and to
    /// read the spent counts back afterwards.
    /// </summary>
    static JSONNode Data { get { return GameController.data; } }
    /// <summary>
    /// One sprite instance is given to every power-up button as its disabled image, so the bomb
    /// test can check by reference that the pressed button shows it.
    /// </summary>
    static readonly Sprite off = new Sprite { name = "off" };

    /// <summary>
    /// Fills textComp and imgDisabled by reflection because T is only known to be a MonoBehaviour;
    /// a type without either public field makes GetField return null and SetValue throw. The
    /// counter text is named after the button plus "Text", which is how the test finds "BombText".
    /// </summary>
    static T Button<T>(string name, GameObject panel) where T : MonoBehaviour
    {
        T button = Game.Button<T>(name, panel);
        typeof(T).GetField("textComp").SetValue(button, Game.Text(name + "Text", button.gameObject));
        typeof(T).GetField("imgDisabled").SetValue(button, off);
        return button;
    }

    /// <summary>
    /// Hints start inactive so Shown stays false until the tutorial activates them.
    /// </summary>
    static GameObject Hint(string name, GameObject parent)
    {
        GameObject hint = Game.Obj(name, parent, typeof(RectTransform));
        hint.SetActive(false);
        return hint;
    }

    /// <summary>
    /// The bomb prefab's collider starts disabled; the bomb test relies on it staying off until
    /// about 1.5 seconds after release.
    /// </summary>
    static void Panel()
    {
        Game.Prefab("PowerUpBomb", bomb =>
        {
            bomb.AddComponent<SpriteRenderer>();
            bomb.AddComponent<CircleCollider2D>().enabled = false;
            bomb.AddComponent<Bomb>();
        });
        GameObject panel = Game.Obj("Panel", null, typeof(Animator));
        Game.Button<PowerUpsButton>("PanelButton", panel);
        Button<PowerUpBomb>("Bomb", panel);
        Button<PowerUpGravity>("Gravity", panel);
        Button<PowerUpDecrease>("Decrease", panel);
        PUTutorial tutorial = Game.Add<PUTutorial>("PUTutorial");
        tutorial.Go = Hint("Go", tutorial.gameObject);
        tutorial.bombHint = Hint("BombHint", tutorial.gameObject);
        tutorial.gravityHint = Hint("GravityHint", tutorial.gameObject);
        tutorial.decreaseHint = Hint("DecreaseHint", tutorial.gameObject);
    }

    static bool Shown(string name) { return GameObject.Find(name) != null; }

    [Fact]
    public void PowerUpsWorkAndTheTutorialLevelLeadsThroughThemInTurn()
    {
        Game.Start();
        Level.Play(0, 2);
        // Seeding gravity and decrease at 2 lets the later checks show exactly one use spent,
        // ending at "1".
        Data["helps"]["gravity"] = "2";
        Data["helps"]["decrease"] = "2";
        Game.Build(Panel);
        Player.Frame();
        Assert.True(Shown("Go") && Shown("BombHint"));
        // The bomb count is not seeded here, so this 5 comes from the data Game.Start loads.
        Assert.Equal("5", GameObject.Find("BombText").GetComponent<Text>().text);

        GameObject bombButton = GameObject.Find("Bomb");
        // A plain click spends one bomb and leaves the bomb hint up; it spawns no bomb object, as
        // the check two seconds later shows.
        Player.Click(bombButton);
        Assert.Equal("4", GameObject.Find("BombText").GetComponent<Text>().text);
        Assert.True(Shown("BombHint"));
        Player.Run(1.1f);
        Assert.False(Shown("Go"));
        // By 1.1 seconds the Go hint is gone and the panel animator is at state 1, which the other
        // test reaches only by clicking the panel button.
        Assert.Equal(1, GameObject.Find("Panel").GetComponent<Animator>().GetInteger("PowerUpsState"));
        Player.Run(1f);
        Assert.Null(GameObject.Find("PowerUpBomb(Clone)"));

        Data["helps"]["fixclaw"] = "1";
        Player.Press(bombButton);
        Assert.False(Shown("BombHint"));
        Assert.Same(off, bombButton.GetComponent<SpriteRenderer>().sprite);
        // The held bomb follows the pointer for a frame; pointing at world (3, 1) places it at (2,
        // 1), not under the pointer.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(3, 1, 0));
        Player.Frame();
        GameObject bomb = GameObject.Find("PowerUpBomb(Clone)");
        Assert.True(new Vector3(2, 1, 0) == bomb.transform.position);
        Player.Release(bombButton);
        Level.Drop(Level.toys[1]);
        // 1.45 seconds after release the collider is still off; by 1.55 it is on with a radius,
        // and the gravity hint has come up.
        Player.Run(1.45f);
        Assert.False(bomb.GetComponent<CircleCollider2D>().enabled);
        Player.Run(0.1f);
        Assert.True(bomb.GetComponent<CircleCollider2D>().radius > 0);
        Assert.True(Shown("GravityHint") && Shown("Go"));
        // Contact is simulated by sending OnTriggerEnter2D straight to the bomb for the first two
        // toys; toy 1, just dropped, stays at rest while toy 0 is pushed.
        foreach (Toy toy in Level.toys.Take(2)) bomb.SendMessage("OnTriggerEnter2D", toy.GetComponent<Collider2D>());
        Assert.True(new Vector2(-26, -17) == Level.toys[0].GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(Vector2.zero, Level.toys[1].GetComponent<Rigidbody2D>().velocity);
        Assert.Contains("bombSound", Level.Sounds());
        Player.Run(0.5f);
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // see, hence the comparison.
        Assert.True(bomb == null);

        Player.Run(1f);
        // The first of the two clicks hides the gravity hint; the count ends at 1 from the seeded
        // 2, so only one use is spent.
        Player.Click(GameObject.Find("Gravity"));
        Assert.False(Shown("GravityHint"));
        Player.Click(GameObject.Find("Gravity"));
        Player.Run(1.25f);
        Assert.True(PowerUpGravity.gravityEnabled);
        // Gravity is switched off for toys 0 and 2 but not toy 1, toy 0's first child is
        // activated, and the claw's left part turns kinematic.
        Assert.Equal(new[] { 0f, 1f, 0f }, Level.toys.Select(t => t.GetComponent<Rigidbody2D>().gravityScale));
        Assert.True(Level.toys[0].transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Claw.Instance.leftPart.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal("1", Data["helps"]["gravity"].Value);
        // With gravity off, a tilt of 0.5 on x gives the floating toy an x velocity of 0.5 within
        // one frame.
        Input.acceleration = new Vector3(0.5f, -0.4f, 0);
        Rigidbody2D floating = Level.toys[2].GetComponent<Rigidbody2D>();
        Player.Frame();
        Assert.Equal(0.5f, floating.velocity.x, 4);
        // Pressing grab while gravity is off leaves the claw not closed.
        Level.grab.BtnDown();
        Assert.NotEqual(Claw.ClawActions.Closed, Claw.Instance.clawAction);
        // After 15 seconds the effect has ended: every toy is back at gravity scale 1, the claw
        // part is no longer kinematic, and the tutorial has moved on to the decrease hint.
        Player.Run(15f);
        Assert.False(PowerUpGravity.gravityEnabled);
        Assert.All(Level.toys, t => Assert.Equal(1f, t.GetComponent<Rigidbody2D>().gravityScale));
        Assert.False(Claw.Instance.leftPart.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(Shown("DecreaseHint") && Shown("Go"));

        Player.Run(1f);
        // Three clicks again end with one use spent; afterwards toy 1 is smaller than the other
        // two.
        Player.Click(GameObject.Find("Decrease"));
        Assert.False(Shown("DecreaseHint"));
        Player.Click(GameObject.Find("Decrease"));
        Player.Run(1.25f);
        Player.Click(GameObject.Find("Decrease"));
        Player.Run(1.25f);
        // Rounding to four places keeps float noise out of the scale comparison.
        Assert.Equal(new[] { 0.75f, 0.525f, 0.75f }, Level.toys.Select(t => (float)System.Math.Round(t.transform.localScale.x, 4)));
        Assert.True(PowerUpDecrease.decreaseEnabled);
        Assert.Equal("1", Data["helps"]["decrease"].Value);
    }

    [Fact]
    public void PanelAndPowerUpTutorialStayOutOfOtherLevels()
    {
        Game.Start();
        // Level (0, 0) gets neither the panel nor the power-up tutorial: both are gone after one
        // frame and PUTutorial.Instance stays null.
        Level.Play(0, 0);
        Game.Build(Panel);
        Player.Frame();
        Assert.Null(GameObject.Find("Panel"));
        Assert.Null(PUTutorial.Instance);
        Assert.Null(GameObject.Find("PUTutorial"));

        Level.Play(0, 3);
        Game.Build(Panel);
        // On level (0, 3) the panel stays at state 0 after 1.1 seconds, and successive clicks on
        // PanelButton set 1, then -1, then 1 again.
        Player.Run(1.1f);
        Animator panel = GameObject.Find("Panel").GetComponent<Animator>();
        Assert.Equal(0, panel.GetInteger("PowerUpsState"));
        foreach (int state in new[] { 1, -1, 1 })
        {
            Player.Click(GameObject.Find("PanelButton"));
            Assert.Equal(state, panel.GetInteger("PowerUpsState"));
        }
    }

    /// <summary>
    /// Each name must match a public field of OnScreenTutorial exactly, case included, or GetField
    /// returns null and SetValue throws; each hint gets its own inactive child.
    /// </summary>
    static void OnScreen()
    {
        OnScreenTutorial tutorial = Game.Add<OnScreenTutorial>("OnScreenTutorial");
        tutorial.fadeImg = Hint("FadeImg", tutorial.gameObject).transform;
        foreach (string hint in new[] { "joystickTutorial", "grabBtnTutorial", "BasketTutorial", "electricityTutorial", "timerTutorial", "pillowTutorial", "cannonTutorial", "waterTutorial", "teeterTutorial" })
            typeof(OnScreenTutorial).GetField(hint).SetValue(tutorial, Hint(hint, tutorial.gameObject).GetComponent<RectTransform>());
    }

    [Fact]
    public void OnScreenHintsFollowTheirLevelAndTheFirstLevelsChain()
    {
        Game.Start();
        Level.Play(0, 0);
        Game.Build(OnScreen);
        // On level (0, 0) the fade and joystick hint are up by 0.45 seconds, and both are gone
        // after the grab and joystick input.
        Player.Run(0.45f);
        Assert.True(Shown("FadeImg") && Shown("joystickTutorial"));
        Level.grab.BtnDown();
        Level.grab.BtnUp();
        UnityStandardAssets.CrossPlatformInput.Joystick.Press();
        Assert.False(Shown("FadeImg") || Shown("joystickTutorial"));
        // The grab hint is up 3.05 seconds after the joystick hint is dismissed; the basket hint
        // follows without the fade and is gone 4 seconds later.
        Player.Run(3.05f);
        Assert.True(Shown("FadeImg") && Shown("grabBtnTutorial"));
        Level.grab.BtnDown();
        Assert.False(Shown("grabBtnTutorial"));
        Player.Run(3.05f);
        Assert.True(Shown("BasketTutorial"));
        Assert.False(Shown("FadeImg"));
        Player.Run(4f);
        Assert.False(Shown("BasketTutorial"));

        // Level (2, 4) shows only its own cannon hint, at once and without the fade, and hides it
        // within 5.05 seconds.
        Level.Play(2, 4);
        Game.Build(OnScreen);
        Player.Frame();
        Assert.True(Shown("cannonTutorial"));
        Assert.False(Shown("FadeImg") || Shown("pillowTutorial"));
        Player.Run(5.05f);
        Assert.False(Shown("cannonTutorial"));
    }

    [Fact]
    public void TutorialPopUpPausesTheLevelUntilItCloses()
    {
        Game.Start();
        Game.Prefab("Tutorial", popUp => popUp.AddComponent<TutorialPopUp>());
        Level.Play();
        Game.Build(() => Game.Obj("Tutorial", null, typeof(Tutorial)));
        // The pop-up is absent at 0.3 seconds and present by 0.45.
        Player.Run(0.3f);
        Assert.Empty(GameController.PopUps);
        Player.Run(0.15f);
        Assert.Equal(new[] { "Tutorial(Clone)" }, Game.PopUpNames());
        // While the pop-up is up, time is stopped and controls are disabled; DestroyPopUp gives
        // the controls back.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(ControlsManager.Instance.CheckIfControlsEnabled());
        GameController.Instance.DestroyPopUp();
        Assert.True(ControlsManager.Instance.CheckIfControlsEnabled());
    }
}

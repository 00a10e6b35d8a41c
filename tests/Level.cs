/*
 * Stands in for the level scene. It registers the Claw and Result prefabs, creates the camera,
 * clones the claw, and builds the controls, LevelController, a row of toys, the basket and the
 * progress bar. It keeps references to them in static fields for tests to use. Play sets the stage
 * and level, then loads "Level" with Scene as its builder. Drop and Collide deliver physics
 * callbacks with SendMessage, Add opens extra objects in the running level, and Motor and Sounds
 * read results back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The host's part for a level scene: the claw and result prefabs, and the objects a level holds.</summary>
static class Level
{
    /// <summary>
    /// These are set on each Scene call, so they always refer to the most recently built level.
    /// </summary>
    public static LevelController controller;
    public static BasketTrigger basket;
    public static Toy[] toys;
    public static ClawControls grab;
    public static ProgressBar bar;
    /// <summary>
    /// One shared sprite, set as the claw's hover image, so tests can check it by reference.
    /// </summary>
    public static Sprite hover = new Sprite { name = "hover" };

    /// <summary>
    /// Adds a claw piece with a Rigidbody2D and a BoxCollider2D added to the given types, tagged
    /// "Claw". Game.Obj activates a child at once, but it stays out of play while the prefab root
    /// is inactive.
    /// </summary>
    static GameObject Part(string name, GameObject claw, params System.Type[] types)
    {
        GameObject part = Game.Obj(name, claw, types.Concat(new[] { typeof(Rigidbody2D), typeof(BoxCollider2D) }).ToArray());
        part.tag = "Claw";
        return part;
    }

    static void ClawPrefab(GameObject root)
    {
        Claw claw = root.AddComponent<Claw>();
        claw.chainMover = Part("ChainMover", root, typeof(SliderJoint2D));
        claw.tapes = Part("Tapes", root, typeof(SliderJoint2D));
        // The tapes' slider gets a motor speed of 1.2 and both hinges get 200; Motor reads these
        // values back.
        claw.tapes.GetComponent<SliderJoint2D>().motor = new JointMotor2D { motorSpeed = 1.2f };
        claw.clawCircle = Part("Circle", root, typeof(HingeJoint2D), typeof(SpriteRenderer));
        claw.leftPart = Part("Left", root, typeof(HingeJoint2D));
        claw.rightPart = Part("Right", root, typeof(HingeJoint2D));
        claw.leftPart.GetComponent<HingeJoint2D>().motor = claw.rightPart.GetComponent<HingeJoint2D>().motor = new JointMotor2D { motorSpeed = 200 };
        claw.clawCircleHoverImg = hover;
    }

    static void ResultPrefab(GameObject root)
    {
        ResultScreen result = root.AddComponent<ResultScreen>();
        result.textObjective = Game.Text("Objective", root);
        result.textCurLevel = Game.Text("Level", root);
        result.textResult = Game.Text("Result", root);
        result.controls = Game.Obj("Controls", root, typeof(Animator));
        // One Next, Restart and Menu button under Controls, each named after its action.
        foreach (ResultScreenButton.Actions action in new[] { ResultScreenButton.Actions.Next, ResultScreenButton.Actions.Restart, ResultScreenButton.Actions.Menu })
            Game.Button<ResultScreenButton>(action.ToString(), result.controls).Action = action;
        result.star1 = Game.Obj("Star1", root, typeof(Animator));
        result.star2 = Game.Obj("Star2", root, typeof(Animator));
        result.star3 = Game.Obj("Star3", root, typeof(Animator));
        foreach (GameObject star in new[] { result.star1, result.star2, result.star3 }) star.GetComponent<Animator>().enabled = false;
        result.objectiveToysHolder = Game.Obj("ObjectiveToys", root);
        result.additionalToysHolder = Game.Obj("AdditionalToys", root);
        result.resultPointsHolder = Game.Obj("Points", root);
    }

    /// <summary>Registers the prefabs the level loads and builds the level's objects with the given toys.</summary>
    public static void Scene(params Toys[] kinds)
    {
        // With no toys given, the level gets Duck, Bear and Ship.
        if (kinds.Length == 0) kinds = new[] { Toys.Duck, Toys.Bear, Toys.Ship };
        Game.Prefab("Claw", ClawPrefab);
        Game.Prefab("Result", ResultPrefab);
        Game.Camera();
        // This must follow the Claw prefab's registration, because Resources.Load finds the prefab
        // by that path.
        Object.Instantiate(Resources.Load("Claw"), new Vector3(0, 3, 0), Quaternion.identity);

        ControlsManager controls = Game.Add<ControlsManager>("ControlsManager");
        controls.bgHolder = Game.Obj("JoystickBg", null, typeof(Image));
        controls.joystickDot = Game.Obj("JoystickDot", null, typeof(Image));
        foreach (ClawControls.Actions action in new[] { ClawControls.Actions.Left, ClawControls.Actions.Right, ClawControls.Actions.ClawClick })
            (grab = Game.Obj(action.ToString(), controls.gameObject, typeof(ClawControls), typeof(Button)).GetComponent<ClawControls>()).Action = action;
        Game.Obj("Keyboard", null, typeof(KeyboardControls));

        controller = Game.Add<LevelController>("LevelController");
        controller.fixClawButton = Game.Button<FixClawButton>("FixClawButton").gameObject;
        // The fix-claw button starts hidden.
        controller.fixClawButton.SetActive(false);

        GameObject holder = Game.Obj("Toys");
        toys = kinds.Select((kind, i) =>
        {
            GameObject go = Game.Obj("Toy" + i, holder, typeof(PolygonCollider2D), typeof(Rigidbody2D), typeof(Toy));
            go.tag = "Toy";
            // Toy i sits at x = i - 2, so three toys land at -2, -1 and 0.
            go.transform.localPosition = new Vector3(i - 2, 0, 0);
            Game.Obj("Bubble", go).SetActive(false);
            go.GetComponent<Toy>().toy = kind;
            go.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
            return go.GetComponent<Toy>();
        }).ToArray();

        basket = Game.Add<BasketTrigger>("Basket");
        // The basket is at (5, -2) with its Left and Right edges one unit either side, at world x
        // 4 and 6.
        basket.transform.position = new Vector3(5, -2, 0);
        basket.Left = Game.Obj("Left", basket.gameObject);
        basket.Left.transform.localPosition = new Vector3(-1, 0, 0);
        basket.Right = Game.Obj("Right", basket.gameObject);
        basket.Right.transform.localPosition = new Vector3(1, 0, 0);

        bar = Game.Add<ProgressBar>("ProgressBar");
        bar.progressBar = Game.Add<Image>("Fill", bar.gameObject);
        // Four star holders, Stars0 to Stars3, under the bar.
        bar.stars = Enumerable.Range(0, 4).Select(i => Game.Obj("Stars" + i, bar.gameObject)).ToList();
        Game.Obj("Obstacles");
        Game.Obj("TouchHolder");
    }

    /// <summary>The level loaded as Stage{stage}-{level} and started, with its controls enabled.</summary>
    public static void Play(int stage = 0, int level = 0, params Toys[] kinds)
    {
        GameController.currentStage = stage;
        GameController.currentLevel = level;
        // Load registers Scene as the builder for "Level", so the objects are made when that scene
        // loads. Another 0.2 s then runs after loading.
        Game.Load("Level", () => Scene(kinds));
        Player.Run(0.2f);
    }

    /// <summary>What the physics reports when the toy drops out of the basket's trigger at the given point.</summary>
    public static void Drop(Toy toy, float x = 5, float y = -3)
    {
        // Defaults to (5, -3), one unit below the basket's centre and between its edges.
        toy.transform.position = new Vector3(x, y, 0);
        basket.SendMessage("OnTriggerExit2D", toy.GetComponent<Collider2D>());
    }

    public static void Collide(Component target, Component other, float speed = 0)
    {
        // Sends one default contact point, with a relative velocity of speed along x only.
        target.SendMessage("OnCollisionEnter2D", new Collision2D { collider = other.GetComponent<Collider2D>(), contacts = new[] { new ContactPoint2D() }, relativeVelocity = new Vector2(speed, 0) });
    }

    /// <summary>Objects added to the running level, opened at once.</summary>
    public static T Add<T>(string name, params System.Type[] more) where T : Component
    {
        T added = null;
        // The extra types come first, then BoxCollider2D, SpriteRenderer and T. The object is
        // built as a root and opened at once by Game.Build.
        Game.Build(() => added = Game.Obj(name, null, more.Concat(new[] { typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(T) }).ToArray()).GetComponent<T>());
        return added;
    }

    public static float Motor(GameObject joint)
    {
        // Reads the slider motor if there is one, otherwise the hinge motor; an object with
        // neither joint fails.
        return joint.GetComponent<SliderJoint2D>() != null ? joint.GetComponent<SliderJoint2D>().motor.motorSpeed : joint.GetComponent<HingeJoint2D>().motor.motorSpeed;
    }

    public static List<string> Sounds()
    {
        // The names of the clips played as one-shots on the SoundEffects source, in the order the
        // sound test compares them.
        return SoundEffects.Instance.GetComponent<AudioSource>().oneShots.Select(c => c.name).ToList();
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the example does, in a save folder of the test's own, and plays the host's
/// part for the scenes and prefabs a test needs: objects are built inactive, then opened together.
/// </summary>
static class Game
{
    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    static readonly List<GameObject> building = new List<GameObject>();

    public static string NewSaveFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "claw-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>A fresh world on the given save folder (a new one when none), with the first scene loaded and one frame run.</summary>
    public static void Start(string saveFolder = null)
    {
        Player.Reset();
        Debug.echo = false;
        Application.persistentDataPath = saveFolder ?? NewSaveFolder();
        scenes.Clear();
        GameController.currentStage = GameController.currentLevel = StagesInputHandler.destPosIndex = 0;
        LevelPopups.levelNext = LevelPopups.levelRestart = false;
        GameController.currentScreen = Screens.MainMenu;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scenes.TryGetValue(scene.name, out Action build)) Build(build);
        };
        GameHost.Boot();
        Player.Frame();
    }

    /// <summary>What the host builds whenever the named scene loads.</summary>
    public static void On(string scene, Action build) { scenes[scene] = build; }

    /// <summary>Loads a scene as the game does (FadeScript.LevelLoader) and runs a frame more, so its scripts have started.</summary>
    public static void Load(string scene, Action build = null)
    {
        if (build != null) On(scene, build);
        FadeScript.Instance.LevelLoader(scene);
        Player.Run(0.24f);
        Player.Frame();
    }

    /// <summary>Runs a builder and opens what it built, at once.</summary>
    public static void Build(Action build)
    {
        build();
        List<GameObject> roots = building.ToList();
        building.Clear();
        foreach (GameObject root in roots) root.SetActive(true);
    }

    public static GameObject Obj(string name, GameObject parent = null, params Type[] types)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        foreach (Type t in types) go.AddComponent(t);
        if (parent == null) building.Add(go);
        else
        {
            go.transform.SetParent(parent.transform, false);
            go.SetActive(true);
        }
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>A tappable object: a script with a collider.</summary>
    public static T Button<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent, typeof(T), typeof(BoxCollider2D), typeof(SpriteRenderer)).GetComponent<T>();
    }

    public static UnityEngine.UI.Text Text(string name, GameObject parent = null)
    {
        return Add<UnityEngine.UI.Text>(name, parent);
    }

    /// <summary>A prefab registered under a Resources path, built by the host.</summary>
    public static GameObject Prefab(string path, Action<GameObject> build)
    {
        GameObject root = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        root.SetActive(false);
        build(root);
        Resources.Register(path, root);
        return root;
    }

    public static void Camera()
    {
        Obj("Main Camera", null, typeof(UnityEngine.Camera)).tag = "MainCamera";
    }

    public static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Player.Frame();
        Input.ReleaseKey(key);
    }

    /// <summary>A finger pressed at one world x, dragged over some frames and lifted at another.</summary>
    public static void Swipe(float fromX, float toX, float y = 0, int frames = 3)
    {
        UnityEngine.Camera cam = UnityEngine.Camera.main;
        Input.mousePosition = cam.WorldToScreenPoint(new Vector3(fromX, y, 0));
        Input.PressButton("Fire1");
        Player.Frame();
        for (int i = 1; i <= frames; i++)
        {
            Input.mousePosition = cam.WorldToScreenPoint(new Vector3(fromX + (toX - fromX) * i / frames, y, 0));
            Player.Frame();
        }
        Input.ReleaseButton("Fire1");
        Player.Frame();
    }

    public static List<string> PopUpNames()
    {
        return GameController.PopUps.Select(p => p.name).ToList();
    }

    public static string SceneName { get { return SceneManager.GetActiveScene().name; } }
}

/// <summary>Each test ends with no exception thrown by a script (the player logs them and goes on, as Unity does).</summary>
public abstract class GameTest : IDisposable
{
    public void Dispose()
    {
        Assert.Empty(Player.errors.Select(e => e.GetType().Name + ": " + e.Message + e.StackTrace));
    }
}

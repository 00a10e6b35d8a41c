// The host's part: it holds the GameController prefab, builds the first scene's objects and runs frames, as Unity would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameHost
{
    /// <summary>The persistent GameController prefab that CallGameController instantiates from Resources.</summary>
    public static GameObject GameControllerPrefab()
    {
        GameObject root = new GameObject("GameController");
        root.SetActive(false);
        root.AddComponent<AudioSource>();
        root.AddComponent<GameController>().Prefabs = new List<GameObject>();
        Blanks(root.AddComponent<SoundEffects>());
        Blanks(root.AddComponent<Music>()).musicList = new[] { new AudioClip { name = "music0" } };
        root.AddComponent<CoinTimer>();
        Blanks(root.AddComponent<SpecialEffects>());
        root.AddComponent<IAP>();
        root.AddComponent<EveryplayHelper>();
        GameObject fade = new GameObject("Fade", typeof(Animator));
        fade.transform.SetParent(root.transform);
        fade.AddComponent<FadeScript>();
        return Player.Prefab(root);
    }

    /// <summary>Missing art: every clip and effect field gets a blank placeholder of its own.</summary>
    static T Blanks<T>(T script) where T : Component
    {
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(script, new AudioClip { name = field.Name });
            else if (field.FieldType == typeof(ParticleSystem))
                field.SetValue(script, Player.Prefab(new GameObject(field.Name, typeof(ParticleSystem))).GetComponent<ParticleSystem>());
        }
        return script;
    }

    /// <summary>The first scene: the main camera and the object that brings up the GameController.</summary>
    public static void BuildMainMenu()
    {
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        new GameObject("CallGameController", typeof(CallGameController));
    }

    /// <summary>Registers the prefab, builds MainMenu whenever it loads, and loads it.</summary>
    public static void Boot()
    {
        Resources.Register("GameController", GameControllerPrefab());
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "MainMenu") BuildMainMenu(); };
        SceneManager.LoadScene("MainMenu");
    }
}

public static class Program
{
    public static void Main()
    {
        GameHost.Boot();
        Player.Run(1f);
        SimpleJSON.JSONNode data = GameController.data;
        Console.WriteLine("coins {0}, diamonds {1}, total stars {2}, total played time {3} s",
            data["coins"].Value, data["diamonds"].Value, data["totalStars"].Value, data["other"]["totalPlayedTime"].Value);
        Console.WriteLine("back key on the main menu");
        Input.PressKey(KeyCode.Escape);
        Player.Frame();
        Input.ReleaseKey(KeyCode.Escape);
        Console.WriteLine(Application.quitRequested ? "quit; progress saved in " + Application.persistentDataPath : "still running");
    }
}

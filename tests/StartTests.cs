/*
 * Covers start-up: the first run writes a fresh save to PlayerPrefs under "data", a later run in
 * the same folder loads it and adds played time, reloading the menu keeps one controller, and the
 * back key saves and quits.
 */
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstRunWritesFreshSaveAndLaterRunLoadsItWithPlayedTime()
    {
        // Both starts share this folder, so the second loads what the first saved.
        string folder = Game.NewSaveFolder();
        Game.Start(folder);
        Assert.True(PlayerPrefs.HasKey("data"));
        JSONNode fresh = JSON.Parse(PlayerPrefs.GetString("data"));
        Assert.Equal("10", fresh["coins"].Value);
        // The stored fresh save has stage 1 locked, yet the loaded data has stages 1 and 2
        // unlocked, and that unlocked stage 2 is what gets saved on quit.
        Assert.Equal("y", fresh["stages"][1]["locked"].Value);
        Assert.Equal("n", GameController.data["stages"][1]["locked"].Value);
        Assert.Equal("n", GameController.data["stages"][2]["locked"].Value);
        Assert.Equal("y", GameController.data["stages"][3]["locked"].Value);

        GameController.data["coins"] = "7";
        Player.Run(2f);
        Application.Quit();
        // Time.time after two seconds of play is the total the second start is expected to load.
        float played = Time.time;

        Game.Start(folder);
        Assert.Equal(7, GameController.data["coins"].AsInt);
        Assert.Equal(played, GameController.data["other"]["totalPlayedTime"].AsFloat, 3);
        Player.Run(1f);
        Application.Quit();
        // The last analytics event carries the same total played time that the data holds.
        Assert.Equal(GameController.data["other"]["totalPlayedTime"].AsFloat, (float)Analytics.events.Last().Value["totalPlayedTime"]);
        Assert.Equal("n", JSON.Parse(PlayerPrefs.GetString("data"))["stages"][2]["locked"].Value);
    }

    [Fact]
    public void ReloadingTheSceneKeepsOneGameController()
    {
        Game.Start();
        GameController first = GameController.Instance;
        // Reloading the scene keeps the same controller instance and leaves exactly one.
        SceneManager.LoadScene("MainMenu");
        Player.Frame();
        Assert.Same(first, GameController.Instance);
        Assert.Single(Object.FindObjectsOfType(typeof(GameController)));
        Assert.NotNull(GameObject.Find("GameController(Clone)"));
    }

    [Fact]
    public void BackKeyOnMainMenuSavesAndQuits()
    {
        Game.Start();
        GameController.data["diamonds"] = "55";
        // Escape on the main menu saves before requesting quit, so the 55 set just before is found
        // in PlayerPrefs.
        Input.PressKey(KeyCode.Escape);
        Player.Frame();
        Assert.True(Application.quitRequested);
        Assert.Equal("55", JSON.Parse(PlayerPrefs.GetString("data"))["diamonds"].Value);
    }
}

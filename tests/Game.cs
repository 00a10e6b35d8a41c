using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as the example does, in a save folder of the test's own.</summary>
static class Game
{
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
        Application.persistentDataPath = saveFolder ?? NewSaveFolder();
        GameHost.Boot();
        Player.Frame();
    }
}

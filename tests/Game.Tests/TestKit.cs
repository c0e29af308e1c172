using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Shared start for every test: a fresh engine and save folder, then the game as the start runs it.</summary>
public static class TestKit
{
    /// <summary>Empty engine, a new empty persistentDataPath, then scene 0 composed and started.</summary>
    public static string Fresh(bool boot = true)
    {
        EngineLoop.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        if (boot) Scenes.Boot();
        return dir;
    }

    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++) EngineLoop.Step(1f / 60f);
    }

    public static void Seconds(float s) { Step((int)Math.Ceiling(s * 60f)); }

    /// <summary>
    /// From a fresh start, enters a stage as the stage select does (TempData.LoadLevel), loads the
    /// Level scene and waits until the chosen character has spawned. Returns the player.
    /// </summary>
    public static GameObject Level(int character = 0, int stage = 0)
    {
        Fresh();
        TempData.SetStageID(stage);
        TempData.SetCharacterID(character);
        TempData.LoadLevel();
        SceneManager.LoadScene("Level");
        Seconds(1.2f);
        return GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>Fires an animation event or a button's OnClick by name on an object.</summary>
    public static void Call(GameObject go, string method, object arg = null) { go.SendMessage(method, arg); }
}

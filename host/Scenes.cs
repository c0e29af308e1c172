using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Composes each scene in code when the game loads it, by build index.</summary>
public static class Scenes
{
    /// <summary>Subscribes the composers (once) and loads scene 0: the first frame loads and composes it, the second starts it.</summary>
    public static void Boot()
    {
        SceneManager.sceneLoaded -= Loaded;
        SceneManager.sceneLoaded += Loaded;
        SceneManager.LoadScene(0);
        EngineLoop.Step(1 / 60f);
        EngineLoop.Step(1 / 60f);
    }

    static void Loaded(Scene scene, LoadSceneMode mode)
    {
        Compose.Prune();
        switch (scene.buildIndex)
        {
            case 0: TitleComposer.Compose(); break;
            case 1: StageSelectComposer.Compose(); break;
            case 2: LevelComposer.Compose(); break;
        }
    }
}

/*
 * Checks the title screen and the first boot's save files. Pressing Game Start plays the first
 * system sound, asks the title to exit, and switches to stage select after about one second,
 * keeping the same SoundManager. A first boot writes default options, 40 stage results and 20
 * achievement slots. A second boot over the same folder reads an edited options file and leaves
 * the stage results file byte for byte as it was.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TitleTests
{
    [Fact]
    public void GameStartPlaysSystemSeAndOpensStageSelectAfterOneSecond()
    {
        TestKit.Fresh();
        SoundManager sm = PersistentSingleton<SoundManager>.Instance;
        Assert.Equal("start", Compose.Get<AudioSource>(sm, "AudioSourceBGM").clip.name);

        GameObject start = GameObject.Find("StartScene");
        TestKit.Call(start, "BtnGameStart");
        Assert.Contains(sm.systemSE[0], Compose.Get<AudioSource>(sm, "AudioSourceSE").played);
        Assert.True(start.GetComponent<Animator>().GetBool("Exit"));

        // At 0.9 s scene 0 is still active, and by 1.1 s stage select has loaded.
        TestKit.Seconds(0.9f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        TestKit.Seconds(0.2f);
        Assert.Equal("StageSelect", SceneManager.GetActiveScene().name);
        Assert.True(PersistentSingleton<SoundManager>.Instance == sm);
    }

    [Fact]
    public void FirstRunWritesDefaultSavesThatLaterRunsReadAsTheyStand()
    {
        string save = Path.Combine(TestKit.Fresh(), "SaveData");
        Options o = JsonUtility.FromJson<Options>(File.ReadAllText(save + "/Options.json"));
        Assert.Equal((0.5f, 0.5f, true, true, false, 0, 0),
            (o.BgmVolume, o.SfxVolume, o.FloatImg, o.FreeJump, o.LevelTimerOn, o.ControlSlider0, o.ControlSlider1));
        StageResult[] results = JsonUtility.FromJson<StageResults>(File.ReadAllText(save + "/StageResults.json")).stageResults;
        Assert.Equal(40, results.Length);
        Assert.All(results, r => Assert.Equal((3600f, false), (r.ClearTime, r.NoDamage)));
        Assert.Equal(new int[20], JsonUtility.FromJson<Achievements>(File.ReadAllText(save + "/Achievements.json")).Unlocks);

        string results0 = File.ReadAllText(save + "/StageResults.json");
        // Editing the file to 0.2 shows that the reboot loads the options that are on disk rather
        // than writing the defaults again.
        File.WriteAllText(save + "/Options.json", File.ReadAllText(save + "/Options.json").Replace("\"BgmVolume\":0.5", "\"BgmVolume\":0.2"));
        EngineLoop.Reset();
        Scenes.Boot();
        Assert.Equal(0.2f, PersistentSingleton<SoundManager>.Instance.BgmVolume);
        Assert.Equal(results0, File.ReadAllText(save + "/StageResults.json"));
    }
}

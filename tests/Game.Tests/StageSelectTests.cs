/*
 * Drives the stage select scene through its buttons and animation events and checks what it shows,
 * plays and writes to save files and PlayerPrefs. Each test starts from an empty save folder, lets
 * an optional callback write save data before the game boots, then loads scene 1 and waits two
 * frames. Helpers look up scene objects by name, read the SoundManager's private audio sources,
 * and build stage results. Assertions on Animator bools show which panel transition was asked for,
 * since the animations themselves are not run to completion.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StageSelectTests
{
    // A fresh save, what the test saves before the game starts, then scene 1 as the game loads it.
    static string Open(Action save = null)
    {
        // Fresh(false) skips the boot so the callback below can write saves that the boot then
        // reads as existing data.
        string dir = TestKit.Fresh(false);
        save?.Invoke();
        Scenes.Boot();
        SceneManager.LoadScene(1);
        // Two frames let the scene load finish, so the active scene name is checked after the
        // switch.
        TestKit.Step(2);
        Assert.Equal("StageSelect", SceneManager.GetActiveScene().name);
        return dir;
    }

    static T C<T>(string name) where T : Component => Compose.Find(name).GetComponent<T>();

    /// <summary>
    /// Goes through a named private field of the persistent SoundManager, so tests can check
    /// volumes and the list of played clips.
    /// </summary>
    static AudioSource Source(string field) => Compose.Get<AudioSource>(PersistentSingleton<SoundManager>.Instance, field);

    static void Clear(params (int id, float time)[] stages)
    {
        // Starts a new results file before recording clears, so only the listed stages count as
        // cleared (each with no-damage false).
        SaveData.SaveNewStageResults();
        foreach (var s in stages) SaveData.StageCleard(s.id, new StageResult(s.time, false));
    }

    [Fact]
    public void OptionsAreLoadedChangedLiveAndSaved()
    {
        string dir = Open();
        GameObject options = Compose.Find("OptionsUI");
        TestKit.Call(Compose.Find("StageSelectUI"), "BtnOptions");
        Assert.True(C<Animator>("Canvas").GetBool("toOptions"));
        // The first-run BGM volume is 0.5, and the slider shows it as 5, ten times the volume.
        Assert.Equal(5f, C<Slider>("BgmSlider").value);
        Assert.True(C<Toggle>("FreeJumpToggle").isOn);

        // Setting value alone raises no event here, so Changed fires the listener the UI would
        // call.
        void Slide(string name, float v) { C<Slider>(name).value = v; Compose.Changed(C<Slider>(name)); }
        void Tick(string name, bool on) { C<Toggle>(name).isOn = on; Compose.Changed(C<Toggle>(name)); }
        Slide("BgmSlider", 3);
        // Slider 3 becomes volume 0.3 at once, before anything is saved.
        Assert.Equal(0.3f, Source("AudioSourceBGM").volume, 4);
        Slide("SfxSlider", 7);
        Assert.Equal(0.7f, Source("AudioSourceSE").volume, 4);
        Tick("LevelTimerToggle", true);
        Tick("DialogueBoxToggle", true);
        Slide("ControlSlider0", 5);
        // ControlSlider0 at 5 moves the first control button to x -280 and the third to 280.
        Assert.Equal(-280f, C<RectTransform>("ControlBtn0").localPosition.x, 3);
        Assert.Equal(280f, C<RectTransform>("ControlBtn2").localPosition.x, 3);
        TestKit.Call(options, "BtnDone");

        Options o = JsonUtility.FromJson<Options>(File.ReadAllText(dir + "/SaveData/Options.json"));
        Assert.Equal(0.3f, o.BgmVolume, 4);
        Assert.Equal(0.7f, o.SfxVolume, 4);
        // FloatImg and FreeJump keep their first-run true. LevelTimerOn comes from the toggle,
        // while the dialogue box setting goes to PlayerPrefs rather than the JSON file.
        Assert.Equal((true, true, true, 5, 0), (o.LevelTimerOn, o.FloatImg, o.FreeJump, o.ControlSlider0, o.ControlSlider1));
        Assert.Equal(1, PlayerPrefs.GetInt("dialogueBox"));
        Assert.True(C<Animator>("Canvas").GetBool("exitOptions"));

        // These changes are made after BtnDone and are not saved, so reopening the options must
        // bring back the saved 3, 7 and 5 and the ticked toggles.
        Slide("BgmSlider", 0);
        Slide("ControlSlider0", 0);
        Tick("LevelTimerToggle", false);
        TestKit.Call(Compose.Find("StageSelectUI"), "BtnOptions");
        Assert.Equal((3f, 7f, 5f), (C<Slider>("BgmSlider").value, C<Slider>("SfxSlider").value, C<Slider>("ControlSlider0").value));
        Assert.True(C<Toggle>("LevelTimerToggle").isOn);
        Assert.True(C<Toggle>("DialogueBoxToggle").isOn);
        Assert.Equal(-280f, C<RectTransform>("ControlBtn0").localPosition.x, 3);
    }

    [Fact]
    public void StageInfoShowsSavedResults()
    {
        // Clears stage 0 in 75.5 s and stage 2 in 42 s, leaving stage 1 and the rest uncleared.
        Open(() => Clear((0, 75.5f), (2, 42f)));
        TestKit.Call(Compose.Find("StageSelectUI"), "BtnInfo");
        Assert.True(C<Animator>("Canvas").GetBool("toInfo"));

        Assert.Equal("ch00", C<Text>("StageName0").text);
        Assert.Equal("st-30", C<Text>("StageName31").text);
        // 75.5 s shows as 1:15, the half second dropped.
        Assert.Equal("1:15", C<Text>("ClearTime0").text);
        Assert.Equal("未通关", C<Text>("ClearTime1").text);
        Assert.Equal("42g", C<Text>("ClearTime2").text);
        Assert.Equal("未通关", C<Text>("ClearTime31").text);
        // Two cleared stages out of the 32 listed give 2/32, and the same count is stored as
        // stageCompleteness.
        Assert.Equal("关卡进度    2/32", C<Text>("Progress").text);
        Assert.Equal("通关时长    1:15", C<Text>("TotalTime").text);
        Assert.Equal(2, PlayerPrefs.GetInt("stageCompleteness"));
        Assert.False(Compose.Find("BtnPhoto").activeSelf);
    }

    [Fact]
    public void ConfirmingAStageSavesItAndOpensTheCharacterScreen()
    {
        Open();
        GameObject select = Compose.Find("StageSelectUI");
        TestKit.Call(select, "SetStage", 3);
        // Choosing stage 3 plays its boss voice at once but leaves stageID at 0 until BtnOK
        // confirms.
        Assert.Equal("bossAnswer3", Source("AudioSourceBoss").played[^1].name);
        Assert.Equal(0, PlayerPrefs.GetInt("stageID"));
        TestKit.Call(select, "BtnOK");
        Assert.Equal(3, PlayerPrefs.GetInt("stageID"));
        Assert.True(C<Animator>("Canvas").GetBool("toCharacter"));
    }

    [Fact]
    public void CharacterAndSkinAreChosenAndLocksFollowAchievements()
    {
        Open(() =>
        {
            // Only the first unlock is set, so only Avdol's lock should be hidden and the other
            // three stay shown.
            int[] unlocks = new int[20];
            unlocks[0] = 1;
            SaveData.SaveAchievement(new Achievements { Unlocks = unlocks });
            TempData.SetCharacterID(4);
            TempData.SetAvatarDio(1);
        });
        // The saved character 4 with Dio skin 1 decides the opening portrait and where the
        // checkmark sits.
        Assert.Equal("dioSkin1", C<Image>("ImgChar0").sprite.name);
        Assert.Equal(C<RectTransform>("BtnSkin1").position, C<RectTransform>("Checkmark").position);
        Assert.False(Compose.Find("LockAvdol").activeSelf);
        Assert.True(Compose.Find("LockKakyoin").activeSelf);
        Assert.True(Compose.Find("LockPolnareff").activeSelf);
        Assert.True(Compose.Find("LockDio").activeSelf);

        GameObject character = Compose.Find("CharacterUI");
        TestKit.Call(character, "BtnChar", 0);
        Assert.Equal(0, PlayerPrefs.GetInt("characterID"));
        Assert.Equal("charAnswer0", Source("AudioSourcePlayer").played[^1].name);
        Assert.Equal("portrait0", C<Image>("ImgT0").sprite.name);
        Assert.Equal("char0", C<Image>("ImgChar0").sprite.name);
        Assert.Equal(C<RectTransform>("BtnSkin0").position, C<RectTransform>("Checkmark").position);

        // Pressing the already chosen character again must not play its voice a second time.
        int voices = Source("AudioSourcePlayer").played.Count;
        TestKit.Call(character, "BtnChar", 0);
        Assert.Equal(voices, Source("AudioSourcePlayer").played.Count);

        // Picking skin 1 while character 0 is chosen writes avatarJot only, and avatarDio keeps
        // the 1 saved earlier.
        TestKit.Call(Compose.Find("AvatarUI"), "BtnSkin", 1);
        Assert.Equal(1, PlayerPrefs.GetInt("avatarJot"));
        Assert.Equal(1, PlayerPrefs.GetInt("avatarDio"));
        Assert.Equal("jotSkin1", C<Image>("ImgChar0").sprite.name);
        Assert.Equal("jotSkin1", C<Image>("ImgChar1").sprite.name);
        Assert.Equal(("jotIcon0", "jotIcon1"), (C<Image>("BtnSkin0").sprite.name, C<Image>("BtnSkin1").sprite.name));
        Assert.Equal(C<RectTransform>("BtnSkin1").position, C<RectTransform>("Checkmark").position);

        // Polnareff is locked: his button is under its lock until the title's third tap hides the locks.
        Assert.Equal("BtnChar2 is under LockPolnareff", Compose.Click(character, "BtnChar", 2));
        // A click blocked by the lock leaves characterID at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("characterID"));
        // Three taps on the title hide the locks, after which the same click reaches the button.
        for (int i = 0; i < 3; i++) Compose.Click(character, "BtnTitleUnlock", null);
        Assert.Null(Compose.Click(character, "BtnChar", 2));
        Assert.Equal(2, PlayerPrefs.GetInt("characterID"));
    }

    [Fact]
    public void SkillPointsComeFromClearedStagesAndBuyASkill()
    {
        // Three cleared stages give 3 skill points, which is exactly slot 5's cost.
        Open(() => Clear((0, 60f), (1, 70f), (3, 80f)));
        TestKit.Call(Compose.Find("CharacterUI"), "BtnUpgrade");
        Assert.True(C<Animator>("CharacterUI").GetBool("upgrade"));
        Assert.Equal("3", C<Text>("SkillPoints").text);
        Assert.Equal("3", C<Text>("NodeCost5").text);
        Assert.True(C<Button>("Purchase5").interactable);

        GameObject menu = Compose.Find("SkillMenu");
        // Click returns null when the click reaches the button. Slot 0 costs one point here,
        // taking the total from 3 to 2.
        Assert.Null(Compose.Click(menu, "BtnPurchase", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("jotSkillUnlocked0"));
        Assert.Equal("2", C<Text>("SkillPoints").text);
        Assert.True(Compose.Find("Unlock0").activeSelf);
        Assert.False(Compose.Find("Purchase0").activeSelf);
        Assert.False(Compose.Find("BgCost0").activeSelf);

        // With 2 points left, slot 4 stays buyable but slot 5 at 3 points does not.
        Assert.True(C<Button>("Purchase4").interactable);
        Assert.False(C<Button>("Purchase5").interactable);
        Assert.True(Compose.Find("Purchase5").activeSelf);
        Assert.True(Compose.Find("BgCost5").activeSelf);
        Assert.False(Compose.Find("Unlock5").activeSelf);

        // The points don't cover slot 5: its button takes no click, and nothing changes.
        Assert.Equal("Purchase5 is not interactable", Compose.Click(menu, "BtnPurchase", 5));
        Assert.Equal(0, PlayerPrefs.GetInt("jotSkillUnlocked5"));
        Assert.Equal("2", C<Text>("SkillPoints").text);
        Assert.False(C<Button>("Purchase5").interactable);
        Assert.False(Compose.Find("Unlock5").activeSelf);
    }

    [Fact]
    public void LoadingScreenResetsTheStageShowsItsGradesAndLoadsTheLevel()
    {
        Open(() =>
        {
            // A checkpoint and a clear time are saved beforehand so the test can see BtnToLevel
            // overwrite them.
            TempData.CheckPoint(4, 9, 5f, 6f);
            TempData.SetTempClearTime(30f);
        });
        TestKit.Call(Compose.Find("StageSelectUI"), "SetStage", 2);
        TestKit.Call(Compose.Find("StageSelectUI"), "BtnOK");
        TestKit.Call(Compose.Find("CharacterUI"), "BtnToLevel");

        // Entering stage 2 resets tilemap 100, checkpoint 0 at (0, 1) and clear time 0.
        Assert.Equal((100, 0, 0f, 1f, 0f), (PlayerPrefs.GetInt("tilemapID"), PlayerPrefs.GetInt("checkPointID"),
            PlayerPrefs.GetFloat("checkPointV2x"), PlayerPrefs.GetFloat("checkPointV2y"), PlayerPrefs.GetFloat("tempClearTime")));
        Assert.True(Compose.Find("JojoPanel").activeSelf);
        Assert.False(Compose.Find("DemonSlayerPanel").activeSelf);
        Assert.Equal("dsChar2", C<Image>("DsChar").sprite.name);
        string[] grades = { "GradeDestructivePower", "GradeSpeed", "GradeRange", "GradePersistence", "GradePrecision", "GradeDevelopmentalPotential" };
        Assert.Equal(new[] { "D", "D", "A", "E", "A", "D" }, Array.ConvertAll(grades, g => C<Text>(g).text));
        Vector2[] radar = Compose.Get<Vector2[]>(C<Radar>("Radar"), "vertices");
        // Radar vertex lengths follow the grades: D is 20, A is 50 and E is 10, so D,D,A,E,A,D
        // gives 20,20,50,10,50,20.
        Assert.Equal(new[] { 20f, 20f, 50f, 10f, 50f, 20f }, Array.ConvertAll(radar, v => (float)Math.Round(v.magnitude, 3)));
        Assert.True(C<Animator>("Canvas").GetBool("exit"));

        // At 1.9 s scene 1 is still active, and by 2.1 s the Level scene has loaded.
        TestKit.Seconds(1.9f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        TestKit.Seconds(0.2f);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }
}

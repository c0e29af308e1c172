/*
 * Drives the Level scene end to end. It steps frames through TestKit, stubs input and reads
 * private fields through Compose, then checks spawn timing, movement, checkpoints, victory, loss,
 * the pause menu, changing character, mini-game points, the HP bar and dialogue. The first test
 * reaches the level through a clean save and the selection screens. Every later test starts from
 * TestKit.Level, which hands back the spawned player. WalkTo and Menu wrap the two actions most
 * tests repeat, and the checked results live in PlayerPrefs, the SaveData folder and the
 * singletons read through Timer and Bgm.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Compose;

/// <summary>The Level scene (issue 5) as the host composes it: start, move, checkpoint, clear, lose, pause, points, bars.</summary>
public class LevelTests
{
    /// <summary>
    /// Fetches a named scene object's component, used for the level's canvas animators, texts and
    /// the control object.
    /// </summary>
    static T C<T>(string name) where T : Component => Find(name).GetComponent<T>();

    /// <summary>
    /// Reads the sound manager's private AudioSourceBGM field, so a test can tell which music the
    /// level switched to by the clip's name.
    /// </summary>
    static AudioSource Bgm => Get<AudioSource>(PersistentSingleton<SoundManager>.Instance, "AudioSourceBGM");

    /// <summary>
    /// The level clock; its private clearTime, timing and images fields are read through Get.
    /// </summary>
    static GameTimer Timer => Singleton<GameTimer>.Instance;

    /// <summary>
    /// Reads a save file as raw text, so a test can compare it before and after an action and show
    /// that nothing rewrote it.
    /// </summary>
    static string Saved(string file) => File.ReadAllText(Application.persistentDataPath + "/SaveData/" + file);

    /// <summary>
    /// Holds the horizontal axis toward x until the player's x reaches or passes it. The loop is
    /// capped at 600 frames, so a blocked player ends the loop instead of hanging the test.
    /// </summary>
    static void WalkTo(GameObject p, float x)
    {
        // For a target at the current x the direction is -1, but (x - px) * dir is then 0, so no
        // frame is stepped. From x 0 to 3 it is +1, and the loop runs while 3 - px stays above 0.
        float dir = x > p.transform.position.x ? 1 : -1;
        Input.SetAxis("Horizontal", dir);
        for (int i = 0; i < 600 && (x - p.transform.position.x) * dir > 0; i++) TestKit.Step();
        // Releasing the axis and stepping one frame more gives the game a frame with no input
        // before the caller goes on.
        Input.SetAxis("Horizontal", 0);
        TestKit.Step();
    }

    /// <summary>Presses a pause-menu button, then fires the "off" clip's AnimMenuOff event and runs a frame.</summary>
    static void Menu(string button)
    {
        GameObject menu = Find("Menu");
        TestKit.Call(menu, "BtnMenu");
        // BtnMenu pauses at once, so the button below is chosen while time is stopped.
        Assert.Equal(0f, Time.timeScale);
        TestKit.Call(menu, button);
        // The choice only takes effect when the close clip's event fires, as the pause test shows,
        // so the event is called by hand right after it.
        TestKit.Call(menu, "AnimMenuOff");
        TestKit.Step();
    }

    [Fact]
    public void StartingALevelSpawnsTheCharacterAtTheCheckpointAfterOneSecond()
    {
        // Starts from a clean save, loads build index 1 and goes through the stage and character
        // screens to enter the level.
        TestKit.Fresh();
        SceneManager.LoadScene(1);
        TestKit.Step(2);
        TestKit.Call(Find("StageSelectUI"), "BtnOK");
        TestKit.Call(Find("CharacterUI"), "BtnToLevel");
        int frames = 0;
        while (SceneManager.GetActiveScene().name != "Level" && frames++ < 200) TestKit.Step();
        // The change of scene must take about 120 frames, twice the roughly 60 frames the
        // one-second spawn below takes, with a frame or two of slack.
        Assert.InRange(frames, 119, 122);
        TestKit.Step();
        Assert.Equal("ItsBloodyFate", Bgm.clip.name);
        GameObject section = Singleton<TilemapManager>.Instance.currTilemap;
        // The first section is a clone placed at the origin.
        Assert.Equal(("Section0(Clone)", Vector3.zero), (section.name, section.transform.position));

        frames = 0;
        while (GameObject.FindGameObjectWithTag("Player") == null && frames++ < 120) TestKit.Step();
        // The player object only exists once the spawn delay has passed; 58 to 61 frames brackets
        // one second.
        Assert.InRange(frames, 58, 61);
        GameObject p = GameObject.FindGameObjectWithTag("Player");
        Assert.NotNull(p.GetComponent<Jotaro>());
        // The spawn point is (0, 1), and the camera sits at the same x and y with z at -10.
        Assert.Equal(new Vector3(0, 1, 0), p.transform.position);
        Transform cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
        Assert.Equal(new Vector3(0, 1, -10), cam.position);

        WalkTo(p, 3);
        // The camera tracks the player's x exactly after the walk.
        Assert.Equal(p.transform.position.x, cam.position.x);
        // The clock started with the player, so it covers only the short walk to x 3.
        Assert.InRange(Get<float>(Timer, "clearTime"), 0.3f, 0.6f);
    }

    [Fact]
    public void MoveAndJumpWithTheKeyboardAndTheOnScreenButtons()
    {
        PlayerControl p = TestKit.Level().GetComponent<PlayerControl>();
        Rigidbody2D body = p.GetComponent<Rigidbody2D>();
        Animator anim = p.GetComponent<Animator>();
        InputManager control = C<InputManager>("Control");

        Input.SetAxis("Horizontal", 1);
        TestKit.Step(2); // a press is Down for one frame, so moving starts on the second
        // 8 is the run speed; Move reads 1 while running and 0 at rest, as the next check shows.
        Assert.Equal((8f, 1f, true), (body.velocity.x, anim.GetFloat("Move"), p.isFacingRight));
        Input.SetAxis("Horizontal", 0);
        TestKit.Step();
        Assert.Equal((0f, 0f), (body.velocity.x, anim.GetFloat("Move")));
        Input.SetAxis("Horizontal", -1);
        TestKit.Step(2);
        Assert.Equal((-8f, false), (body.velocity.x, p.isFacingRight));
        Input.SetAxis("Horizontal", 0);
        TestKit.Step();

        // The jump below is only tested from the ground.
        Assert.True(anim.GetBool("Grounded"));
        Input.SetAxis("Horizontal", 1); // an arrow pressed in the same frame leaves the jump's press alone
        Input.SetButton("A", true);
        TestKit.Step();
        Assert.Equal(20f, body.velocity.y);
        Input.SetAxis("Horizontal", 0);
        // Ten frames lift the player clear of the ground before the second press.
        TestKit.Step(10);
        Assert.False(anim.GetBool("Grounded"));
        // A must be released and pressed again; holding it gives no second jump.
        Input.SetButton("A", false);
        TestKit.Step();
        Input.SetButton("A", true);
        TestKit.Step();
        Assert.Equal(10f, body.velocity.y); // the air jump
        Assert.True(anim.GetBool("JumpJump"));
        anim.ResetTrigger("JumpJump");
        Input.SetButton("A", false);
        TestKit.Seconds(0.35f); // past the attack cooldown the air jump shares
        Input.SetButton("A", true);
        TestKit.Step();
        Input.SetButton("A", false);
        // A third press in the same airtime gives nothing: the trigger stays unset and the body is
        // already falling.
        Assert.False(anim.GetBool("JumpJump"));
        Assert.True(body.velocity.y < 0);
        TestKit.Seconds(1);
        Assert.True(anim.GetBool("Grounded"));
        // 0.8 is the player's resting height on this ground, checked to three decimals.
        Assert.Equal(0.8f, p.transform.position.y, 3);

        // The on-screen buttons: a press is Down for one frame, so moving starts on the second.
        control.PointerEnter("ArrowRight");
        TestKit.Step(2);
        Assert.Equal((8f, true), (body.velocity.x, p.isFacingRight));
        control.PointerExit("ArrowRight");
        control.PointerEnter("ArrowLeft");
        TestKit.Step(2);
        Assert.Equal((-8f, false), (body.velocity.x, p.isFacingRight));
        control.PointerExit("ArrowLeft");
        // BtnA repeats the keyboard jump: 20 from the ground, then the 10 air jump after ten
        // frames aloft.
        control.PointerEnter("BtnA");
        TestKit.Step();
        Assert.Equal(20f, body.velocity.y);
        control.PointerExit("BtnA");
        TestKit.Step(10);
        control.PointerEnter("BtnA");
        TestKit.Step();
        Assert.Equal(10f, body.velocity.y);
    }

    [Fact]
    public void ACheckpointIsSavedAndARestartSpawnsThere()
    {
        GameObject p = TestKit.Level();
        // Walking past x 6 crosses the first checkpoint. It stores its id 1, section id 0 and
        // point (5, 1) in PlayerPrefs.
        WalkTo(p, 6);
        Assert.Equal((1, 0, 5f, 1f), (PlayerPrefs.GetInt("checkPointID"), PlayerPrefs.GetInt("tilemapID"),
            PlayerPrefs.GetFloat("checkPointV2x"), PlayerPrefs.GetFloat("checkPointV2y")));
        // The clock value saved at the checkpoint must be at least 0.5 and no later than the
        // current clock.
        float at = PlayerPrefs.GetFloat("tempClearTime");
        Assert.InRange(at, 0.5f, Get<float>(Timer, "clearTime"));
        Assert.True(C<Animator>("CheckPoint").GetBool("on"));

        WalkTo(p, 12);
        // Walking on to x 12 first shows that the restart goes back to the checkpoint and not to
        // where the player stood.
        Menu("BtnRestart");
        TestKit.Seconds(1.1f);
        p = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal(5f, p.transform.position.x);
        // The clock resumes from the saved checkpoint time and has run at most 0.2 s more by the
        // time the player is back.
        Assert.InRange(Get<float>(Timer, "clearTime"), at, at + 0.2f);
    }

    [Fact]
    public void ReachingTheVictoryBoxSavesTheBestTimeUnlocksAvdolAndShowsTheWinUi()
    {
        GameObject p = TestKit.Level();
        // x 21 reaches the victory box.
        WalkTo(p, 21);
        float time = Get<float>(Timer, "clearTime");
        TestKit.Step(5);
        // The clock stops at victory: five more frames leave clearTime unchanged.
        Assert.Equal(time, Get<float>(Timer, "clearTime"));
        // The stored time is rounded to hundredths; a clock of 3.14159 would be saved as 3.14.
        Assert.Equal(Mathf.Round(time * 100) / 100, ReadAllText.StageResults().stageResults[0].ClearTime);
        Assert.Equal(1, ReadAllText.Achievements().Unlocks[0]);
        Assert.Equal("解锁角色：阿布德尔", C<Text>("AchievementText").text);
        LevelManager level = Singleton<LevelManager>.Instance;
        // The win panel opens only after a delay: it is still off right away and on after two
        // seconds.
        Assert.False(level.animWinUI.GetBool("on"));
        TestKit.Seconds(2);
        Assert.True(level.animWinUI.GetBool("on"));
        Assert.True(level.levelCanvas.GetBool("Victory"));
        Assert.Equal("victory0", Bgm.clip.name);

        // A second Victory or a later Lose changes nothing.
        string results = Saved("StageResults.json");
        // The trigger is cleared first, so a second opening of the win panel would show as on
        // again.
        level.animWinUI.ResetTrigger("on");
        level.Victory();
        level.Lose();
        TestKit.Seconds(2.1f);
        Assert.False(level.animWinUI.GetBool("on"));
        Assert.False(level.animLoseUI.GetBool("on"));
        Assert.Equal("victory0", Bgm.clip.name);
        Assert.Equal(results, Saved("StageResults.json"));

        // The better time stays: a slower clear keeps the saved one.
        SaveData.StageCleard(0, new StageResult(1f, false));
        // Restart2 reloads the Level scene; the player is back about a second later.
        TestKit.Call(Find("Menu"), "Restart2");
        TestKit.Seconds(1.1f);
        WalkTo(GameObject.FindGameObjectWithTag("Player"), 21);
        // stageCleared confirms the second victory happened before the save is compared.
        Assert.True(Get<bool>(Singleton<LevelManager>.Instance, "stageCleared"));
        Assert.Equal(1f, ReadAllText.StageResults().stageResults[0].ClearTime);
    }

    [Fact]
    public void LosingPlaysTheLoseBgmAndTheLoseUiRestartsOrLeaves()
    {
        GameObject p = TestKit.Level(4);
        WalkTo(p, 6);
        WalkTo(p, -7); // Dio falls into the section's pit: no carry for him
        // The fall leaves the player at 0 HP; the next checks expect the lose music, the Lose
        // canvas state, the lose panel and a stopped clock.
        Assert.Equal(0, p.GetComponent<PlayerControl>().CurrentHP);
        LevelManager level = Singleton<LevelManager>.Instance;
        Assert.Equal("lose4", Bgm.clip.name);
        Assert.True(level.levelCanvas.GetBool("Lose"));
        Assert.True(level.animLoseUI.GetBool("on"));
        Assert.False(Get<bool>(Timer, "timing"));

        // timeScale is forced to 0 here so the check after the restart shows the restart puts it
        // back to 1.
        Time.timeScale = 0;
        TestKit.Call(Find("Menu"), "Restart2");
        TestKit.Step();
        // Unity's overloaded == reports a destroyed object as null, so this shows the old
        // LevelManager went with the reload.
        Assert.True(level == null);
        Assert.Equal(("Level", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
        TestKit.Seconds(1.1f);
        p = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal(200, p.GetComponent<PlayerControl>().CurrentHP);
        // The respawn uses the checkpoint at x 5 that was reached before the fall, and HP is back
        // to the full 200.
        Assert.Equal(5f, p.transform.position.x);

        Time.timeScale = 0;
        // MainMenu goes to StageSelect and also restores timeScale from 0.
        TestKit.Call(Find("Menu"), "MainMenu");
        TestKit.Step();
        Assert.Equal(("StageSelect", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
    }

    [Fact]
    public void PauseMenuResumesRestartsOrGoesToTheStageSelect()
    {
        TestKit.Level();
        GameObject menu = Find("Menu");
        Animator canvas = C<Animator>("LevelCanvas");
        TestKit.Call(menu, "BtnMenu");
        Assert.Equal(0f, Time.timeScale);
        // Opening the menu raises the canvas Menu state and the menu's own on flag.
        Assert.True(canvas.GetBool("Menu"));
        Assert.True(menu.GetComponent<Animator>().GetBool("on"));
        TestKit.Call(menu, "AnimMenuOff"); // no button chosen: nothing
        TestKit.Step();
        Assert.Equal(0f, Time.timeScale);
        Assert.False(canvas.GetBool("MenuOff"));

        TestKit.Call(menu, "BtnResume");
        Assert.True(menu.GetComponent<Animator>().GetBool("off"));
        // After a chosen button, the close event applies it: Resume brings time back to 1 and
        // flags MenuOff on the canvas.
        TestKit.Call(menu, "AnimMenuOff");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(canvas.GetBool("MenuOff"));

        LevelManager level = Singleton<LevelManager>.Instance;
        // Restart from the pause menu reloads the level, so the LevelManager held from before is
        // destroyed.
        Menu("BtnRestart");
        Assert.True(level == null);
        Assert.Equal(("Level", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));

        // A frame is stepped so the reloaded scene is running before Menu looks up its menu object
        // again.
        TestKit.Step();
        Menu("BtnMainMenu");
        Assert.Equal(("StageSelect", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
    }

    [Fact]
    public void ChangingCharacterMidLevelRestartsAtTheCheckpointAsPolnareff()
    {
        WalkTo(TestKit.Level(), 6);
        Menu("BtnCharacter");
        // Character opens the selection panel while time stays stopped.
        Assert.True(C<Animator>("LevelCanvas").GetBool("Character"));
        Assert.Equal(0f, Time.timeScale);

        GameObject character = Find("CharacterUI");
        // Index 2 picks the character whose Polnareff component the respawned player must carry.
        TestKit.Call(character, "BtnChar", 2);
        TestKit.Call(character, "BtnToLevel");
        TestKit.Step();
        Assert.Equal(("Level", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
        TestKit.Seconds(1.1f);
        GameObject p = GameObject.FindGameObjectWithTag("Player");
        Assert.NotNull(p.GetComponent<Polnareff>());
        // The new character still respawns at the checkpoint's x 5.
        Assert.Equal(5f, p.transform.position.x);
    }

    [Fact]
    public void MiniGameCoinsShowAsPointsThatAreSavedWhenTheCountdownEnds()
    {
        // Stage 2 is the mini-game, whose hero is the Gac clone.
        GameObject p = TestKit.Level(0, 2);
        Assert.Equal("Gac(Clone)", p.name);
        Image[] timer = Get<Image[]>(Timer, "images");
        TestKit.Seconds(1);
        // One second in, the countdown's digit slots 2 and 3 show Digit5 and Digit9.
        Assert.Equal(("Digit5", "Digit9"), (timer[2].sprite.name, timer[3].sprite.name));

        WalkTo(p, 14);
        Image[] digits = Get<Image[]>(Singleton<GamePoints>.Instance, "images");
        // Walking to x 14 collects three coins: the first points digit shows 3, and its animator's
        // Point flag is set.
        Assert.Equal("Digit3", digits[0].sprite.name);
        Assert.True(Get<Animator[]>(Singleton<GamePoints>.Instance, "imgAnim")[0].GetBool("Point"));

        TestKit.Seconds(57);
        // At 58 s the countdown has not ended and the stored result is still 3600; one second
        // later the three points are saved as the result.
        Assert.Equal(3600f, ReadAllText.StageResults().stageResults[2].ClearTime);
        TestKit.Seconds(1);
        Assert.Equal(3f, ReadAllText.StageResults().stageResults[2].ClearTime);
        Assert.Equal(1, ReadAllText.Achievements().Unlocks[2]);
        Assert.True(Singleton<LevelManager>.Instance.animWinUI.GetBool("on"));
        // The mini-game win uses its own victory music and throws confetti.
        Assert.Equal("victory8", Bgm.clip.name);
        Assert.NotEmpty(Object.FindObjectsOfType<Confetti>());
    }

    [Fact]
    public void AHitLowersTheHpBarShowsADamageNumberAndDialogueFollowsItsOption()
    {
        PlayerControl p = TestKit.Level().GetComponent<PlayerControl>();
        UISlider hp = p.hpSlider;
        UISlider mp = Get<UISlider>(p.GetComponent<PlayerMP>(), "mpSlider");
        // At full HP the bar's background is 102 wide and its front fill is 100 wide.
        Assert.Equal((102f, 100f), (hp.bg.sizeDelta.x, hp.fill[0].sizeDelta.x));
        Assert.Equal("4/200", Get<Text>(mp, "hpNum").text); // MP starts at 0 and regenerates 4 a second

        // 25 damage from 200 HP leaves 175.
        p.Damage(Vector2.zero, 25, false, 1, false, false);
        Assert.Equal("175/200", Get<Text>(hp, "hpNum").text);
        Assert.Equal(88f, hp.fill[0].sizeDelta.x); // 175 / 2 keeps its odd pixel
        // fill[1] is the trailing bar: it stays full at first and catches up to 88 by 1.6 s.
        Assert.Equal(100f, hp.fill[1].sizeDelta.x);
        // A single floating number appears at the player's position.
        Assert.Equal(p.transform.position, Object.FindObjectsOfType<FloatNumber>().Single().transform.position);
        TestKit.Seconds(1.6f);
        Assert.Equal(88f, hp.fill[1].sizeDelta.x);

        DialogueBox box = Singleton<DialogueBox>.Instance;
        box.StartDialogue(0);
        // With the dialogue box not yet turned on, StartDialogue neither opens the box nor fills
        // its text.
        Assert.False(box.animator.GetBool("on"));
        Assert.True(string.IsNullOrEmpty(Get<Text>(box, "DialogueText").text));

        // FloatImg off and the dialogue box on, read when the level starts again.
        SaveData.SaveCurrentOptions(0.5f, 0.5f, false, true, false, 0, 0);
        TempData.SetDialogueBox(1);
        TestKit.Call(Find("Menu"), "Restart2");
        TestKit.Seconds(1.2f);
        p = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>();
        p.Damage(Vector2.zero, 25, false, 1, false, false);
        Assert.Equal("175/200", Get<Text>(p.hpSlider, "hpNum").text);
        // With the float option now off, the same hit updates the HP text but spawns no floating
        // number.
        Assert.Empty(Object.FindObjectsOfType<FloatNumber>());

        box = Singleton<DialogueBox>.Instance;
        box.StartDialogue(0);
        Assert.True(box.animator.GetBool("on"));
        Assert.Equal("你做的很好 撑到了现在", Get<Text>(box, "DialogueText").text);
        // The line closes on its own within 2.6 s.
        TestKit.Seconds(2.6f);
        Assert.True(box.animator.GetBool("off"));
    }
}

/*
 * Plays every sound through four AudioSources: music, system and one-shot effects, player voice,
 * and boss effects. Start applies saved volumes, and the effects volume is shared by the last
 * three sources. PlayBGM maps a track name to a clip, and some names chain into a looping second
 * part after a fixed delay through a single stored coroutine that any new track or result music
 * cancels. The player and boss sources each have a timed lock: a forced play blocks the optional
 * play method for a while, so overlapping calls are dropped instead of cutting each other off.
 */
using System.Collections;
using UnityEngine;

public class SoundManager : PersistentSingleton<SoundManager>
{
    /// <summary>
    /// Writing these fields directly does not reach the AudioSources; SetBgmVolume and SetSfxVolume
    /// do both.
    /// </summary>
    public float BgmVolume, SfxVolume;

    [SerializeField] private AudioSource AudioSourceBGM = null, AudioSourceSE = null;
    [SerializeField] private AudioSource AudioSourcePlayer = null, AudioSourceBoss = null;

    [Header("SE")]
    public AudioClip[] systemSE;

    [Header("BGM")]
    public AudioClip[] menuBgm;// menu start
    public AudioClip[] jojoBgm;
    [SerializeField] private AudioClip[] gameBgm = null;

    [Header("system")]
    public AudioClip[] victory;// gameplay Victory
    public AudioClip[] lose;// gameplay GameOver
    // 播放多段bgm Coroutine
    private Coroutine bgmCoroutine = null;
    private Coroutine playerCoroutine = null;
    private bool playerAudioEnable = true;
    /// <summary>
    /// Length of the player-voice block, shared by every PlayPlayerAudioTrue run.
    /// </summary>
    private readonly WaitForSeconds playerWFS = new WaitForSeconds(2.5f);

    // 節奏攻擊時音效不疊加
    private bool bossAudioEnable = true;
    /// <summary>
    /// Rebuilt by each PlayBossSEwfs call; BossPlayerAudioTrue yields whatever value is current
    /// when it starts.
    /// </summary>
    private WaitForSeconds bossWFS;
    private Coroutine bossCoroutine = null;

    private void Start()
    {
        Options options = ReadAllText.Options();
        // Volumes come from saved Options once at start; later changes must go through the Set
        // methods.
        SetBgmVolume(options.BgmVolume);
        SetSfxVolume(options.SfxVolume);
    }

    public void SetBgmVolume(float f)
    {
        BgmVolume = f;
        AudioSourceBGM.volume = BgmVolume;
    }
    public void SetSfxVolume(float f)
    {
        SfxVolume = f;
        AudioSourceSE.volume = SfxVolume;
        AudioSourcePlayer.volume = SfxVolume;
        AudioSourceBoss.volume = SfxVolume;
    }

    #region BGM VictoryBGM LoseBGM
    /// <summary>正常播放</summary>
    public void PlayBGM(string bgm)
    {
        // "none" returns before anything changes, leaving the current music and any pending
        // part-two switch running.
        if (bgm == "none") { return; }

        // Looping is the default; cases that play once turn it off.
        AudioSourceBGM.loop = true;
        // 刪除已執行的coroutine
        if (bgmCoroutine != null) { StopCoroutine(bgmCoroutine); }
        // selected BGM
        switch (bgm)
        {
            case ("start"):
                AudioSourceBGM.clip = menuBgm[0];
                break;
            case ("menu"):
                AudioSourceBGM.clip = menuBgm[1];
                break;
            case ("ItsBloodyFate"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.ItsBloodyFate];
                break;
            // Roundabout and diavolo play once with no chained part, so the music stops at the
            // clip's end unless PlayBGM is called again.
            case ("Roundabout"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Roundabout];
                AudioSourceBGM.loop = false;
                break;
            // Example: "Awake" plays once, and 2.6 seconds later PlayPart2 calls
            // PlayBGM("Awake1"), which loops and starts no further switch. The delays are in
            // scaled time, so a time scale of 0 holds the switch too.
            case ("Awake"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Awake];
                AudioSourceBGM.loop = false;
                bgmCoroutine = StartCoroutine(PlayPart2("Awake1", 2.6f));
                break;
            case ("Awake1"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Awake1];
                break;
            case ("Jail0"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Jail0];
                break;
            case ("Jail1"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Jail1];
                break;
            case ("Emperor&HangedMan0"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Emperor_HangedMan0];
                break;
            case ("Emperor&HangedMan1"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Emperor_HangedMan1];
                break;
            case ("PetShop0"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.PetShop0];
                break;
            case ("PetShop1"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.PetShop1];
                break;
            case ("Clinic0"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Clinic0];
                break;
            case ("Clinic1"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Clinic1];
                AudioSourceBGM.loop = false;
                bgmCoroutine = StartCoroutine(PlayPart2("Clinic2", 14.2f));
                break;
            case ("Clinic2"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Clinic2];
                break;
            case ("VanillaIce0"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.VanillaIce0];
                break;
            case ("VanillaIce1"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.VanillaIce1];
                break;
            case ("Polnareff"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Polnareff];
                break;
            case ("Boss"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Boss];
                break;
            case ("Boss1"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Boss1];
                break;
            case ("Boss2"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Boss2];
                break;
            case ("Dio"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Dio];
                break;
            case ("highDio"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.highDio];
                break;
            case ("RedHot0"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.RedHot0];
                break;
            case ("RedHot1"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.RedHot1];
                break;
            case ("RedHot2"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.RedHot2];
                break;
            case ("Killer"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.Killer];
                AudioSourceBGM.loop = false;
                bgmCoroutine = StartCoroutine(PlayPart2("SecondBomb", 6f));
                break;
            case ("SecondBomb"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.SecondBomb];
                break;
            case ("SecondBomb1"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.SecondBomb1];
                break;
            case ("KosakuKawajiri"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.KosakuKawajiri];
                break;
            case ("KosakuKawajiri1"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.KosakuKawajiri1];
                break;
            case ("LottaFeroce"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.LottaFeroce];
                break;
            case ("diavolo"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.diavolo];
                AudioSourceBGM.loop = false;
                break;
            case ("diavolo1"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.diavolo1];
                break;
            case ("cavaliere"):
                AudioSourceBGM.clip = jojoBgm[SNjojo.cavaliere];
                break;
            case ("dsBoss"):
                AudioSourceBGM.clip = gameBgm[SN.dsBoss];
                AudioSourceBGM.loop = false;
                bgmCoroutine = StartCoroutine(PlayPart2("dsBossLoop", 14f));
                break;
            case ("dsBossLoop"):
                AudioSourceBGM.clip = gameBgm[SN.dsBossLoop];
                break;
            case ("WesternWorldStage"):
                AudioSourceBGM.clip = gameBgm[SN.WesternWorldStage];
                break;
            // Unknown names leave the clip unchanged, so the Play below restarts the current clip
            // with looping on.
            default:
                break;
        }
        AudioSourceBGM.Play();
    }
    IEnumerator PlayPart2(string name, float time)
    {
        // Runs on the stored coroutine, so a newer PlayBGM or result track stops it before it
        // fires.
        yield return new WaitForSeconds(time);
        PlayBGM(name);
    }
    public void PlayVictoryBGM(int id)
    {
        // id is the character ID from LevelManager, 8 for mini-game stages, so victory and lose
        // need a clip per ID.
        AudioSourceBGM.clip = victory[id];
        PlayGameOverBgm();
    }
    public void PlayLoseBGM(int id)
    {
        AudioSourceBGM.clip = lose[id];
        PlayGameOverBgm();
    }
    private void PlayGameOverBgm()
    {
        // Cancels a pending part-two switch so it cannot replace the result music, then plays the
        // clip once.
        if (bgmCoroutine != null) { StopCoroutine(bgmCoroutine); }
        AudioSourceBGM.Stop();
        AudioSourceBGM.loop = false;
        AudioSourceBGM.Play();
    }
    public void PauseBGM()
    {
        AudioSourceBGM.Pause();
    }
    public void PlayBGM1()
    {
        AudioSourceBGM.Play();
    }
    #endregion

    /// <summary>
    /// position is not used; all clips go through the same source with PlayOneShot, so they can overlap.
    /// </summary>
    public void PlaySE(AudioClip ac, Vector2 position)
    {
        if (ac == null) { return; }
        AudioSourceSE.PlayOneShot(ac);
    }

    /// <summary>playing SE in MenuUI.cs & PlayerMask.cs(生成音效) & LevelCanvasUI.cs</summary>
    public void PlaySystemSE(int id)
    {
        // Replaces the SE source's clip and restarts it, so a new system sound cuts off the
        // previous one.
        AudioSourceSE.clip = systemSE[id];
        AudioSourceSE.Play();
    }

    #region Player

    public void PlayPlayerAudio(AudioClip se)
    {
        // Always plays, and blocks PlayPlayerAudioInter for 2.5 seconds from this call. Example:
        // after a forced clip at 0 s, an Inter call at 1 s returns silently and one at 3 s plays.
        playerAudioEnable = false;
        AudioSourcePlayer.clip = se;
        AudioSourcePlayer.Play();
        // Restarting the coroutine makes the block count from the latest clip rather than an
        // earlier one.
        if (playerCoroutine != null) { StopCoroutine(playerCoroutine); }
        playerCoroutine = StartCoroutine(PlayPlayerAudioTrue());
    }
    public void PlayPlayerAudioInter(AudioClip se)
    {
        // Dropped while a previous player clip's block is active; otherwise it plays and starts
        // its own block.
        if (!playerAudioEnable) { return; }
        playerAudioEnable = false;
        AudioSourcePlayer.clip = se;
        AudioSourcePlayer.Play();
        if (playerCoroutine != null) { StopCoroutine(playerCoroutine); }
        playerCoroutine = StartCoroutine(PlayPlayerAudioTrue());
    }
    IEnumerator PlayPlayerAudioTrue()
    {
        yield return playerWFS;
        playerAudioEnable = true;
    }
    #endregion

    #region Boss
    public void PlayBossSE(AudioClip se)
    {
        // Skipped while the block from PlayBossSEwfs is active, so repeated effects during that
        // window do not pile up.
        if (!bossAudioEnable) { return; }
        AudioSourceBoss.clip = se;
        AudioSourceBoss.Play();
    }
    public void PlayBossSEwfs(AudioClip se, float dur)
    {
        AudioSourceBoss.clip = se;
        AudioSourceBoss.Play();

        bossAudioEnable = false;
        // A new wait is built on each call because the duration varies; the restarted coroutine
        // re-enables PlayBossSE dur seconds after the latest call.
        bossWFS = new WaitForSeconds(dur);
        if (bossCoroutine != null) { StopCoroutine(bossCoroutine); }
        bossCoroutine = StartCoroutine(BossPlayerAudioTrue());
    }
    IEnumerator BossPlayerAudioTrue()
    {
        yield return bossWFS;
        bossAudioEnable = true;
    }
    #endregion

    #region Name
    /// <summary>
    /// Slot numbers in gameBgm; the inspector order must match these values.
    /// </summary>
    class SN
    {
        public const int dsBoss = 0; // dsBoss
        public const int dsBossLoop = 1; // dsBossLoop
        public const int WesternWorldStage = 2; // WesternWorldStage
    }
    /// <summary>
    /// Slot numbers in jojoBgm, looked up by PlayBGM's track names; reordering the inspector array
    /// requires changing these values.
    /// </summary>
    class SNjojo
    {
        public const int Jail0 = 0;
        public const int Jail1 = 1;
        public const int Emperor_HangedMan0 = 2;
        public const int Emperor_HangedMan1 = 3;
        public const int PetShop0 = 4;
        public const int PetShop1 = 5;
        public const int Clinic0 = 6;
        public const int Clinic1 = 7;
        public const int Clinic2 = 8;
        public const int RedHot0 = 9;
        public const int RedHot1 = 10;
        public const int RedHot2 = 11;
        public const int KosakuKawajiri = 12;
        public const int KosakuKawajiri1 = 13;
        public const int VanillaIce0 = 14;
        public const int VanillaIce1 = 15;
        public const int Polnareff = 16;
        public const int Boss = 17;
        public const int Boss1 = 18;
        public const int Boss2 = 19;
        public const int LottaFeroce = 20;
        public const int ItsBloodyFate = 21;
        public const int Dio = 22;
        public const int highDio = 23;
        public const int Awake = 24;
        public const int Awake1 = 25;
        public const int diavolo = 26;
        public const int diavolo1 = 27;
        public const int cavaliere = 28;
        public const int Killer = 29;
        public const int SecondBomb = 30;
        public const int SecondBomb1 = 31;
        public const int Roundabout = 33;
    }
    #endregion
}

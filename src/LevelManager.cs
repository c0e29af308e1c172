/*
 * Runs one stage from start to result. Start reads stage data and options, shifts the on-screen
 * control buttons by the player's slider settings, starts the stage music, builds the tilemap,
 * places the camera and configures the timer. The player is spawned one second later by
 * MakePlayer, which also starts the timer. Victory and Lose both pass through GameOver, so
 * whichever comes first stops the timer and the other is ignored. A time-scored win and a loss
 * with a registered victory animation each wait two seconds before the result screen.
 */
using System.Collections;
using UnityEngine;

public class LevelManager : Singleton<LevelManager>
{
    [Header("Level")]
    public GameObject[] playerPrefab;
    [SerializeField] private GameObject[] miniGamePlayer = null;
    private int characterID;
    public GameObject player;
    private bool stageCleared;

    [Header("UI")]
    public Animator levelCanvas;// (開)Victory/Lose (關)Default
    public Animator animWinUI, animLoseUI;
    public RectTransform[] controlBtn;
    private AllStageInfo allStageInfo;
    private Options options;
    private int stageID;

    private int tilemapID;
    /// <summary>
    /// Cached two-second wait shared by Victory2 and Lose3.
    /// </summary>
    private readonly WaitForSeconds waitForDelayFill = new WaitForSeconds(2f);
    // boss
    private bool bossVictoryAnim;
    private AI bossAnim;

    void Start()
    {
        allStageInfo = ReadAllText.AllStageInfo();
        stageID = TempData.GetStageID();
        options = ReadAllText.Options();
        int distance = options.ControlSlider0;
        int xDistance = options.ControlSlider1;
        // Each slider step moves a button 4 local units. Example: distance 5 and xDistance 3 move
        // buttons 0 and 1 right by 20 and 32, and buttons 2, 3 and 4 left by 20, 32 and 20.
        controlBtn[0].localPosition = new Vector2(controlBtn[0].localPosition.x + distance * 4, controlBtn[0].localPosition.y);
        controlBtn[1].localPosition = new Vector2(controlBtn[1].localPosition.x + (xDistance + distance) * 4, controlBtn[1].localPosition.y);
        controlBtn[2].localPosition = new Vector2(controlBtn[2].localPosition.x - distance * 4, controlBtn[2].localPosition.y);
        controlBtn[3].localPosition = new Vector2(controlBtn[3].localPosition.x - (xDistance + distance) * 4, controlBtn[3].localPosition.y);
        controlBtn[4].localPosition = new Vector2(controlBtn[4].localPosition.x - distance * 4, controlBtn[4].localPosition.y);

        PersistentSingleton<SoundManager>.Instance.PlayBGM(allStageInfo.stageInfos[stageID].StageBGM);

        tilemapID = TempData.GetTilemapID();
        // The tilemap ID comes from TempData, not from the stage info read above.
        SetupTilemap(tilemapID, Vector2.zero);

        Singleton<CameraController>.Instance.SetCameraPos();
        StartCoroutine(MakePlayer(1f));
        // TimerInit runs in this frame, a second before MakePlayer calls Timing(true), so the
        // timer is configured before it starts counting.
        SetTimer();// 在MakePlayer外面執行
    }

    /// <summary>Instantiate SetupTilemap</summary>
    public void SetupTilemap(int ID, Vector2 position)
    {
        // 生成章節
        Singleton<TilemapManager>.Instance.SetupTilemap(ID, position);
        // 換章節更新攝影機
        Singleton<CameraController>.Instance.UpdateCameraTrigger();
    }

    /// <summary>Uninstall previous SetupTilemap</summary>
    public void UninstallTilemap()
    {
        // 刪除舊Tilemap
        Singleton<TilemapManager>.Instance.UninstallTilemap();
        // 重設location
        Singleton<CameraController>.Instance.UpdateCameraTrigger();
    }

    IEnumerator MakePlayer(float delay)
    {
        yield return new WaitForSeconds(delay);
        Vector2 point = TempData.GetCheckPointV2();
        // Player value 1 marks a mini-game stage; characterID 8 then indexes the victory and lose
        // music for it.
        if (allStageInfo.stageInfos[stageID].Player == 1)
        {
            // 小遊戲主角
            characterID = 8;
            player = Instantiate(miniGamePlayer[0], point, miniGamePlayer[0].transform.rotation);
        }
        else
        {
            characterID = TempData.GetCharacterID();
            // 檢查坦皮是否有裝換衣服
            if (characterID == 5 && TempData.GetAvatarTan() == 1)
            {
                player = Instantiate(playerPrefab[8], point, playerPrefab[8].transform.rotation);
            }
            else
            {
                player = Instantiate(playerPrefab[characterID], point, playerPrefab[characterID].transform.rotation);
            }
        }
        // 照相機找player
        Singleton<CameraController>.Instance.FindHero();
        // 開始計時
        Singleton<GameTimer>.Instance.Timing(true);
    }

    /// <summary>倒數計時或正數計時</summary>
    private void SetTimer()
    {
        if (allStageInfo.stageInfos[stageID].TimerType == 1)
        {
            // TimerType 1 passes the stage's Countdown; any other type passes the LevelTimerOn
            // option.
            Singleton<GameTimer>.Instance.TimerInit(allStageInfo.stageInfos[stageID].Countdown);
        }
        else
        {
            Singleton<GameTimer>.Instance.TimerInit(options.LevelTimerOn);
        }
    }

    #region Game Over
    public void Victory()
    {
        if (GameOver()) { return; }
        PersistentSingleton<AchievementManager>.Instance.StageCleard(stageID);
        // Set before any delay, so the player takes no damage while the win screen is pending.
        player.GetComponent<PlayerControl>().InvulnerableTrue(true);

        // ResultsType 0 records the beat time and waits two seconds before the win screen; other
        // types record points and show it at once.
        if (allStageInfo.stageInfos[stageID].ResultsType == 0)
        {
            SaveData.StageCleard(stageID, new StageResult(Singleton<GameTimer>.Instance.GetBeatTime(stageID), false));
            StartCoroutine(Victory2());
        }
        else
        {
            SaveData.StageCleard(stageID, new StageResult(Singleton<GamePoints>.Instance.GetBeatPoints(stageID), false));
            Victory3();
        }
    }
    IEnumerator Victory2()
    {
        yield return waitForDelayFill;
        Victory3();
    }
    private void Victory3()
    {
        player.GetComponent<PlayerControl>().Victory();
        PersistentSingleton<SoundManager>.Instance.PlayVictoryBGM(characterID);
        levelCanvas.SetTrigger("Victory");
        animWinUI.SetTrigger("on");
    }


    public void Lose()
    {
        if (GameOver()) { return; }
        // Boss
        if (bossVictoryAnim == true)
        {
            // Set only through IHaveVictoryAnim; its Victory call runs first, and the lose screen
            // follows two seconds later.
            bossAnim.Victory();
            StartCoroutine(Lose3());
        }
        // 非Boss
        else { Lose2(); }
    }
    private void Lose2()
    {
        // 跟Victory時間最好不要一樣
        PersistentSingleton<SoundManager>.Instance.PlayLoseBGM(characterID);
        levelCanvas.SetTrigger("Lose");
        animLoseUI.SetTrigger("on");
    }
    IEnumerator Lose3()
    {
        yield return waitForDelayFill;
        Lose2();
    }

    private bool GameOver()
    {
        // Returns false only on the first call, which also stops the timer; every later call
        // returns true.
        if (stageCleared) { return true; }
        // 只能執行1次內容
        stageCleared = true;
        // 停止計時
        Singleton<GameTimer>.Instance.Timing(false);
        return false;
    }
    public void IHaveVictoryAnim(AI boss)
    {
        bossVictoryAnim = true;
        bossAnim = boss;
    }
    #endregion
}

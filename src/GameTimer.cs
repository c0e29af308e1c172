/*
 * Runs a stopwatch or a countdown each frame and draws it as digit sprites on four images.
 * TimerInit picks the mode and Timing starts or stops it. In stopwatch mode the elapsed time
 * resumes from a checkpoint value, is saved by CheckPoint and is compared with the stored best by
 * GetBeatTime. In countdown mode the last five seconds each play a cue, and reaching zero fires
 * confetti and declares victory.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏计时器
/// </summary>
public class GameTimer : Singleton<GameTimer>
{
    /// <summary>
    /// This is the next second to announce; only CountdownAnim changes it, lowering it by one each
    /// time it plays.
    /// </summary>
    private int last5s = 5;             //倒计时最后5秒倒数数字
    private int timerType;              //计时器类型 0计时上升 1计时下降建议类型Setup用
    [SerializeField]
    private Animator timerUIAnim;       //计时器UI动画
    private bool uiOn;                  //是否显示计时
    private bool timing;                //是否计时

    private float clearTime = 0f;          //计时上升通关时间
    private float timeLeft;            //计时下降初始时间

    [SerializeField]
    private AudioClip countdownAudio;   //倒计时音效

    [SerializeField]
    private Image[] images;             //0分钟十位 1分钟个位 2秒十位 3秒个位
    [SerializeField]
    private Sprite[] Style;             //数字图集

    [SerializeField]
    private Animator countdownUIAnim;   //倒计时画面提示动画
    [SerializeField]
    private Image countdownImg;         //倒计时画面提示

    // Update is called once per frame
    void Update()
    {
        if (timing)
        {
            if (timerType == 0)
            {
                clearTime += Time.deltaTime;
                if (uiOn)
                {
                    FloatToTimeStopwatch(clearTime);
                }
            }
            else
            {
                timeLeft -= Time.deltaTime;
                FloatToTimeCountdown(timeLeft);
                // Nothing here stops timing, so confetti and Victory repeat each frame until
                // Timing(false) is called.
                if (timeLeft <= 0)
                {
                    Singleton<ConfettiManager>.Instance.Fire();
                    Singleton<LevelManager>.Instance.Victory();
                }
                else if(timeLeft <= last5s)
                {
                    // With last5s at 5, the cue plays once timeLeft falls to 5 or below and last5s
                    // drops to 4. It next plays at 4, so there is one cue per second.
                    CountdownAnim();
                }
            }
        }
    }

    /// <summary>
    /// 计时器初始化 GameController引用
    /// </summary>
    public void TimerInit(bool on)
    {
        timerType = 0;
        // The animator gets the mode as a float: 0 for stopwatch, 1 for countdown.
        timerUIAnim.SetFloat("Timer", timerType);
        // Restores the time last stored by CheckPoint, so the stopwatch continues from the
        // checkpoint rather than from zero.
        clearTime = TempData.GetTempClearTime();//读取检查点通关时间
        uiOn = on;
        if (!on)
        {
            // With the UI off, Update still adds to clearTime but does not redraw the images.
            timerUIAnim.SetTrigger("Off");
        }
    }

    /// <summary>
    /// 计时器初始化 GameController引用
    /// </summary>
    public void TimerInit(int countdown)
    {
        timerType = 1;
        timerUIAnim.SetFloat("Timer", timerType);
        timeLeft = countdown;
        // Draws the starting value at once, before the first Update runs.
        FloatToTimeCountdown(countdown);
    }

    /// <summary>
    /// 开始计时 GameController引用
    /// </summary>
    public void Timing(bool b)
    {
        timing = b;
    }

    /// <summary>
    /// 记录检查点时间
    /// </summary>
    public void CheckPoint()
    {
        // Only stopwatch time is saved; TimerInit(bool) reads it back.
        TempData.SetTempClearTime(clearTime);
    }
    ///<summary>
    /// 返回最快通关时间
    /// </summary>
    public float GetBeatTime(int stageID)
    {
        // A stored time of zero means there is no record, so the current time is used; otherwise
        // the smaller of the two wins.
        float beatTime = ReadAllText.StageResults().stageResults[stageID].ClearTime;
        //通关之前解锁铁链往回走一段距离，再死亡和存档都会导致游戏记录时间小于最快通关时间，该判断避免该问题
        if (beatTime == 0)
        {
            beatTime = clearTime;
        }
        else if (clearTime < beatTime)
        {
            beatTime = clearTime;
        }
        // Rounds to two decimals: 83.456 becomes 8345.6, rounds to 8346 and returns as 83.46.
        beatTime = Mathf.Round(beatTime * 100) / 100; //保留两位小数
        return beatTime;
    }

    /// <summary>
    /// 数字Float转时分秒 Images
    /// </summary>
    private void FloatToTimeStopwatch(float seconds)
    {
        // The display is capped at 3600 s, which shows as 60:00.
        if (seconds >= 3600)
        {
            seconds = 3600;
        }

        // For 125.7 s, min is 2 and s is 5, so the images show 0, 2, 0, 5.
        int min = (int)seconds / 60;
        int minShi = min % 100 / 10;
        int minGe = min % 10;
        int s = (int)seconds - min * 60;
        int sShi = s % 100 / 10;
        int sGe = s % 10;

        images[0].sprite = Style[minShi];
        images[1].sprite = Style[minGe];
        images[2].sprite = Style[sShi];
        images[3].sprite = Style[sGe];
    }

    /// <summary>
    /// 数字Float转秒 Images
    /// </summary>
    private void FloatToTimeCountdown(float seconds)
    {
        // Rounding up shows 5 while 4.2 s are left. Only the two seconds images change, and % 100
        // keeps values of 100 or more to two digits.
        int ss = (int)Mathf.Ceil(seconds);
        int sShi = ss % 100 / 10;
        int sGe = ss % 10;

        images[2].sprite = Style[sShi];
        images[3].sprite = Style[sGe];
    }

    private void CountdownAnim()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(countdownAudio, transform.position);
        // The current number is shown before last5s is lowered, so the first cue shows 5.
        countdownImg.sprite = Style[last5s];
        countdownUIAnim.SetTrigger("Countdown");
        last5s--;
    }
}

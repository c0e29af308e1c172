/*
 * Builds the stage summary at start from saved StageResults and AllStageInfo: each stage's name
 * and result, the number of cleared stages and the total clear time. The cleared count is also
 * written to TempData, where SkillMenu reads it as its skill point budget. BtnExitInfo plays the
 * exit animation with a short cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//•TransitionTo ΔΔ•
public class StageInfoUI : MonoBehaviour
{
    [SerializeField] private Animator canvasAnim;

    [SerializeField] private Text[] main; //0=Progress 
    [SerializeField] private GameObject btnPhoto;
 
    [SerializeField] private Text[] stageName;
    [SerializeField] private Text[] clearTime;
 
    private StageResults stageResults;
    private AllStageInfo allStageInfo;
 
    private float allStageInfoStageNum;
    private float stageResultsClearTime;
 
    private string stageResultsString = "";
    private int stageResultsM;
    private int stageResultsS;
 
    private int stageCompleteness = 0;
    private float stageClearTime;
 
    private Coroutine exitCor;
    private bool exitBtnCD = false;
    private WaitForSeconds exitWfs = new WaitForSeconds(0.25f);

    private void Start()
    {
        stageResults = ReadAllText.StageResults();
        allStageInfo = ReadAllText.AllStageInfo();
        allStageInfoStageNum = allStageInfo.stageNum;

        // SetClearTime must run first, since it accumulates the count and time that SetMain
        // prints.
        SetClearTime();
        SetMain();
    }

    //•Exit StageInfo•
    public void BtnExitInfo()
    {
        if (exitBtnCD) return;

        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        canvasAnim.SetTrigger("exitInfo");
 
        // The flag blocks further presses for 0.25 seconds; restarting the coroutine keeps only
        // one timer alive.
        exitBtnCD = true;

        if (exitCor != null)
            StopCoroutine(exitCor);

        exitCor = StartCoroutine(ExitIE());
    }
 
    IEnumerator ExitIE()
    {
        yield return exitWfs;
        exitBtnCD = false;
    }

    //•Set Main•
    private void SetMain()
    {
        main[0].text = "关卡进度    " + stageCompleteness + "/" + allStageInfoStageNum;
        TempData.SetStageCompleteness(stageCompleteness);
        main[1].text = "通关时长    " + FloatToTime(stageClearTime);

        btnPhoto.SetActive(PersistentSingleton<AchievementManager>.Instance.GetUnlock(3));
    }

    //•Set StageInfo Text•
    private void SetClearTime()
    {
        for (int i = 0; i < allStageInfoStageNum; i++)
        {
            stageName[i].text = allStageInfo.stageInfos[i].Name;

            stageResultsClearTime = stageResults.stageResults[i].ClearTime;
            // A stored time of exactly 3600 marks an uncleared stage: it shows the not-cleared
            // label and neither counts toward progress nor adds time.
            if (stageResultsClearTime == 3600f)
            {
                clearTime[i].text = "未通关";
                continue;
            }
 
            // ResultsType 1 shows the raw value with a g suffix and counts as cleared but adds
            // nothing to the total time.
            if (allStageInfo.stageInfos[i].ResultsType == 1) clearTime[i].text = stageResultsClearTime + "g";
            else
            {
                clearTime[i].text = FloatToTime(stageResultsClearTime);
                stageClearTime += stageResultsClearTime;
            }
            stageCompleteness += 1;
        }
    }
 
    private string FloatToTime(float f)
    {
        // The value is truncated before dividing: 125.7 gives 2 minutes and 5 seconds, printed as
        // 2:05.
        stageResultsM = (int)f / 60;
        stageResultsS = (int)f - stageResultsM * 60;
        string separator = ":";
        if (stageResultsS < 10) separator = ":0";
        stageResultsString = stageResultsM + separator + stageResultsS;

        return stageResultsString;
    }
}

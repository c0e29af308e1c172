/*
 * Shows the loading screen for the chosen stage and then switches scenes. Exit reads the stage ID
 * from TempData, fills the stage art and, by the stage's LoadingType, a stat panel from
 * AllStageInfo. It then starts the exit animations and a coroutine that holds the level load for
 * two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//•TransitionTo ΔΔ•
public class LoadingUI : Singleton<LoadingUI>
{
    [SerializeField] private Animator canvasAnim;
    [SerializeField] private Animator animator;

    [Header("DemonSlayer")]
    [SerializeField] private AudioClip loadingSE;
    [SerializeField] private Image dsChar;
    [SerializeField] private Image dsChar3;
    [SerializeField] private Sprite[] dsChars;
    [SerializeField] private GameObject[] rbGo;

    [Header("jojoPanel")]
    [SerializeField] private Radar radar;
    [SerializeField] private Text[] panelText;

    /// <summary>
    /// Loaded in Start, so Exit must not run before Start.
    /// </summary>
    private AllStageInfo allStageInfo;
 
    private void Start()
    {
        allStageInfo = ReadAllText.AllStageInfo();
    }
 
    public void Exit()
    {
        int id = TempData.GetStageID();
        dsChar.sprite = dsChars[id];
        dsChar3.sprite = dsChars[id];

        // LoadingType 0 shows panel 0 with radar and grades, 1 shows panel 1, anything else hides
        // both.
        int type = allStageInfo.stageInfos[id].LoadingType;
        if (type == 0)
        {
            rbGo[0].SetActive(true);
            rbGo[1].SetActive(false);
            // The radar gets 6 minus each stat, so grade 1 shown as A plots as 5 and grade 5 shown
            // as E plots as 1.
            radar.SetRadar(6 - allStageInfo.stageInfos[id].DestructivePower, 6 - allStageInfo.stageInfos[id].Speed, 6 - allStageInfo.stageInfos[id].Range,
                           6 - allStageInfo.stageInfos[id].Persistence, 6 - allStageInfo.stageInfos[id].Precision, 6 - allStageInfo.stageInfos[id].DevelopmentalPotential);
            panelText[0].text = IntToString(allStageInfo.stageInfos[id].DestructivePower);
            panelText[1].text = IntToString(allStageInfo.stageInfos[id].Speed);
            panelText[2].text = IntToString(allStageInfo.stageInfos[id].Range);
            panelText[3].text = IntToString(allStageInfo.stageInfos[id].Persistence);
            panelText[4].text = IntToString(allStageInfo.stageInfos[id].Precision);
            panelText[5].text = IntToString(allStageInfo.stageInfos[id].DevelopmentalPotential);
        }
        else if (type == 1)
        {
            rbGo[0].SetActive(false);
            rbGo[1].SetActive(true);
        }
        else
        {
            rbGo[0].SetActive(false);
            rbGo[1].SetActive(false);
        }

        animator.SetTrigger("exit");
        PersistentSingleton<SoundManager>.Instance.PlaySE(loadingSE, transform.position);
        canvasAnim.SetTrigger("exit");
        StartCoroutine(LoadCoroutine());
    }

    private IEnumerator LoadCoroutine()
    {
        var loadingOperation = LoadScene.Level();
        // The scene loads in the background but is not switched to until the two-second wait ends,
        // letting the exit animation play.
        loadingOperation.allowSceneActivation = false;

        yield return new WaitForSeconds(2f);
        loadingOperation.allowSceneActivation = true;
    }

    private string IntToString(int i)
    {
        // Maps 0 to a question mark and 1 through 5 to letters A through E; anything else gives an
        // empty label.
        switch (i)
        {
            default:
                return "";
            case 0:
                return "?";
            case 1:
                return "A";
            case 2:
                return "B";
            case 3:
                return "C";
            case 4:
                return "D";
            case 5:
                return "E";
        }
    }
}

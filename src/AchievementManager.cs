/*
 * Unlocks achievement slots when certain stages are cleared, saves them and shows a timed popup.
 * StageCleard maps a stage to a slot and re-reads the saved record. On a first unlock it writes
 * the record back and calls UnlockAchievementUI, which sets the text, triggers the animator and
 * starts a 5-second coroutine that either hides the popup or chains to a second message. GetUnlock
 * answers from the copy last read.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class AchievementManager : PersistentSingleton<AchievementManager>
{
    [SerializeField]
    private Text achievementText;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private AudioClip se;
    WaitForSeconds wfs = new WaitForSeconds(5f);
    Coroutine bufferedFillingCoroutine;
    Achievements achievements;
    void Start()
    {
        achievements = ReadAllText.Achievements();
    }
    public void StageCleard(int stageID)
    {
        int unlockID = -1;
        // Only stages 0, 1, 2 and 18 unlock anything; 18 maps to slot 3, and any other stage
        // leaves unlockID at -1 so nothing happens.
        switch (stageID)
        {
            case 0:
                unlockID = 0;
                break;
            case 1:
                unlockID = 1;
                break;
            case 2:
                unlockID = 2;
                break;
            case 18:
                unlockID = 3;
                break;
        }
        if (unlockID != -1)
        {
            // Reloads before checking so an unlock that is already saved is not shown again.
            achievements = ReadAllText.Achievements();
            if (achievements.Unlocks[unlockID] == 0)
            {
                achievements.Unlocks[unlockID] = 1;
                SaveData.SaveAchievement(achievements);
                UnlockAchievementUI(unlockID);
            }
        }
    }
    public bool GetUnlock(int achievementID)
    {
        if (achievements.Unlocks[achievementID] != 0)
        {
            return true;
        }
        return false;
    }
    void UnlockAchievementUI(int id)
    {
        // Cancels a pending hide or chain so it can't close or replace the new message early.
        if (bufferedFillingCoroutine != null)
        {
            StopCoroutine(bufferedFillingCoroutine);
        }
        SoundManager.Instance.PlaySE(se, transform.position);
        bool b = false;
        switch (id)
        {
            case 0:
                achievementText.text = "解锁角色：阿布德尔";
                break;
            case 1:
                achievementText.text = "解锁角色：花京院典明";
                break;
            case 2:
                achievementText.text = "解锁角色：波魯納雷夫";
                break;
            case 3:
                achievementText.text = "解锁角色：迪奧";
                b = true;
                break;
            case 1003:
                achievementText.text = "解锁照片：星辰十字军";
                break;
        }
        animator.SetTrigger("on");
        if (b)
        {
            // Slot 3 chains to id 1003 after 5 s, which shows a second message and fades out 5 s
            // after that; 1003 is never written to Unlocks.
            bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1000));
        }
        else
        {
            bufferedFillingCoroutine = StartCoroutine(FadeOut());
        }
    }
    IEnumerator FadeOut()
    {
        yield return wfs;
        animator.SetTrigger("off");
    }
    IEnumerator PlayNextPart(int id)
    {
        yield return wfs;
        UnlockAchievementUI(id);
    }
}

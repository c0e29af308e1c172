/*
 * Runs the character-select screen. Start restores the saved character ID, shows its portrait and
 * description, and covers each character whose achievement slot is still locked. BtnChar plays the
 * new character's voice clip, saves the ID and refreshes the screen, which also refreshes
 * AvatarUI; BtnUpgrade opens SkillMenu for the current ID. BtnToLevel restarts through MenuUI when
 * the level flag is set, and otherwise loads the level and exits the loading UI.
 */
using UnityEngine;
using UnityEngine.UI;

// CharacterUI -> SkillMenu -> avatarUI
public class CharacterUI : MonoBehaviour
{
    [SerializeField] private bool level = false;
    [SerializeField] private AudioClip[] charAnswer;
    [SerializeField] private Animator animator = null;
    // charID
    private int characterID;
    [SerializeField] private AvatarUI avatarUI = null;
    [Header("UI")]
    [SerializeField] private Animator canvasAnim = null;
    [SerializeField] private Animator menuUI = null;
    [Header("CharacterUI")]
    [SerializeField] private Image imgT0;// 角色大頭像 anim
    [SerializeField] private Sprite[] imgT0s;
    [SerializeField] private Image imgT1;// 角色大頭像 角色簡述
    [SerializeField] private Sprite[] imgT1s;

    [SerializeField] private GameObject btnUpgrade = null;

    [SerializeField] private Image[] lockChar;// 離開遊戲後會重設
    private int tapTitleTimes;

    private void Start()
    {
        characterID = TempData.GetCharacterID();
        SetCharacterInfo();
        SetLock();
        tapTitleTimes = 0;
    }

    public void SetCharacterInfo()
    {
        // imgT0s, imgT1s and charAnswer are indexed by character ID, so each needs a slot per
        // character.
        imgT0.sprite = imgT0s[characterID];
        imgT1.sprite = imgT1s[characterID];
        // tanpen, figure boss skill locked
        if (characterID == 5 || characterID == 7) { btnUpgrade.SetActive(false); }
        else { btnUpgrade.SetActive(true); }
        // 人物變大
        animator.SetTrigger("select");
        // skill data setup
        avatarUI.RefreshUI(characterID); // avatar UI
    }

    public void BtnChar(int id)
    {
        // Selecting the character already shown does nothing, so the voice clip does not replay.
        if (id == characterID) { return; }
        // charanswer
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(charAnswer[id]);

        characterID = id;
        TempData.SetCharacterID(characterID);
        SetCharacterInfo();
    }

    public void BtnCharBack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        canvasAnim.SetTrigger("CharBack");
        if (menuUI != null)
        {
            menuUI.SetTrigger("on");
        }
    }

    public void BtnToLevel()
    {
        if (level)
        {
            menuUI.GetComponent<MenuUI>().Restart2();
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
            TempData.LoadLevel();
            Singleton<LoadingUI>.Instance.Exit();
        }
    }

    public void BtnUpgrade()
    {
        // playsound
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        // characterUI upgrade button
        animator.SetTrigger("upgrade");
        // 技能選單UI
        Singleton<SkillMenu>.Instance.Refresh(characterID);
    }

    private void SetLock()
    {
        for (int i = 0; i < lockChar.Length; i++)
        {
            // Lock overlay i is shown while AchievementManager reports slot i locked, so lockChar
            // order follows achievement slot order.
            lockChar[i].gameObject.SetActive(!PersistentSingleton<AchievementManager>.Instance.GetUnlock(i));
        }
    }

    public void BtnTitleUnlock()
    {
        tapTitleTimes++;
        // Only the third tap acts; later taps pass 3 and do nothing until Start resets the count.
        // The overlays are only hidden, not unlocked in AchievementManager.
        if (tapTitleTimes == 3)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
            for (int i = 0; i < lockChar.Length; i++)
            {
                lockChar[i].gameObject.SetActive(false);
            }
        }
    }
}

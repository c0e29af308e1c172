/*
 * Handles the stage select screen. SetStage remembers the highlighted stage and plays its boss
 * clip if one is set, and BtnOK writes that ID to TempData, where LoadingUI later reads it, before
 * moving to character select.
 */
using UnityEngine;

//•TransitionTo ΔΔ•
public class StageSelectUI : MonoBehaviour
{
    [SerializeField] private int stageID;
    [SerializeField] private Animator canvasAnim;
    [SerializeField] private OptionsUI optionsUI;
    [SerializeField] private AudioClip[] bossAnswer;
 
    private void Start()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBGM("menu");
    }

    public void SetStage(int id)
    {
        stageID = id;
        if (bossAnswer[id] != null)
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAnswer[id]);
    }

    //•OnClick•
    public void BtnInfo()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        canvasAnim.SetTrigger("toInfo");
    }

    public void BtnOptions()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        canvasAnim.SetTrigger("toOptions");
        // Init reloads saved options each time the screen opens.
        optionsUI.Init();
    }
 
    public void BtnOK()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        canvasAnim.SetTrigger("toCharacter");
        TempData.SetStageID(stageID);
    }
}

/*
 * Pause menu controller: BtnMenu plays a sound, sets the time scale to 0 and opens the menu
 * animations, while each closing button stores its choice in offType and plays the "off"
 * animation. AnimMenuOff later acts on that stored choice. Restart2 and MainMenu act at once
 * without the close animation.
 */
using UnityEngine;

public class MenuUI : MonoBehaviour
{
    public Animator levelCanvas, animator;
    /// <summary>
    /// Written by the Btn methods and read by AnimMenuOff; it is never reset, so a second
    /// AnimMenuOff call repeats the last action.
    /// </summary>
    int offType = -1; //Null -1 //Resume 0 //Character 1 //Options 2 //Restart 3 //MainMenu 4

    public void BtnMenu()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(1);
        Singleton<TimeScale>.Instance.SetTimeScale0();
        levelCanvas.SetTrigger("Menu");
        animator.SetTrigger("on");
    }
    public void BtnResume() { PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0); offType = 0; animator.SetTrigger("off"); }
    public void BtnCharacter() { PersistentSingleton<SoundManager>.Instance.PlaySystemSE(1); offType = 1; animator.SetTrigger("off"); }
    public void BtnOptions() { PersistentSingleton<SoundManager>.Instance.PlaySystemSE(1); offType = 2; animator.SetTrigger("off"); }
    public void BtnRestart() { PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0); offType = 3; animator.SetTrigger("off"); }
    public void BtnMainMenu() { PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0); offType = 4; animator.SetTrigger("off"); }
    void AnimMenuOff()
    {
        switch (offType)
        {
            default: break;
            // Resume, Restart and MainMenu set the time scale back to 1, undoing the SetTimeScale0
            // call in BtnMenu, and Restart and MainMenu do so before loading a scene.
            case 0: Singleton<TimeScale>.Instance.SetTimeScale1(); levelCanvas.SetTrigger("MenuOff"); break;
            // Character and Options leave the time scale as BtnMenu set it.
            case 1: levelCanvas.SetTrigger("Character"); break;
            case 2: break;
            case 3: Singleton<TimeScale>.Instance.SetTimeScale1(); levelCanvas.SetTrigger("MenuOff"); LoadScene.Named("Level"); break;
            case 4: Singleton<TimeScale>.Instance.SetTimeScale1(); levelCanvas.SetTrigger("MenuOff"); LoadScene.Named("StageSelect"); break;
        }
    }

    public void Restart2()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        Singleton<TimeScale>.Instance.SetTimeScale1();
        LoadScene.Named("Level");
    }

    public void MainMenu()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        Singleton<TimeScale>.Instance.SetTimeScale1();
        LoadScene.Named("StageSelect");
    }
}

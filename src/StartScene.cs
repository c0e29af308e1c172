/*
 * Plays the title music and, on Start press, plays the exit animation while the stage select scene
 * loads in the background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//•TransitionTo ΔΔ•
public class StartScene : MonoBehaviour
{
    [SerializeField] private Animator animator;
 
    private void Start()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBGM("start");
    }

    public void BtnGameStart()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        animator.SetTrigger("Exit");
        StartCoroutine(LoadCoroutine());
    }

    private IEnumerator LoadCoroutine()
    {
        var loadingOperation = LoadScene.StageSelect();
        // Activation waits one second so the exit animation can play before the scene switches.
        loadingOperation.allowSceneActivation = false;

        yield return new WaitForSeconds(1f);
        loadingOperation.allowSceneActivation = true;
    }
}

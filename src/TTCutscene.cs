/*
 * On the player's first entry, switches the player into cutscene mode and starts the Intro
 * animation, whose events call SetColor to pass a value to TheWorldColorS.
 */
using UnityEngine;

//•GameLevel ΔΔ•
public class TTCutscene : MonoBehaviour
{
    private bool alreadyTriggered = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player") return;

        if (alreadyTriggered) return;
        alreadyTriggered = true;

        collision.gameObject.GetComponent<PlayerControl>().Cutscene();
        GetComponent<Animator>().SetTrigger("Intro"); //•From Animation•
    }

    //•From Animation•
    private void SetColor(float f)
    {
        Singleton<TheWorldColorS>.Instance.SetColor(f);
    }
}

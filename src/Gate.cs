/*
 * Plays a sound and animates the gate open or shut the first time the player enters its trigger.
 */
using UnityEngine;

//•GameLevel ΔΔ·TransitionTo ΔΔ•
public class Gate : MonoBehaviour
{
    [SerializeField] private Animator animator;
 
    [SerializeField] private int type = 0; //0=Close;1=Open

    [SerializeField] private AudioClip se;

    private bool alreadyTriggered = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player") return;

        if (alreadyTriggered) return;
        alreadyTriggered = true;

        PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);

        // type 0 closes and 1 opens; any other value plays only the sound.
        if (type == 0) animator.SetTrigger("Close");
        else if (type == 1) animator.SetTrigger("Open");
    }
}

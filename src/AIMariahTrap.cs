/*
 * Fires a trap once per activation: the first player contact plays a sound and sets the Fire
 * trigger, and OnEnable re-arms it for reuse.
 */
using UnityEngine;

public class AIMariahTrap : MonoBehaviour
{
    [SerializeField] private Animator anim;
    [SerializeField] private AudioClip se;

    private bool alreadyTriggered;

    private void OnEnable()
    {
        alreadyTriggered = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player")
            return;
        if (alreadyTriggered)
            return;

        alreadyTriggered = true;
        SoundManager.Instance.PlaySE(se, transform.position);
        anim.SetTrigger("Fire");
    }
}

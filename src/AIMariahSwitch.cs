/*
 * Grants a one-time buff: the first player contact plays a sound, spawns buffGo at the player
 * parented to the player's transform, and destroys the switch.
 */
using UnityEngine;

public class AIMariahSwitch : MonoBehaviour
{
    [SerializeField] private GameObject buffGo;
    [SerializeField] private AudioClip se;

    private bool alreadyTriggered;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player")
            return;
        // Blocks repeat contacts that arrive before Unity's deferred Destroy takes effect.
        if (alreadyTriggered)
            return;

        alreadyTriggered = true;
        SoundManager.Instance.PlaySE(se, transform.position);
        Instantiate(buffGo, collision.transform.position, Quaternion.identity).transform.parent = collision.transform.transform;
        Destroy(gameObject);
    }
}

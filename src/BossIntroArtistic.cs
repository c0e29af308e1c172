/*
 * Plays a one-time boss intro. The first player contact fires the Fire animation, whose events
 * call AnimFire to spawn six bullets and AnimDestroy to remove them together with this object.
 * Spawned bullets are kept in go so the final event can find them.
 */
using UnityEngine;

public class BossIntroArtistic : MonoBehaviour
{
    [SerializeField] private Animator animator;

    [SerializeField] private Transform shootPoint;
    [SerializeField] private GameObject[] bulletVelocities;
    /// <summary>
    /// One slot per AnimFire case; index i holds the bullet spawned from bulletVelocities[i].
    /// </summary>
    private GameObject[] go = new GameObject[6];

    private bool alreadyTriggered = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player") return;

        // The flag keeps repeated contacts from restarting the animation.
        if (alreadyTriggered) return;
        alreadyTriggered = true;

        animator.SetTrigger("Fire");
    }

    //From Animation
    private void AnimFire(int i)
    {
        // Each index from 0 to 5 spawns the matching prefab at shootPoint and calls SetVelocity
        // with its own value and true; any other index does nothing, and bulletVelocities must
        // hold at least six prefabs.
        switch (i)
        {
            default: break;

            case 0:
            {
                go[0] = Instantiate(bulletVelocities[0], shootPoint.position, Quaternion.identity);
                go[0].GetComponent<BulletVelocity>().SetVelocity(60, true);
                break;
            }
            case 1:
            {
                go[1] = Instantiate(bulletVelocities[1], shootPoint.position, Quaternion.identity);
                go[1].GetComponent<BulletVelocity>().SetVelocity(50, true);
                break;
            }
            case 2:
            {
                go[2] = Instantiate(bulletVelocities[2], shootPoint.position, Quaternion.identity);
                go[2].GetComponent<BulletVelocity>().SetVelocity(55, true);
                break;
            }
            case 3:
            {
                go[3] = Instantiate(bulletVelocities[3], shootPoint.position, Quaternion.identity);
                go[3].GetComponent<BulletVelocity>().SetVelocity(50, true);
                break;
            }
            case 4:
            {
                go[4] = Instantiate(bulletVelocities[4], shootPoint.position, Quaternion.identity);
                go[4].GetComponent<BulletVelocity>().SetVelocity(45, true);
                break;
            }
            case 5:
            {
                go[5] = Instantiate(bulletVelocities[5], shootPoint.position, Quaternion.identity);
                go[5].GetComponent<BulletVelocity>().SetVelocity(40, true);
                break;
            }
        }
    }

    //From Animation
    private void AnimDestroy()
    {
        // Removes the six spawned bullets before the boss object itself.
        for (int i = 0; i < 6; i ++)
            Destroy(go[i]);

        Destroy(gameObject);
    }
}

/*
 * After StartFire, fires a stream of shots from random horizontal positions for a fixed time.
 */
using System.Collections;
using UnityEngine;

public class AIBowserGunner : AI
{
    [SerializeField]
    private GunnerVelocity gunnerVelocity;

    private bool fire;

    public override void UpdateAction()
    {
        if (!fire)
        {
            return;
        }
        // Counts down its own timer. A shot leaves every 0.2 s, each from a random x of -12 to 11
        // around initPosition.
        if (attackTimer[0] > 0f)
        {
            attackTimer[0] -= Time.deltaTime;
            return;
        }
        transform.position = initPosition + new Vector2(Random.Range(-12, 12), 0f);
        attackTimer[0] = 0.2f;
        gunnerVelocity.Fire(lookLeft: true);
    }

    public void StartFire()
    {
        fire = true;
        // Firing stops 3 s later. A repeat call starts another coroutine, and the first still
        // clears the flag at its own time.
        StartCoroutine(RigidbodyDynamic(3f));
    }

    private IEnumerator RigidbodyDynamic(float dur)
    {
        yield return new WaitForSeconds(dur);
        fire = false;
    }
}

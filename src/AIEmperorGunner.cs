/*
 * Repositions a single support gunner before firing it at the given transform: to a random x for
 * the jump attack, or to a fixed x of 12.5 for the jump-jump.
 */
using UnityEngine;

public class AIEmperorGunner : MonoBehaviour
{
    [SerializeField] GunnerVelocity gunnerVelocity;   //支援攻击

    public void JumpAttackFire(Transform player)
    {
        // The integer overload of Random.Range, so x is a whole number from 0 to 24.
        transform.position = new Vector2(Random.Range(0, 25), transform.position.y);
        gunnerVelocity.Fire(true, player);
    }

    public void JumpJumpFire(Transform player)
    {
        transform.position = new Vector2(12.5f, transform.position.y);
        gunnerVelocity.Fire(true, player);
    }
}

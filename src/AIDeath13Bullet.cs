/*
 * Fires gunnerVelocity at the object tagged Player, looked up on each call.
 */
using UnityEngine;

public class AIDeath13Bullet : MonoBehaviour
{
    [SerializeField] GunnerVelocity gunnerVelocity;

    void AnimFire()
    {
        gunnerVelocity.Fire(true, GameObject.FindGameObjectWithTag("Player").transform);
    }
}

/*
 * AnimFire fires the gunner on every call, aimed at the object tagged Player.
 */
using UnityEngine;

public class WhiteAlbumGunner : MonoBehaviour
{
    [SerializeField] private GunnerVelocity gunnerVelocity;
    private void AnimFire()
    {
        gunnerVelocity.Fire(true, GameObject.FindGameObjectWithTag("Player").transform);
    }
}

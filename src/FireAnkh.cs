/*
 * A projectile gunner whose SetBullet removes the Damager's buff from the current bullet unless
 * SetBuff turned the buff on.
 */
using UnityEngine;

public class FireAnkh : GunnerVelocity
{
    private bool buff;

    public void SetBuff(bool b)
    {
        buff = b;
    }
    
    public override void SetBullet()
    {
        if (!buff)
        {
            go.GetComponent<Damager>().buff = null;
        }
    }
}

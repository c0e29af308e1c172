/*
 * Kakyoin's stand fires through two guns. Gun 0 takes normal shots from one of two attack points,
 * and gun 1 is an alternative shot enabled by BulletMEnable. Kakyoin's animation events call
 * AnimAttack and AnimSpell1. The spell fires a burst with random angle jitter every 0.05 s for 1.5
 * s.
 */
using System.Collections;
using UnityEngine;
public class StandHGreen : PlayerStand
{
    [SerializeField] private Kakyoin kakyoin;
    [SerializeField] private GunnerVelocity[] gunnerVelocity;
    [SerializeField] private Transform[] AttackTransform;
    private readonly WaitForSeconds waitForDelayFill = new WaitForSeconds(.05f);
    private bool bulletM;
    private bool bullet1;
    public void BulletMEnable()
    {
        bulletM = true;
    }
    public void Bullet1Enable()
    {
        bullet1 = true;
    }
    /// <summary>
    /// Steps 0 and 1 fire from attack points 0 and 1. Step 2 fires only when bullet1 is set, from
    /// point 0.
    /// </summary>
    public void AnimAttack(int i)
    {
        if (i == 0)
        {
            hgFire(0);
        }
        else if (i == 1)
        {
            hgFire(1);
        }
        else if(i==2)
        {
            if (bullet1)
            {
                hgFire(0);
            }
        }
    }
    void AnimSpell1()
    {
        gunnerVelocity[0].transform.position = AttackTransform[0].position;
        StartCoroutine(FlickerSpriteRenderer(1.5f));
    }
    public IEnumerator FlickerSpriteRenderer(float dur)
    {
        float flickerStop = Time.time + dur;
        // Two shots per loop, each followed by a 0.05 s wait, so about 30 shots over 1.5 s. Slow
        // frames lengthen the waits and lower the count.
        while (Time.time < flickerStop)
        {
            hgFire(2);
            yield return waitForDelayFill;
            hgFire(2);
            yield return waitForDelayFill;
        }
        // Resets the jitter that hgFire(2) leaves on gun 0, so later straight shots fly level.
        gunnerVelocity[0].shootAngle = 0;
    }
    private void hgFire(int type)
    {
        // With bulletM set, each call has a 20% chance to fire gun 1 instead of gun 0, whatever
        // the type.
        if (Random.value < .2f && bulletM)
        {
            gunnerVelocity[1].Fire(kakyoin.isFacingRight);
        }
        else
        {
            if (type == 0)
            {
                gunnerVelocity[0].transform.position = AttackTransform[0].position;
                gunnerVelocity[0].Fire(kakyoin.isFacingRight);
            }
            else if (type == 1)
            {
                gunnerVelocity[0].transform.position = AttackTransform[1].position;
                gunnerVelocity[0].Fire(kakyoin.isFacingRight);
            }
            else if (type == 2)
            {
                // The integer overload of Random.Range excludes its maximum, so the angle is -5 to
                // 4.
                gunnerVelocity[0].shootAngle =Random.Range(-5,5);
                gunnerVelocity[0].Fire(kakyoin.isFacingRight);
            }
        }
    }
}

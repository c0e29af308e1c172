/*
 * A heart projectile whose animation events fire bullets at the object tagged Player, either aimed
 * or at six fixed angles 60 degrees apart, and then deactivate it for reuse.
 */
using UnityEngine;

public class AIMengAttackHeart : AI
{
    [SerializeField] private GunnerVelocity gunnerVelocity;

    /// <summary>
    /// bulletNum indexes this array and is reset on enable and on exit. This allows six
    /// AnimFireCircle calls per activation.
    /// </summary>
    private int[] CircleAngle = { 90, 30, 330, 270, 210, 150 };

    private int bulletNum = 0;

    private void OnEnable()
    {
        Rebirth();
        bulletNum = 0;
    }

    private void AnimFire()
    {
        gunnerVelocity.Fire(true, GameObject.FindGameObjectWithTag("Player").transform);
    }

    private void AnimFireCircle()
    {
        gunnerVelocity.shootAngle = CircleAngle[bulletNum];
        ++bulletNum;
        gunnerVelocity.Fire(true, GameObject.FindGameObjectWithTag("Player").transform);
    }

    private void AnimExit()
    {
        bulletNum = 0;
        gameObject.SetActive(false);
    }
}

/*
 * Summoned turret that scans a circle for a target on each update until one is found. It then
 * triggers its attack animation, whose AnimFire event shoots at that target using the bullet pool
 * that Kakyoin handed in.
 */
using UnityEngine;
public class KakyoinEmerald : PlayerSummon
{
    [Header("KakyoinEmerald")] 
    public LayerMask TargetLayerMask;
    public RaycastList RaycastList;
    public GunnerVelocity gunnerVelocity;
    public override void UpdateAction()
    {
        if (AlertTarget == null)
            AlertTarget = Raycast.RaycastCircle(transform, true, TargetLayerMask, RaycastList.RaycastOriginOffset, RaycastList.InitAngle, RaycastList.RaycastAccurate, RaycastList.Distance, Color.yellow);
        else
        {
            // Stops the attack trigger from being set again on later updates once a target is
            // held.
            if (alreadyTriggered)
                return;
            alreadyTriggered = true;
            animator.SetTrigger("Attack");
        }
    }
    public void SetPooler(SimpleObjectPooler simpleObjectPooler)
    {
        if (gunnerVelocity.objectPooler == null)
        {
            gunnerVelocity.objectPooler = simpleObjectPooler;
        }
    }
    private void AnimFire()
    {
        gunnerVelocity.Fire(true,AlertTarget.transform);
    }
}

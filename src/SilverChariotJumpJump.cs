/*
 * Summoned attacker that scans a circle of raycasts each frame until it finds a target, then fires
 * its Attack trigger once per enable.
 */
using UnityEngine;
public class SilverChariotJumpJump : PlayerSummon
{
    [Header("KakyoinEmerald")]
    public LayerMask TargetLayerMask;
    public RaycastList RaycastList;
    public override void Update()
    {
        if (AlertTarget == null)
        {
            // The search returns early, so the attack starts on the frame after a target is found.
            AlertTarget = Raycast.RaycastCircle(transform, true, TargetLayerMask, RaycastList.RaycastOriginOffset,
            RaycastList.InitAngle, RaycastList.RaycastAccurate, RaycastList.Distance, Color.yellow);
            return;
        }
        if (alreadyTriggered)
        {
            return;
        }
        alreadyTriggered = true;
        animator.SetTrigger("Attack");
    }
}

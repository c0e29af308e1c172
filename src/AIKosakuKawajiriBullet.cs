/*
 * Each action update moves straight toward the alert target's current position.
 */
using UnityEngine;

public class AIKosakuKawajiriBullet : AI
{
    public override void UpdateAction()
    {
        LinearTowardsV2(AlertTarget.transform.position, 1f);
    }
}

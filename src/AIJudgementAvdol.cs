/*
 * Drives a boss that alternates, one decision at a time, between a standing attack and a two-leg
 * jump. AutoDecision picks the move, and UpdateAction advances the jump through actionStep 0 and 1
 * until it returns to idle.
 */
using UnityEngine;

public class AIJudgementAvdol : AI
{
    public override void AutoDecision()
    {
        if (sleep)
            return;
        if (!DecAction)
            return;
            
        // Turns 0 into 1 and any other value into 0, so decisions alternate between the jump (1)
        // and the attack (0).
        if (actionSelect == 0) actionSelect = 1;
        else actionSelect = 0;

        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);

            SetTriggerAttack();
        }
        else if (actionSelect == 1)
        {
            // jump
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 3, Target.self, 4, 0, Action.jump);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.jump)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // This sets up the second leg. If the boss faces the target and is within 3
                    // units of it in x, it uses the self offset of 5. If it faces the target but
                    // is farther away, it aims at the alert target with offset 0. If it does not
                    // face the target, it uses the self offset of 5. The step argument 1 hands
                    // control to the actionStep == 1 branch.
                    if (IsFacingV2(AlertTarget.transform.position))
                    {
                        if (Mathf.Abs(transform.position.x - AlertTarget.transform.position.x) < 3)
                        {
                            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 5, Target.self, -4, 1, Action.jump);
                        }
                        else
                        {
                            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 0, Target.self, -4, 1, Action.jump);
                        }
                    }
                    else
                    {
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 5, Target.self, -4, 1, Action.jump);
                    }
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                    ActionToIdle();
            }
        }
    }
}

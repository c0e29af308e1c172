/*
 * Runs a boss that only faces the target and triggers a move-attack on each decision.
 * AnimMoveAttack then starts a jumpAttack whose step 0 jump and step 1 straight move end in a
 * roll.
 */
using UnityEngine;

public class AIJudgementSister : AI
{
    public override void AutoDecision()
    {
        if (sleep)
            return;
        if (!DecAction)
            return;

        LookAtTarget(AlertTarget);
        SetTriggerMoveAttack();
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // Keeps the offset of 4 but flips the last offset from 1 to -1 for the step 1
                    // leg.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 4, Target.self, -1, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    ActionToRoll();
                }
            }
        }
    }

    private void AnimMoveAttack()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 4, Target.self, 1, 0, Action.jumpAttack);
    }
}

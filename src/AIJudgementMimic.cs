/*
 * Runs a boss whose choice depends on its horizontal distance to the alert target. Under 4 units
 * it jumps in for a melee attack. Otherwise it makes two jumps, then rolls and fires gunnerGround.
 * UpdateAction steps each plan through actionStep, and AnimAttack starts the attack's actionStep 1
 * leg.
 */
using UnityEngine;

public class AIJudgementMimic : AI
{
    [SerializeField] private GunnerPosition gunnerGround;

    public override void AutoDecision()
    {
        if (sleep)
            return;
        if (!DecAction)
            return;
            
        // Example: a target 3 units away in x takes the melee branch, while one at exactly 4 units
        // takes the two-jump move.
        if (DistanceAbsX(AlertTarget.transform.position) < 4)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.alertTarget, 0f, Target.self, 6f, 0, Action.attack); // melee
        }
        else
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2, Target.self, 3, 0, Action.move);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2, Target.self, -3, 1, Action.move);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionToRoll();
                    gunnerGround.Fire(true);
                }
            }
        }
        else if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // Clearing currentAction makes UpdateAction skip every branch while the attack
                    // plays, so the jump is not started again.
                    currentAction = Action.none;
                    SetTriggerAttack();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    ActionToRoll();
                    gunnerGround.Fire(true);
                }
            }
        }
    }

    private void AnimAttack()
    {
        // Passes step 1 with offset -6 after the +6 used to start the attack, so this leg reverses
        // the opening jump.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0f, Target.self, -6f, 1, Action.attack);
    }
}

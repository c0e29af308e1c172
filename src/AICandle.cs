/*
 * Drives a small enemy that alternates between two attack patterns. AutoDecision flips
 * actionSelect and fires an animator trigger. The two Anim handlers start a movement sequence
 * aimed at the alert target. UpdateAction then advances that sequence each frame through
 * actionStep until it returns to idle.
 */
using UnityEngine;

public class AICandle : AI
{
    public override void AutoDecision()   //设置动作情况
    {
        if (!DecAction)
            return;

        // Any value other than 0 becomes 0, so successive decisions alternate MoveAttack and Jump.
        if (actionSelect == 0)   //贴脸攻击
        {
            actionSelect = 1;
        }
        else   //高跳，高移动
        {
            actionSelect = 0;
        }

        if (actionSelect == 0)   //贴脸攻击
        {
            SetTriggerJump();
        }
        else if (actionSelect == 1)   //高跳，高移动
        {
            SetTriggerMoveAttack();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.jumpAttack)   //靠近角色
        {
            if (actionStep == 0)
            {
                // Step 0 jumps to the first point. On arrival it sets a new point from self with
                // offsets 2 and -2 and moves to step 1, which jumps there and then idles.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 2, Target.self, -2, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.moveAttack)   //靠近角色
        {
            if (actionStep == 0)
            {
                // A single leg at moveSpeed, then back to idle.
                if (DecTowardsV2(actionPoint, moveSpeed, 5f))
                {
                    ActionToIdle();
                }
            }
        }
    }

    void AnimJumpAttack()   //跳跃攻击
    {
        ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.self, 2, Target.self, 2, 0, Action.jumpAttack);
    }

    void AnimMoveAttack()   //高移动攻击
    {
        ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.alertTarget, 3, Target.self, 0, 0, Action.moveAttack);
    }
}

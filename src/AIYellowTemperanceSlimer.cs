/*
 * Drives a small enemy that resets on each enable and attacks by hopping toward its target twice
 * before triggering an attack. Each decision rolls a hop size jumpX, which is shared with
 * UpdateAction so both hops use it: +jumpX up, then -jumpX down. Example: jumpX = 3 gives (3, 3)
 * then (3, -3).
 */
using UnityEngine;

public class AIYellowTemperanceSlimer : AI //史莱姆的脚本
{
    private int jumpX;

    private void OnEnable()
    {
        Rebirth();
    }

    public override void AutoDecision()
    {
        if (sleep) return;
        if (!DecAction) return;

        // Random.Range with ints excludes the upper bound, so jumpX is 1 to 4.
        jumpX = Random.Range(1, 5);
        ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.jump, Target.self,
            jumpX, Target.self, jumpX, 0, Action.jump);
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.jump) //弹跳攻击机制
        {
            if (actionStep == 0) //跳两次
            {
                // The first landing queues step 1 with the same x offset and the mirrored y
                // offset.
                if (JumpTowardsV2(actionPoint))
                {
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.jump, Target.self, jumpX,
                        Target.self, jumpX * -1, 1, Action.jump);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    // 方向跳回去，然后触发攻击动作
                    currentAction = Action.none;
                    SetTriggerAttack();
                }
            }
        }
    }
}

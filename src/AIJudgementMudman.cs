/*
 * Runs a minion that always heads for the alert target and then dashes at the player, with no
 * sleep or DecAction check. It clears currentAction and triggers its attack once DashTowardsPlayer
 * returns true.
 */
using UnityEngine;

public class AIJudgementMudman : AI
{
    public override void AutoDecision()
    {
        actionSelect = 0;

        if (actionSelect == 0)
        {
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.move, Target.alertTarget, 0, Target.self, 0, 0, Action.attack);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (DashTowardsPlayer(0, 1.5f))
            {
                currentAction = Action.none;
                SetTriggerAttack();
            }
        }
    }
}

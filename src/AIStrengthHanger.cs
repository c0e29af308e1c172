/*
 * Runs a minion that attacks whenever its single attack timer reads zero, resetting the timer to
 * attackSpeed[0]. Otherwise it moves toward the alert target's x and goes idle on arrival.
 */
using System;
using UnityEngine;

public class AIStrengthHanger : AI
{
	public override void Awake()
	{
		base.Awake();
		this.SetAttackTimerNum(1);
	}

	public override void AutoDecision()
	{
		if (!this.DecAction)
		{
			return;
		}
		if (this.attackTimer[0] == 0f)
		{
			this.attackTimer[0] = this.attackSpeed[0];
			base.SetTriggerAttack();
		}
		else
		{
			base.ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.move, AI.Target.alertTarget, 0f, AI.Target.self, 0f, 0, AI.Action.move);
		}
	}

	public override void UpdateAction()
	{
		if (this.currentAction == AI.Action.move && base.StraightTowardsV2(this.actionPoint, 1f, 1f))
		{
			base.ActionToIdle();
		}
	}
}

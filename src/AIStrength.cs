/*
 * Runs a boss that cycles through four moves: a jump then dive, a dash, a backward jump that
 * launches a reusable fan, and a jump-jump strike. The first time its HP falls below half it casts
 * a spell that calls Rebirth on the hanger AI. After that its opening move becomes a Move trigger,
 * and the Move1 methods place it above the target and drop it. AutoDecision picks the move,
 * UpdateAction advances the current leg by actionStep, and the Anim* methods start later legs or
 * spawn objects under summons.
 */
using System;
using UnityEngine;

public class AIStrength : AI
{
	/// <summary>
	/// The phase check runs before the cycle, so it overrides the cycle once. For example, at
	/// actionSelect 2 with HP 40 of 100, the state becomes 1 and actionSelect becomes 4. The next
	/// call falls to the else branch and restarts at 0. Otherwise moves run 0, 1, 2, 3, 0.
	/// </summary>
	public override void AutoDecision()
	{
		if (!this.DecAction)
		{
			return;
		}
		if (this.currentState == 0 && this.CurrentHP < this.MaximumHP * 0.5f)
		{
			this.currentState = 1;
			this.actionSelect = 4;
		}
		else if (this.actionSelect == 0)
		{
			this.actionSelect = 1;
		}
		else if (this.actionSelect == 1)
		{
			this.actionSelect = 2;
		}
		else if (this.actionSelect == 2)
		{
			this.actionSelect = 3;
		}
		else
		{
			this.actionSelect = 0;
		}
		if (this.actionSelect == 0)
		{
			if (this.currentState == 0)
			{
				base.ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, 3f, AI.Target.self, 6f, 0, AI.Action.attack);
				// Knockback follows the current facing: +10 when facing right, -10 when facing
				// left.
				this.dashDamager.SetKnockbackX((!this.isFacingRight) ? -10 : 10);
			}
			else if (this.currentState == 1)
			{
				base.SetTriggerMove();
			}
		}
		else if (this.actionSelect == 1)
		{
			// Turning first makes the knockback sign set below match the new facing.
			base.LookAtTarget(this.AlertTarget);
			base.SetTriggerMoveAttack();
			this.dashDamager.SetKnockbackX((!this.isFacingRight) ? -10 : 10);
		}
		else if (this.actionSelect == 2)
		{
			// Jumps 3 back along x and 6 up. The jumpAttack leg that follows moves another 3 back
			// and 6 down.
			base.ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, -3f, AI.Target.self, 6f, 0, AI.Action.jumpAttack);
		}
		else if (this.actionSelect == 3)
		{
			base.SetTriggerJumpJump();
		}
		else if (this.actionSelect == 4)
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[1]);
			base.SetTriggerSpell();
		}
	}

	public override void UpdateAction()
	{
		// Each leg waits for its mover to report arrival. The step value passed to the next
		// ActionMoveTowardsTargetOffsetBoss call matches the actionStep branch that then runs it.
		if (this.currentAction == AI.Action.attack)
		{
			if (this.actionStep == 0)
			{
				if (base.JumpTowardsV2(this.actionPoint, 1f))
				{
					if (base.IsFacingV2(this.AlertTarget.transform.position))
					{
						// Within 3 units of the target in x, it dives 5 along x from itself;
						// farther away, it dives to the target's x. Both dives go 6 down.
						if (Mathf.Abs(base.transform.position.x - this.AlertTarget.transform.position.x) < 3f)
						{
							base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.attack, AI.Target.self, 5f, AI.Target.self, -6f, 1, AI.Action.attack);
						}
						else
						{
							base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.attack, AI.Target.alertTarget, 0f, AI.Target.self, -6f, 1, AI.Action.attack);
						}
					}
					else
					{
						// When facing away from the target, it jumps 3 along x and 6 down instead,
						// then ends through step 2.
						base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3f, AI.Target.self, -6f, 2, AI.Action.attack);
					}
				}
			}
			else if (this.actionStep == 1)
			{
				if (base.StraightTowardsV2(this.actionPoint, 2f, 0f))
				{
					this.currentAction = AI.Action.none;
					base.SetTriggerGround();
				}
			}
			else if (this.actionStep == 2 && base.JumpTowardsV2(this.actionPoint, 1f))
			{
				this.currentAction = AI.Action.none;
				base.SetTriggerGround();
			}
		}
		else if (this.currentAction == AI.Action.moveAttack)
		{
			if (this.actionStep == 0)
			{
				if (base.JumpTowardsV2(this.actionPoint, 1f))
				{
					base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 10f, AI.Target.self, -2f, 1, AI.Action.moveAttack);
				}
			}
			else if (this.actionStep == 1 && base.JumpTowardsV2(this.actionPoint, 1f))
			{
				this.currentAction = AI.Action.none;
				base.SetTriggerGround();
			}
		}
		else if (this.currentAction == AI.Action.jumpAttack)
		{
			if (this.actionStep == 0)
			{
				if (base.JumpTowardsV2(this.actionPoint, 1f))
				{
					base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.jumpAttack, AI.Target.self, -3f, AI.Target.self, -6f, 1, AI.Action.jumpAttack);
				}
			}
			else if (this.actionStep == 1 && base.JumpTowardsV2(this.actionPoint, 1f))
			{
				this.currentAction = AI.Action.none;
				base.SetTriggerGround();
			}
		}
	}

	public override void GetDamageThen()
	{
		base.GetDamageThen();
		base.DashDamage(this.damager);
	}

	private void AnimMoveEnd()
	{
		base.SetTriggerMove1();
	}

	private void AnimMove1Start()
	{
		// Places it 8 units from the target on the midPoint side, 6 above initPosition. For
		// example, a target at x 12 with midPoint at 10 gives (4, init.y + 6).
		float targetX = this.AlertTarget.transform.position.x;
		if (targetX > this.midPoint.position.x)
		{
			base.transform.position = new Vector2(targetX - 8f, this.initPosition.y + 6f);
		}
		else
		{
			base.transform.position = new Vector2(targetX + 8f, this.initPosition.y + 6f);
		}
	}

	private void AnimMove1End()
	{
		// Dives from that raised spot to the target's x, 6 down, as attack step 1.
		base.ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.attack, AI.Target.alertTarget, 0f, AI.Target.self, -6f, 1, AI.Action.attack);
		this.dashDamager.SetKnockbackX((!this.isFacingRight) ? -10 : 10);
	}

	private void AnimMoveAttack()
	{
		// The +2 y of this leg is undone by the -2 of moveAttack step 1, so it ends level.
		base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 10f, AI.Target.self, 2f, 0, AI.Action.moveAttack);
	}

	private void AnimJumpAttackSummon()
	{
		// A single fan is kept and reused. It is created once under summons; later it is moved
		// back to jumpAttackP[0] and reactivated, because it deactivates itself when its flight
		// ends.
		if (this.strengthFan == null)
		{
			this.strengthFan = global::UnityEngine.Object.Instantiate<GameObject>(this.aiStrengthBullet, this.jumpAttackP[0].position, Quaternion.identity).GetComponent<AIStrengthFan>();
			this.strengthFan.transform.parent = this.summons.transform;
		}
		else
		{
			this.strengthFan.gameObject.transform.position = this.jumpAttackP[0].position;
			this.strengthFan.gameObject.SetActive(true);
		}
		// StartMove resets the fan's step, so a reused fan flies its route from the beginning.
		this.strengthFan.StartMove(this.jumpAttackP[1].position, this.AlertTarget.transform);
	}

	private void AnimJumpJumpWarning()
	{
		float targetX = this.AlertTarget.transform.position.x;
		// The spot is stored so AnimJumpJumpSummon spawns at the same place; it must be set before
		// that summon runs.
		this.jumpJumpV2[0] = new Vector2(targetX, this.initPosition.y);
		global::UnityEngine.Object.Instantiate<GameObject>(this.jumpJumpGO[0], this.jumpJumpV2[0], Quaternion.identity);
	}

	private void AnimJumpJumpSummon()
	{
		GameObject summon = global::UnityEngine.Object.Instantiate<GameObject>(this.jumpJumpGO[1], this.jumpJumpV2[0], Quaternion.identity);
		summon.transform.parent = this.summons.transform;
	}

	private void AnimSpell()
	{
		this.hanger.Rebirth();
	}

	public override void BossIntroEnter()
	{
		base.SetTriggerIntro();
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[0]);
		Singleton<DialogueBox>.Instance.StartDialogue(30);
	}

	public override void Deathrattle()
	{
		// Hiding the parent hides every summon parented under it.
		this.summons.SetActive(false);
		// Keeps x and resets y to initPosition.y.
		base.transform.position = new Vector2(base.transform.position.x, this.initPosition.y);
	}

	[Header("Strength")]
	[SerializeField]
	private AudioClip[] bossSE;

	[SerializeField]
	private Damager damager;

	[SerializeField]
	private DamagerKnockback dashDamager;

	public Transform midPoint;

	public GameObject[] jumpJumpGO;

	private Vector2[] jumpJumpV2 = new Vector2[2];

	public AI hanger;

	public GameObject summons;

	[SerializeField]
	private Transform[] jumpAttackP;

	[SerializeField]
	private GameObject aiStrengthBullet;

	private AIStrengthFan strengthFan;
}

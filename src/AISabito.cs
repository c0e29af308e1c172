/*
 * Drives a boss enemy on top of the shared AI base. AutoDecision picks the next move from the HP
 * phase, the previous choice and the horizontal distance to the alerted target, and UpdateAction
 * then advances that move frame by frame, keyed on currentAction and actionStep. GetDamage turns
 * qualifying hits into a guard that cancels the current move into a recoil step instead of taking
 * damage. Coroutines and animation-event methods re-arm getDamageTrigger, which decides whether
 * hits are guarded, and chain further steps. Nothing acts until BossIntroEnter's coroutine sets
 * DecAction after two seconds and starts the intro jump.
 */
using System;
using System.Collections;
using UnityEngine;

public class AISabito : AI
{
	[Header("AISabito")]
	public AudioClip[] bossSE;
	public GunnerPosition attackEffect;
	[SerializeField]
	private DamagerKnockback damagerMoveAttack;

	[Header("guard")]
	public AudioClip[] guardSE;
	public GunnerPosition guardEffect;
	public Animator shake;
	/// <summary>
	/// Latch so the dive strike animation is triggered at most once per jump attack; cleared each
	/// time action 1 is chosen.
	/// </summary>
	private bool jumpAttackAttack;

	[Header("spell")]
	public Transform[] spellPoint;
	/// <summary>
	/// Latch so the spell strike triggers once per pass; AnimSpell clears it and a guarded hit
	/// during the spell sets it.
	/// </summary>
	private bool spellAttack;

	[Header("death")]
	public Animator stone;

	private void Start()
	{
		SetTriggerIntro();
		// Wait handed to the base cooldown coroutine that Spell0CD runs before the spell can be
		// chosen again.
		this.WaitForSecondsSpell0CD = new WaitForSeconds(25f);
	}

	public override void AutoDecision()
	{
		if (!this.DecAction)
		{
			return;
		}
		// Phases only advance in order, one per call, because each test needs the previous state.
		// With MaximumHP 1000 and HP dropping straight to 150, the first call moves 0 to 1 and two
		// more calls are needed to reach 3, each playing its own voice and dialogue.
		if (base.CurrentHP < base.MaximumHP * 0.95f && this.currentState == 0)
		{
			this.currentState = 1;
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[1]);
			Singleton<DialogueBox>.Instance.StartDialogue(7);
		}
		else if (base.CurrentHP < base.MaximumHP * 0.55f && this.currentState == 1)
		{
			this.currentState = 2;
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[2]);
			Singleton<DialogueBox>.Instance.StartDialogue(8);
		}
		else if (base.CurrentHP < base.MaximumHP * 0.2f && this.currentState == 2)
		{
			this.currentState = 3;
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[3]);
			Singleton<DialogueBox>.Instance.StartDialogue(9);
		}
		float distanceX = base.DistanceAbsX(this.AlertTarget.transform.position);
		// The spell overrides the normal rotation whenever HP is under half and the cooldown flag
		// is up, and starting Spell0CD here is what keeps it from repeating on the next call.
		if (base.CurrentHP < base.MaximumHP / 2 && this.spell0CD)
		{
			base.StartCoroutine(this.Spell0CD());
			this.actionSelect = 3;
		}
		else if (this.actionSelect == 0)
		{
			this.actionSelect = 1;
		}
		else if (this.actionSelect == 1)
		{
			if (distanceX < 6f)
			{
				this.actionSelect = 2;
			}
			else
			{
				this.actionSelect = 0;
			}
		}
		else
		{
			this.actionSelect = 0;
		}
		if (this.actionSelect == 0)
		{
			base.LookAtTarget(this.AlertTarget);
			this.SetTriggerAttack();
			base.StartCoroutine(this.AIattack());
			return;
		}
		if (this.actionSelect == 1)
		{
			// The jump peaks halfway to the target: at a distance of 8 the offset is 4.
			float actionOffset = distanceX / 2f;
			this.getDamageTrigger = false;
			this.jumpAttackAttack = false;
			base.ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, actionOffset, AI.Target.self, 6f, 0, AI.Action.jumpAttack);
			return;
		}
		if (this.actionSelect == 2)
		{
			this.getDamageTrigger = false;
			// Knockback pushes away in the facing direction, +5 when facing right and -5 when
			// facing left.
			this.damagerMoveAttack.SetKnockbackX(this.isFacingRight ? 5 : -5);
			base.ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.moveAttack, AI.Target.self, -2f, AI.Target.self, 0f, 0, AI.Action.moveAttack);
			return;
		}
		if (this.actionSelect == 3)
		{
			base.ActionMoveTowardsTargetOffsetNL(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, 0f, AI.Target.self, 15f, 0, AI.Action.spell);
		}
	}

	public override void UpdateAction()
	{
		// Intro is two legs: a hop up and forward, then a drop of 5 back to the ground, after
		// which the landing spot is stored as initPosition for later height resets.
		if (this.currentAction == AI.Action.intro)
		{
			if (this.actionStep == 0)
			{
				if (base.JumpTowardsV2(this.actionPoint, 1f))
				{
					this.SetTriggerMove1();
					base.ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.none, AI.Target.self, 1.5f, AI.Target.self, -5f, 1, AI.Action.intro);
				}
			}
			else if (this.actionStep == 1 && base.JumpTowardsV2(this.actionPoint, 1f))
			{
				this.SetInitPosition();
				this.currentAction = AI.Action.none;
				this.SetTriggerGround();
			}
		}
		else if (this.currentAction == AI.Action.attack)
		{
			if (this.actionStep == 0)
			{
				// Once within 0.5 units of the target on X the dash breaks off into a second swing
				// and a 3.5 unit step that leads to step 2; otherwise the dash ends only when the
				// 25 unit run reaches its point.
				if (base.DistanceAbsX(this.AlertTarget.transform.position) < 0.5f)
				{
					this.getDamageTrigger = false;
					this.SetTriggerAttack2();
					base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3.5f, AI.Target.self, 0f, 2, AI.Action.attack);
				}
				else if (base.StraightTowardsV2(this.actionPoint, 2f, 0f))
				{
					this.getDamageTrigger = false;
					this.currentAction = AI.Action.none;
					this.SetTriggerAttack2();
				}
			}
			else if (this.actionStep == 1)
			{
				// Step 1 eases to a stop, reached either from step 3 or from a guarded hit.
				if (base.DecTowardsV2(this.actionPoint, this.moveSpeed, 0f))
				{
					this.currentAction = AI.Action.none;
				}
			}
			else if (this.actionStep == 2)
			{
				// After the step back, the boss turns to the target and AIattack1 launches a
				// second dash as step 3.
				if (base.StraightTowardsV2(this.actionPoint, 1f, 0f))
				{
					this.currentAction = AI.Action.none;
					base.LookAtTarget(this.AlertTarget);
					this.SetTriggerAttack4();
					base.StartCoroutine(this.AIattack1());
				}
			}
			else if (this.actionStep == 3)
			{
				if (base.DistanceAbsX(this.AlertTarget.transform.position) < 0.5f)
				{
					this.getDamageTrigger = false;
					this.SetTriggerAttack2();
					base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3.5f, AI.Target.self, 0f, 1, AI.Action.attack);
				}
				else if (base.StraightTowardsV2(this.actionPoint, 2f, 0f))
				{
					this.getDamageTrigger = false;
					this.currentAction = AI.Action.none;
					this.SetTriggerAttack2();
				}
			}
		}
		else if (this.currentAction == AI.Action.jumpAttack)
		{
			if (this.actionStep == 0)
			{
				if (base.JumpTowardsV2(this.actionPoint, 1f))
				{
					this.SetTriggerJumpAttack();
					// Dives straight at the target's position when facing it, otherwise 4 units
					// ahead, in both cases 6 units down; hits are guarded from here on.
					if (base.IsFacingV2(this.AlertTarget.transform.position))
					{
						base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.alertTarget, 0f, AI.Target.self, -6f, 1, AI.Action.jumpAttack);
					}
					else
					{
						base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 4f, AI.Target.self, -6f, 1, AI.Action.jumpAttack);
					}
					this.getDamageTrigger = true;
				}
			}
			else if (this.actionStep == 1)
			{
				// The strike animation fires once the target comes within 4 units in either axis
				// during the dive.
				if (!this.jumpAttackAttack && base.DistanceAbsXY(this.AlertTarget.transform.position) < 4f)
				{
					this.jumpAttackAttack = true;
					this.SetTriggerJumpAttack1();
				}
				if (base.StraightTowardsV2(this.actionPoint, 2f, 0f))
				{
					this.currentAction = AI.Action.none;
					this.SetTriggerJumpAttack2();
				}
			}
			else if (this.actionStep == 2)
			{
				if (base.JumpTowardsV2(this.actionPoint, 1f))
				{
					// Step 3 drops back to floor height: from y 3 with initPosition.y 0 the offset
					// is -3.
					float offsetUpFloatYV = this.initPosition.y - base.transform.position.y;
					base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, -2f, AI.Target.self, offsetUpFloatYV, 3, AI.Action.jumpAttack);
				}
			}
			else if (this.actionStep == 3 && base.JumpTowardsV2(this.actionPoint, 1f))
			{
				this.currentAction = AI.Action.none;
				this.SetTriggerGround();
			}
		}
		else if (this.currentAction == AI.Action.moveAttack)
		{
			// The three steps are separate checks, but clearing currentAction stops further
			// movement until a new step is set, by AnimMoveAttack1 for step 1 or by a guarded hit
			// for step 2.
			if (this.actionStep == 0 && base.StraightTowardsV2(this.actionPoint, 1f, 0f))
			{
				this.currentAction = AI.Action.none;
				this.SetTriggerMoveAttack1();
			}
			if (this.actionStep == 1 && base.StraightTowardsV2(this.actionPoint, 3f, 0f))
			{
				this.currentAction = AI.Action.none;
			}
			if (this.actionStep == 2 && base.StraightTowardsV2(this.actionPoint, 1f, 0f))
			{
				this.currentAction = AI.Action.none;
			}
		}
		else if (this.currentAction == AI.Action.spell)
		{
			if (this.actionStep == 0)
			{
				if (base.StraightTowardsV2(this.actionPoint, 2f, 0f))
				{
					// The boss snaps to spellPoint[0] and then flies through spellPoint[1] to
					// spellPoint[9] in order at speed 4.
					base.transform.position = this.spellPoint[0].position;
					this.SetTriggerSpell();
					base.ActionMoveTowardsV2(this.spellPoint[1].position, AI.Action.none, this.spellPoint[1].position, 1, AI.Action.spell);
					this.getDamageTrigger = true;
				}
			}
			else
			{
				// A strike triggers when the target is within 1.5 units of the flight path.
				if (base.DistanceAbsXY(this.AlertTarget.transform.position) < 1.5f && !this.spellAttack)
				{
					this.spellAttack = true;
					this.SetTriggerSpell1();
				}
				if (base.StraightTowardsV2(this.actionPoint, 4f, 0f))
				{
					// Arriving at point 9 ends the spell; otherwise the step number doubles as the
					// index of the next point.
					if (this.actionStep == 9)
					{
						this.ActionToIdle();
					}
					else
					{
						this.actionStep++;
						Vector2 offsetNextActionPoint = this.spellPoint[this.actionStep].position;
						base.ActionMoveTowardsV2(offsetNextActionPoint, AI.Action.none, offsetNextActionPoint, this.actionStep, AI.Action.spell);
					}
				}
			}
		}
	}

	public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, bool playDamageSE, bool playDamageVoice)
	{
		// A hit is guarded only when it deals more than 14 and comes from the side the boss faces:
		// 14 damage always lands, 15 from behind lands too.
		if (this.DecAction && this.getDamageTrigger && dmg > 14 && base.IsFacingV2(attackerV2))
		{
			// Integer Range excludes the upper bound, so this picks clip 0 or 1.
			int index = UnityEngine.Random.Range(0, 2);
			PersistentSingleton<SoundManager>.Instance.PlaySE(this.guardSE[index], base.transform.position);
			if (this.currentAction == AI.Action.attack)
			{
				this.getDamageTrigger = false;
				this.SetTriggerAttack3();
				base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, -2f, AI.Target.self, 0f, 1, AI.Action.attack);
			}
			else if (this.currentAction == AI.Action.jumpAttack)
			{
				this.getDamageTrigger = false;
				this.SetTriggerMove1();
				base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, -2f, AI.Target.self, 2f, 2, AI.Action.jumpAttack);
			}
			else if (this.currentAction == AI.Action.moveAttack)
			{
				this.getDamageTrigger = false;
				this.SetTriggerMoveAttack3();
				base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3f, AI.Target.self, 0f, 2, AI.Action.moveAttack);
			}
			else if (this.currentAction == AI.Action.spell)
			{
				this.getDamageTrigger = false;
				this.spellAttack = true;
				this.SetTriggerSpell2();
			}
			// Shake, camera shake and the guard effect play on every guarded hit, even when no
			// move matched above.
			this.shake.SetTrigger("Shake");
			base.CameraShake(0.2f, 0.05f);
			this.guardEffect.Fire(this.isFacingRight);
		}
		else
		{
			base.GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);
		}
	}

	private IEnumerator AIattack()
	{
		yield return new WaitForSeconds(1f);
		// The delayed swing is skipped if the boss died during the wait.
		if (base.CurrentHP > 0)
		{
			this.attackEffect.Fire(this.isFacingRight);
			this.SetTriggerAttack1();
			this.getDamageTrigger = true;
			base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 25f, AI.Target.self, 0f, 0, AI.Action.attack);
		}
		yield break;
	}

	private IEnumerator AIattack1()
	{
		yield return new WaitForSeconds(0.5f);
		if (base.CurrentHP > 0)
		{
			this.attackEffect.Fire(this.isFacingRight);
			this.SetTriggerAttack1();
			this.getDamageTrigger = true;
			base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 25f, AI.Target.self, 0f, 3, AI.Action.attack);
		}
		yield break;
	}

	/// <summary>
	/// Animation event that starts the 6 unit dash of the move attack as step 1 with guarding on.
	/// </summary>
	public void AnimMoveAttack1()
	{
		this.SetTriggerMoveAttack2();
		this.getDamageTrigger = true;
		base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 6f, AI.Target.self, 0f, 1, AI.Action.moveAttack);
	}

	public void AnimMoveAttack2ShieldFalse()
	{
		this.getDamageTrigger = false;
	}

	/// <summary>
	/// Animation event that re-arms the spell strike latch and turns guarding back on.
	/// </summary>
	public void AnimSpell()
	{
		this.spellAttack = false;
		this.getDamageTrigger = true;
	}

	public override void BossIntroEnter()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[0]);
		Singleton<DialogueBox>.Instance.StartDialogue(6);
		base.StartCoroutine(this.AISabitoIntro());
	}

	/// <summary>
	/// The two second delay keeps the boss idle while the intro voice and dialogue play.
	/// </summary>
	private IEnumerator AISabitoIntro()
	{
		yield return new WaitForSeconds(2f);
		this.DecAction = true;
		this.sleep = false;
		base.ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.jump, AI.Target.self, 1.5f, AI.Target.self, 2f, 0, AI.Action.intro);
		yield break;
	}

	public override void Deathrattle()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[4]);
		Singleton<DialogueBox>.Instance.StartDialogue(10);
		// Drops the body back to floor height so death plays on the ground.
		base.transform.position = new Vector2(base.transform.position.x, this.initPosition.y);
		this.stone.SetTrigger("Death");
	}
}

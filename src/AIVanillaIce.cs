/*
 * Runs a two-phase boss. AutoDecision picks the next move from actionSelect, the phase and the
 * maORja toggle, then starts it with an animator trigger or a movement leg. UpdateAction advances
 * the current leg each frame by actionStep, while AnimMove1 and AnimMove2 branch on the same
 * actionSelect to start each move's middle and last legs. One attack timer limits how often move
 * sounds play. At half HP it changes music and pattern, adding a jump-jump move and a spell that
 * tours the spellPoint transforms and deactivates brick objects.
 */
using System;
using UnityEngine;

public class AIVanillaIce : AI
{
	public override void Awake()
	{
		base.Awake();
		this.SetAttackTimerNum(1);
		// charID, set here, selects the intro and death sounds and the dialogue.
		base.GetCharID();
	}

	public override void AutoDecision()
	{
		// Nothing is chosen while sleep is set; BossIntroEnter clears it.
		if (this.sleep)
		{
			return;
		}
		if (!this.DecAction)
		{
			return;
		}
		if (this.currentState == 0 && this.CurrentHP < this.MaximumHP / 2)
		{
			this.currentState = 1;
			// Setting -1 makes the phase 1 sequence start with the spell move 4.
			this.actionSelect = -1;
			PersistentSingleton<SoundManager>.Instance.PlayBGM("VanillaIce1");
		}
		if (this.currentState == 0)
		{
			// Phase 0 runs 0, 2, 0, 1, 0, 2 and so on. maORja starts false, so the first pick
			// after 0 is 2.
			if (this.actionSelect == 0)
			{
				if (this.maORja)
				{
					this.actionSelect = 1;
				}
				else
				{
					this.actionSelect = 2;
				}
				this.maORja = !this.maORja;
			}
			else
			{
				this.actionSelect = 0;
			}
		}
		else if (this.currentState == 1)
		{
			// Phase 1 runs 4, 0, 3, then 1 or 2, and back to 0. Move 4 falls to the else branch, 0
			// leads to the jump-jump move 3, and 3 picks 1 or 2 with the same maORja toggle as
			// phase 0.
			if (this.actionSelect == -1)
			{
				this.actionSelect = 4;
			}
			else if (this.actionSelect == 0)
			{
				this.actionSelect = 3;
			}
			else if (this.actionSelect == 3)
			{
				if (this.maORja)
				{
					this.actionSelect = 1;
				}
				else
				{
					this.actionSelect = 2;
				}
				this.maORja = !this.maORja;
			}
			else
			{
				this.actionSelect = 0;
			}
		}
		if (this.actionSelect == 0)
		{
			// Under 3 units from the target in x, it attacks on the spot. Farther away, it moves
			// to the target, and the attack case of UpdateAction dashes and then attacks.
			if (base.DistanceAbsX(this.AlertTarget.transform.position) < 3f)
			{
				this.ThenAttack();
			}
			else
			{
				base.ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.move, AI.Target.alertTarget, 0f, AI.Target.self, 0f, 0, AI.Action.attack);
			}
		}
		else if (this.actionSelect == 1)
		{
			if (this.attackTimer[0] == 0f)
			{
				// The sound plays only when the timer reads zero, so repeats within attackSpeed[0]
				// are silent. Random.Range with int bounds excludes 2, so index 0 or 1 is played.
				PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossAction[UnityEngine.Random.Range(0, 2)]);
				this.attackTimer[0] = this.attackSpeed[0];
			}
			base.LookAtTarget(this.AlertTarget);
			base.SetTriggerMove1();
		}
		else if (this.actionSelect == 2)
		{
			if (this.attackTimer[0] == 0f)
			{
				PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossAction[2]);
				this.attackTimer[0] = this.attackSpeed[0];
			}
			// This is the first of four jumpAttack legs. Their y offsets of 4, -20, +20 and -4 sum
			// to zero, so it ends at the height it started from.
			base.ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, 0f, AI.Target.self, 4f, 0, AI.Action.jumpAttack);
		}
		else if (this.actionSelect == 3)
		{
			// Jumps 2 back along x and 6 up; AnimMove1 then drops it 6 onto the target's x.
			base.ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, -2f, AI.Target.self, 6f, 0, AI.Action.jumpJump);
		}
		else if (this.actionSelect == 4)
		{
			if (this.attackTimer[0] == 0f)
			{
				PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossAction[3]);
				this.attackTimer[0] = this.attackSpeed[0];
			}
			base.SetTriggerMove1();
		}
	}

	public override void UpdateAction()
	{
		if (this.currentAction == AI.Action.intro)
		{
			if (base.StraightTowardsV2(this.actionPoint, 1f, 0f))
			{
				// The intro's end point becomes initPosition, which Deathrattle later uses for its
				// height.
				this.SetInitPosition();
				this.currentAction = AI.Action.none;
			}
		}
		else if (this.currentAction == AI.Action.attack)
		{
			if (base.DashTowardsPlayer(0, 1f))
			{
				this.currentAction = AI.Action.none;
				this.ThenAttack();
			}
		}
		else if (this.currentAction == AI.Action.moveAttack)
		{
			if (this.actionStep == 0)
			{
				if (base.DashTowardsPlayer(0, 1f))
				{
					// Then it jumps 3 along x and 2 up, then 3 more and 2 down, ending level
					// before the Move2 trigger.
					base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3f, AI.Target.self, 2f, 1, AI.Action.moveAttack);
				}
			}
			else if (this.actionStep == 1)
			{
				if (base.JumpTowardsV2(this.actionPoint, 1f))
				{
					base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3f, AI.Target.self, -2f, 2, AI.Action.moveAttack);
				}
			}
			else if (this.actionStep == 2 && base.JumpTowardsV2(this.actionPoint, 1f))
			{
				this.currentAction = AI.Action.none;
				base.SetTriggerMove2();
			}
		}
		else if (this.currentAction == AI.Action.jumpAttack)
		{
			if (this.actionStep == 0)
			{
				if (base.JumpTowardsV2(this.actionPoint, 1f))
				{
					this.currentAction = AI.Action.none;
					base.SetTriggerMove1();
				}
			}
			else if (this.actionStep == 1)
			{
				if (base.StraightTowardsV2(this.actionPoint, 1f, 0f))
				{
					this.currentAction = AI.Action.none;
					// At the bottom of the 20-unit drop it snaps to the target's x, spawns
					// jumpAttackArt and rises 20 under the target.
					base.transform.position = new Vector2(this.AlertTarget.transform.position.x, base.transform.position.y);
					global::UnityEngine.Object.Instantiate<GameObject>(this.jumpAttackArt, this.jumpAttackArtPoint.position, Quaternion.identity);
					base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, 20f, 2, AI.Action.jumpAttack);
				}
			}
			else if (this.actionStep == 2)
			{
				if (base.StraightTowardsV2(this.actionPoint, 1f, 0f))
				{
					this.currentAction = AI.Action.none;
					base.SetTriggerMove2();
				}
			}
			else if (this.actionStep == 3 && base.JumpTowardsV2(this.actionPoint, 1f))
			{
				this.currentAction = AI.Action.none;
				base.SetTriggerGround();
			}
		}
		else if (this.currentAction == AI.Action.jumpJump)
		{
			if (this.actionStep == 0)
			{
				if (base.JumpTowardsV2(this.actionPoint, 1f))
				{
					this.currentAction = AI.Action.none;
					base.SetTriggerMove1();
				}
			}
			else if (this.actionStep == 1 && base.StraightTowardsV2(this.actionPoint, 1f, 0f))
			{
				this.currentAction = AI.Action.none;
				base.SetTriggerMove2();
			}
		}
		else if (this.currentAction == AI.Action.spell)
		{
			// The spell route needs spellPoint[0] through [9]. Teleports at [0], [2] and [7] split
			// it into three runs: [0] to [1], then [2] to [6], then [7] to [9]. The legs ending at
			// [4] and [5] are jumps.
			if (this.actionStep == 0)
			{
				if (base.StraightTowardsV2(this.actionPoint, 1f, 0f))
				{
					base.transform.position = this.spellPoint[2].position;
					base.ActionMoveTowardsV2(this.spellPoint[3].position, AI.Action.none, this.spellPoint[3].position, 1, AI.Action.spell);
				}
			}
			else if (this.actionStep == 1)
			{
				if (base.StraightTowardsV2(this.actionPoint, 1f, 0f))
				{
					base.ActionMoveTowardsV2(this.spellPoint[4].position, AI.Action.none, this.spellPoint[4].position, 2, AI.Action.spell);
				}
			}
			else if (this.actionStep == 2)
			{
				if (base.JumpTowardsV2(this.actionPoint, 1f))
				{
					base.ActionMoveTowardsV2(this.spellPoint[5].position, AI.Action.none, this.spellPoint[5].position, 3, AI.Action.spell);
				}
			}
			else if (this.actionStep == 3)
			{
				if (base.JumpTowardsV2(this.actionPoint, 1f))
				{
					base.ActionMoveTowardsV2(this.spellPoint[6].position, AI.Action.none, this.spellPoint[6].position, 4, AI.Action.spell);
				}
			}
			else if (this.actionStep == 4)
			{
				if (base.StraightTowardsV2(this.actionPoint, 1f, 0f))
				{
					base.transform.position = this.spellPoint[7].position;
					base.ActionMoveTowardsV2(this.spellPoint[8].position, AI.Action.none, this.spellPoint[8].position, 5, AI.Action.spell);
				}
			}
			else if (this.actionStep == 5)
			{
				if (base.StraightTowardsV2(this.actionPoint, 1f, 0f))
				{
					base.ActionMoveTowardsV2(this.spellPoint[9].position, AI.Action.none, this.spellPoint[9].position, 6, AI.Action.spell);
				}
			}
			else if (this.actionStep == 6 && base.StraightTowardsV2(this.actionPoint, 1f, 0f))
			{
				this.currentAction = AI.Action.none;
				base.SetTriggerGround();
			}
		}
	}

	/// <summary>
	/// Starts each move's middle leg by actionSelect. Move 1 triggers the dash-attack, 2 drops 20
	/// as jumpAttack step 1, 3 drops onto the target's x as jumpJump step 1, and 4 starts the spell
	/// route at spellPoint[0].
	/// </summary>
	private void AnimMove1()
	{
		if (this.actionSelect == 1)
		{
			base.SetTriggerMoveAttack();
		}
		else if (this.actionSelect == 2)
		{
			base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.spell, AI.Target.self, 0f, AI.Target.self, -20f, 1, AI.Action.jumpAttack);
		}
		else if (this.actionSelect == 3)
		{
			base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.spell, AI.Target.alertTarget, 0f, AI.Target.self, -6f, 1, AI.Action.jumpJump);
		}
		else if (this.actionSelect == 4)
		{
			base.transform.position = this.spellPoint[0].position;
			base.ActionMoveTowardsV2(this.spellPoint[1].position, AI.Action.spell1, this.spellPoint[1].position, 0, AI.Action.spell);
		}
	}

	/// <summary>
	/// Move 2 ends with a 4-unit jump down as jumpAttack step 3; moves 1 and 3 only trigger Ground.
	/// </summary>
	private void AnimMove2()
	{
		if (this.actionSelect == 1)
		{
			base.SetTriggerGround();
		}
		else if (this.actionSelect == 2)
		{
			base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.jump, AI.Target.self, 0f, AI.Target.self, -4f, 3, AI.Action.jumpAttack);
		}
		else if (this.actionSelect == 3)
		{
			base.SetTriggerGround();
		}
	}

	private void ThenAttack()
	{
		base.LookAtTarget(this.AlertTarget);
		// This is set after LookAtTarget so the ±1.5 knockback follows the new facing.
		this.attackDamager.SetKnockbackX((!this.isFacingRight) ? -1.5f : 1.5f);
		base.SetTriggerAttack();
	}

	private void AnimMoveAttack()
	{
		// Dash leg 25 along x from itself, as moveAttack step 0.
		base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.spell, AI.Target.self, 25f, AI.Target.self, 0f, 0, AI.Action.moveAttack);
	}

	private void AnimSpell(int i)
	{
		PersistentSingleton<SoundManager>.Instance.PlaySE(this.strikeSE, base.transform.position);
		global::UnityEngine.Object.Instantiate<GameObject>(this.strikeArt, base.transform.position, Quaternion.identity);
		global::UnityEngine.Object.Instantiate<GameObject>(this.death2Effect, base.transform.position, Quaternion.identity);
		// Every i passed here needs a matching entry in brick.
		this.brick[i].SetActive(false);
	}

	public override void BossIntroEnter()
	{
		base.SetTriggerIntro();
		// charID 2 uses bossSE[3] and dialogue 24 in place of bossSE[0] and dialogue 21.
		if (this.charID != 2)
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[0]);
			Singleton<DialogueBox>.Instance.StartDialogue(21);
		}
		else
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[3]);
			Singleton<DialogueBox>.Instance.StartDialogue(24);
		}
		this.DecAction = true;
		this.sleep = false;
		// Moves 10 along x from itself; the intro case of UpdateAction ends this leg.
		base.ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.none, AI.Target.self, 10f, AI.Target.self, 0f, 0, AI.Action.intro);
	}

	public override void Deathrattle()
	{
		if (this.charID != 2)
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[1]);
		}
		else
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[2]);
			Singleton<DialogueBox>.Instance.StartDialogue(23);
		}
		// Keeps x and resets y to initPosition.y.
		base.transform.position = new Vector2(base.transform.position.x, this.initPosition.y);
	}

	[Header("VanillaIce")]
	[SerializeField]
	private AudioClip[] bossSE;

	[SerializeField]
	private AudioClip[] bossAction;

	[SerializeField]
	private DamagerKnockback attackDamager;

	public GameObject jumpAttackArt;

	public Transform jumpAttackArtPoint;

	public GameObject strikeArt;

	public AudioClip strikeSE;

	public Transform[] spellPoint;

	public GameObject[] brick;

	public GameObject death2Effect;

	/// <summary>
	/// Alternates moves 1 and 2 in both phases; false selects 2.
	/// </summary>
	private bool maORja;
}

/*
 * Drives a boss with a four-attack rotation in phase 0 (0→1→2→3) and a reordered one below half
 * health (0→4→2→3→1), interrupted by a spell on a 25 s cooldown. AutoDecision is skipped while
 * sleep is set or DecAction is false. Animation events set up movement, and UpdateAction carries
 * it out step by step. The move attack raises getDamageTrigger, which GetDamage uses to block weak
 * hits from the front until the dash ends.
 */
using UnityEngine;

public class AIAnubisPolnareff : AI {
	[Header("AIAnubisPolnareff")]
	[SerializeField]
	AudioClip[] bossSE;
	[SerializeField]
	Animator sliderAnim;
	[SerializeField]
	GunnerVelocity gunnerAttack;
	[SerializeField]
	Damager damagerAttack1;

	/// <summary>
	/// Ensures AnimMoveAttack sets up the dash only once per move attack, even if the event fires
	/// more than once.
	/// </summary>
	bool moveAttackInit;

	[SerializeField]
	GunnerVelocity gunnerJumpAttack1;
	/// <summary>
	/// Horizontal distance captured when the jump attack is chosen. Half of it is passed as the
	/// jump's forward offset.
	/// </summary>
	float disJumpAttack;

	/// <summary>
	/// Limits the mid-air strike to once per descent.
	/// </summary>
	bool jumpAttackAttack;
	[SerializeField]
	DamagerKnockback damagerKnockback;

	private void Start() {
		GetCharID();
		WaitForSecondsSpell0CD = new WaitForSeconds(25f);
	}

	public override void AutoDecision() {
		if (sleep) {
			return;
		}

		if (!DecAction) {
			return;
		}

		if (currentState == 0) {
			if (HpLessThan(0.5f)) {//50%时
				currentState = 1;
				StartCoroutine(Spell0CD());
				// The spell (5) is used at once on entering phase 1. Afterwards the else branches
				// send 5 back to 0.
				actionSelect = 5;
			} else if (actionSelect == 0) {
				actionSelect = 1;
			} else if (actionSelect == 1) {
				actionSelect = 2;
			} else if (actionSelect == 2) {
				actionSelect = 3;
			} else {
				actionSelect = 0;
			}
		} else if (currentState == 1) {//50%后
			if (spell0CD) {
				StartCoroutine(Spell0CD());
				actionSelect = 5;
			} else if (actionSelect == 0) {
				actionSelect = 4;
			} else if (actionSelect == 4) {
				actionSelect = 2;
			} else if (actionSelect == 2) {
				actionSelect = 3;
			} else if (actionSelect == 3) {
				actionSelect = 1;
			} else {
				actionSelect = 0;
			}
		}

		if (actionSelect == 0) {
			LookAtTarget(AlertTarget);
			SetTriggerAttack();
		} else if (actionSelect == 1) {
			moveAttackInit = false;
			LookAtTarget(AlertTarget);
			SetTriggerMoveAttack();
			// The guard stays on through the dash; UpdateAction clears it when either move-attack
			// step arrives.
			getDamageTrigger = true;
		} else if (actionSelect == 2) {
			LookAtTarget(AlertTarget);
			SetTriggerAttack1();
		} else if (actionSelect == 3) {
			jumpAttackAttack = false;
			disJumpAttack = DistanceAbsX(AlertTarget.transform.position);
			// For example, a target 8 units away gives an offset of 4 with a rise of 5.
			ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, disJumpAttack / 2, Target.self, 5f, 0, Action.jumpAttack);
		} else if (actionSelect == 4) {
			LookAtTarget(AlertTarget);
			SetTriggerJumpJump();
		} else if (actionSelect == 5) {
			SetTriggerSpell();
		}
	}

	public override void UpdateAction() {
		if (currentAction == Action.moveAttack) {
			if (actionStep == 0) {//冲刺
				// Step 0 (target ahead) dashes toward the player; step 1 (target behind) pushes 4
				// units forward. Both end with the guard off and a roll.
				if (DashTowardsPlayer(2, 1.5f)) {
					currentAction = Action.none;
					getDamageTrigger = false;
					SetTriggerRoll();
				}
			} else if (actionStep == 1) {//推进
				if (StraightTowardsV2(actionPoint, 1.5f)) {
					currentAction = Action.none;
					getDamageTrigger = false;
					SetTriggerRoll();
				}
			}

		} else if (currentAction == Action.jumpAttack) {
			if (actionStep == 0) {//起跳
				if (JumpTowardsV2(actionPoint, 1f)) {
					if (IsFacingV2(AlertTarget.transform.position)) {
						// Facing the target, it dives at the target's x; otherwise it moves 3
						// units forward. Either way it drops 5, handled by step 1.
						ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.alertTarget, 0f, Target.self, -5f, 1, Action.jumpAttack);
					} else {
						ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 3f, Target.self, -5f, 1, Action.jumpAttack);
					}
				}
			} else if (actionStep == 1) {
				// While descending, JumpAttack2 is triggered once if the target comes within 2
				// units (x and y).
				if (!jumpAttackAttack) {
					if (DistanceAbsXY(AlertTarget.transform.position) < 2f) {
						jumpAttackAttack = true;
						SetTriggerJumpAttack2();
					}
				}
				if (StraightTowardsV2(actionPoint, 2f)) {//到达目标
					currentAction = Action.none;
					SetTriggerJumpAttack1();
				}
			}
		} else if (currentAction == Action.jumpJump) {
			// Step 0 is the escape used when the target is behind: move, then idle. Step 1 is the
			// dash that ends in JumpJump2.
			if (actionStep == 0) {//起飞
				if (StraightTowardsV2(actionPoint, 2f)) {
					ActionToIdle();
				}
			} else if (actionStep == 1) {//冲刺
				if (StraightTowardsV2(actionPoint, 2f)) {//到达目标
					currentAction = Action.none;
					LookAtTarget(AlertTarget);
					// Knockback is set after LookAtTarget, so its sign (+5 or −5) follows the new
					// facing toward the player.
					damagerKnockback.SetKnockbackX(isFacingRight ? 5f : -5f);
					SetTriggerJumpJump2();
				}
			}
		}
	}

	/// <summary>
	/// Blocking applies only while DecAction and getDamageTrigger are both set and the attacker is
	/// in front: 14 damage plays the shield sound, while 15 or more, or any hit from behind, is
	/// applied.
	/// </summary>
	public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, bool playDamageSE, bool playDamageVoice) {
		if (DecAction) {
			if (getDamageTrigger) {
				if (IsFacingV2(attackerV2)) {
					if (dmg < 15) {
						PlaySeShield();
					} else {
						GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);
					}
				} else {
					GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);
				}
			} else {
				GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);
			}
		} else {
			GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);
		}
	}

	void AnimAttackFire() {
		gunnerAttack.Fire(isFacingRight);
	}
	void AnimAttack1Clear() {
		damagerAttack1.ClearIgnoreList();
	}
	/// <summary>
	/// Facing the target selects step 0 (target plus 2). Otherwise step 1 moves 4 units forward
	/// from self.
	/// </summary>
	void AnimMoveAttack() {
		if (moveAttackInit == false) {
			moveAttackInit = true;
			if (IsFacingV2(AlertTarget.transform.position)) {
				ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 2f, Target.self, 0f, 0, Action.moveAttack);
			} else {
				ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 4f, Target.self, 0f, 1, Action.moveAttack);
			}
		}
	}
	void AnimJumpAttack1Fire() {
		gunnerJumpAttack1.Fire(isFacingRight);
	}
	/// <summary>
	/// Facing a target under 5 units away moves 5 forward, and a farther one goes to target plus 2;
	/// both are step 1. Not facing moves 7 forward (step 0).
	/// </summary>
	void AnimJumpJumpDash() {
		SetTriggerJumpJump1();
		if (IsFacingV2(AlertTarget.transform.position)) {
			if (DistanceAbsX(AlertTarget.transform.position) < 5f) {
				ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 5f, Target.self, 0f, 1, Action.jumpJump);
			} else {
				ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 2f, Target.self, 0f, 1, Action.jumpJump);
			}
		} else {
			ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 7f, Target.self, 0f, 0, Action.jumpJump);
		}
	}
	void AnimSpellFire() {
		// Fires in both directions from the same gunner.
		gunnerAttack.Fire(true);
		gunnerAttack.Fire(false);
	}
	public override void BossIntroEnter() {
		// Registers itself with LevelManager so a Victory call here plays its own clip and
		// dialogue.
		Singleton<LevelManager>.Instance.IHaveVictoryAnim(this);
		SetTriggerIntro();
		if (charID == 0) {
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
			Singleton<DialogueBox>.Instance.StartDialogue(232);
		} else {
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
			Singleton<DialogueBox>.Instance.StartDialogue(230);
		}
		sliderAnim.SetTrigger("Intro");
		PersistentSingleton<SoundManager>.Instance.PlayBGM("Emperor&HangedMan1");
	}

	public override void Victory() {
		base.Victory();
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
		Singleton<DialogueBox>.Instance.StartDialogue(231);
	}

	public override void Deathrattle() {
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
		Singleton<DialogueBox>.Instance.StartDialogue(233);
		// Returns to the starting height after the death clip and dialogue.
		transform.position = new Vector2(transform.position.x, initPosition.y);
	}
}

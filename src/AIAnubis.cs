/*
 * Drives a boss that cycles three attacks and, at or below half health, switches to a faster phase
 * that adds a recurring spell. AutoDecision runs only when DecAction is true; it picks the next
 * attack and starts a movement sequence. UpdateAction then advances that sequence by actionStep,
 * moving on when a movement helper returns true. Animation event methods (Anim*) fire projectiles,
 * spawn effects and chain further steps. currentState, actionSelect, speedMult and atkTimes are
 * shared across all three paths.
 */
using UnityEngine;

public class AIAnubis : AI {
	[Header("Anubis")]
	[SerializeField]
	AudioClip[] bossSE;

	/// <summary>
	/// Counts AnimAttack events in one slash combo. It is reset to 0 when action 0 starts, so only
	/// the first event can chain a second slash.
	/// </summary>
	int atkTimes;

	public GameObject moveAttackGO;
	public Transform[] moveAttackPoints;
	/// <summary>
	/// Index into moveAttackPoints chosen by AnimMoveAttack. If no point matches, it keeps its
	/// previous value.
	/// </summary>
	int moveAttackID;

	[SerializeField]
	GunnerVelocity gunnerJumpAttack;
	[SerializeField]
	GunnerPosition gunnerDash;

	[SerializeField]
	GoAhead goAhead;
	[SerializeField]
	GameObject MapColliderV;

	/// <summary>
	/// Speed factor passed to the dash and straight-line movement calls. It is 1 in phase 0,
	/// becomes 1.5 at the phase change and is never reset.
	/// </summary>
	float speedMult = 1f;

	private void Start() {
		GetCharID();
		WaitForSecondsSpell0CD = new WaitForSeconds(20f);
	}

	public override void AutoDecision() {
		if (!DecAction) {
			return;
		}

		// The phase check comes before the rotation, so the first decision at or below half health
		// forces the spell (4) at once and starts its cooldown.
		if (currentState == 0 && HpLessThan(0.5f)) {
			currentState = 1;
			speedMult = 1.5f;
			actionSelect = 4;
			StartCoroutine(Spell0CD());
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
			Singleton<DialogueBox>.Instance.StartDialogue(47);
		} else if (currentState == 1 && spell0CD) {
			StartCoroutine(Spell0CD());
			actionSelect = 4;
		} else if (actionSelect == 0) {
			actionSelect = 1;
		} else if (actionSelect == 1) {
			actionSelect = 2;
		} else {
			actionSelect = 0;
		}

		if (actionSelect == 0) {//向前冲+劈砍
			atkTimes = 0;
			// Beyond 3 units horizontally it dashes in first (attack step 0). Otherwise it turns
			// and slashes in place.
			if (DistanceAbsX(AlertTarget.transform.position) > 3f) {
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, 0f, Target.self, 0f, 0, Action.attack);
			} else {
				LookAtTarget(AlertTarget);
				SetTriggerAttack();
			}
		} else if (actionSelect == 1) {//低空掠地移动攻击
			SetTriggerMoveAttack();
		} else if (actionSelect == 2) {//跳劈
			// A far target (over 5 units) gets a dash handled by step 5 before the jump. A near
			// one gets an immediate jump of 2 units up, handled by step 0.
			if (DistanceAbsX(AlertTarget.transform.position) > 5f) {
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, -2f, Target.self, 0f, 5, Action.jumpAttack);
			} else {
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 0f, Target.self, 2f, 0, Action.jumpAttack);
			}
		} else if (actionSelect == 4) {
			ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 0f, Target.self, 15f, 0, Action.spell);
		}
	}

	public override void UpdateAction() {
		if (currentAction == Action.attack) {
			if (actionStep == 0) {
				// The dash helper returns true on arrival. Clearing currentAction stops further
				// updates, and the slash animation takes over.
				if (DashTowardsPlayer(-1, speedMult)) {
					currentAction = Action.none;
					SetTriggerAttack();
				}
			}
		} else if (currentAction == Action.jumpAttack) {
			// Step order is 5 (dash), 0 (rise), 1 (descend, then JumpAttack1). In phase 1,
			// AnimJumpAttack1 continues with 2, then 3 (fires gunnerDash and targets 22 units
			// ahead), then 4, then idle.
			if (actionStep == 5) {
				if (DashTowardsPlayer(-4, speedMult)) {
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 2f, Target.self, 2f, 0, Action.jumpAttack);
				}
			} else if (actionStep == 0) {
				if (JumpTowardsV2(actionPoint, 1f)) {
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 2f, Target.self, -2f, 1, Action.jumpAttack);
				}
			} else if (actionStep == 1) {
				if (StraightTowardsV2(actionPoint, speedMult, 0f)) {
					currentAction = Action.none;
					SetTriggerJumpAttack1();
				}
			} else if (actionStep == 2) {
				if (JumpTowardsV2(actionPoint, 1f)) {
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, -1f, 3, Action.jumpAttack);
				}
			} else if (actionStep == 3) {
				if (JumpTowardsV2(actionPoint, 1f)) {
					gunnerDash.Fire(isFacingRight);
					SetTriggerJumpAttack2();
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 22f, Target.self, 0f, 4, Action.jumpAttack);
				}
			} else if (actionStep == 4) {
				if (StraightTowardsV2(actionPoint, speedMult, 0f)) {
					ActionToIdle();
				}
			}
		} else if (currentAction == Action.spell) {
			if (actionStep == 0) {
				if (JumpTowardsV2(actionPoint, 1f)) {
					// Teleports to the target's x, 15 above initPosition, so the drop lands on the
					// player's column wherever the jump ended. Step 1 then falls back those 15
					// units.
					transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 15f);
					SetTriggerSpell();
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0f, Target.self, -15f, 1, Action.spell);
				}
			} else if (actionStep == 1) {
				if (JumpTowardsV2(actionPoint, 1f)) {
					currentAction = Action.none;
					SetTriggerSpell1();
				}
			}
		}
	}

	/// <summary>
	/// Only the first slash event can chain another, and only if the target is within 3 units
	/// horizontally and the boss faces it.
	/// </summary>
	void AnimAttack() {
		atkTimes++;
		if (atkTimes == 1) {
			if (DistanceAbsX(AlertTarget.transform.position) < 3f) {//检测玩家在攻击范围内
				if (IsFacingV2(AlertTarget.transform.position)) {
					SetTriggerAttack();
				}
			}
		}
	}
	/// <summary>
	/// Moves to point 6, then picks the first point whose x + 1.5 exceeds the player's x. With
	/// points at x 0, 4, 8 and the player at 5: 5 &lt; 1.5 fails, 5 &lt; 5.5 holds, so index 1 is
	/// used. Needs at least seven points.
	/// </summary>
	void AnimMoveAttack() {
		transform.position = moveAttackPoints[6].transform.position;
		float playerPosX = AlertTarget.transform.position.x;
		for (int i = 0; i < moveAttackPoints.Length; i++) {
			if (playerPosX < moveAttackPoints[i].position.x + 1.5f) {
				moveAttackID = i;
				break;
			}
		}
		Instantiate(moveAttackGO, moveAttackPoints[moveAttackID].position, Quaternion.identity);
	}
	void AnimMoveAttackAudio() {
		PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[2], transform.position);
	}
	/// <summary>
	/// A player right of point 6 sends the boss to point 0; otherwise it goes to point 5.
	/// </summary>
	void AnimMoveAttackExit() {
		if (AlertTarget.transform.position.x > moveAttackPoints[6].position.x) {
			transform.position = moveAttackPoints[0].position;
		} else {
			transform.position = moveAttackPoints[5].position;
		}
	}

	void AnimJumpAttackShoot() {
		gunnerJumpAttack.Fire(isFacingRight);
	}
	/// <summary>
	/// Only phase 1 extends the jump attack into steps 2–4. In phase 0 it ends when step 1 clears
	/// currentAction.
	/// </summary>
	void AnimJumpAttack1() {
		if (currentState == 1) {
			ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, -2f, Target.self, 1f, 2, Action.jumpAttack);
		}
	}
	void AnimSpellSE() {
		PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[4], transform.position);
	}
	void AnimDeath() {
		Destroy(gameObject);
	}

	public override void BossIntroEnter() {
		SetTriggerIntro();
		// charID 2 gets its own intro clip and dialogue.
		if (charID == 2) {
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
			Singleton<DialogueBox>.Instance.StartDialogue(49);
		} else {
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
			Singleton<DialogueBox>.Instance.StartDialogue(45);
		}
	}

	public override void Deathrattle() {
		// Snaps back to the starting height so a death mid-air leaves the body on the ground. It
		// then triggers goAhead if assigned and disables MapColliderV.
		transform.position = new Vector2(transform.position.x, initPosition.y);
		if (goAhead != null) {
			goAhead.AnimOn();
		}
		MapColliderV.SetActive(false);
	}
}

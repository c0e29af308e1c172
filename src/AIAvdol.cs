/*
 * Drives a boss that cycles a fireball volley, a move attack and a third slot alternating between
 * two jump attacks. At half health it changes music and then casts a spell whenever the 20 s
 * cooldown is ready. The spell is a multi-stage route over spellPoints, split between UpdateAction
 * steps 0–4 and the AnimSpell and AnimSpellEnd events. spellTimes and moveToLeft carry state
 * between those events.
 */
using UnityEngine;

public class AIAvdol : AI {
	[Header("Avdol")]
	[SerializeField]
	AudioClip[] bossSE;
	[SerializeField]
	AudioClip[] bossAction;

	[SerializeField]
	GunnerVelocity[] gunnerFireBall;
	[SerializeField]
	GunnerPosition gunnerFireCandle;
	[SerializeField]
	GunnerVelocity gunnerFireAnkh;

	public Transform[] spellPoints;
	public GameObject fireRedHot;

	int spellTimes;
	bool moveToLeft;

	/// <summary>
	/// Flipped each time slot 1 is left, so the third slot alternates: 2, then 3, then 2.
	/// </summary>
	bool JRorJJ = true;

	[SerializeField]
	GameObject josGO;

	private void Start() {
		GetCharID();
		// charID 7 hides josGO and gets its own intro clip and dialogue.
		if (charID == 7) {
			josGO.SetActive(false);
		}
		WaitForSecondsSpell0CD = new WaitForSeconds(20f);
	}

	public override void AutoDecision() {
		if (!DecAction) {
			return;
		}

		if (HpLessThan(0.5f) && currentState == 0) {//50%時开始狂暴
			currentState = 1;
			PersistentSingleton<SoundManager>.Instance.PlayBGM("Jail1");
		}

		// After a spell, actionSelect 4 falls to the else branch and the cycle restarts at 0.
		if (currentState == 1 && spell0CD) {
			StartCoroutine(Spell0CD());
			actionSelect = 4;
		}else if (actionSelect == 0) {
			actionSelect = 1;
		} else if (actionSelect == 1) {
			if (JRorJJ) {
				actionSelect = 2;
			} else {
				actionSelect = 3;
			}
			JRorJJ = !JRorJJ;
		} else {
			actionSelect = 0;//再次循环
		}

		if (actionSelect == 0) {//四火球
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
			LookAtTarget(AlertTarget);
			SetTriggerAttack();
		} else if (actionSelect == 1) {
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
			LookAtTarget(AlertTarget);
			SetTriggerMoveAttack();
		} else if (actionSelect == 2) {
			ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2, Target.self, 5f, 0, Action.jumpAttack);
		} else if (actionSelect == 3) {
			ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -1f, Target.self, 4f, 0, Action.jumpJump);
		} else if (actionSelect == 4) {
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[3]);
			SetTriggerSpell();
		}
	}

	public override void UpdateAction() {
		if (currentAction == Action.jumpAttack) {
			if (actionStep == 0) {//爬空
				if (JumpTowardsV2(actionPoint, 1f)) {
					// Facing a target within 3 units, it lands 5 ahead; facing a farther one, it
					// dives onto the target; not facing, it lands 5 ahead.
					if (IsFacingV2(AlertTarget.transform.position)) {
						if (Mathf.Abs(transform.position.x - AlertTarget.transform.position.x) < 3f) {
							ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 5f, Target.self, -5f, 1, Action.jumpAttack);
						} else {
							ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.alertTarget, 0f, Target.self, -5f, 1, Action.jumpAttack);
						}
					} else {
						ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 5f, Target.self, -5f, 1, Action.jumpAttack);
					}
				}
			} else if (actionStep == 1) {//下坠
				if (StraightTowardsV2(actionPoint, 1f)) {
					ActionToRoll();
				}
			}
		} else if (currentAction == Action.jumpJump) {
			if (actionStep == 0) {//爬空
				if (JumpTowardsV2(actionPoint, 1f)) {
					PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[2]);
					gunnerFireCandle.Fire(isFacingRight);
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpJump, Target.self, -3f, Target.self, -4f, 1, Action.jumpJump);
				}
			} else if (actionStep == 1) {//下坠
				if (JumpTowardsV2(actionPoint, 1f)) {
					ActionToRoll();
				}
			}
		} else if (currentAction == Action.spell) {
			// Spell order: AnimSpell heads to point 2, then this step jumps on to point 0 or 1,
			// where step 2 faces point 2 and starts the cast. AnimSpellEnd repeats this until the
			// third cast, then sends the boss to point 3 or 4 (step 3), teleports it to point 5
			// and moves it straight to point 6 (step 4).
			if (actionStep == 0) {
				if (JumpTowardsV2(actionPoint, 1f)) {
					if (moveToLeft) {
						ActionMoveTowardsV2(spellPoints[0].position, Action.none, spellPoints[0].position, 1, Action.spell);
					} else {
						ActionMoveTowardsV2(spellPoints[1].position, Action.none, spellPoints[1].position, 1, Action.spell);
					}
				}
			} else if (actionStep == 1) {
				if (JumpTowardsV2(actionPoint, 1f)) {
					// Step 2 runs on the next update without waiting for any movement.
					actionStep = 2;
				}
			} else if (actionStep == 2) {
				currentAction = Action.none;
				LookAtVector2(spellPoints[2].position);
				SetTriggerSpell_1();
			} else if (actionStep == 3) {
				if (JumpTowardsV2(actionPoint, 1f)) {
					transform.position = spellPoints[5].position;
					ActionMoveTowardsV2(spellPoints[6].position, Action.none, spellPoints[6].position, 4, Action.spell);
				}
			} else if (actionStep == 4) {
				if (StraightTowardsV2(actionPoint, 2f)) {
					// Leaves a fireRedHot object where the sweep ends, before rolling.
					Instantiate(fireRedHot, transform.position, Quaternion.identity);
					ActionToRoll();
				}
			}
		}
	}
	/// <summary>
	/// The animation event passes the index of the fireball gunner to fire.
	/// </summary>
	void AnimAttack(int i) {
		gunnerFireBall[i].Fire(isFacingRight);
	}

	void AnimSpell() {
		// moveToLeft is true when the boss is right of point 2, choosing point 0 rather than point
		// 1 for the next leg.
		if (transform.position.x - spellPoints[2].position.x > 0f) {
			moveToLeft = true;
		} else {
			moveToLeft = false;
		}
		spellTimes = 0;
		ActionMoveTowardsV2(spellPoints[2].position, Action.none, spellPoints[2].position, 0, Action.spell);
	}
	void AnimSpellAttack() {
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[4]);
		gunnerFireAnkh.Fire(isFacingRight);
	}
	void AnimSpellEnd() {
		spellTimes++;
		// Calls 1 and 2 restart the loop via point 2. The third call exits through point 3 or 4
		// and step 3.
		if (spellTimes == 3) {
			if (moveToLeft) {
				ActionMoveTowardsV2(spellPoints[3].position, Action.none, spellPoints[3].position, 3, Action.spell);
			} else {
				ActionMoveTowardsV2(spellPoints[4].position, Action.none, spellPoints[4].position, 3, Action.spell);
			}
		} else {
			if (transform.position.x - spellPoints[2].position.x > 0f) {
				moveToLeft = true;
			} else {
				moveToLeft = false;
			}
			ActionMoveTowardsV2(spellPoints[2].position, Action.none, spellPoints[2].position, 0, Action.spell);
		}
	}


	public override void BossIntroEnter() {
		SetTriggerIntro();
		switch (charID) {
			case 7:
				PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
				Singleton<DialogueBox>.Instance.StartDialogue(19);
				break;
			default:
				PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
				Singleton<DialogueBox>.Instance.StartDialogue(16);
				break;
		}
	}

	public override void Deathrattle() {
		transform.position = new Vector2(transform.position.x, initPosition.y);
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
		Singleton<DialogueBox>.Instance.StartDialogue(17);
	}
}

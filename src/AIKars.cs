/*
 * Runs a two-phase boss that picks its next move in AutoDecision, steps its movement each update
 * in UpdateAction, and acts on its targets through the private Anim methods. Phase 1 starts the
 * first time HpLessThan(0.5f) holds and adds a summon move and a second strike to the ranged
 * attack. Guarding takes priority whenever spell0CD is set and bossMP is above 50; while guarding,
 * GetDamage turns hits into MP loss instead of HP loss. The Anim methods share state in pairs
 * (attackV2, jumpJumpLeft, summon), so in each pair the Art method must run before its Fire
 * method.
 */
using UnityEngine;


public class AIKars : AI
{
    [Header("AIKars")]

    [SerializeField]
    AudioClip[] bossSE;
    
    [SerializeField]
    GunnerVelocity gunnerAttack;
    [SerializeField]
    GameObject attackArt;
    [SerializeField]
    AudioClip attackSe;
    
    [SerializeField]
    GunnerPosition gunnerDash;
    /// <summary>
    /// Cleared by AutoDecision before each jump attack and set on the first close pass in
    /// UpdateAction, so JumpAttack1 is triggered at most once per jump attack.
    /// </summary>
    bool jumpAttackAttack;

    [SerializeField]
    GameObject artJumpJump;
    /// <summary>
    /// Written by AnimJumpJumpArt and read by AnimJumpJumpFire, so the summon spawns at the same
    /// side point where the art appeared.
    /// </summary>
    bool jumpJumpLeft;

    [SerializeField]
    GameObject AIKarsSub;
    /// <summary>
    /// Holds the last spawned AIKarsSub. AutoDecision offers action 3 only while this is null, and
    /// Deathrattle destroys it.
    /// </summary>
    GameObject summon;

    [SerializeField]
    BossMP bossMP;

    [SerializeField]
    GoAhead goAhead;
    [SerializeField]
    GameObject MapColliderV;

    /// <summary>
    /// Slot 0 holds the target position that AnimAttackArt records for AnimAttackFire, and slot 1
    /// the one AnimAttackArt1 records for AnimAttackFire1. Each shot lands where its art was
    /// placed, not where the target is at firing time.
    /// </summary>
    Vector2[] attackV2 = new Vector2[2];
    /// <summary>
    /// Dash end points at x -2 and x 27. Their midpoint, (-2 + 27) / 2 = 12.5, is midP; outP and
    /// the two jumpJumpP points (3 and 22, which also average 12.5) sit symmetrically around it.
    /// </summary>
    Vector2[] moveAttackV2 = new Vector2[]{new Vector2(-2f,4f), new Vector2(27f,4f)};
    Vector2 outP = new Vector2(12.5f,25);
    float midP = 12.5f;
    Vector2[] jumpJumpP = new Vector2[]{new Vector2(3,11),new Vector2(22,11)};
    private void Start() {
        WaitForSecondsSpell0CD = new WaitForSeconds(9f);
        GetCharID();
    }
    
    public override void AutoDecision()
    {
        if(!DecAction) {
            return;
        }

        // The phase switch runs only while currentState is 0, so the sound and dialogue play once.
        // Index 5 means bossSE needs at least six clips.
        if(HpLessThan(0.5f) && currentState == 0) {
            currentState = 1;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
            Singleton<DialogueBox>.Instance.StartDialogue(194);
        }
        getDamageTrigger = false;
        // Guard overrides the rotation and sets actionSelect to 5. In either phase the next normal
        // pick then falls to the else branch and restarts at 0.
        if(spell0CD && bossMP.GetCurrentMP() > 50) {
            StartCoroutine(Spell0CD());
            actionSelect = 5;
        } else if (currentState == 0) {
            if(actionSelect == 0) {
                actionSelect = 1;
            } else if (actionSelect == 1) {
                actionSelect = 2;
            } else { 
                actionSelect = 0;
            }
        } else if(currentState == 1) {
            if(actionSelect == 0) {
                actionSelect = 1;
            } else if (actionSelect == 1) {
                if(summon == null) {
                    actionSelect = 3;
                } else {
                    actionSelect = 6;
                }
            } else if(actionSelect == 3) {
                actionSelect = 6;
            } else if(actionSelect == 6) {
                actionSelect = 2;
            } else { 
                actionSelect = 0;
            }
        }

        // Half the horizontal distance to the target; for example, a target 8 units away gives 4.
        // Both jump actions pass it together with Target.self.
        float dis = DistanceAbsX(AlertTarget.transform.position) / 2;
        if(actionSelect == 0) {
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
        } else if (actionSelect == 1) {
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
        } else if (actionSelect == 2) {
            // Reset here so the single mid-air strike in UpdateAction's jumpAttack step 1 can fire
            // again for this jump.
            jumpAttackAttack = false;
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.jump, Target.self, dis, Target.self, 5, 0, Action.jumpAttack);
        } else if (actionSelect == 3) {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, dis, Target.self, 6, 0, Action.jumpJump);
        } else if (actionSelect == 4) {

        } else if (actionSelect == 5) {
            LookAtTarget(AlertTarget);
            SetTriggerGuard();
            // This flag is what makes GetDamage treat incoming hits as blocked and drain MP.
            getDamageTrigger = true;
        } else if (actionSelect == 6) {
            SetTriggerAttack1();
        }
    }

    /*動作寫在這裡，movetowards and move directly*/
    public override void UpdateAction()
    {
        // Each branch advances only when its movement helper returns true. It then clears
        // currentAction so the next trigger or Anim call can start the following step.
        if(currentAction == Action.attack) {
            if(actionStep == 0) {
                // Arrival at the air point triggers Attack1. Step 1, started by AnimAttackAirMove,
                // ends the attack on landing with Ground.
                if(JumpTowardsV2(actionPoint, 1f)) {
                    currentAction = Action.none;
                    SetTriggerAttack1();
                }
            } else if(actionStep == 1) {
                if(JumpTowardsV2(actionPoint, 1f)) {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        } else if(currentAction == Action.moveAttack) {
            if(actionStep == 0) {
                // Passing within 0.5 units of the target mid-dash cuts the dash short. It triggers
                // MoveAttack2 and chains to step 2 with a 3.5 offset instead of running to the
                // wall point.
                if(DistanceAbsX(AlertTarget.transform.position) < 0.5f) {
                    SetTriggerMoveAttack2();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3.5f, Target.self, 0f, 2, Action.moveAttack);
                } else if(StraightTowardsV2(actionPoint, 3f, 0)) {
                    currentAction = Action.none;
                    SetTriggerMoveAttack2();
                }
            } else if(actionStep == 1) {
                // Step 1 is the slowdown after the second dash. It only ends the action and
                // triggers nothing further.
                if(DecTowardsV2(actionPoint, moveSpeed, 3)) {
                    
                    currentAction = Action.none;
                }
            } else if(actionStep == 2) {
                // The slowdown after the first dash turns toward the target and triggers
                // MoveAttack3, whose AnimMoveAttack3 starts the second dash as step 3.
                if(DecTowardsV2(actionPoint, moveSpeed, 3)) {
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    SetTriggerMoveAttack3();
                }
            } else if(actionStep == 3) {
                // Same as step 0, except a close pass chains to step 1, so the sequence ends after
                // this dash.
                if(DistanceAbsX(AlertTarget.transform.position) < 0.5f) {
                    SetTriggerMoveAttack2();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3.5f, Target.self, 0f, 1, Action.moveAttack);
                } else if(StraightTowardsV2(actionPoint, 3f, 0)) {
                    currentAction = Action.none;
                    SetTriggerMoveAttack2();
                }
            }
        } else if(currentAction == Action.jumpAttack) {
            if(actionStep == 0) {
                if(JumpTowardsV2(actionPoint, 1f)) {
                    // After the rise, the dive goes to the target with an offset of -1 if the boss
                    // faces it; otherwise it goes 4 units ahead of itself. Both use -5 and step 1.
                    if(IsFacingV2(AlertTarget.transform.position)) {
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.jumpAttack, Target.alertTarget, -1, Target.self, -5, 1, Action.jumpAttack);
                    } else {
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.jumpAttack, Target.self, 4, Target.self, -5, 1, Action.jumpAttack);
                    }
                }
            } else if(actionStep == 1) {
                // Distance here is checked on both axes, unlike the x-only checks in moveAttack.
                if(!jumpAttackAttack && DistanceAbsXY(AlertTarget.transform.position) < 4) {
                    jumpAttackAttack = true;
                    SetTriggerJumpAttack1();
                }
                if(StraightTowardsV2(actionPoint, 3f, 0)) {
                    currentAction = Action.none;
                    SetTriggerJumpAttack2();
                }
            }
        } else if(currentAction == Action.jumpJump) {
            if(actionStep == 0) {
                if(JumpTowardsV2(actionPoint, 1f)) {
                    currentAction = Action.none;
                    SetTriggerJumpJump();
                }
            }
        }
    }


    /// <summary>
    /// While guarding, any hit cancels the current action, plays the shield sound and subtracts dmg
    /// from MP. When GetCurrentMP returns 0, the guard ends with Idle; otherwise the boss re-guards
    /// facing the target. All other hits go to GetDamageBase.
    /// </summary>
    public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, bool playDamageSE, bool playDamageVoice) {
        if(DecAction && getDamageTrigger) {
            currentAction = Action.none;
            PlaySeShield();
            bossMP.UpdataMP(-1*dmg);
            if(bossMP.GetCurrentMP() == 0) {
                getDamageTrigger = false;
                SetTriggerIdle();
            } else {
                LookAtTarget(AlertTarget);
                SetTriggerGuard1();
            }
            CameraShake(0.2f, 0.05f);
        } else {
            GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice); 
        }
    }

    private void AnimAttackArt()
    {
        // The recorded position is reused by AnimAttackFire, so the art and the shot share one
        // spot.
        attackV2[0] = AlertTarget.transform.position;
        PersistentSingleton<SoundManager>.Instance.PlaySE(attackSe, attackV2[0]);
        Instantiate(attackArt, attackV2[0], Quaternion.identity);
    }
    private void AnimAttackFire()
    {
        gunnerAttack.transform.position = attackV2[0];
        gunnerAttack.Fire(isFacingRight, null);
    }
    private void AnimAttackArt1()
    {
        // The second strike exists only in phase 1; in phase 0 both Art1 and Fire1 return at once.
        if(currentState == 0) {
            return;
        }
        attackV2[1] = AlertTarget.transform.position;
        PersistentSingleton<SoundManager>.Instance.PlaySE(attackSe, attackV2[1]);
        Instantiate(attackArt, attackV2[1], Quaternion.identity);
    }
    private void AnimAttackFire1()
    {
        if(currentState == 0) {
            return;
        }
        gunnerAttack.transform.position = attackV2[1];
        gunnerAttack.Fire(isFacingRight, null);
    }
    private void AnimAttackAirBlink()
    {
        // Teleports 5 units toward the arena centre from the target and 6 units above
        // initPosition. For example, a target at x 4 (left of 12.5) puts the boss at x 9.
        if(AlertTarget.transform.position.x < midP) {
            transform.position = new Vector2(AlertTarget.transform.position.x + 5, initPosition.y + 6);
        } else {
            transform.position = new Vector2(AlertTarget.transform.position.x - 5, initPosition.y + 6);
        }
        LookAtTarget(AlertTarget);
    }
    private void AnimAttackAirMove()
    {
        // Starts attack step 1, whose landing in UpdateAction triggers Ground.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -6, 1, Action.attack);
    }
    private void AnimMoveAttackStart()
    {
        // Dashes to the wall point on the facing side: x 27 when facing right, x -2 otherwise. It
        // enters moveAttack at step 0.
        gunnerDash.Fire(isFacingRight, null);
        SetTriggerMoveAttack1();
        if(isFacingRight) {
            ActionMoveTowardsV2(moveAttackV2[1], Action.none, moveAttackV2[1], 0, Action.moveAttack);
        } else {
            ActionMoveTowardsV2(moveAttackV2[0], Action.none, moveAttackV2[0], 0, Action.moveAttack);
        }
    }
    private void AnimMoveAttack3()
    {
        // The second dash uses the same end points but enters at step 3, so a close pass ends at
        // step 1 rather than looping back to step 2.
        gunnerDash.Fire(isFacingRight, null);
        SetTriggerMoveAttack1();
        if(isFacingRight) {
            ActionMoveTowardsV2(moveAttackV2[1], Action.none, moveAttackV2[1], 3, Action.moveAttack);
        } else {
            ActionMoveTowardsV2(moveAttackV2[0], Action.none, moveAttackV2[0], 3, Action.moveAttack);
        }
    }

    
    private void AnimJumpJumpMoveOut()
    {
        // Parks the boss at x 12.5, y 25 while the summon art and summon appear.
        transform.position = outP;
    }
    private void AnimJumpJumpArt()
    {
        // A target left of x 12.5 picks the left point (3, 11), and anything else picks the right
        // point (22, 11).
        if(AlertTarget.transform.position.x < midP) {
            jumpJumpLeft = true;
            Instantiate(artJumpJump, jumpJumpP[0], Quaternion.identity);
        } else {
            jumpJumpLeft = false;
            Instantiate(artJumpJump, jumpJumpP[1], Quaternion.identity);
        }
    }
    private void AnimJumpJumpFire()
    {
        if(jumpJumpLeft) {
            summon  = Instantiate(AIKarsSub, jumpJumpP[0], Quaternion.identity);
        } else {
            summon = Instantiate(AIKarsSub, jumpJumpP[1], Quaternion.identity);
        }
    }
    private void AnimJumpJumpMove()
    {
        // Drops the boss 1 unit on the centre side of the target at initPosition height, then
        // turns it to face the target.
        if(AlertTarget.transform.position.x > midP) {
            transform.position = new Vector2(AlertTarget.transform.position.x - 1, initPosition.y);
        } else {
            transform.position = new Vector2(AlertTarget.transform.position.x + 1, initPosition.y);
        }
        LookAtTarget(AlertTarget);
    }
    
    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        // When charID is 7, bossSE[1] and dialogue 191 are used; any other charID uses bossSE[0]
        // and dialogue 190.
        if(charID == 7) {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(191);
        } else {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(190);
        }
        
    }
    
    public override void Deathrattle()
    {
        // Same charID split as the intro, using bossSE[3] or bossSE[4].
        if(charID == 7) {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        } else {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        }
        // Sets an exit point 10 units below the starting height, passed to RunAway through deathP.
        deathP = new Vector2(transform.position.x, initPosition.y - 10);
        StartCoroutine(RunAway());
        if(summon != null) {
            Destroy(summon);
        }
        // goAhead is optional and skipped when unassigned, but MapColliderV is used without a null
        // check.
        if(goAhead != null) {
            goAhead.AnimOn();
        }
        MapColliderV.SetActive(false);
    }
}

/*
 * Drives a two-phase boss that picks one attack per decision and then carries that attack through
 * numbered steps, each triggering animations or queuing the next move. AutoDecision checks the
 * phase and advances actionSelect through a fixed cycle, then starts the chosen move. UpdateAction
 * runs the move until it arrives and then queues the next step or fires an animation trigger. The
 * Anim* handlers carry the chains further by repositioning the boss, firing the gunners or queuing
 * more steps. groundType is shared state that tells AnimGround which part of the jump chain to
 * resume.
 */
using UnityEngine;

public class AIAkaza : AI
{
    [Header("AIAkaza")] [SerializeField] private AudioClip[] bossSE;

    /// <summary>
    /// Fixed world position where the boss is parked between the vanish and reappear handlers of
    /// the jump attack and Attack2.
    /// </summary>
    private Vector2 outPoint = new Vector2(12.5f, 15);
    /// <summary>
    /// Set by jump steps 1 and 3 just before the Ground trigger, so AnimGround knows which jump leg
    /// to queue next. -1 means the ground landing ends the chain.
    /// </summary>
    private int groundType = -1;
    [SerializeField] private GunnerVelocity gunnerBullet;
    [SerializeField] private GunnerVelocity gunnerAttack2;
    [SerializeField] private Damager dashDamager;

    private void Start()
    {
        GetCharID();
    }

    public override void AutoDecision()
    {
        // No new decision is made until the base class raises DecAction.
        if (!DecAction) return;

        // The phase switch happens once, the first time HP drops below 70% while still in phase 0.
        // Setting actionSelect to -2 makes the next step of the phase-1 cycle the intro move,
        // action 1.
        if (CurrentHP < MaximumHP * 0.7f && currentState == 0)
        {
            currentState = 1;
            actionSelect = -2;
        }

        // Phase 0 cycles 0 → 2 → 5 → 0. Any other value, including the initial one, falls to 0.
        if (currentState == 0)
        {
            if (actionSelect == 0)
            {
                actionSelect = 2;
            }
            else if (actionSelect == 2)
            {
                actionSelect = 5;
            }
            else
            {
                actionSelect = 0;
            }
        }
        else if (currentState == 1)
        {
            // Phase 1 runs -2 → 1 once, then 1 → 0 through the else branch, then cycles 0 → 2 → 3
            // → 5 → 4 → 6 → 0.
            if (actionSelect == -2)
            {
                actionSelect = 1;
            }
            else if (actionSelect == 0)
            {
                actionSelect = 2;
            }
            else if (actionSelect == 2)
            {
                actionSelect = 3;
            }
            else if (actionSelect == 3)
            {
                actionSelect = 5;
            }
            else if (actionSelect == 5)
            {
                actionSelect = 4;
            }
            else if (actionSelect == 4)
            {
                actionSelect = 6;
            }
            else
            {
                actionSelect = 0;
            }
        }

        if (actionSelect == 0)
        {
            // When the target is within 7 units in x, the boss rolls and enters attack step 3, a
            // jump that leads through step 4 to step 1. Otherwise it moves toward the target and
            // enters attack step 0.
            if (DistanceAbsX(AlertTarget.transform.position) < 7)
            {
                SetTriggerRoll1();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -2, Target.self, 2, 3,
                    Action.attack);
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.self, 4, Target.self, 0, 0,
                    Action.attack);
            }
        }
        else if (actionSelect == 1)
        {
            // The intro move only plays a clip, starts a dialogue and triggers Intro1. It queues
            // no action, so the cycle continues at the next decision.
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(62);
            SetTriggerIntro1();
        }
        else if (actionSelect == 2)
        {
            ActionMoveTowardsTargetOffsetNL(Target.reAlertTarget, Action.move, Target.self, 5, Target.self, 0, 0,
                Action.moveAttack);
        }
        else if (actionSelect == 3)
        {
            // Turns the boss to face the target before the jump-attack animation. The rest of this
            // move is handled by the AnimJumpAttack* handlers.
            LookAtTarget(AlertTarget);
            SetTriggerJumpAttack();
        }
        else if (actionSelect == 4)
        {
            SetTriggerRoll1();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -7, Target.self, 4, 0,
                Action.jumpJump);
        }
        else if (actionSelect == 5)
        {
            // Attack2 starts only the animation. The AnimAttack2* handlers do the repositioning
            // and firing.
            SetTriggerAttack2();
        }
        else if (actionSelect == 6)
        {
            SetTriggerRoll1();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -2, Target.self, 1, 0,
                Action.jump);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                // Step 0 of the far approach. Once DecTowardsV2 reports arrival, it queues attack
                // step 1 with a 15-unit x offset.
                if (DecTowardsV2(actionPoint, moveSpeed, moveSpeed * 3))
                {
                    // 拓展方法，移动到指定坐标
                    ActionMoveTowardsTargetOffsetLimit(Target.none, Action.attack, Target.self, 15,
                        Target.self, 0, 1, Action.attack, 21, 6);
                }
            }
            else if (actionStep == 1)
            {
                // The final dash into melee. On arrival currentAction is cleared so UpdateAction
                // stops driving movement while Attack1 plays.
                if (DecTowardsV2(actionPoint, moveSpeed * 3, moveSpeed * 2))
                {
                    currentAction = Action.none;
                    SetTriggerAttack1();
                }
            }
            else if (actionStep == 3)
            {
                // Close approach: a jump to offset (-2, -2) leads into step 4, and step 4 queues
                // the same 15-unit dash as step 1.
                if (JumpTowardsV2(actionPoint))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -2, 4,
                        Action.attack);
                }
            }
            else if (actionStep == 4)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.attack, Target.self, 15, Target.self, 0, 1,
                        Action.attack);
                }
            }
        }
        else if (currentAction == Action.jump)
        {
            if (actionStep == 0)
            {
                // Jump chain, started by action 6. Steps 0 and 1 form the first leg. Step 1 lands
                // with groundType 0, and AnimGround then queues step 2.
                if (JumpTowardsV2(actionPoint, 2))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -1, 1,
                        Action.jump);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    currentAction = Action.none;
                    groundType = 0;
                    SetTriggerGround();
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -1, 3,
                        Action.jump);
                }
            }
            else if (actionStep == 3)
            {
                // Step 3 ends the second leg with groundType 1, and AnimGround then queues step 4.
                if (JumpTowardsV2(actionPoint, 2))
                {
                    currentAction = Action.none;
                    groundType = 1;
                    SetTriggerGround();
                }
            }
            else if (actionStep == 4)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -4, Target.self, -3, 5,
                        Action.jump);
                }
            }
            else if (actionStep == 5)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    currentAction = Action.none;
                    // The third landing checks HP again: below 70% it casts the heal spell,
                    // otherwise it plays a plain ground landing. groundType is -1 at this point,
                    // so AnimGround queues nothing more.
                    if (CurrentHP < MaximumHP * 0.7f)
                    {
                        SetTriggerSpell();
                    }
                    else
                    {
                        SetTriggerGround();
                    }
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                // Move attack, started by action 2. It travels straight to the reacquired target,
                // rolls, then hops +2 up in step 1 and -2 down in step 2. Step 3 approaches the
                // target at offset 5 and slows to a stop.
                if (StraightTowardsV2(actionPoint, 2))
                {
                    SetTriggerRoll();
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 2, Target.self, 2,
                        1, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2, Target.self, -2, 2,
                        Action.moveAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.moveAttack, Target.self, 5,
                        Target.self, 0, 3,
                        Action.moveAttack);
                }
            }
            else if (actionStep == 3)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, moveSpeed * 3))
                {
                    currentAction = Action.none;
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                // The dive queued by AnimJumpAttack1. On arrival the boss lands through the Ground
                // trigger.
                if (StraightTowardsV2(actionPoint, 2))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                // Each jumpJump step ends by triggering an animation. The JumpJump and JumpJump1
                // exit handlers queue steps 1 and 2, and step 2 finishes with a ground landing.
                if (JumpTowardsV2(actionPoint, 2))
                {
                    currentAction = Action.none;
                    SetTriggerJumpJump();
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    currentAction = Action.none;
                    SetTriggerJumpJump1();
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
    }

    public override void GetDamageThen()
    {
        base.GetDamageThen();
        // Runs after the base damage response, applying dashDamager through DashDamage.
        DashDamage(dashDamager);
    }

    /// <summary>
    /// Resumes the jump chain after a landing. groundType 0 queues jump step 2 and groundType 1
    /// queues jump step 4. The value is then reset to -1 so that landings from other moves do not
    /// restart the chain.
    /// </summary>
    private void AnimGround()
    {
        if (groundType == 0)
        {
            SetTriggerRoll1();
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, 1, 2,
                Action.jump);
        }

        if (groundType == 1)
        {
            SetTriggerRoll1();
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -4, Target.self, 3, 4,
                Action.jump);
        }

        groundType = -1;
    }

    private void AnimJumpAttackOff()
    {
        // Vanish phase of the jump attack: the boss is moved to outPoint.
        base.transform.position = outPoint;
    }

    private void AnimJumpAttackOn()
    {
        float playerPosX = AlertTarget.transform.position.x;
        // The boss reappears 1 unit beside the player on the floor line of initPosition. For
        // example, with initPosition.x = 20 and the player at x = 15, 15 > 12, so the boss appears
        // at x = 14, left of the player. With the player at x = 10 it appears at x = 11.
        if (playerPosX > initPosition.x - 8)
        {
            base.transform.position = new Vector2(playerPosX - 1, initPosition.y);
        }
        else
        {
            base.transform.position = new Vector2(playerPosX + 1, initPosition.y);
        }

        LookAtTarget(AlertTarget);
    }

    private void AnimJumpAttackOn1()
    {
        float playerPosX = AlertTarget.transform.position.x;
        
        // Same side rule as AnimJumpAttackOn, but 4 units away in x and 4 units above the floor,
        // ready for the dive.
        if (playerPosX > initPosition.x - 8)
        {
            base.transform.position = new Vector2(playerPosX - 4, initPosition.y + 4);
        }
        else
        {
            base.transform.position = new Vector2(playerPosX + 4, initPosition.y + 4);
        }

        SetTriggerJumpAttack1();
    }

    private void AnimJumpAttack1()
    {
        SetTriggerJumpAttack2();
        // Queues jumpAttack step 0 aimed at the target's x and 4 units below the boss's current
        // height, which drops it back to the floor level set by AnimJumpAttackOn1.
        ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0, Target.self, -4, 0,
            Action.jumpAttack);
    }

    private void AnimJumpJumpFire()
    {
        // Bullets are fired only in phase 1. The jumpJump move itself is only chosen in that
        // phase.
        if (currentState > 0)
        {
            gunnerBullet.Fire(isFacingRight, AlertTarget.transform);
        }
    }

    private void AnimJumpJumpExit()
    {
        SetTriggerRoll1();
        // Queues jumpJump step 1: a hop to offset (-2, 2).
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, 2, 1,
            Action.jumpJump);
    }

    private void AnimJumpJump1Exit()
    {
        SetTriggerRoll1();
        // Queues jumpJump step 2: a drop of 6 back down.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -6, 2,
            Action.jumpJump);
    }

    private void AnimAttack2Off()
    {
        // Vanish phase of Attack2, using the same parking point as the jump attack.
        base.transform.position = outPoint;
    }

    private void AnimAttack2On()
    {
        float playerPosX = AlertTarget.transform.position.x;
        // Uses the same 1-unit side placement as AnimJumpAttackOn.
        if (playerPosX > initPosition.x - 8)
        {
            base.transform.position = new Vector2(playerPosX-1, initPosition.y);
        }
        else
        {
            base.transform.position = new Vector2(playerPosX+1, initPosition.y);
        }

        LookAtTarget(AlertTarget);
    }

    private void AnimAttack2Fire()
    {
        // In phase 0 Attack2 still teleports the boss, but no projectile is fired.
        if (currentState > 0)
        {
            gunnerAttack2.Fire(isFacingRight);
        }
    }

    private void AnimSpellHeal()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[4], base.transform.position);
        // Heals 200 HP at the end of the heal spell that jump step 5 triggers below 70% HP.
        base.Heal(200, true);
    }

    public override void BossIntroEnter()
    {
        base.SetTriggerIntro();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(60);
    }

    public override void Deathrattle()
    {
        // charID 5 gets its own death clip and dialogue. Every other ID uses the default pair.
        switch (charID)
        {
            case 5:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
                Singleton<DialogueBox>.Instance.StartDialogue(63);
                break;
            default:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
                Singleton<DialogueBox>.Instance.StartDialogue(61);
                break;
        }

        // Snaps the boss to floor height and sends it running toward a point 10 units right of its
        // start.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        deathP = new Vector2(initPosition.x + 10, initPosition.y);
        LookAtVector2(deathP);
        StartCoroutine(RunAway());
    }
}

/*
 * Runs a two-phase boss. AutoDecision picks the next action from a fixed sequence for each phase;
 * UpdateAction walks that action through numbered steps, and the Anim methods fire shots or begin
 * steps when animations reach them. At or below 60 percent health the boss switches to phase 1,
 * changes the music and opens with a spell that spawns a map object and calls PlayerBeTheWorld(5).
 * The phase also sets how many dashes the dash attack chains. On death it turns toward a retreat
 * point above and to the right of its start and disables MapColliderV.
 */
using UnityEngine;

public class AIDio : AI
{
    [Header("Dio")]
    [SerializeField] AudioClip[] bossSE;
    [SerializeField] AudioClip[] bossAction;
    [SerializeField] Damager damagerAttack;
    /// <summary>
    /// Counts completed dashes in the dash attack; it holds -1 only until AnimMoveAttack first
    /// resets it to 0.
    /// </summary>
    int moveAttackTimes = -1;
    [SerializeField] GunnerPosition gunnerDash;
    [SerializeField] AudioClip jumpJumpSE;
    [SerializeField] GunnerPosition gunnerSlam;
    [SerializeField] GunnerVelocity gunnerJumpJump;
    [Header("spell")]
    [SerializeField] GunnerVelocity gunnerCloak;
    public GameObject Artistic;
    public GameObject map1;

    [SerializeField] Damager dashDamager;
    [SerializeField] GoAhead goAhead;
    [SerializeField] GameObject MapColliderV;

    private void Start()
    {
        GetCharID();  
    }

    public override void AutoDecision()
    {
        if(!DecAction)return;
        if(currentState == 0 && CurrentHP <= MaximumHP * 0.6f)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBGM("Dio");
            currentState = 1;
            // Setting -1 makes the first phase-1 pick the spell.
            actionSelect = -1;
        }
        if(currentState == 0)
        {
            // Phase 0 alternates the dash attack (1) and the dive (2).
            if(actionSelect == 1)
            {
                actionSelect = 2;
            }else{
                actionSelect = 1;
            }
        }else if(currentState == 1)
        {
            if(actionSelect == -1)
            {
                // Phase 1 sequence: 4 (the spell) once, then 2, 0, 3, 1 repeating; 4 and 1 fall to
                // the else and lead to 2.
                actionSelect = 4;
            }else if(actionSelect == 2)
            {
                actionSelect = 0;
            }else if(actionSelect == 0)
            {
                actionSelect = 3;
            }else if(actionSelect == 3)
            {
                actionSelect = 1;
            }else
            {
                actionSelect = 2;
            }
        }
       

        if(actionSelect == 0)
        {
            // Within 3 units horizontally it attacks in place; otherwise it jumps in first, and
            // UpdateAction performs the attack.
            if(DistanceAbsX(AlertTarget.transform.position) < 3)
            {
                LookAtTarget(AlertTarget);
                ActAttack();
            }else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2, Target.self, 4, 0, Action.attack);
            }
        }
        else if(actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
        }
        else if(actionSelect == 2)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 0, Target.self, 20, 0, Action.jumpAttack);
        }
        else if(actionSelect == 3)
        {
            // Under 7 units away it first hops twice, each time with an offset of -3 from itself,
            // before the double jump; from farther away it starts at once.
            if(DistanceAbsX(AlertTarget.transform.position) < 7)
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -3, Target.self, 1, 0, Action.jumpJump);
            }else
            {
                LookAtTarget(AlertTarget);
                SetTriggerJumpJump();
            }     
        }else if(actionSelect == 4)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 0, Target.self, 6, 0, Action.spell);
        }
    }

    public override void UpdateAction()
    {
        if(currentAction == Action.attack)
        {
            if(actionStep == 0)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    // If the target is ahead and beyond 2 units, the lunge aims at an offset of -2
                    // from the target; otherwise it aims at an offset of 4 from itself.
                    if(IsFacingV2(AlertTarget.transform.position) && DistanceAbsX(AlertTarget.transform.position) > 2)
                    {
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, -2, Target.self, -4, 1, Action.attack);
                    }else
                    {
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 4,Target.self, -4, 1, Action.attack);
                    }
                }
            }else if(actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1.5f))
                {
                    // Clearing the action stops further movement while the attack animation plays.
                    currentAction = Action.none;
                    ActAttack();
                }
            }
        }else if(currentAction == Action.moveAttack)
        {
            if(actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1.5f, 0.5f))
                {
                    SetTriggerMoveAttack1();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, 0, 1, Action.moveAttack);
                }
            }
            else if(actionStep == 1)
            {
                // Step 1 is the slide after each dash; it finishes when DecTowardsV2 returns true.
                if(DecTowardsV2(actionPoint, moveSpeed, 3))
                {
                    moveAttackTimes++;
                    // Chain length depends on phase: AnimMoveAttack sets the count to 0 and
                    // dashes, and each finished slide adds 1, so phase 0 stops at a count of 2
                    // (two dashes) and phase 1 at 3.
                    if(moveAttackTimes == currentState + 2)
                    {
                        ActionToIdle();
                    }else
                    {
                        LookAtTarget(AlertTarget);
                        MoveAttackDash();
                    }
                }
            }else if(actionStep == 2)
            {
                if (DashTowardsPlayer(0, 1.5f))
                {
                    SetTriggerMoveAttack1();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, 0, 1, Action.moveAttack);
                }
            }
        }else if(currentAction == Action.jumpAttack)
        {
            if(actionStep == 0)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    // The dive: the boss reappears over the target, 15 units above its starting
                    // height, then falls straight to the target's x at its starting height.
                    transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 15);
                    Vector2 attackPoint = new Vector2(AlertTarget.transform.position.x, initPosition.y);
                    ActionMoveTowardsV2(attackPoint, Action.jumpAttack, attackPoint, 1, Action.jumpAttack);
                }
            }else if(actionStep == 1)
            {
                // Arrival plays the landing sound at the boss's position, fires the slam shot,
                // then starts the landing animation.
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    PersistentSingleton<SoundManager>.Instance.PlaySE(jumpJumpSE, transform.position);
                    gunnerSlam.Fire(true);
                    currentAction = Action.none;
                    SetTriggerJumpAttack1();
                }
            }
        } else if(currentAction == Action.jumpJump)
        {
            if(actionStep == 0)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -3, Target.self, -1, 1, Action.jumpJump);
                }
            }else if(actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // After the two hops the action clears and the double-jump animation starts;
                    // AnimJumpJump fires at the target.
                    currentAction = Action.none;
                    SetTriggerJumpJump();
                }
            }
        }else if(currentAction == Action.spell)
        {
            if(actionStep == 0)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    // Clearing the action holds the boss in place while the spell animation runs;
                    // AnimSpellMove resumes it at step 1.
                    currentAction = Action.none;
                    SetTriggerSpell();
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
                }
            }
            else if(actionStep == 1)
            {
                if(StraightTowardsV2(actionPoint, 1, 0f))
                {
                    currentAction = Action.none;
                    // Character 1 gets its own cast sound; all others share bossAction[2].
                    if(charID == 1)
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
                    else
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[2]);
                    SetTriggerSpell1();
                }
            }
            else if(actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, 1, 0f))
                {
                    ActionToIdle();
                }
            }
        }
    }

    public override void GetDamageThen()
    {
        base.GetDamageThen();
        DashDamage(dashDamager);
    }

    void ActAttack()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[3]);
        SetTriggerAttack();
    }

    void AnimAttackClear()
    {
        damagerAttack.ClearIgnoreList();
    }

    /// <summary>
    /// Entry point of each dash chain; it resets the dash count before the first dash.
    /// </summary>
    void AnimMoveAttack()
    {
        moveAttackTimes = 0;
        MoveAttackDash();
    }

    void MoveAttackDash()
    {
        // Under 5 units away it slides 5 units from itself through step 0; otherwise step 2 dashes
        // at the player. Both paths end by setting up the step 1 slide.
        if(DistanceAbsX(AlertTarget.transform.position) < 5)
        {
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.move, Target.self, 5, Target.self, 0, 0, Action.moveAttack);
        }else
        {
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.move, Target.alertTarget, 0, Target.self, 0, 2, Action.moveAttack);
        }
        gunnerDash.Fire(isFacingRight);
    }

    void AnimJumpJump()
    {
        gunnerJumpJump.Fire(isFacingRight, AlertTarget.transform);
    }

    void AnimSpell()
    {
        // The map object is placed at the world origin, not at the boss.
        Instantiate(map1, Vector3.zero, Quaternion.identity);
        Instantiate(Artistic, transform.position, Quaternion.identity);
        PlayerBeTheWorld(5);
        
    }

    void AnimSpellThrow()
    {
        LookAtTarget(AlertTarget);
        gunnerCloak.Fire(isFacingRight);
        SetFloatState(1f);
    }

    void AnimSpellMove()
    {
        // Moves the spell on to step 1, beside the target.
        ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, -3, Target.alertTarget, 0, 1, Action.spell);
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        // charID picks the intro sound and dialogue; unlisted IDs use bossSE[3].
        switch(charID)
        {
            case 0:
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(93);
            break;
            case 1:
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(97);
            break;
            case 2:
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(90);
            break;
            case 7:
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
            Singleton<DialogueBox>.Instance.StartDialogue(101);
            break;
            default:
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(99);
            break;
        }
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        Singleton<DialogueBox>.Instance.StartDialogue(100);
        // Retreat point: 10 units right of and 12 above the boss's starting position.
        deathP = new Vector2(initPosition.x + 10, initPosition.y + 12);
        LookAtVector2(deathP);
        StartCoroutine(RunAway());
        // goAhead is optional and may be left unassigned.
        if(goAhead != null)
        goAhead.AnimOn();
        MapColliderV.SetActive(false);
        
    }
}

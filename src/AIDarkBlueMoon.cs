/*
 * Runs a boss that cycles a ground attack, a dash that leaves one side of the arena and re-enters
 * from the other, and an aimed jump shot, breaking in with a teleporting spell whenever its health
 * is at or below half and its cooldown slot reads zero. AutoDecision picks the action,
 * UpdateAction walks that action through numbered steps until a jump ends in a roll, and the Anim
 * methods start steps or fire shots as their animations reach them. The first spell also switches
 * the boss to a faster second state with a changed jump-shot setting.
 */
using UnityEngine;

public class AIDarkBlueMoon : AI
{
    [Header("DarkBlueMoon")]
    [SerializeField] AudioClip[] bossSE;
    [SerializeField] AudioClip[] bossAction;
    [SerializeField] GunnerVelocity gunnerMoveAttack;
    [SerializeField] GunnerVelocity gunnerJumpAttack;

    /// <summary>
    /// Needs at least five entries: 0 and 3 are dash exit points, 1 and 4 the matching re-entry
    /// points, and 2 is not read here.
    /// </summary>
    public Transform[] moveAttackPoint;
    bool moveToLeft;

    public Transform[] spellPoint;

    /// <summary>
    /// Speed factor for the dash and spell moves; it rises from 1 to 1.5 on the first spell.
    /// </summary>
    float moveAttackMult = 1f;

    public override void Awake()
    {
        base.Awake();
        SetAttackTimerNum(1);
    }
    
    public override void AutoDecision()
    {
        if(!DecAction)return;
        // Slot 0 is the spell cooldown: the spell fires only when it reads exactly zero, then the
        // slot restarts at attackSpeed[0].
        if(CurrentHP <= MaximumHP * 0.5f && attackTimer[0] == 0f)
        {
            attackTimer[0] = attackSpeed[0];
            // True only on the first spell; later spells leave these settings as they are.
            if(currentState == 0)
            {
                currentState = 1;
                moveAttackMult = 1.5f;
                gunnerJumpAttack.raycastAccurate = 5;
            }
            actionSelect = 4;
        }
        else if(actionSelect == 0 || actionSelect == 1)
        {
            // Normal picks cycle 0, 1, 2: ground attack, dash, then jump shot.
            actionSelect++;
        }else
        {
            // Reached from 2 or after a spell (4), so the cycle restarts at the ground attack.
            actionSelect = 0;
        }

        if(actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            // Starts only the animation; AnimAttack later begins the attack's movement at step 0.
            SetTriggerAttack();
        }
        else if(actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
        }
        else if(actionSelect == 2)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.self, 4, Target.self, 6, 0, Action.jumpAttack);
        }
        else if(actionSelect == 4)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.move, Target.self, 0, Target.self, 15, 0, Action.spell);
        }
    }

    public override void UpdateAction()
    {
        if(currentAction == Action.attack)
        {
            if(actionStep == 0)
            {
                // Each step waits for the movement helper to report arrival, then sets up the next
                // point with the step number the next branch checks.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 6,Target.self, -1, 1, Action.attack);
                }
            }else if(actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionToRoll();
                }
            }           
        }
        else if(currentAction == Action.moveAttack)
        {
            if(actionStep == 0)
            {
                if(StraightTowardsV2(actionPoint, moveAttackMult, 0))
                {
                    // Worked case facing right: AnimMoveAttack sent the boss to exit point 3, so
                    // it is placed at point 4 and runs to point 1; step 1 then heads toward the
                    // target, and step 2 jumps into a roll.
                    if (moveToLeft)
                    {
                        transform.position = moveAttackPoint[1].position;
                        ActionMoveTowardsV2(moveAttackPoint[4].position, Action.none, moveAttackPoint[4].position, 1, Action.moveAttack);
                    } else
                    {
                        transform.position = moveAttackPoint[4].position;
                        ActionMoveTowardsV2(moveAttackPoint[1].position, Action.none, moveAttackPoint[1].position, 1, Action.moveAttack);
                    }
                }
            }
            else if(actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, moveAttackMult, 0))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.self, 10, Target.self, -5, 2, Action.moveAttack);
                }
            }else if(actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionToRoll();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 4, Target.self, -6, 1, Action.jumpAttack);
                }
            }
            else if(actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionToRoll();
                }
            }
        } else if (currentAction == Action.spell)
        {
            if(actionStep == 0)
            {
                if(StraightTowardsV2(actionPoint, moveAttackMult, 0))
                {
                    transform.position = spellPoint[0].position;
                    ActionMoveTowardsV2(spellPoint[1].position, Action.none, spellPoint[1].position, 1, Action.spell);
                }
            }
            else if(actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, moveAttackMult, 0))
                {
                    // Clearing the action stops this method from moving the boss while the spell
                    // animation plays; AnimSpellEnd resumes it at step 2.
                    currentAction = Action.none;
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
                    SetTriggerSpell();
                }
            }
            else if(actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionToRoll();
                }
            }
        }
    }

    private void AnimAttack()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 6, Target.self, 1, 0, Action.attack);
    }

    void AnimMoveAttack()
    {
        // Facing left takes the mirror path: exit at point 0, then re-enter at point 1.
        if(isFacingRight)
        {
            moveToLeft = false;
            ActionMoveTowardsV2(moveAttackPoint[3].position, Action.none, moveAttackPoint[3].position, 0, Action.moveAttack);
        } else
        {
            moveToLeft = true;
            ActionMoveTowardsV2(moveAttackPoint[0].position, Action.none, moveAttackPoint[0].position, 0, Action.moveAttack);
        }
    }

    void AnimMoveAttack1()
    {
        gunnerMoveAttack.Fire(isFacingRight);
    }

    private void AnimJumpAttack()
    {
        // Turning first keeps the shot's facing in line with the target.
        LookAtTarget(AlertTarget);
        gunnerJumpAttack.Fire(isFacingRight, AlertTarget.transform);
    }

    private void AnimSpellEnd()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.self, 0, Target.self, -3, 2, Action.spell);
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(75);
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
    }

}

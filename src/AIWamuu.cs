/*
 * Runs a two-phase boss. AutoDecision moves actionSelect through a fixed cycle and starts the
 * chosen attack, and UpdateAction steps the multi-part moves named by currentAction and
 * actionStep. The private Anim methods reposition the boss, fire its gunners and hand off to the
 * next step. currentState holds the phase: it switches from 0 to 1 once HP falls below half, and
 * many branches read it to pick a different form of the same move. charID, read in Start, picks
 * which clips and dialogue lines the intro and death use.
 */
using UnityEngine;
using UnityEngine.UI;

public class AIWamuu : AI
{
    [Header("AIWhiteAlbum")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private AudioClip[] bossAction;
    private Vector2 outP;
    [SerializeField] private DamagerKnockback attack1;
    [SerializeField] private DamagerKnockback damagerMoveAttack;
    [SerializeField] private GunnerVelocity[] gunnerJumpAttack;
    [SerializeField] private DamagerKnockback damagerJumpAttack;
    [SerializeField] private GunnerVelocity gunnerJumpJump;
    [SerializeField] private GunnerVelocity gunnerSpell;

    private void Start()
    {
        SetAttackTimerNum(1);
        // outP sits 20 units straight above the spawn point, and AnimMove1Out moves the boss
        // there.
        outP = new Vector2(initPosition.x, initPosition.y + 20);
        GetCharID();
    }
    /// <summary>
    /// attackAir is flipped before it is read, so with its start value of true the first phase-1
    /// attack uses SetTriggerAttack2, and the two then alternate.
    /// </summary>
    bool attackAir = true;
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // The phase change is part of the same else-if chain, so it replaces the normal next-move
        // choice for that call. It runs only once, because currentState is no longer 0 afterward.
        if (HpLessThan(0.5f)&&currentState == 0)
        {
            currentState=1;
            actionSelect=4;
            SetFloatState(1);
            
        }
        else if (actionSelect == -1)
        {
            actionSelect = 1;
        }
        else if (actionSelect == 0)
        {
            actionSelect = 1;
        }
        else if (actionSelect == 1)
        {
            // Phase 0 cycles 0, 1, then 3 when the target is more than 3 units away on x, or 2
            // then 3 when closer, then 6, then back to 0. Phase 1 always goes 0, 1, 2, 3, then 5
            // when attackTimer[0] reads 0 (otherwise straight to 6), then 6, then 0.
            if(currentState == 0)
            {
                if (DistanceAbsX(AlertTarget.transform.position) > 3)
                {
                    actionSelect = 3;
                }
                else
                {
                    actionSelect = 2;
                }
            }
            else if (currentState == 1)
            {
                actionSelect = 2;
            }
        }
        else if (actionSelect == 2)
        {
            actionSelect = 3;
        }
        else if (actionSelect == 3)
        {
            if(currentState == 1 && attackTimer[0] == 0)
            {
                // Choosing the spell restarts attackTimer[0] from attackSpeed[0], so later cycles
                // skip move 5 until that timer reads 0 again.
                attackTimer[0] = attackSpeed[0];
                actionSelect = 5;
            }
            else
            {
                actionSelect = 6;
            }
        }
        else if (actionSelect == 5)
        {
            actionSelect = 6;
        }
        else
        {
            // Reached from 6, and from any value not matched above, so every cycle restarts at 0.
            actionSelect = 0;
        }
        if (actionSelect == 0)
        {
            if(currentState == 0)
            {
                LookAtTarget(AlertTarget);
                // Knockback is set after LookAtTarget because its sign follows the new facing: 10
                // when facing right, -10 when facing left.
                attack1.SetKnockbackX(isFacingRight? 10 : -10);
                SetTriggerAttack();
            }
            else if(currentState == 1)
            {
                attackAir = !attackAir;
                if (attackAir)
                {
                    SetTriggerAttack1();
                }
                else
                {
                    SetTriggerAttack2();
                }
            }
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            damagerMoveAttack.SetKnockbackX(isFacingRight ? 10 : -10);
            SetTriggerMoveAttack();
            
        }
        else if (actionSelect == 2)
        {
            if(currentState == 0)
            {
                LookAtTarget(AlertTarget);
                SetTriggerJumpAttack();
            }
            else if(currentState == 1)
            {
                SetTriggerJumpAttack3();
            }
        }
        else if (actionSelect == 3)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2f, Target.self, 5, 0, Action.jumpAttack);
            damagerJumpAttack.SetKnockbackX(isFacingRight ? 10 : -10);
        }
        else if (actionSelect == 4)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(146);
            LookAtTarget(AlertTarget);
            SetTriggerIntro1();
            // Resetting to 0 here means the call after the phase-change scene continues the cycle
            // at move 1.
            actionSelect = 0;
            gunnerJumpJump.raycastAccurate = 3;
        }
        else if (actionSelect == 5)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(148);
            SetTriggerSpell();
        }
        else if (actionSelect == 6)
        {
            if(currentState == 0)
            {
                // Phase 0 travels through the jumpJump steps in UpdateAction. Phase 1 only sets
                // the trigger, and its positions come from AnimJumpJumpMove and AnimJumpJumpBack.
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -2f, Target.self, 7, 0, Action.jumpJump);
            }
            else if(currentState == 1)
            {
                SetTriggerJumpJump();
            }
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (DecTowardsV2(actionPoint, moveSpeed * 3, 3))
                {
                    currentAction = Action.none;
                    SetTriggerMoveAttack2();
                }
            }
        }
        else if (currentAction==Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                // The step-1 landing point is not chosen here. AnimJumpAttack2 picks it and names
                // step 1 when it runs.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    SetTriggerJumpAttack2();
                    return;
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 3, 0))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
        else if(currentAction == Action.jumpJump) 
        {
            if(actionStep == 0)
            {
                // The first hop ends by starting a second hop, offset -7 on y with step 1, which
                // lands and ends the action.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    SetTriggerJumpJump1();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, -7, 1, Action.jumpJump);
                }
            }
            else if(actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
    }
    private void AnimMove1Out()
    {
        transform.position=outP;
    }
    private void AnimAttack1Move()
    {
        // Places the boss 6 units above the spawn height, straight over the target.
        transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y+6);
    }
    private void AnimAttack1Exit()
    {
        // Lands 2 units right of the target, kept between spawn x - 19 and spawn x + 3. For
        // example, with the target at spawn x + 2, the result spawn x + 4 is clamped to spawn x +
        // 3.
        float tx = Mathf.Clamp(AlertTarget.transform.position.x + 2, initPosition.x - 19, initPosition.x + 3);
        transform.position = new Vector2(tx, initPosition.y);
    }
    private void AnimAttack2Move()
    {
        // Lands 4 units from the target on whichever side the boss was already on, using the same
        // clamp as AnimAttack1Exit. It then faces the target and resets knockback to match the new
        // facing.
        if (transform.position.x>AlertTarget.transform.position.x)
        {
            float tx = Mathf.Clamp(AlertTarget.transform.position.x+4, initPosition.x-19, initPosition.x+3);
            transform.position = new Vector2(tx, initPosition.y);
        }
        else
        {
            float tx = Mathf.Clamp(AlertTarget.transform.position.x - 4, initPosition.x - 19, initPosition.x + 3);
            transform.position = new Vector2(tx, initPosition.y);
        }
        LookAtTarget(AlertTarget);
        attack1.SetKnockbackX(isFacingRight ? 10 : -10);
    }
    private void AnimMoveAttackExit()
    {
        SetTriggerMoveAttack1();
        ActionMoveTowardsTargetOffsetLimit(Target.none, Action.none, Target.self, 12f, Target.self, 0, 0, Action.moveAttack, 22, 7);
    }
    private void AnimJumpAttack(int i)
    {
        // i selects which of the gunnerJumpAttack entries fires, aimed with the target's
        // transform.
        gunnerJumpAttack[i].Fire(isFacingRight, AlertTarget.transform);
    }
    private void AnimJumpAttack3Move()
    {
        transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y);
    }
    private void AnimJumpAttack2()
    {
        // Picks the step-1 point with a -5 y offset. It uses the target's own x when the boss
        // faces it and is at least 3 units away on x; otherwise it uses 5 units along x from the
        // boss itself.
        if (IsFacingV2(AlertTarget.transform.position))
        {
            if (Mathf.Abs(transform.position.x - AlertTarget.transform.position.x) < 3)
            {
                SetTriggerJumpAttack1();
                ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, -5, 1, Action.jumpAttack);
            }
            else
            {
                SetTriggerJumpAttack1();
                ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.alertTarget, 0, Target.self, -5, 1, Action.jumpAttack);
            }
        }
        else
        {
            SetTriggerJumpAttack1();
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, -5, 1, Action.jumpAttack);
        }
    }
    private void AnimJumpJumpMove()
    {
        // The boss appears on the far side from the target. With the target right of spawn x - 7.5
        // it goes to spawn x - 18, otherwise to spawn x + 3, both 5 units up.
        if (AlertTarget.transform.position.x > initPosition.x - 7.5)
        {
            transform.position = new Vector2(initPosition.x - 18, initPosition.y + 5);
        }
        else
        {
            transform.position=new Vector2(initPosition.x+3,initPosition.y+5);
        }
        LookAtTarget(AlertTarget);
    }
    private void AnimJumpJumpFire()
    {
        gunnerJumpJump.Fire(isFacingRight, AlertTarget.transform);
    }
    private void AnimJumpJumpBack()
    {
        // Same split as AnimJumpJumpMove, but at ground height and 1 unit further inside the
        // arena.
        if (AlertTarget.transform.position.x> initPosition.x - 7.5)
        {
            transform.position = new Vector2(initPosition.x - 17, initPosition.y);
        }
        else
        {
            transform.position = new Vector2(initPosition.x + 2, initPosition.y);
        }
        LookAtTarget(AlertTarget);
    }
    private void AnimSpellMove()
    {
        // Placed 1 unit right of its spawn point and turned toward it, the boss faces left when
        // the spell gunner fires.
        transform.position=new Vector2(initPosition.x+1,initPosition.y);
        LookAtVector2(initPosition);
    }
    private void AnimSpellFire()
    {
        CameraShake(3, 0.2f);
        gunnerSpell.Fire(isFacingRight, null);
    }
    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        if(charID==7)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(143);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(145);
        }
          
    }
    public override void Deathrattle()
    {
        // Snaps the height back to the spawn line, so a boss that dies mid-air ends on the floor
        // line before the death sound and dialogue.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        if(charID==7)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
            Singleton<DialogueBox>.Instance.StartDialogue(144);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(147);
        }
    }

}

/*
 * Controls a two-phase boss in an arena whose walls are the fixed world x values leftX and rightX.
 * AutoDecision advances actionSelect and starts a move, and UpdateAction then walks the attack and
 * jump moves through numbered steps. The Anim methods fire the ice gunners and the shield buff and
 * chain jump triggers. Entering phase 1 at half HP raises speedm, swaps the active move-attack
 * damage object, and opens the periodic jump attack and random choices. attackV2, jumpJumpNum and
 * junpJumpAct are shared across these methods and reset at the start of the moves that use them.
 */
using UnityEngine;
using UnityEngine.UI;

public class AIWhiteAlbum : AI
{
    [Header("AIWhiteAlbum")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private AudioClip[] bossAction;
    private Vector2 attackV2;
    [SerializeField] private GunnerVelocity[] gunnerfrozenGas;
    [SerializeField] private GameObject[] moveAttackDmg;
    [SerializeField] private DamagerBuff shieldBuff;
    [SerializeField] private GunnerVelocity gunnerIceWave;
    [SerializeField] private Damager dashDamager;
    private void Start()
    {
        SetAttackTimerNum(1);
    }
    private float speedm = 1.5f;
    private int jumpJumpNum = 1;
    private int junpJumpAct = 0;
    /// <summary>
    /// midX, leftX and rightX are absolute world x positions, not offsets from initPosition. The y
    /// values paired with them are absolute too.
    /// </summary>
    private float midX = 12.5f;
    private float leftX = -3;
    private float rightX = 28;
    public override void AutoDecision()
    {
        if(!DecAction)
        {
            return;
        }
        // The phase switch sets actionSelect to -1 without returning. The phase-1 block below
        // therefore runs in the same call and turns -1 into jump attack 2, with attackTimer[0]
        // restarted.
        if (HpLessThan(0.5f)&&currentState==0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(142);      
            speedm = 2f;
            currentState = 1;
            moveAttackDmg[0].SetActive(false);
            moveAttackDmg[1].SetActive(true);
            actionSelect = -1;
        }
        if (currentState == 0)
        {
            // Phase 0 repeats attack 0, hop 6, move attack 1, then jump-jump 3. The else branch
            // sends 3, or any other value, back to 0.
            if (actionSelect == 0)
            {
                actionSelect = 6;
            }
            else if(actionSelect == 6)
            {
                actionSelect = 1;
            }
            else if(actionSelect == 1)
            {
                actionSelect = 3;
            }
            else
            {
                actionSelect = 0;
            }
        }
        else if (currentState == 1)
        {
            if(actionSelect == -1)
            {
                actionSelect = 2;
                attackTimer[0] = attackSpeed[0];
            }
            else if (attackTimer[0] == 0)
            {
                actionSelect = 2;
                attackTimer[0] = attackSpeed[0];
            }
            else if (actionSelect == 0|| actionSelect == 4)
            {
                actionSelect = 6;
            }
            else if(actionSelect == 6)
            {
                actionSelect = 1;
            }
            else if (actionSelect == 1)
            {
                // Random.Range with int arguments excludes 3, so 0, 1 and 2 are equally likely.
                // The chained jump-jump 5 comes two times in three and plain 3 one time in three.
                // The else below picks 4 over 0 in the same two-to-one ratio.
                switch (Random.Range(0, 3))
                {
                    case 0: actionSelect = 3;break;
                    case 1: actionSelect = 5;break;
                    case 2: actionSelect = 5;break;
                }
                
            }
            else
            {
                switch(Random.Range(0, 3))
                {
                    case 0: actionSelect = 0; break;
                    case 1: actionSelect = 4; break;
                    case 2: actionSelect = 4; break;
                }
                
            }
        }
        if (actionSelect==0)
        {
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
        }
        else if(actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
        }
        else if(actionSelect == 2)
        {
            SetTriggerJumpAttack();
        }
        else if(actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            jumpJumpNum = 1;
            SetTriggerJumpJump();
        }
        else if (actionSelect == 4)
        {
            // Moves 0 and 4 share the attack trigger. AnimAttack tells them apart by actionSelect
            // and starts different steps.
            LookAtTarget(AlertTarget);
            
            SetTriggerAttack();
        }
        else if(actionSelect==5)
        {
            LookAtTarget(AlertTarget);
            jumpJumpNum = 1;
            junpJumpAct = 0;
            SetTriggerJumpJump();
        }
        else if (actionSelect == 6)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 3f, Target.self, 3, 0, Action.jump);
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.jump)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 3f, Target.self, -3, 1, Action.jump);
                }                    
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                // Step 0 runs to the wall point. On arrival the boss is placed at y 7 on that same
                // wall, then leaps 5 units along x and -3 in y from there, continuing at step 1.
                if (StraightTowardsV2(actionPoint, speedm, 0))
                {
                    attackV2 = new Vector2(midX, 7);
                    if (isFacingRight)
                    {
                        attackV2.x = rightX;
                    }
                    else
                    {
                        attackV2.x = leftX;
                    }
                    transform.position = attackV2;
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 5f, Target.self, -3, 1, Action.attack);               
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    SetTriggerMove1();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 4, Target.self, 0, 2, Action.attack);
                }
            }
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, speedm, 0))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
            else if (actionStep == 3)
            {
                // Steps 3, 4 and 5 come only from move 4. Each runs to a wall point, turns toward
                // the target and picks the wall on the side it now faces. The boss can cross the
                // arena up to three times before step 5 hands off to step 0 and the landing
                // sequence.
                if (StraightTowardsV2(actionPoint, speedm, 0))
                {
                    LookAtTarget(AlertTarget);
                    SetAttackPoint();
                    ActionMoveTowardsV2(attackV2, Action.none, attackV2, 4, Action.attack);
                }
            }
            else if (actionStep == 4)
            {
                if (StraightTowardsV2(actionPoint, speedm, 0))
                {
                    LookAtTarget(AlertTarget);
                    SetAttackPoint();
                    ActionMoveTowardsV2(attackV2, Action.none, attackV2, 5, Action.attack);
                }
            }
            else if (actionStep == 5)
            {
                if (StraightTowardsV2(actionPoint, speedm, 0))
                {
                    LookAtTarget(AlertTarget);
                    SetAttackPoint();
                    ActionMoveTowardsV2(attackV2, Action.none, attackV2, 0, Action.attack);
                }
            }
        }
    }
    public override void GetDamageThen()
    {
        base.GetDamageThen();
        // DashDamage(dashDamager) runs only after the base reaction has finished.
        DashDamage(dashDamager);
    }
    private void AnimAttack()
    {
        SetAttackPoint();
        // Move 0 starts at step 0 with Action.move, while move 4 starts at step 3, adding the
        // wall-to-wall runs first. Any other actionSelect only refreshes attackV2 here.
        if (actionSelect == 0)
        {
            ActionMoveTowardsV2(attackV2, Action.move, attackV2, 0, Action.attack);
        }
        else if (actionSelect==4)
        {
            ActionMoveTowardsV2(attackV2, Action.move, attackV2, 3, Action.attack);
        }
    }
    private void SetAttackPoint()
    {
        // attackV2 ends at y 4 on rightX when facing right, otherwise on leftX. The midX start
        // value is always replaced.
        attackV2 = new Vector2(midX, 4);
        if (isFacingRight)
        {
            attackV2.x = rightX;
        }
        else
        {
            attackV2.x = leftX;
        }
    }
    private void AnimMoveAttackSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[0], transform.position);
    }
    private void AnimMoveAttack(int angle)
    {
        // angle is written to shootAngle before firing. Phase 0 uses gunnerfrozenGas[0] and phase
        // 1 uses gunnerfrozenGas[1].
        if (currentState == 0)
        {
            gunnerfrozenGas[0].shootAngle = angle;
            gunnerfrozenGas[0].Fire(isFacingRight, null);
        }
        else if (currentState==1)
        {
            gunnerfrozenGas[1].shootAngle = angle;
            gunnerfrozenGas[1].Fire(isFacingRight, null);
        }
    }
    private void AnimJumpAttack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[1], transform.position);
        shieldBuff.Fire(transform);
    }
    private void AnimJumpJump()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[2], transform.position);
        // Each call places the wave jumpJumpNum units ahead of the boss, then raises the count.
        // After a reset to 1, the waves land 1, 2, 3 units out.
        gunnerIceWave.transform.position = new Vector2(transform.position.x + jumpJumpNum*(isFacingRight ? 1:-1),transform.position.y);
        gunnerIceWave.Fire(isFacingRight, null);
        jumpJumpNum++;
    }
    private void AnimJumpJumpB()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[2], transform.position);
        // Same spacing as AnimJumpJump, but on both sides at once: +n and -n on x.
        gunnerIceWave.transform.position = new Vector2(transform.position.x + jumpJumpNum, transform.position.y);
        gunnerIceWave.Fire(isFacingRight, null);
        gunnerIceWave.transform.position= new Vector2(transform.position.x + jumpJumpNum*(-1), transform.position.y);
        gunnerIceWave.Fire(isFacingRight, null);
        jumpJumpNum++;
    }
    private void AnimJumpJumpExit()
    {
        // In phase 1 the exit chains twice. junpJumpAct 0 starts JumpJump1, 1 restarts JumpJump
        // toward the target, and at 2 nothing follows. Only move 5 resets junpJumpAct, so a later
        // move 3 does not chain once the count has reached 2.
        if(currentState==1)
        {
            if(junpJumpAct==0)
            {
                jumpJumpNum = 1;
                SetTriggerJumpJump1();
                junpJumpAct++;
            }
            else if(junpJumpAct == 1)
            {
                LookAtTarget(AlertTarget);
                jumpJumpNum = 1;
                SetTriggerJumpJump();
                junpJumpAct++;
            }
        }        
    }
    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(140);
    }
    public override void Deathrattle()
    {
        // Returns the boss to its spawn height before the death sound plays.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
    }
}

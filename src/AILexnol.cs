/*
 * Runs a two-phase boss. In state 0 it alternates a melee approach with a ranged move attack, has
 * a 1-in-3 chance of a spell sequence when within 8 units, and runs an axe sequence once below 75%
 * HP. Below 50% it switches the music, jumps to intro1P and enters state 1. State 1 cycles through
 * a drop from above, flying shots, a dash with the shadow placed opposite, and a melee, plus
 * sequence 8 once below 20%. Most moves chain from AutoDecision through UpdateAction into
 * animation events that teleport the boss and choose the next trigger from actionSelect.
 */
using UnityEngine;

public class AILexnol : AI
{
    [Header("AILexnol")]
    [SerializeField]
    private AudioClip[] bossAction;

    [Header("state0")]
    [SerializeField]
    private GunnerVelocity[] gunnerMoveAttack;
    [SerializeField]
    private DamagerKnockback damagerSpellThrow;
    [SerializeField]
    private DamagerCatch damagerSpellCatch;
    /// <summary>
    /// Toggles on every fallback choice so actions 1 and 0 alternate, starting with 1 because the
    /// flag begins false.
    /// </summary>
    private bool aORma = false;
    [SerializeField]
    private Transform intro1P;
    [SerializeField]
    private GunnerPosition gunnerAction3Axe;
    /// <summary>
    /// Makes the axe sequence (action 3) run only once.
    /// </summary>
    private bool action3Spell = false;
    [SerializeField]
    private GunnerPosition gunnerGround;

    [Header("state1")]
    [SerializeField]
    private DamagerCatch damagerAttackCatch;
    [SerializeField]
    private Transform outP;
    [SerializeField]
    private GameObject[] lineGroup;
    [SerializeField]
    private GunnerVelocity gunnerFly;
    /// <summary>
    /// Counts flying fire rounds in action 5. The fourth round ends in a drop.
    /// </summary>
    private int action5Time;
    [SerializeField]
    private Transform[] action6Transform;
    /// <summary>
    /// Picked at random each time, with a 50/50 chance, to decide which of the two action6Transform
    /// points the boss takes.
    /// </summary>
    private bool action6Left;
    [SerializeField]
    private AILexnolShadow aILexnolShadow;
    [SerializeField]
    private DamagerKnockback action7damagerAir;
    [SerializeField]
    private GunnerVelocity gunnerAction8;
    /// <summary>
    /// In sequence 8, false means the first pass (move to intro1P, then the jump attack). True
    /// means the pass after the jump attack, a drop onto the player's x.
    /// </summary>
    private bool action8slam = false;
    /// <summary>
    /// Makes sequence 8 run only once.
    /// </summary>
    private bool action8Spell = false;

    // AutoDecision
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }

        // 状态判断
        // 状态0行动选择
        if (currentState == 0)
        {
            if (HpLessThan(0.5f))
            {
                // Phase change: queues a jump to intro1P as step 2. Setting actionSelect to -1
                // makes none of the execution branches below run in this call.
                PersistentSingleton<SoundManager>.Instance.PlayBGM("Clinic1");
                currentState = 1;
                ActionMoveTowardsV2(intro1P.position, AI.Action.jump, intro1P.position, 2, AI.Action.intro1);
                actionSelect = -1;
            }
            else if (HpLessThan(0.75f) && !action3Spell)
            {
                actionSelect = 3;
                action3Spell = true;
            }
            else if (DistanceAbsX(AlertTarget.transform.position) < 8f && Random.Range(0, 3) < 1)
            {
                actionSelect = 2;
            }
            else
            {
                if (aORma)
                {
                    actionSelect = 0;
                }
                else
                {
                    actionSelect = 1;
                }
                aORma = !aORma;
            }
        }
        // 状态1
        else if (currentState == 1)
        {
            if (HpLessThan(0.2f) && !action8Spell)
            {
                // action8slam is reset so AnimMove1 first moves the boss to intro1P.
                action8Spell = true;
                action8slam = false;
                actionSelect = 8;
            }
            else if (actionSelect == 5)
            {
                actionSelect = 6;
            }
            else if (actionSelect == 6)
            {
                actionSelect = 7;
            }
            else if (actionSelect == 7)
            {
                actionSelect = 4;
            }
            else
            {
                // Any other value, including -1 after the phase change, starts the cycle at 5.
                actionSelect = 5;
            }
        }
        //  执行行动
        // 0 attack1
        if (actionSelect == 0)
        {
            // Within 2 units the boss attacks directly. Otherwise it approaches as step 0, while
            // state 1's melee (7) uses step 1, and both steps in UpdateAction run the same dash.
            if (DistanceAbsX(AlertTarget.transform.position) < 2f)
            {
                LookAtTarget(AlertTarget);
                SetTriggerAttack();
                return;
            }
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.move, AI.Target.alertTarget, 0f, AI.Target.self, 0f, 0, AI.Action.attack);
        }
        // 1 moveAttack
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
        }
        // 2 spell
        else if (actionSelect == 2)
        {
            LookAtTarget(AlertTarget);
            // The Spell_2 animation calls AnimSpell_2, which decides how the spell continues.
            animator.SetTrigger("Spell_2");
        }
        // 3 intro1
        else if (actionSelect == 3)
        {
            // Step 0 of intro1. On arrival Action3 plays, its events spawn the axes, and event 8
            // calls Move1.
            ActionMoveTowardsV2(intro1P.position, AI.Action.jump, intro1P.position, 0, AI.Action.intro1);
        }
        // state1
        // 4 in
        else if (actionSelect == 4)
        {
            // Actions 4, 5 and 6 only trigger Move1. AnimMove1 and AnimMove2 then branch on
            // actionSelect.
            SetTriggerMove1();
        }
        // 5 jumpAttack
        else if (actionSelect == 5)
        {
            SetTriggerMove1();
        }
        // 6 moveAttack
        else if (actionSelect == 6)
        {
            SetTriggerMove1();
        }
        // 7 attack2
        else if (actionSelect == 7)
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 2f)
            {
                LookAtTarget(AlertTarget);
                SetTriggerAttack();
                return;
            }
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.move, AI.Target.alertTarget, 0f, AI.Target.self, 0f, 1, AI.Action.attack);
        }
        // 8
        else if (actionSelect == 8)
        {
            action8slam = false;
            SetTriggerMove1();
        }
    }

    // UpdateAction
    public override void UpdateAction()
    {
        if (currentAction == AI.Action.attack)
        {
            // 逼近
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(-1, 1f))
                {
                    currentAction = AI.Action.none;
                    SetTriggerAttack();
                }
            }
            else if (actionStep == 1)
            {
                if (DashTowardsPlayer(-1, 1f))
                {
                    currentAction = AI.Action.none;
                    SetTriggerAttack();
                }
            }
        }
        else if (currentAction == AI.Action.spell)
        {
            if (actionStep == 0)
            {
                // The spell approach dashes at speed 2 and then triggers Spell_1.
                if (DashTowardsPlayer(-1, 2f))
                {
                    currentAction = AI.Action.none;
                    SetTriggerSpell_1();
                }
            }
        }
        // 登场1
        else if (currentAction == AI.Action.intro1)
        {
            // 逼近
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    currentAction = AI.Action.none;
                    animator.SetTrigger("Action3");
                }
            }
            // 下降
            else if (actionStep == 1)
            {
                // Step 1 is the shared fall used by many state 1 moves. It drops to the queued
                // point at speed 2 and then triggers Ground, whose event fires gunnerGround.
                if (StraightTowardsV2(actionPoint, 2f, 0f))
                {
                    currentAction = AI.Action.none;
                    SetTriggerGround();
                }
            }
            // 登场2
            else if (actionStep == 2)
            {
                // Step 2 is the landing at the phase change. It plays Intro1 and sets float state
                // 1. AnimIntro1Exit then sets actionSelect to 5 and triggers Move2.
                if (StraightTowardsV2(actionPoint, 2f, 0f))
                {
                    currentAction = AI.Action.none;
                    SetTriggerIntro1();
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
                    SetFloatState(1f);
                }
            }
        }
        else if (currentAction == AI.Action.jumpAttack)
        {
            // 逼近
            if (actionStep == 0)
            {
                // After closing in on the player, FlyFire plays. AnimFlyFire shoots, and
                // AnimFlyFireExit counts the rounds.
                if (DashTowardsPlayer(0, 1f))
                {
                    currentAction = AI.Action.none;
                    animator.SetTrigger("FlyFire");
                }
            }
        }
        // moveAttack
        else if (currentAction == AI.Action.moveAttack)
        {
            // 突进
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(0, 2f))
                {
                    // After the dash, the shadow is switched off and the boss jumps. Step 1 then
                    // lands and hands over to intro1 step 1 for the final fall.
                    aILexnolShadow.LexnolCtrl(false);
                    SetTriggerJump2();
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, 0f, AI.Target.self, 4f, 1, AI.Action.moveAttack);
                }
            }
            // 下降
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    SetTriggerJump1();
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -4f, 1, AI.Action.intro1);
                }
            }
        }
    }

    private void AnimMove1()
    {
        // state0
        if (actionSelect == 3 || actionSelect == 5)
        {
            // Actions 3 and 5 move to the player's x at the current height before Move2.
            transform.position = new Vector2(AlertTarget.transform.position.x, transform.position.y);
            SetTriggerMove2();
        }
        else if (actionSelect == 4)
        {
            // Action 4 goes to outP and plays Line. Its events spawn a line group, then
            // AnimLineExit calls Move2, which drops the boss onto the player.
            transform.position = outP.position;
            animator.SetTrigger("Line");
        }
        else if (actionSelect == 6)
        {
            // The boss and the shadow always take opposite points.
            action6Left = (Random.Range(0, 2) == 0) ? true : false;
            if (action6Left)
            {
                transform.position = action6Transform[0].position;
                aILexnolShadow.transform.position = action6Transform[1].position;
            }
            else
            {
                transform.position = action6Transform[1].position;
                aILexnolShadow.transform.position = action6Transform[0].position;
            }
            SetTriggerMove2();
        }
        else if (actionSelect == 8)
        {
            // Only the first pass of sequence 8 moves the boss to intro1P. The slam pass leaves it
            // where it is.
            if (!action8slam)
            {
                transform.position = intro1P.position;
            }
            SetTriggerMove2();
        }
    }

    private void AnimMove2()
    {
        if (actionSelect == 3)
        {
            SetTriggerJump1();
            // Drops 8 units through intro1 step 1, which ends in Ground.
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -8f, 1, AI.Action.intro1);
        }
        else if (actionSelect == 4)
        {
            transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 8);
            SetTriggerJump1();
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -8f, 1, AI.Action.intro1);
        }
        else if (actionSelect == 5)
        {
            // Resets the round counter so the fly sequence runs four rounds.
            action5Time = 0;
            transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 8);
            SetTriggerFly();
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, 0f, AI.Target.self, 0f, 0, AI.Action.jumpAttack);
        }
        else if (actionSelect == 6)
        {
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.dash, AI.Target.alertTarget, 1f, AI.Target.self, 0f, 0, AI.Action.moveAttack);
            aILexnolShadow.LexnolCtrl(true);
        }
        else if (actionSelect == 8)
        {
            if (!action8slam)
            {
                SetTriggerJumpAttack();
            }
            else
            {
                // The slam appears 8 units above the starting height at the player's x, then falls
                // 8 units through intro1 step 1.
                transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 8);
                SetTriggerJump1();
                ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -8f, 1, AI.Action.intro1);
            }
        }
    }

    private void AnimGround()
    {
        gunnerGround.Fire(true);
    }

    private void AnimAttackSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[4]);
    }

    private void AnimMoveAttackFire(int i)
    {
        // i comes from the animation event. Events below 2 use gunner 0, and later ones use gunner
        // 1.
        if (i < 2)
        {
            gunnerMoveAttack[0].Fire(isFacingRight, AlertTarget.transform);
        }
        else
        {
            gunnerMoveAttack[1].Fire(isFacingRight, AlertTarget.transform);
        }
    }

    // state0
    private void AnimSpell_2()
    {
        // 在身前
        if (IsFacingV2(AlertTarget.transform.position))
        {
            // If the player is in front and within 2 units, Spell_1 starts at once. If in front
            // but farther, the boss queues a move, and the spell branch of UpdateAction dashes and
            // then triggers Spell_1.
            if (DistanceAbsX(AlertTarget.transform.position) < 2f)
            {
                SetTriggerSpell_1();
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.move, AI.Target.self, 5f, AI.Target.self, 0f, 0, AI.Action.spell);
            }
        }
        // 在身后
        else
        {
            SetTriggerSpell_1();
        }
    }

    private void AnimSpellCatch()
    {
        // Reads and then resets the catch flag. A catch continues into Spell.
        if (damagerSpellCatch.GetCatch())
        {
            SetTriggerSpell();
        }
        damagerSpellCatch.SetCatch(false);
    }

    private void AnimSpellThrow()
    {
        // The knockback points opposite the facing direction: facing right gives -5.
        damagerSpellThrow.SetKnockbackX(isFacingRight ? -5 : 5);
    }

    private void AnimAction3(int i)
    {
        // 消失
        if (i == 8)
        {
            SetTriggerMove1();
        }
        // 动作3，斧子出现
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[2]);
            // The pair of axes sits at x = 4i and 25 - 4i with y = 1. For example, i = 0 gives 0
            // and 25, and i = 3 gives 12 and 13, so the pairs close in from both sides. The same
            // gunner is moved and fired twice.
            gunnerAction3Axe.transform.position = new Vector2(i * 4, 1);
            gunnerAction3Axe.Fire(true);
            gunnerAction3Axe.transform.position = new Vector2(25 - i * 4, 1);
            gunnerAction3Axe.Fire(true);
        }
    }

    private void AnimIntro1Exit()
    {
        // Hands over to action 5. The next decision then moves on to 6.
        actionSelect = 5;
        SetTriggerMove2();
    }

    // state1

    private void AnimAttackCatch()
    {
        if (damagerAttackCatch.GetCatch())
        {
            // Reads and then resets the catch flag. A catch continues into Attack1.
            SetTriggerAttack1();
        }
        damagerAttackCatch.SetCatch(false);
    }
    private void AnimAttackKnock()
    {
        // Knockback points in the facing direction with strength 10.
        action7damagerAir.SetKnockbackX(isFacingRight ? 10 : -10);
    }

    // 5 jumpAttack
    private void AnimInstantiateLineG()
    {
        // The max of Random.Range(int, int) is exclusive, so any index from 0 to Length - 1 can be
        // picked.
        Instantiate(lineGroup[Random.Range(0, lineGroup.Length)]);
    }

    private void AnimLineExit()
    {
        SetTriggerMove2();
    }

    private void AnimFlyFire()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[5]);
        gunnerFly.Fire(isFacingRight);
    }

    private void AnimFlyFireExit()
    {
        action5Time++;
        // Counts 1 to 3 fly and fire again. The fourth count drops the boss through intro1 step 1.
        if (action5Time == 4)
        {
            SetTriggerJump1();
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -8f, 1, AI.Action.intro1);
        }
        else
        {
            SetTriggerFly();
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, 0f, AI.Target.self, 0f, 0, AI.Action.jumpAttack);
        }
    }


    // 8
    private void AnimJumpAttackFire()
    {
        gunnerAction8.Fire(isFacingRight, AlertTarget.transform);
    }

    private void AnimJumpAttackExit()
    {
        // Marks the slam pass, then Move1 runs sequence 8 a second time.
        action8slam = true;
        SetTriggerMove1();
    }

    public override void Deathrattle()
    {
        // Returns the boss to its starting height and keeps its x.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
}

/*
 * Runs a boss that cycles through attacks from AutoDecision, using three attack timers, the last
 * actionSelect and a phase flag. Below half HP the phase flag is set, damager strengths rise, and
 * a jump attack opens the new phase. Multi-step moves are handed to UpdateAction through
 * currentAction, which walks them step by step until a closing trigger. A spell mask, opened by
 * AnimSpellMask and closed through timer 0, turns the next hit into a mid-air Spell1 instead of
 * damage. SetJumpAttack toggles a translucent, colliderless state that AutoDecision ends when
 * timer 1 reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AIDoppio : AI
{
    //====================================================================================//
    [Header("AIDoppio")]
    [SerializeField] AudioClip[] bossSE;

    //====================================================================================//
    [SerializeField] Damager[] damagers;
    [SerializeField] GunnerVelocity[] gunnerAttack;
    /// <summary>
    /// Holds the gunner picked most recently in AnimAttackFire.
    /// </summary>
    GunnerVelocity gunnerAttackP;
    [SerializeField] GunnerVelocity gunnerAttack1;

    [SerializeField] GameObject spellMask;

    [SerializeField] SpriteRenderer sprite;
    /// <summary>
    /// True while SetJumpAttack(true) is in force; AutoDecision clears it once timer 1 reaches 0.
    /// </summary>
    bool jumpAttackTime;

    [SerializeField] GoAhead goAhead;
    [SerializeField] GameObject MapColliderV;

    //==============================FirstAttackList=========================================//
    public override void Awake()
    {
        base.Awake();

        // Timer 0 gates the hand spell, timer 1 times the jump-attack state, and timer 2 gates the
        // phase-1 JumpJump.
        SetAttackTimerNum(3);
    }

    //自動執行AI判斷
    public override void AutoDecision()
    {
        if (!DecAction) return; //雙重保險0.5秒間隔內不能做其他決定




        // The phase change runs once: damagers 0 and 1 are raised to 12 and 6, and -2 forces
        // JumpAttack next.
        if (CurrentHP < MaximumHP * 0.50f && currentState == 0)
        {
            currentState = 1;
            damagers[0].damage = 12;
            damagers[1].damage = 6;
            actionSelect = -2;
        }

        // The mask counter in GetDamage closes whenever timer 0 is under 5.
        if (attackTimer[0] < 5.0f)
        {
            SetMask(false);
        }

        // SetJumpAttack(false) also rearms timer 1.
        if (attackTimer[1] == 0 && jumpAttackTime)
        {
            SetJumpAttack(false);
        }



        //----------------------Logic------------------------//
        if (actionSelect == -2)
        {
            actionSelect = 4;
        }
        else if (attackTimer[2] == 0 && currentState == 1)
        {
            attackTimer[2] = attackSpeed[2];
            actionSelect = 5;
        }
        else if (attackTimer[0] == 0)
        {
            attackTimer[0] = attackSpeed[0];
            actionSelect = 3;
        }
        else if (actionSelect == 0)
        {
            actionSelect = 1;
        }
        else if (actionSelect == 1 && currentState == 1)
        {
            actionSelect = 6;
        }
        else if (actionSelect == 6 || actionSelect == 1)
        {
            actionSelect = 2;
        }
        else
        {
            actionSelect = 0;
        }
        //------------------------------------------------//
        //Idle
        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
        }

        //MoveAttack1
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack1();
        }

        //MoveAttack
        else if (actionSelect == 2)
        {
            // Beyond 2 units the approach is handed to UpdateAction's moveAttack branch; within 2
            // units Attack2 plays at once.
            float dis2P = DistanceAbsX(AlertTarget.transform.position);
            if (dis2P > 2)
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, 0, Target.self, 0, 2, Action.moveAttack);
            }
            else
            {
                LookAtTarget(AlertTarget);
                SetTriggerAttack2();
            }
        }

        //HandAttack
        else if (actionSelect == 3)
        {
            SetTriggerSpell();
        }

        //JumpAttack
        else if (actionSelect == 4)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            SetTriggerJumpAttack();
        }

        //JumpJump 連續跳砸
        else if (actionSelect == 5)
        {
            Vector2 pos = AlertTarget.transform.position;

            // Appears one unit beside the player at ground height: with initPosition.x 10 and the
            // player at 7 (above 5), the boss lands at 6.
            if (pos.x > initPosition.x - 5)
            {
                transform.position = new Vector2(pos.x - 1, initPosition.y);
            }
            else
            {
                transform.position = new Vector2(pos.x + 1, initPosition.y);

            }
            LookAtTarget(AlertTarget);
            SetTriggerJumpJump();
        }

        else if (actionSelect == 6)
        {
            float dis2P = DistanceAbsX(AlertTarget.transform.position);
            // Far targets get a ground approach and near ones a jump; both hand over to
            // UpdateAction's attack branch.
            if (dis2P > 5)
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, 0, Target.self, 0, 0, Action.attack);
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2, Target.self, 4, 1, Action.attack);
            }
        }
    }

    public override void UpdateAction()
    {
        //------------------------------------------------//衝下來跳上去
        if (currentAction == Action.attack)
        {
            //第一步 衝刺攻擊
            if (actionStep == 0)
            {
                // The attack branch runs a dash, then a jump to actionPoint, then a straight fall
                // to actionPoint that ends in the Ground trigger; each arrival sets up the next
                // leg.
                bool arrive = DashTowardsPlayer(-2, 1.0f);
                if (arrive)
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 2, Target.self, 4, 1, Action.attack);
                }
            }
            //第二步 跳上去
            else if (actionStep == 1)
            {
                bool arrive = JumpTowardsV2(actionPoint, 1.0f);
                if (arrive)
                {
                    SetTriggerFall();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2, Target.self, -4, 2, Action.attack);
                }
            }
            else if (actionStep == 2)
            {
                bool arrive = StraightTowardsV2(actionPoint, 2.0f, 0f);
                if (arrive)
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
        //------------------------------------------------//衝下來停門口
        else if (currentAction == Action.moveAttack)
        {
            //第一步 衝刺攻擊
            if (actionStep == 0)
            {
                // Step 0 moves straight to actionPoint and ends in MoveAttack2; step 2 dashes at
                // the player and ends in Attack2.
                bool arrive = StraightTowardsV2(actionPoint, 1.0f, 0f);
                if (arrive)
                {
                    currentAction = Action.none;
                    SetTriggerMoveAttack2();
                }
            }
            else if (actionStep == 2)
            {
                bool arrive = DashTowardsPlayer(-1, 1.0f);
                if (arrive)
                {
                    currentAction = Action.none;
                    SetTriggerAttack2();
                }
            }
        }

        //------------------------------------------------//
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                bool arrive = StraightTowardsV2(actionPoint, 2.0f, 0f);
                if (arrive)
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
    }

    //=========================================覆蓋=============================================//
    public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, bool playDamageSE, bool playDamageVoice)
    {
        // A hit during the mask window deals no damage. The boss drops its action, closes the
        // mask, reappears 6 units above ground directly over the player, and calls
        // ResetAllTriggers before Spell1.
        if (DecAction && getDamageTrigger)
        {
            currentAction = Action.none;
            SetMask(false);
            transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 6);
            ResetAllTriggers();
            SetTriggerSpell1();
        }
        else
        {
            GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);
        }
    }

    //========================================functions==============================================//
    //透一片片
    void SetMask(bool on)
    {
        getDamageTrigger = on;
        spellMask.SetActive(on);
    }

    //========================================Animation==============================================//
    void AnimAttackFire(int i)
    {
        // Random.Range with int bounds excludes 4, so one of gunnerAttack[0..3] is used and the
        // array needs at least four entries. Two shots are placed mirror-wise at x ± (i*0.75 +
        // 0.25), 1.5 below the boss; i = 2 gives ±1.75.
        gunnerAttackP = gunnerAttack[UnityEngine.Random.Range(0, 4)];
        gunnerAttackP.transform.position = new Vector2((transform.position.x + i * 0.75f + 0.25f), transform.position.y - 1.5f);
        gunnerAttackP.Fire();
        gunnerAttackP = gunnerAttack[UnityEngine.Random.Range(0, 4)];
        gunnerAttackP.transform.position = new Vector2((transform.position.x - i * 0.75f - 0.25f), transform.position.y - 1.5f);
        gunnerAttackP.Fire();
    }

    void AnimAttackFireExit()
    {
        // Attack1 follows only when the player is more than 5 units away.
        float dis2P = DistanceAbsX(AlertTarget.transform.position);
        if (dis2P > 5)
        {
            LookAtTarget(AlertTarget);
            SetTriggerAttack1();
        }
    }

    void AnimAttack1Fire()
    {
        gunnerAttack1.Fire(isFacingRight, AlertTarget.transform);
    }

    void AnimMoveAttack1Exit()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.moveAttack, Target.self, 5, Target.self, 0, 0, Action.moveAttack);
    }

    //--------------對嘴--------------//
    void AnimSpellMask()
    {
        SetMask(true);
    }

    void AnimSpell1Exit()
    {
        SetTriggerFall();
        // The descent from the Spell1 height runs in UpdateAction's spell branch, which ends in
        // the Ground trigger.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0, Target.self, -6, 0, Action.spell);
    }

    //--------------炸地--------------//
    void AnimJumpAttack()
    {
        SetJumpAttack(true);
    }

    void SetJumpAttack(bool on)
    {
        // Timer 1 is rearmed on both calls, so the translucent state lasts until timer 1 next
        // reads 0 and AutoDecision switches it off.
        attackTimer[1] = attackSpeed[1];
        if (on)
            sprite.color = new Color(255, 255, 255, 0.5f);
        else
            sprite.color = new Color(255, 255, 255, 1);

        // The collider is off exactly while the jump-attack state is on.
        boxCollider2D.enabled = !on;
        jumpAttackTime = on;
    }

    //=========================================IntroAndDeath=============================================//

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBGM("LottaFeroce");
        SetTriggerIntro();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(55);
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBGM("diavolo1");
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(57);
        transform.position = new Vector2(transform.position.x, initPosition.y);
        // deathP is 10 units right of the spawn point, and the boss turns toward it before RunAway
        // starts.
        deathP = new Vector2(initPosition.x + 10, initPosition.y);
        LookAtVector2(deathP);
        StartCoroutine(RunAway());

        // goAhead is optional, but MapColliderV is used without a check and must be assigned.
        if (goAhead != null)
        {
            goAhead.AnimOn();
        }
        MapColliderV.SetActive(false);
    }
}

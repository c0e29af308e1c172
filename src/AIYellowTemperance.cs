/*
 * Drives a boss whose second phase adds an MP-gated spell and a timed jump attack. AutoDecision
 * handles the one-time switch at half HP, then picks moves in priority order: spell when MP is
 * full, jump attack when its cooldown flag allows, otherwise alternating ranged and melee moves.
 * UpdateAction walks each multi-step move. The Anim* handlers fire the gunners and open or close
 * the spell window. While that window is open, GetDamage sends damage to MP instead of HP, and
 * emptying the MP ends the spell early.
 */
using UnityEngine;

public class
    AIYellowTemperance : AI //这个脚本只管黄之节
{
    [Header("YellowTemperance")]
    [SerializeField] private AudioClip[] bossSE;

    [SerializeField] private AudioClip[] bossAction;
    [SerializeField] private BossMP bossMP;
    [SerializeField] private GunnerVelocity gunnerAttack;
    [SerializeField] private DamagerKnockback[] damagerMoveAttack;
    [SerializeField] private GunnerVelocity gunnerJumpAttack;
    [SerializeField] private GunnerPosition gunnerSpell;
    /// <summary>
    /// Fixed world points for the jump attack: the entry position, then a straight pass to [1],
    /// then a jump down to [2].
    /// </summary>
    private Vector2[] jumpAttackPoints = new Vector2[3];
    private Vector2[] spellPoints = new Vector2[2];

    private void Start()
    {
        GetCharID();
        // Sets a 15-second cooldown wait for the jump attack, used by the Spell0CD coroutine.
        WaitForSecondsSpell0CD = new WaitForSeconds(15f);
        jumpAttackPoints[0] = new Vector2(-2f, 10);
        jumpAttackPoints[1] = new Vector2(27, 10f);
        jumpAttackPoints[2] = new Vector2(23, 4f);
    }

    public override void AutoDecision()
    {
        if (!DecAction) return;

        // 血量降到一半时进入二阶段，降低追踪灵敏度
        if (CurrentHP <= MaximumHP * 0.5f && currentState == 0)
        {
            // The phase switch spends this decision: actionSelect -1 matches no move, so only the
            // intro plays. At the next alternation -1 turns into 0.
            currentState = 1;
            SetTriggerIntro1();
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(40);
            SetFloatState(1f);
            actionSelect = -1;
            gunnerAttack.raycastAccurate = 5;
            gunnerJumpAttack.raycastAccurate = 5;
        }
        else if (currentState == 1 && bossMP.MaxMP())
        {
            // Full MP takes priority over every other choice in phase 1.
            actionSelect = 4;
        }
        else if (currentState == 1 && spell0CD)
        {
            // Starts the cooldown and picks the jump attack. Later decisions fall through to the
            // 0/1 alternation until spell0CD is true again.
            StartCoroutine(Spell0CD());
            actionSelect = 2;
        }
        else actionSelect = actionSelect == 0 ? 1 : 0;

        if (actionSelect == 0)
        {
            // Ranged move: the boss jumps to offset (3, 5), fires through AnimAttack, then drops
            // back by (3, -5) in attack step 1 and goes idle.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 3, Target.self, 5, 0,
                Action.attack);
        }
        else if (actionSelect == 1) //对巫妖的操作：移动攻击
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 3)
            {
                LookAtTarget(AlertTarget);
                // The boss faces the target before the knockback is set, so the sign follows the
                // new facing: +1 and +2 when facing right, -1 and -2 when facing left.
                damagerMoveAttack[0].SetKnockbackX(isFacingRight ? 1 : -1);
                damagerMoveAttack[1].SetKnockbackX(isFacingRight ? 2 : -2);
                SetTriggerMoveAttack();
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, 0, Target.self,
                    0, 0, Action.moveAttack);
            }
        }
        else if (actionSelect == 2) //第二阶段时，操作：接近目标跳跃，执行巫妖形态
        {
            // Leaps 15 up. Step 0 then teleports the boss to jumpAttackPoints[0] to begin the
            // fixed path.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 0, Target.self, 15, 0,
                Action.jumpAttack);
        }
        //对巫妖的操作：四柱展开
        else if (actionSelect == 4)
        {
            // MP regeneration is paused for the whole spell and restarted only when the MP is
            // drained to 0 in GetDamage.
            bossMP.SetRegening(false);
            LookAtTarget(AlertTarget);
            // Two spawn points, 1 unit either side of the boss and 0.5 below it.
            spellPoints[0] = new Vector2(transform.position.x - 1, transform.position.y - 0.5f);
            spellPoints[1] = new Vector2(transform.position.x + 1, transform.position.y - 0.5f);
            SetTriggerSpell();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack) //与猎犬形态有关：远程弹道攻击
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.attack, Target.self, 3, Target.self, -5, 1,
                        Action.attack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.moveAttack) //与狐狸形态有关：只有水平距离3单位近战攻击
        {
            // Runs after the approach move. The knockback is set again here because the boss's
            // facing may have changed during the dash.
            if (DashTowardsPlayer(-1, 1))
            {
                currentAction = Action.none;
                damagerMoveAttack[0].SetKnockbackX(isFacingRight ? 1 : -1);
                damagerMoveAttack[1].SetKnockbackX(isFacingRight ? 2 : -2);
                SetTriggerMoveAttack();
            }
        }
        else if (currentAction == Action.jumpAttack) //与巫妖形态有关：跳跃弹道攻击
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    currentAction = Action.none;
                    // Teleports to the first point, then travels straight to [1] in step 1 and
                    // jumps to [2] in step 2 before going idle.
                    base.transform.position = jumpAttackPoints[0];
                    ActionMoveTowardsV2(jumpAttackPoints[1], Action.jumpAttack, jumpAttackPoints[1], 1,
                        Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0))
                {
                    ActionMoveTowardsV2(jumpAttackPoints[2], Action.jump, jumpAttackPoints[2], 2,
                        Action.jumpAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    ActionToIdle();
                }
            }
        }
    }

    public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType,
        bool playDamageSE, bool playDamageVoice)
    {
        // 施法期间受到的伤害只扣除MP
        if (getDamageTrigger)
        {
            // Example: with 30 MP, a hit for 10 leaves 20 MP and deals no HP damage.
            PersistentSingleton<SoundManager>.Instance.PlaySE(this.damageSfx, this.transform.position);
            bossMP.UpdataMP(-1 * dmg);

            // 如果mp==0，那么触发脆弱状态结束
            if (bossMP.GetCurrentMP() == 0)
            {
                // Closes the spell window early and clears any pending triggers so the spell
                // cannot continue after Idle.
                getDamageTrigger = false;
                ResetAllTriggers();
                bossMP.SetRegening(true);
                SetTriggerIdle();
            }
        }
        else
            GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);
    }

    private void AnimAttack()
    {
        gunnerAttack.Fire(isFacingRight);
    }

    private void AnimJumpAttack()
    {
        gunnerJumpAttack.Fire(isFacingRight);
    }

    private void AnimSpell()
    {
        gunnerSpell.transform.position = spellPoints[0];
        // Fires from spellPoints[0] only, the point 1 unit left of where the spell was started.
        gunnerSpell.Fire(true);
    }

    private void AnimSpellEnter()
    {
        // Opens the window in which GetDamage redirects damage to MP. AnimSpellExit closes it when
        // the spell ends normally.
        getDamageTrigger = true;
    }

    private void AnimSpellExit()
    {
        getDamageTrigger = false;
    }

    public override void BossIntroEnter()
    {
        base.SetTriggerIntro();
        // charID 0 gets its own intro clip and dialogue 42. Every other ID only plays the default
        // clip.
        switch (charID)
        {
            case 0:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
                Singleton<DialogueBox>.Instance.StartDialogue(42);
                break;
            default:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                break;
        }
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        // Only the y position is reset to the floor. Unlike the other boss, this one does not run
        // off.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
}

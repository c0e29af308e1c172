/*
 * Runs a boss that loops four attacks and switches once to a summoning spell when HP drops below
 * half. It can also counter hits during a window opened by animation events. For range-dependent
 * attacks, AutoDecision either fires the trigger in place or starts an approach whose follow-up
 * action UpdateAction finishes. GetDamage replaces damage with a knockback counter while that
 * window is open and the boss faces the alert target. Deathrattle drops the boss to its starting
 * height, starts the escape coroutine, destroys the summon and disables MapColliderV.
 */
using UnityEngine;

public class AIYoshikageKira : AI
{
    #region Sound

    [Header("YoshikageKira")]
    [SerializeField] private AudioClip[] bossSE;

    #endregion

    #region Attack

    [SerializeField] private Damager damagerAttack;
    [SerializeField] private GunnerVelocity gunnerMoveAttack;
    [SerializeField] private DamagerCatch jumpAttackCatch;
    [SerializeField] private GunnerPosition gunnerBomb;
    [SerializeField] private DamagerKnockback damagerJumpJump;
    [SerializeField] private GameObject sheerHeartAttack;
    [SerializeField] private GoAhead goAhead;
    [SerializeField] private GameObject MapColliderV;

    #endregion

    #region Spell

    private GameObject summon;
    private Vector2[] spellV2 = { new Vector2(25, 4), new Vector2(25, 25) };

    #endregion

    /// <summary>
    /// Only BossIntroEnter sets this, and only when charID is 0. The first decision after HP falls
    /// below 99% then plays a sound and a dialogue once and clears the flag.
    /// </summary>
    private bool jot99 = false;

    private void Start()
    {
        GetCharID();
    }

    public override void AutoDecision()
    {
        if (!DecAction) return;

        #region State

        // Both HP checks run before the attack cycle advances. The 99% check does not depend on
        // the phase.
        if (CurrentHP < MaximumHP * 0.99f && jot99)
        {
            jot99 = false;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(176);
        }
        // Runs only once, since currentState leaves 0. It forces action 4, the spell, instead of
        // advancing the cycle.
        if (CurrentHP < MaximumHP * 0.5f && currentState == 0)
        {
            currentState = 1;
            actionSelect = 4;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(179);
            PersistentSingleton<SoundManager>.Instance.PlayBGM("SecondBomb1");
        }
        else
        {
            // The cycle runs 0 -> 1 -> 2 -> 3 -> 0. After the spell (4) it falls through to 0.
            if (actionSelect == 0) actionSelect = 1;
            else if (actionSelect == 1) actionSelect = 2;
            else if (actionSelect == 2) actionSelect = 3;
            else actionSelect = 0;
        }

        #endregion

        #region Action

        if (actionSelect == 0)
        {
            // Within 4 units on x the attack starts in place. Otherwise the boss moves to an
            // offset from the alert target with Action.attack queued, and UpdateAction completes
            // it.
            if (DistanceAbsX(AlertTarget.transform.position) < 4) //範圍內
            {
                LookAtTarget(AlertTarget);
                SetTriggerAttack();
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, -2, Target.self, 0, 0, Action.attack);
            }
        }
        else if (actionSelect == 1)
        {
            // Here the test is reversed. Closer than 2 units, the boss first jumps to a point
            // offset from itself and UpdateAction chains a second jump before moveAttack. Farther
            // away, it fires at once.
            if (DistanceAbsX(AlertTarget.transform.position) < 2) //範圍內
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -3, Target.self, 2, 0, Action.moveAttack);
            }
            else
            {
                LookAtTarget(AlertTarget);
                SetTriggerMoveAttack();
            } 
        }
        else if (actionSelect == 2)
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 4) //範圍內
            {
                LookAtTarget(AlertTarget);
                SetTriggerJumpAttack();
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, -2, Target.self, 0, 0, Action.jumpAttack);
            }
        }
        else if (actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            SetTriggerJumpJump();
        }
        else if(actionSelect == 4)
        {
            // Walks to spellV2[0]. UpdateAction then teleports the boss to spellV2[1] to cast.
            ActionMoveTowardsV2(spellV2[0], Action.move, spellV2[0], 0, Action.spell);
        }

        #endregion
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                // When DashTowardsPlayer returns true, currentAction is cleared first, so the
                // trigger is not fired again on the next frame.
                if (DashTowardsPlayer(-2, 1))
                {
                    currentAction = Action.none;
                    SetTriggerAttack();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // After the first jump lands, a second jump is queued from the landing spot,
                    // still as moveAttack.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -3, Target.self, -2, 1, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    SetTriggerMoveAttack();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(-2, 1))
                {
                    currentAction = Action.none;
                    SetTriggerJumpAttack();
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                    // Casts from spellV2[1]. AnimSpellExit later returns the boss to spellV2[0].
                    transform.position = spellV2[1];
                    SetTriggerSpell();
                }
            }
        }
    }

    public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, bool playDamageSE, bool playDamageVoice)
    {
        // A counter needs three things: decisions allowed, the window opened by AnimJumpJumpEnter,
        // and the boss facing the alert target.
        if (DecAction)
            if (getDamageTrigger && IsFacingV2(AlertTarget.transform.position))
            {
                // Clearing the window makes one hit produce one counter. Returning early skips
                // GetDamageBase, so the hit does no damage.
                currentAction = Action.none;
                getDamageTrigger = false; //取消 get damage animation
                ResetAllTriggers();
                // Knockback is +10 when facing right and -10 when facing left. It is read before
                // LookAtTarget turns the boss.
                damagerJumpJump.SetKnockbackX(isFacingRight ? 10 : -10); //設定反擊反方向
                LookAtTarget(AlertTarget);
                SetTriggerJumpJump1();
                return;
            }
        GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);
    }

    #region Animation

    private void AnimAttackClear()
    {
        damagerAttack.ClearIgnoreList();
    }

    private void AnimMoveAttackFire()
    {
        float dis = DistanceAbsX(AlertTarget.transform.position);
        // Closer targets get steeper angles: under 4 units 85, under 7 units 75, otherwise 60. For
        // example, a target 5 units away gets 75.
        if (dis < 4)
        {
            gunnerMoveAttack.shootAngle = 85;
        }
        else if (dis < 7)
        {
            gunnerMoveAttack.shootAngle = 75;
        }
        else
        {
            gunnerMoveAttack.shootAngle = 60;
        }
        gunnerMoveAttack.Fire(isFacingRight, null);
    }

    private void AnimJumpAttackCheck()
    {
        if (jumpAttackCatch.GetCatch())
        {
            SetTriggerJumpAttack1();
        }
        // The catch flag is cleared whether or not it fired, so it cannot carry into the next jump
        // attack.
        jumpAttackCatch.SetCatch(false);
    }
    
    private void AnimJumpAttackBomb()
    {
        // Moves the bomb gunner onto the target's current position before firing.
        gunnerBomb.transform.position = AlertTarget.transform.position;
        gunnerBomb.Fire(true, null);
    }

    private void AnimJumpJumpEnter()
    {
        // Opens the counter window that GetDamage checks. AnimJumpJumpExit closes it.
        getDamageTrigger = true;
    }

    private void AnimJumpJumpExit()
    {
        getDamageTrigger = false;
    }

    private void AnimSpellSummon()
    {
        // Keeps a single summon: a new one is made only while summon is null, placed at
        // spellV2[0], and Rebirth is called on it.
        if (summon != null) return;
        summon = Instantiate(sheerHeartAttack, spellV2[0], Quaternion.identity);
        summon.GetComponent<AISheerHeartAttack>().Rebirth();
    }

    private void AnimSpellExit()
    {
        transform.position = spellV2[0];
    }

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBGM("Killer");
        SetTriggerIntro();

        // charID 0 plays its own intro line and arms jot99. Any other id plays the default line.
        switch (charID)
        {
            case 0:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
                Singleton<DialogueBox>.Instance.StartDialogue(175);
                jot99 = true;
                break;
            default:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                Singleton<DialogueBox>.Instance.StartDialogue(170);
                break;
        }
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBGM("KosakuKawajiri1");
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        Singleton<DialogueBox>.Instance.StartDialogue(181);

        #region 逃跑進入點

        transform.position = new Vector2(transform.position.x, initPosition.y); //防止掛空
        // deathP is 10 units right of initPosition at the same height, and the boss faces it
        // before RunAway starts.
        deathP = new Vector2(initPosition.x + 10, initPosition.y);
        LookAtVector2(deathP);
        StartCoroutine(RunAway());

        #endregion

        Destroy(summon);

        // goAhead is optional and is only called when assigned.
        if (goAhead != null)
            goAhead.AnimOn();
        MapColliderV.SetActive(false);

    }

    #endregion
}

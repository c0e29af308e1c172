/*
 * Drives a melee boss that alternates a shielded dash and a jump attack, swings when the target is
 * close and a cooldown allows, and casts a spell once, when HP first falls below half.
 * AutoDecision picks the move and starts its animation. The Anim methods, not called inside the
 * class, set up the movement that UpdateAction then steps through by actionStep. GetDamage reads
 * getDamageTrigger, which the dash sets and its endings clear.
 */
using UnityEngine;

public class AIPolnareff : AI
{
    [Header("Polnareff")]
    [SerializeField]
    private AudioClip[] bossSE;
    [SerializeField]
    private Damager damagerAttack;
    [SerializeField]
    private GunnerPosition gunnerDash;
    [SerializeField]
    private GunnerVelocity gunnerSpell;
    /// <summary>
    /// Spell positions: where the boss jumps to, where it reappears to cast, and where it lands
    /// afterwards.
    /// </summary>
    private Vector2[] spellPoint = new Vector2[3]
    {
        new Vector2(35f,12f),
        new Vector2(28f,24f),
        new Vector2(28f,4f),
    };
    /// <summary>
    /// Alternates the fallback choice between the dash (true) and the jump attack (false); starting
    /// true makes the dash come first.
    /// </summary>
    private bool MAorJA = true;
    private void Start()
    {
        GetCharID();
        WaitForSecondsSpell0CD = new WaitForSeconds(2);
    }

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // The phase change sets currentState at once, so the spell is chosen only once. The close
        // swing needs the target within 3.5 units horizontally and spell0CD set, and starts
        // Spell0CD as it is chosen.
        if (HpLessThan(0.5f) && currentState == 0)
        {
            currentState = 1;

            actionSelect = 4;
        }
        else if (DistanceAbsX(AlertTarget.transform.position) < 3.5 && spell0CD)
        {
            StartCoroutine(Spell0CD());
            actionSelect = 0;
        }
        else
        {
            if (MAorJA)
            {
                actionSelect = 1;
            }
            else
            {
                actionSelect = 2;
            }
            MAorJA = !MAorJA;
        }
        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
            // While this is set, GetDamage shields frontal hits; both endings of the dash in
            // UpdateAction clear it.
            getDamageTrigger = true;
        }
        else if (actionSelect == 2)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2, Target.self, 3, 0, Action.jumpAttack);
        }
        else if (actionSelect == 4)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            SetTriggerSpell();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                // Step 0 is the dash used when the boss faces the target and step 1 the straight
                // run when it does not; AnimMoveAttack picks which.
                if (DashTowardsPlayer(2, 1.5f))
                {
                    currentAction = Action.none;
                    getDamageTrigger = false;
                    SetTriggerRoll();                    
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1.5f))
                {
                    currentAction = Action.none;
                    getDamageTrigger = false;
                    SetTriggerRoll();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                // Jump attack: a jump to the point set in AutoDecision, then a straight run whose
                // offset is 8 before the phase change and 12 after, then a short jump, then a
                // roll.
                if (JumpTowardsV2(actionPoint))
                {
                    if (currentState == 0)
                    {
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 8, Target.self, 0, 1, Action.jumpAttack);
                    }
                    else
                    {
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 12, Target.self, 0, 1, Action.jumpAttack);
                    }
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1.5f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 2, Target.self, -3, 2, Action.jumpAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    currentAction = Action.none;
                    SetTriggerRoll();
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    currentAction = Action.none;
                    // After jumping to (35,12) the boss reappears at (28,24) to cast.
                    transform.position = spellPoint[1];
                    LookAtTarget(AlertTarget);
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
                    SetTriggerSpell1();
                }
            }
        }
    }

    public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, bool playDamageSE, bool playDamageVoice)
    {
        // A hit under 15 damage from in front during the dash only plays the shield sound and
        // deals nothing; any other hit goes to GetDamageBase.
        if (DecAction && getDamageTrigger && IsFacingV2(attackerV2) && dmg < 15)
        {
            PlaySeShield();
        }
        else
        {
            GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);
        }
    }

    private void AnimAttack()
    {
        damagerAttack.ClearIgnoreList();
    }
    private void AnimMoveAttack()
    {
        gunnerDash.Fire(isFacingRight, null);
        if (IsFacingV2(AlertTarget.transform.position))
        {
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 2, Target.self, 0, 0, Action.moveAttack);
        }
        else
        {
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 4, Target.self, 0, 1, Action.moveAttack);
        }
    }
    private void AnimSpell_0()
    {
        ActionMoveTowardsV2(spellPoint[0], Action.jump, spellPoint[0], 0, Action.spell);
    }
    private void AnimSpell_1()
    {
        // The spell ends by teleporting to (28,4) and going idle.
        transform.position = spellPoint[2];
        ActionToIdle();
    }
    private void AnimSpellFire(int i)
    {
        // Each call places the spell gunner at the boss's x and y + i − 20: with the boss at
        // (28,24) and i = 3 it fires from (28,7).
        gunnerSpell.transform.position = new Vector2(transform.position.x, transform.position.y+i-20);
        gunnerSpell.Fire(isFacingRight, null);
    }
    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        // charID 3 gets its own sound and dialogue 67; every other id gets dialogue 65.
        switch (charID)
        {
            case 3:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
                Singleton<DialogueBox>.Instance.StartDialogue(67);
                break;
            default:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                Singleton<DialogueBox>.Instance.StartDialogue(65);
                break;
        }
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        // Only y is reset, to the starting height, keeping the boss's current x.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
}

/*
 * Runs a boss that alternates two moves. AutoDecision picks the next move and starts it,
 * UpdateAction advances the current movement one step at a time, and AnimSpellExit continues the
 * spell once it plays. actionSelect, spellType and attackTimes are shared between them, so the
 * choice made in AutoDecision decides which branch UpdateAction and AnimSpellExit take. GetDamage
 * is replaced, so a hit only plays the shield sound and briefly slows movement.
 */
using UnityEngine;
using UnityEngine.UI;

public class AISheerHeartAttack : AI
{
    [Header("SheerHeartAttack")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private GunnerPosition gunnerBomb;
    private int spellType;
    private int attackTimes = 0;
    private void Start()
    {
        getDamageTrigger = true;
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // With attackTimes starting at 0, the pattern is attack, attack, spell, then repeats. The
        // first two calls raise attackTimes to 1 and 2 and choose 0. The third call sees 0 and 2,
        // resets the count and chooses 1. The call after a spell takes the else branch again.
        if (actionSelect == 0 && attackTimes==2)
        {
            attackTimes = 0;
            actionSelect = 1;
        }
        else
        {
            attackTimes++;
            actionSelect = 0;
        }
        if (actionSelect == 0)
        {
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.attack, Target.self, 5, Target.self, 0, 0, Action.attack);
        }
        else if(actionSelect==1)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
            // Within 2 units on x, the spell fires in place with spellType 0. Otherwise spellType
            // 1 makes the boss first travel to the target through the spell steps below.
            if (DistanceAbsX(AlertTarget.transform.position) < 2)
            {
                spellType = 0;
                SetTriggerSpell();
            }
            else
            {
                spellType = 1;
                ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.move, Target.alertTarget, 0, Target.self, 0, 0, Action.spell);
            }
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                // Step 0 runs to actionPoint. On arrival, the next point is 2 units off the target
                // when facing it, or 5 units off the boss's own position when not, and the call
                // names step 1.
                if (DecTowardsV2(actionPoint, moveSpeed, moveSpeed * 1.5f))
                {
                    if (IsFacingV2(AlertTarget.transform.position))
                    {
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.alertTarget, 2, Target.self, 0, 1, Action.attack);
                    }
                    else
                    {

                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, 0, 1, Action.attack);
                    }
                }
            }
            else if (actionStep == 1)
            {
                if (DecTowardsV2(actionPoint, moveSpeed * 1.5f, moveSpeed))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(0, 1.5f))
                {
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 1, Target.self, 2, 1, Action.spell);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    SetTriggerSpell();
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                }
            }
        }
    }


    public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, bool playDamageSE, bool playDamageVoice)
    {
        // dmg is never used here, and no base GetDamage is called.
        PlaySeShield();
        SetMoveSpeedDur(0.5f, 0.2f);      
    }

    private void AnimSpellExit()
    {
        gunnerBomb.Fire(true, null);
        // Only the travelling form (spellType 1) hops back afterward, through spell step 2.
        if (spellType == 1)
        {
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 2, Target.self, -2, 2, Action.spell);
        }        
    }
    private void AnimSpellExitAudio()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
    }
}

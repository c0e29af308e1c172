/*
 * Drives a second boss whose guard depends on a mana bar instead of hit size or direction.
 * AutoDecision rotates through a fixed cycle of moves, inserting a spell whenever the cooldown
 * flag is up and the previous choice was not a spell, and UpdateAction advances each move's steps.
 * While getDamageTrigger is set every hit is absorbed and drains MP by its damage; when MP reaches
 * zero the boss counterattacks and the spell cooldown starts. Animation-event methods reposition
 * the boss, chain further steps and refill MP.
 */
using System;
using UnityEngine;

public class AITomiokaGiyuu : AI
{
    [Header("AITomiokaGiyuu")]
    [SerializeField]
    private AudioClip[] hpAudio; 
    
    [SerializeField]
    private BossMP bossMP;

    /// <summary>
    /// Set when the spell was the last choice so two spells are never picked back to back.
    /// </summary>
    private bool preSpell;

    public AudioClip[] guardSE;

    public GunnerPosition guardEffect;

    public Animator shake;

    [SerializeField]
    private DamagerKnockback damagerAttack;

    [SerializeField]
    private DamagerKnockback damagerJumpAttack;

    public GunnerPosition moveEffect;

    private void Start()
    {
        this.WaitForSecondsSpell0CD = new WaitForSeconds(8f);
    }

    public override void AutoDecision()
    {
        if (!this.DecAction)
        {
            return;
        }
        if (base.CurrentHP < base.MaximumHP * 0.7f && this.currentState == 0)
        {
            this.currentState = 1;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.hpAudio[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(0);
        }
        else if (base.CurrentHP < base.MaximumHP * 0.4f && this.currentState == 1)
        {
            this.currentState = 2;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.hpAudio[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(1);
        }
        // With the cooldown flag up the spell is chosen; on the next call preSpell makes the chain
        // fall to the last branch, since actionSelect 4 matches none of the others, so the
        // rotation resumes at 0. The normal order is 0, 3, 1, 2, 0.
        if (this.spell0CD && !preSpell)
        {
            preSpell = true;
            this.actionSelect = 4;
        }
        else if (this.actionSelect == 0)
        {
            preSpell = false;
            this.actionSelect = 3;
        }
        else if (this.actionSelect == 3)
        {
            preSpell = false;
            this.actionSelect = 1;
        }
        else if (this.actionSelect == 1)
        {
            preSpell = false;
            this.actionSelect = 2;
        }
        else
        {
            preSpell = false;
            this.actionSelect = 0;
        }
        if (this.actionSelect == 0)
        {
            // Attacks on the spot within 2 units on X; otherwise fires the move effect and dashes
            // to 2 units from the target before attacking in step 0 of the move attack.
            if (base.DistanceAbsX(this.AlertTarget.transform.position) < 2f)
            {
                base.LookAtTarget(this.AlertTarget);
                this.SetTriggerAttack1();
            }
            else
            {
                this.moveEffect.Fire(this.isFacingRight);
                base.ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.move, AI.Target.alertTarget, 2f, AI.Target.self, 0f, 0, AI.Action.moveAttack);
            }
            return;
        }
        if (this.actionSelect == 1)
        {
            this.SetTriggerMove1();
            return;
        }
        if (this.actionSelect == 2)
        {
            // Hops back 2 and up 2, then step 1 comes down 2 more and lands into the jump attack.
            base.ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, -2f, AI.Target.self, 2f, 0, AI.Action.jumpAttack);
            return;
        }
        if (this.actionSelect == 3)
        {
            // Two back hops of 4 units each, up 4 and down 4, ending in the JumpJump animation.
            base.ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, -4f, AI.Target.self, 4f, 0, AI.Action.jumpJump);
            return;
        }
        if (this.actionSelect == 4)
        {
            base.LookAtTarget(this.AlertTarget);
            this.SetTriggerSpell();
            // Guarding is switched on for the spell; only a hit that empties MP turns it off again
            // in the code shown.
            this.getDamageTrigger = true;
        }
    }

    public override void UpdateAction()
    {
        if (this.currentAction == AI.Action.guard)
        {
            if (base.StraightTowardsV2(this.actionPoint, 0.1f, 0f))
            {
                this.currentAction = AI.Action.none;
                return;
            }
        }
        else if (this.currentAction == AI.Action.attack)
        {
            if (base.StraightTowardsV2(this.actionPoint, 1.5f, 0f))
            {
                this.currentAction = AI.Action.none;
                return;
            }
        }
        else if (this.currentAction == AI.Action.moveAttack)
        {
            if (this.actionStep == 0)
            {
                // DashTowardsPlayer returning true ends the dash, the boss faces the target and
                // swings.
                if (this.DashTowardsPlayer(0, 1.5f))
                {
                    base.LookAtTarget(this.AlertTarget);
                    this.currentAction = AI.Action.none;
                    this.SetTriggerAttack1();
                    return;
                }
            }
            else if (this.actionStep == 1 && base.StraightTowardsV2(this.actionPoint, 1f, 0f))
            {
                this.currentAction = AI.Action.none;
                return;
            }
        }
        else if (this.currentAction == AI.Action.jumpAttack)
        {
            if (this.actionStep == 0)
            {
                if (base.JumpTowardsV2(this.actionPoint, 1f))
                {
                    base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, -2f, AI.Target.self, -2f, 1, AI.Action.jumpAttack);
                }
            }
            else if (this.actionStep == 1 && base.JumpTowardsV2(this.actionPoint, 1f))
            {
                this.currentAction = AI.Action.none;
                // Knockback direction follows the facing at landing: +5 right, -5 left.
                this.damagerJumpAttack.SetKnockbackX(this.isFacingRight ? 5 : -5);
                this.SetTriggerJumpAttack();
            }
            // Steps 2 and 3 are reached through AnimJumpAttackJump: up 6 and forward 1, then down
            // 6 and forward 1 into the second jump attack animation.
            if (this.actionStep == 2 && base.JumpTowardsV2(this.actionPoint, 1f))
            {
                base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.jump, AI.Target.self, 1f, AI.Target.self, -6f, 3, AI.Action.jumpAttack);
            }
            if (this.actionStep == 3 && base.JumpTowardsV2(this.actionPoint, 1f))
            {
                this.currentAction = AI.Action.none;
                this.SetTriggerJumpAttack1();
                return;
            }
        }
        else if (this.currentAction == AI.Action.jumpJump)
        {
            if (this.actionStep == 0)
            {
                if (base.JumpTowardsV2(this.actionPoint, 1f))
                {
                    base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, -4f, AI.Target.self, -4f, 1, AI.Action.jumpJump);
                    return;
                }
            }
            else if (base.JumpTowardsV2(this.actionPoint, 1f))
            {
                this.currentAction = AI.Action.none;
                this.SetTriggerJumpJump();
            }
        }
    }

    public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, bool playDamageSE, bool playDamageVoice)
    {
        if (this.DecAction && this.getDamageTrigger)
        {
            // Any guarded hit cancels the running move before the guard step is set below.
            this.currentAction = AI.Action.none;
            int guardIndex = UnityEngine.Random.Range(0, 2);
            PersistentSingleton<SoundManager>.Instance.PlaySE(this.guardSE[guardIndex], base.transform.position);
            // MP drops by the damage; only a reading of exactly zero triggers the counterattack.
            this.bossMP.UpdataMP(-1 * dmg);
            if (this.bossMP.GetCurrentMP() == 0)
            {                
                StartCoroutine(Spell0CD());
                this.getDamageTrigger = false;
                // Queued triggers are cleared so the counterattack is not overridden by a pending
                // animation.
                this.ResetAllTriggers();
                // The counter knocks back three times harder than the jump attack, +15 or -15 by
                // facing.
                this.damagerAttack.SetKnockbackX(this.isFacingRight ? 15 : -15);
                this.SetTriggerAttack();
            }
            else if (guardIndex == 0)
            {
                this.SetTriggerGuard();
            }
            else
            {
                this.SetTriggerGuard1();
            }
            this.shake.SetTrigger("Shake");
            // Every guarded hit, counter or not, slides the boss 0.1 units as a guard step.
            base.ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, -0.1f, AI.Target.self, 0f, 0, AI.Action.guard);
            base.CameraShake(0.2f, 0.05f);
            this.guardEffect.Fire(this.isFacingRight);
        }
        else
        {
            base.GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);
        }
    }

    private void AnimAttack_1()
    {
        base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 6f, AI.Target.self, 0f, 0, AI.Action.attack);
    }

    private void AnimAttack1Move()
    {
        base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 2f, AI.Target.self, 0f, 1, AI.Action.moveAttack);
    }

    private void AnimMoveY20()
    {
        // Parks the boss 20 units above its start position, out of the arena.
        base.transform.position = new Vector2(this.initPosition.x, this.initPosition.y + 20f);
    }

    private void AnimMove1Exit()
    {
        // Puts the boss on the floor directly under the target's X.
        base.transform.position = new Vector2(this.AlertTarget.gameObject.transform.position.x, this.initPosition.y);
    }

    private void AnimJumpAttackExit()
    {
        // Lands 1 unit ahead of where the player faces, kept within 19 left and 4 right of the
        // start: start x 10, player at 15 facing right gives 16, clamped to 14.
        float landingX = this.AlertTarget.gameObject.transform.position.x;
        landingX = (this.AlertTarget.GetComponent<PlayerControl>().isFacingRight ? (landingX + 1f) : (landingX - 1f));
        landingX = Mathf.Clamp(landingX, this.initPosition.x - 19f, this.initPosition.x + 4f);
        base.transform.position = new Vector2(landingX, this.initPosition.y);
        base.LookAtTarget(this.AlertTarget);
    }

    private void AnimJumpAttackJump()
    {
        base.ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 1f, AI.Target.self, 6f, 2, AI.Action.jumpAttack);
    }

    private void AnimJumpJumpExit()
    {
        float landingX = base.transform.position.x;
        // Moves 15 along the facing with the same clamp: start 0, at -10 facing left gives -25,
        // clamped to -19.
        landingX = (this.isFacingRight ? (landingX + 15f) : (landingX - 15f));
        landingX = Mathf.Clamp(landingX, this.initPosition.x - 19f, this.initPosition.x + 4f);
        base.transform.position = new Vector2(landingX, this.initPosition.y);
        base.LookAtTarget(this.AlertTarget);
    }

    private void AnimSpellMpRegen()
    {
        // Each spell animation event refills 10 MP.
        this.bossMP.UpdataMP(10);
    }

    public override void Deathrattle()
    {
        // Reads clip 3, so hpAudio needs at least four entries.
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.hpAudio[3]);
        Singleton<DialogueBox>.Instance.StartDialogue(4);
        base.transform.position = new Vector2(base.transform.position.x, this.initPosition.y);
    }

    public override void BossIntroEnter()
    {
        this.SetTriggerIntro();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.hpAudio[2]);
        Singleton<DialogueBox>.Instance.StartDialogue(5);
    }
}

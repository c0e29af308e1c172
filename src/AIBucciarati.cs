/*
 * Runs a boss in HP phases that alternates movement steps in UpdateAction with animation
 * callbacks. Most of its attacks leave through an off-court point and reappear beside the player
 * after a delay. BossIntroEnter opens the fight: two seconds later it enables decisions and drops
 * the boss to the ground, where landing sets initPosition, the height every reappearance uses.
 * AutoDecision advances phases and rotates through actions. The dash callbacks read actionSelect
 * to choose where the boss reappears and what it does next. A vertical and a horizontal sticky
 * line are resized from the boss position on each frame they are shown.
 */
using UnityEngine;

public class AIBucciarati : AI
{
    [Header("AIBucciarati")]
    [SerializeField]
    private Transform offcourt;

    [SerializeField]
    private AudioClip[] bossSE;

    [SerializeField]
    private AudioClip[] bossAttack;

    [SerializeField]
    private AudioClip[] bossMoveAttack;

    [SerializeField]
    private AudioClip bossSpell;

    [Header("Sticky")]
    [SerializeField]
    private AudioClip sticky;

    [SerializeField]
    private GameObject Sticky;

    [SerializeField]
    private GameObject StickyH;

    /// <summary>
    /// Four renderers: [0] and [1] split the vertical line, and [2] and [3] split the horizontal
    /// one.
    /// </summary>
    [SerializeField]
    private SpriteRenderer[] StickySpriteRenderer;

    [Header("skill")]
    [SerializeField]
    private Damager[] damagerAttack;

    [SerializeField]
    private DamagerKnockback damagerAttackAir1;

    /// <summary>
    /// Counts attack exits in the double dash attack.
    /// </summary>
    private int attack1Times;

    [SerializeField]
    private GunnerPosition gunnerImpact;

    [SerializeField]
    private DamagerCatch damagerCatch;

    private void Start()
    {
        // Starts the entrance jump animation.
        SetTriggerJump();
    }

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // One phase per call: below 80% moves to phase 1, and below 50% then moves to phase 2,
        // which also sets the float state to 1.
        if (HpLessThan(0.8f) && currentState == 0)
        {
            currentState = 1;
        }
        else if (HpLessThan(0.5f) && currentState == 1)
        {
            currentState = 2;
            SetFloatState(1f);
        }
        // Phase 0 alternates 0 and 1, phase 1 cycles 0 to 3, and phase 2 cycles 0 to 4.
        if (currentState == 0)
        {
            if (actionSelect == 0)
            {
                actionSelect = 1;
            }
            else
            {
                actionSelect = 0;
            }
        }
        else if (currentState == 1)
        {
            if (actionSelect == 0)
            {
                actionSelect = 1;
            }
            else if (actionSelect == 1)
            {
                actionSelect = 2;
            }
            else if (actionSelect == 2)
            {
                actionSelect = 3;
            }
            else
            {
                actionSelect = 0;
            }
        }
        else if (currentState == 2)
        {
            if (actionSelect == 0)
            {
                actionSelect = 1;
            }
            else if (actionSelect == 1)
            {
                actionSelect = 2;
            }
            else if (actionSelect == 2)
            {
                actionSelect = 3;
            }
            else if (actionSelect == 3)
            {
                actionSelect = 4;
            }
            else
            {
                actionSelect = 0;
            }
        }
        if (actionSelect == 0)
        {
            // Within 1.5 units, the boss hops back 1 and up 0.5 and attacks from step 1. Otherwise
            // it moves to 2 units short of the target first.
            if (DistanceAbsX(AlertTarget.transform.position) < 1.5f)
            {
                SetTriggerJump1();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -1f, Target.self, 0.5f, 1, Action.attack);
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, -2f, Target.self, 0f, 0, Action.attack);
            }
            // From phase 1 on, getDamageTrigger is raised for the approach. The attack branch
            // clears it when the approach ends.
            if (currentState > 0)
            {
                getDamageTrigger = true;
            }
        }
        else if (actionSelect == 1)
        {
            // Action 1 dashes off and back twice; the count is reset before the first dash.
            attack1Times = 0;
            PersistentSingleton<SoundManager>.Instance.PlaySE(sticky, Sticky.transform.position);
            SetTriggerDash();
        }
        else if (actionSelect == 2)
        {
            SetTriggerJump1();
            // Hops back 1 and up 1, then dashes on landing at step 0 of moveAttack.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -1f, Target.self, 1f, 0, Action.moveAttack);
        }
        else if (actionSelect == 3)
        {
            // Action 3 rises 15 units along the sticky line, which is first moved to the boss x.
            SetStickyOn();
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 0f, Target.self, 15f, 0, Action.jumpAttack);
        }
        else if (actionSelect == 4)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(sticky, Sticky.transform.position);
            SetTriggerDash();
        }
    }

    public override void UpdateAction()
    {
        // During the intro the vertical line is resized while the boss descends. Landing records
        // initPosition, which later reappearance points depend on.
        if (currentAction == Action.intro)
        {
            if (actionStep == 0)
            {
                SetStickySprite();
                if (JumpTowardsV2(actionPoint))
                {
                    SetStickyOff();
                    SetInitPosition();
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
        else if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                // Step 0 ends in an attack facing the target. Step 1, the close-range hop, queues
                // a -1, -0.5 drop as step 2 before the same attack.
                if (DashTowardsPlayer(-1))
                {
                    getDamageTrigger = false;
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    PlayBossAttackSE();
                    SetTriggerAttack();
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    getDamageTrigger = false;
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -1f, Target.self, -0.5f, 2, Action.attack);
                }
            }
            else if (actionStep == 2 && JumpTowardsV2(actionPoint))
            {
                currentAction = Action.none;
                PlayBossAttackSE();
                SetTriggerAttack();
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0 && JumpTowardsV2(actionPoint))
            {
                currentAction = Action.none;
                // Landing after the backward hop triggers the dash that AnimDash turns into the
                // 5-unit reappearance.
                PersistentSingleton<SoundManager>.Instance.PlaySE(sticky, Sticky.transform.position);
                SetTriggerDash();
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                // The sprite sizes follow the rise, so the line stays attached to the boss.
                SetStickySprite();
                if (JumpTowardsV2(actionPoint))
                {
                    SetStickyOff();
                    currentAction = Action.none;
                    SetTriggerJumpAttack();
                }
            }
            else if (actionStep == 1)
            {
                // Step 1, set by AnimJumpAttackWait, is the horizontal rush along StickyH; it ends
                // in idle.
                SetStickyHSprite();
                if (DashTowardsPlayer(0, 2f))
                {
                    getDamageTrigger = false;
                    SetStickyHOff();
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.jumpJump && actionStep == 0 && JumpTowardsV2(actionPoint))
        {
            // Landing from the overhead drop of action 4 turns the boss to the target and starts
            // the catch animation.
            currentAction = Action.none;
            LookAtTarget(AlertTarget);
            SetTriggerJumpJump();
        }
    }

    private void PlayBossAttackSE()
    {
        // Random.Range with ints excludes its maximum, so any clip index can come up; the array
        // needs at least one clip.
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAttack[Random.Range(0, bossAttack.Length)]);
    }

    private void SetStickyOn()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(sticky, Sticky.transform.position);
        // Only x moves to the boss; the line keeps its own height.
        Sticky.transform.position = new Vector2(base.transform.position.x, Sticky.transform.position.y);
        SetStickySprite();
        Sticky.GetComponent<Animator>().SetTrigger("On");
    }

    private void SetStickyOff()
    {
        Sticky.GetComponent<Animator>().SetTrigger("Off");
    }

    private void SetStickySprite()
    {
        // The two heights always sum to 14 and meet at the boss y. Example: y 10 gives 8 below and
        // 6 above.
        StickySpriteRenderer[0].size = new Vector2(1f, base.transform.position.y - 2f);
        StickySpriteRenderer[1].size = new Vector2(1f, 16f - base.transform.position.y);
    }

    private void SetStickyHOn()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(sticky, StickyH.transform.position);
        StickyH.transform.position = new Vector2(StickyH.transform.position.x, StickyH.transform.position.y);
        SetStickyHSprite();
        StickyH.GetComponent<Animator>().SetTrigger("On");
    }

    private void SetStickyHOff()
    {
        StickyH.GetComponent<Animator>().SetTrigger("Off");
    }

    private void SetStickyHSprite()
    {
        // The widths always sum to 27 and split at the boss x. Example: x 5 gives 21 and 6.
        StickySpriteRenderer[2].size = new Vector2(1f, 26f - base.transform.position.x);
        StickySpriteRenderer[3].size = new Vector2(1f, 1f + base.transform.position.x);
    }

    private void AnimDash()
    {
        // Each listed action parks the boss at offcourt, then a coroutine chosen by actionSelect
        // brings it back after 1 second. Any other actionSelect does nothing here.
        if (actionSelect == 1)
        {
            base.transform.position = offcourt.position;
            StartCoroutine(AttackDashExit());
        }
        else if (actionSelect == 4)
        {
            base.transform.position = offcourt.position;
            StartCoroutine(AttackDashExit1());
        }
        else if (actionSelect == 2)
        {
            base.transform.position = offcourt.position;
            StartCoroutine(AttackDashExit2());
        }
    }

    private System.Collections.IEnumerator AttackDashExit(float delay = 1f)
    {
        yield return new WaitForSeconds(delay);
        // Reappears at initPosition height, 2 units from the player on the side facing offcourt.
        if (AlertTarget.transform.position.x > offcourt.position.x)
        {
            base.transform.position = new Vector2(AlertTarget.transform.position.x - 2f, initPosition.y);
        }
        else
        {
            base.transform.position = new Vector2(AlertTarget.transform.position.x + 2f, initPosition.y);
        }
        LookAtTarget(AlertTarget);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(sticky);
        SetTriggerDash1();
    }

    private System.Collections.IEnumerator AttackDashExit1(float delay = 1f)
    {
        yield return new WaitForSeconds(delay);
        // Reappears above the player, 2 above initPosition, ready for the overhead drop.
        base.transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 2f);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(sticky);
        SetTriggerDash1();
    }

    private System.Collections.IEnumerator AttackDashExit2(float delay = 1f)
    {
        yield return new WaitForSeconds(delay);
        // Same side rule as AttackDashExit, but 5 units away.
        if (AlertTarget.transform.position.x > offcourt.position.x)
        {
            base.transform.position = new Vector2(AlertTarget.transform.position.x - 5f, initPosition.y);
        }
        else
        {
            base.transform.position = new Vector2(AlertTarget.transform.position.x + 5f, initPosition.y);
        }
        LookAtTarget(AlertTarget);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(sticky);
        SetTriggerDash1();
    }

    private void AnimDash1()
    {
        // Continues by actionSelect. 1 attacks, 4 drops 2 units onto the target x as jumpJump step
        // 0, and 2 plays a random move-attack clip and starts the move attack.
        if (actionSelect == 1)
        {
            PlayBossAttackSE();
            SetTriggerAttack();
        }
        else if (actionSelect == 4)
        {
            SetTriggerJump1();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0f, Target.self, -2f, 0, Action.jumpJump);
        }
        else if (actionSelect == 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossMoveAttack[Random.Range(0, bossMoveAttack.Length)]);
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
        }
    }

    private void AnimAttackExit()
    {
        if (actionSelect == 1)
        {
            // Only the first exit dashes again: count 1 dashes, and count 2 ends the chain.
            attack1Times++;
            if (attack1Times == 1)
            {
                PersistentSingleton<SoundManager>.Instance.PlaySE(sticky, Sticky.transform.position);
                SetTriggerDash();
            }
        }
    }

    private void AnimMoveAttackEffect()
    {
        gunnerImpact.Fire(isFacingRight);
    }

    private void AnimJumpAttackWait()
    {
        // Parks 25 units left of initPosition when the player is right of offcourt, otherwise 10
        // units right. It then rushes toward 2 units short of the target as step 1.
        if (AlertTarget.transform.position.x > offcourt.position.x)
        {
            base.transform.position = new Vector2(initPosition.x - 25f, initPosition.y);
        }
        else
        {
            base.transform.position = new Vector2(initPosition.x + 10f, initPosition.y);
        }
        if (currentState > 0)
        {
            getDamageTrigger = true;
        }
        SetStickyHOn();
        SetTriggerJumpAttack1();
        ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, -2f, Target.self, 0f, 1, Action.jumpAttack);
    }

    private void AnimJumpJumpCheck()
    {
        // Only a catch continues into the throw variant, with a knockback of 5 in the facing
        // direction. The catch flag is reset either way, so the next check starts false.
        if (damagerCatch.GetCatch())
        {
            SetTriggerJumpJump1();
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSpell);
            damagerAttackAir1.SetKnockbackX(isFacingRight ? 5 : (-5));
        }
        damagerCatch.SetCatch(caught: false);
    }

    private void AnimCameraShake()
    {
        CameraShake(4f, 0.2f);
    }

    private void AnimCameraShake1()
    {
        CameraShake(1f, 0.2f);
    }

    private void AnimClearIgnoreList()
    {
        for (int i = 0; i < damagerAttack.Length; i++)
        {
            damagerAttack[i].ClearIgnoreList();
        }
    }

    public override void BossIntroEnter()
    {
        Singleton<LevelManager>.Instance.IHaveVictoryAnim(this);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(11);
        // Decisions start only when AIIntro resumes 2 seconds later. Its 12-unit drop is handled
        // by the intro branch.
        StartCoroutine(AIIntro());
        SetStickyOn();
    }

    private System.Collections.IEnumerator AIIntro()
    {
        yield return new WaitForSeconds(2f);
        DecAction = true;
        sleep = false;
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 0f, Target.self, -12f, 0, Action.intro);
    }

    public override void Victory()
    {
        base.Victory();
        // bossSE uses index 0 at the intro, 1 at death and 2 at victory, so it needs three clips.
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(12);
        // Keeps x but returns to the ground height recorded when the intro landed.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
}

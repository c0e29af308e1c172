/*
 * Drives a three-phase boss: phase 0 repeats ground moves with a fixed jump route, phase 1 below
 * 80% HP picks timed and random attacks, and phase 2 at 40% HP adds a timed spell and spawns two
 * elec objects. AutoDecision applies at most one phase change per call, then chooses an action and
 * starts it by trigger or by an inherited move call. UpdateAction steps moves through actionStep
 * and the spell through its own spellStep. The Anim methods, not called inside the class, fire
 * bullets and advance spellStep and the jump count.
 */
using UnityEngine;

public class AIRedHot : AI
{
    [Header("AIRedHotMotor")]
    [SerializeField]
    private AudioClip[] bossSE;
    [SerializeField]
    private AudioClip[] bossAttack;
    [SerializeField]
    private AudioClip[] bossJumpJump;
    [SerializeField]
    private AudioClip[] bossAction;
    public Transform[] state0Point;
    /// <summary>
    /// The two corner points of the phase-0 jump route, chosen by which side of the target the boss
    /// is on.
    /// </summary>
    private Vector2[] moveV2s = new Vector2[2];

    private bool jumpToLeft;
    /// <summary>
    /// Counts phase-0 decisions: three ground moves run before one jump route, then it restarts.
    /// </summary>
    private int action1Times = 0;

    [Header("AIRedHot")]
    [SerializeField]
    private GameObject elec;
    [SerializeField]
    private Transform[] elecP;
    [SerializeField]
    private GunnerPosition gunnerAttack;
    public GameObject[] AttackBullet;
    private Vector2 attackBulletV2;
    public GameObject jumpJumpArt;
    private Vector2 jumpJumpV2;
    /// <summary>
    /// Jumps made in the current jump-jump; -1 before the first one.
    /// </summary>
    private int jumpJumpTimes = -1;
    public Transform[] spellPoint;
    private Vector2[] spellV2 = new Vector2[4];
    /// <summary>
    /// Which spell leg UpdateAction is on: 0 to 2 head for the fixed points, 3 for the dive at the
    /// target.
    /// </summary>
    private int spellStep = -1;
    public GameObject jumpAttackBullet;
    [SerializeField]
    private Damager dashDamager;

    public override void Awake()
    {
        base.Awake();
        // Two timers: attackTimer[0] gates the phase-2 spell and attackTimer[1] the jump-jump.
        SetAttackTimerNum(2);
    }

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // The phase checks form an else-if chain, so HP that drops from full to below 40% moves
        // only to phase 1 on this call and to phase 2 on the next. Selection below still runs in
        // the same call.
        if (CurrentHP < MaximumHP * 0.8f && currentState == 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBGM("RedHot1");
            currentState = 1;
            SetTriggerIntro1();
        }
        else if (CurrentHP <= MaximumHP * 0.4f && currentState == 1)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBGM("RedHot2");
            currentState = 2;
            SetTriggerIntro1();
            actionSelect = -1;
            Instantiate(elec, elecP[0].position, Quaternion.identity);
            Instantiate(elec, elecP[1].position, Quaternion.identity);
        }
        if (currentState == 0)
        {
            // With the counter at 0, the first three decisions pick action 0 and the fourth,
            // finding 3, picks action 1 and resets it.
            if (action1Times == 3)
            {
                action1Times = 0;
                actionSelect = 1;
            }
            else
            {
                action1Times++;
                actionSelect = 0;
            }
        }
        else if (currentState == 2 && attackTimer[0] == 0)
        {
            // A timer at exactly 0 is due and is reloaded from attackSpeed when used. Phase 1
            // never takes this spell branch.
            attackTimer[0] = attackSpeed[0];
            actionSelect = 4;
        }
        else if (attackTimer[1] == 0)
        {
            attackTimer[1] = attackSpeed[1];
            actionSelect = 5;
        }
        else
        {
            // Random.Range with int bounds excludes the maximum, so this is attack 2 or 3.
            actionSelect = Random.Range(2, 4);
        }
        
        if (actionSelect == 0)
        {
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.move, Target.self, 3, Target.self, 0, 11, Action.move);
        }
        else if (actionSelect == 1)
        {
            // A boss right of the target uses points 0 and 2, otherwise 1 and 3; the route ends at
            // state0Point[4] either way.
            jumpToLeft = transform.position.x > AlertTarget.transform.position.x;
            if (jumpToLeft)
            {
                moveV2s[0] = state0Point[0].transform.position;
                moveV2s[1] = state0Point[2].transform.position;
            }
            else
            {
                moveV2s[0] = state0Point[1].transform.position;
                moveV2s[1] = state0Point[3].transform.position;
            }
            LookAtVector2(moveV2s[0]);
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 3, Target.self, 0, 6, Action.move);
        }
        else if (actionSelect == 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAttack[Random.Range(0, bossAttack.Length)]);
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
        }
        else if (actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
        }
        else if (actionSelect == 4)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
            // A target to the right uses spellPoint 0 to 2, otherwise 3 to 5. AnimSpell starts the
            // movement.
            if (AlertTarget.transform.position.x - transform.position.x > 0)
            {
                spellV2[0] = spellPoint[0].position;
                spellV2[1] = spellPoint[1].position;
                spellV2[2] = spellPoint[2].position;
            }
            else
            {
                spellV2[0] = spellPoint[3].position;
                spellV2[1] = spellPoint[4].position;
                spellV2[2] = spellPoint[5].position;
            }
            LookAtVector2(spellV2[0]);
            SetTriggerSpell();
        }
        else if (actionSelect == 5)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossJumpJump[0]);
            jumpJumpTimes = 0;
            SetTriggerJumpJump();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            // Action 0 lands at step 11, then dashes at step 0 only if it faces the target from
            // more than 2 units away; otherwise it jumps back at step 1. Step 1 ends by flipping
            // facing and going idle.
            if (actionStep == 11)
            {
                if (DecTowardsV2(actionPoint, 3, moveSpeed))
                {
                    if (IsFacingV2(AlertTarget.transform.position))
                    {
                        if (DistanceAbsX(AlertTarget.transform.position) >2)
                        {
                            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 1, Target.self, 0, 0, Action.move);
                        }
                        else
                        {
                            ActionMoveTowardsTargetOffsetNL(Target.none, Action.jump, Target.self, 5, Target.self, 0, 1, Action.move);
                        }
                    }
                    else
                    {
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.jump, Target.self, 5, Target.self, 0, 1, Action.move);
                    }
                }
            }
            else if (actionStep == 0)
            {
                if (DashTowardsPlayer(0, 1))
                {
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.jump, Target.self, 5, Target.self, 0, 1, Action.move);
                }
            }
            else if (actionStep == 1)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3))
                {
                    isFacingRight = !isFacingRight;
                    ActionToIdle();
                }
            }
            else if (actionStep == 6)
            {
                // Jump route: step 6, then moveV2s[0] at step 2, moveV2s[1] at 3, state0Point[4]
                // at 4, a final jump at 5, then the facing flip and idle.
                if (DecTowardsV2(actionPoint, 3, moveSpeed))
                {
                    ActionMoveTowardsV2(moveV2s[0], Action.jumpAttack, moveV2s[0], 2, Action.move);
                }
            }
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint))
                {
                    ActionMoveTowardsV2(moveV2s[1], Action.jumpAttack, moveV2s[1], 3, Action.move);
                }
            }
            else if (actionStep == 3)
            {
                if (StraightTowardsV2(actionPoint))
                {
                    ActionMoveTowardsV2(state0Point[4].position, Action.jumpAttack, state0Point[4].position, 4, Action.move);
                }
            }else if (actionStep == 4)
            {
                if (JumpTowardsV2(state0Point[4].position))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 7, Target.self, 0, 5, Action.move);
                }
            }
            else if (actionStep == 5)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3))
                {
                    isFacingRight = !isFacingRight;
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (StraightTowardsV2(actionPoint, 2))
            {
                ActionToIdle();
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            // The jump-jump has no end check here; AnimJumpJump moves it on or ends it.
            LinearTowardsV2(jumpJumpV2, 2);
        }
        else if (currentAction == Action.spell)
        {
            if (spellStep == 0)
            {
                LinearTowardsV2(spellV2[0], 3);
                if (DistanceAbsXY(spellV2[0]) == 0)
                {
                    LookAtVector2(spellV2[1]);
                    spellStep = 1;
                }
            }
            else if (spellStep == 1)
            {
                LinearTowardsV2(spellV2[1], 3);
                if (DistanceAbsXY(spellV2[1]) == 0)
                {
                    LookAtVector2(spellV2[2]);
                    spellStep = 2;
                }
            }
            else if (spellStep == 2)
            {
                LinearTowardsV2(spellV2[2], 3);
                if (DistanceAbsXY(spellV2[2]) == 0)
                {
                    // The last leg aims at the target's x on the starting height, fixed at this
                    // moment, and ends by spawning jumpAttackBullet there.
                    spellV2[3] = new Vector2(AlertTarget.transform.position.x, initPosition.y);
                    LookAtVector2(spellV2[3]);
                    spellStep = 3;
                    SetTriggerSpell_1();
                }
            }
            else if (spellStep == 3)
            {
                LinearTowardsV2(spellV2[3], 3);
                if (DistanceAbsXY(spellV2[3]) == 0)
                {
                    Instantiate(jumpAttackBullet, spellV2[3], Quaternion.identity);
                    currentAction = Action.none;
                    SetTriggerIdle();
                }
            }
        }
    }

    public override void GetDamageThen()
    {
        base.GetDamageThen();
        DashDamage(dashDamager);
    }

    private void AnimAttack0()
    {
        // The bullet column is fixed at the target's x when this runs; AnimAttack1 later fires
        // from the same point even if the target has moved.
        attackBulletV2 = new Vector2(AlertTarget.transform.position.x,transform.position.y);
        Instantiate(AttackBullet[0], attackBulletV2, Quaternion.identity);
    }
    private void AnimAttack1()
    {
        gunnerAttack.transform.position = attackBulletV2;
        // Fired facing right whatever the boss's facing.
        gunnerAttack.Fire(true,null);
    }
    
    private void AnimMoveAttack()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 3, Target.self, 0, 0, Action.moveAttack);
    }

    private void AnimJumpJump()
    {
        // jumpJumpTimes starts at 0, so calls 1 to 3 each make a jump and the fourth finds 3 and
        // ends the attack.
        if (jumpJumpTimes == 3)
        {
            ActionToIdle();
            return;
        }
        jumpJumpTimes++;
        jumpJumpV2 = new Vector2(AlertTarget.transform.position.x, initPosition.y);
        Instantiate(jumpJumpArt, jumpJumpV2, Quaternion.identity);
        // The boss reappears 6 below the starting height under the target and moves toward the
        // marked point at speed 2 in UpdateAction.
        transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y-6);
        currentAction = Action.jumpJump;
    }

    private void AnimJumpJump2()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossJumpJump[Random.Range(1, bossJumpJump.Length)]);
    }

    private void AnimSpell()
    {
        LookAtVector2(spellV2[0]);
        spellStep = 0;
        currentAction = Action.spell;
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(130);
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
}

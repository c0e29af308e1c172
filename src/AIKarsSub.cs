/*
 * Drives a smaller boss through a repeating script. AutoDecision picks the next move and starts
 * it. UpdateAction advances the running move each frame, branching on currentAction and
 * actionStep. The private Anim methods start further moves partway through an attack. Moves hand
 * off by starting a new move whose numeric step argument matches the next actionStep branch.
 * AutoDecision clears the jumpAttackAttack flag, and the step 1 jump attack branch sets it.
 */
using UnityEngine;

public class AIKarsSub : AI
{
    /// <summary>
    /// Fixed world points the move attack dashes to. Index 0 is used when facing left and index 1
    /// when facing right.
    /// </summary>
    private Vector2[] moveAttackV2 = new Vector2[2] { new Vector2(-2, 4), new Vector2(27, 4) };

    [Header("AIKarsSub")]
    [SerializeField] private AudioClip[] bossSE;

    private bool jumpAttackAttack;

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        // Fixed cycle: the first decision (actionSelect -1) is the jumpJump entry 7. After that it
        // alternates 1, 2, 1, 2, since every value other than -1 and 1 goes to 1.
        if (actionSelect == -1)
            actionSelect = 7;
        else if (actionSelect == 1)
            actionSelect = 2;
        else
            actionSelect = 1;

        // Half the horizontal gap, used as the jump attack's forward offset. A target 8 units away
        // gives 4.
        float jumpAttackDis = DistanceAbsX(AlertTarget.transform.position) * 0.5f;

        if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
        }
        else if (actionSelect == 2)
        {
            jumpAttackAttack = false;
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.jump, Target.self, jumpAttackDis, Target.self, 5, 0, Action.jumpAttack);
        }
        else if (actionSelect == 7)
        {
            SetTriggerJumpJump1();
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.alertTarget, 0, Target.self, -7, 1, Action.jumpJump);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                // Passing within 0.5 units of the target cuts the dash short. It starts a
                // 3.5-offset move handed to step 2.
                if (DistanceAbsX(AlertTarget.transform.position) < 0.5f)
                {
                    SetTriggerMoveAttack2();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3.5f, Target.self, 0, 2, Action.moveAttack);
                }
                else if (StraightTowardsV2(actionPoint, 3, 0))
                {
                    currentAction = Action.none;
                    SetTriggerMoveAttack2();
                }
            }
            else if (actionStep == 1)
            {
                // Step 1 decelerates to the stored point and ends the move. Step 2 does the same,
                // then turns to the target and triggers the next dash.
                if (DecTowardsV2(actionPoint, moveSpeed, 3))
                    currentAction = Action.none;
            }
            else if (actionStep == 2)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3))
                {
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    SetTriggerMoveAttack3();
                }
            }
            else if (actionStep == 3)
            {
                // Same as step 0, but a close pass hands off to step 1, which just stops. A full
                // chain therefore runs steps 0, 2, 3, 1.
                if (DistanceAbsX(AlertTarget.transform.position) < 0.5f)
                {
                    SetTriggerMoveAttack2();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3.5f, Target.self, 0, 1, Action.moveAttack);
                }
                else if(StraightTowardsV2(actionPoint, 3, 0))
                {
                    currentAction = Action.none;
                    SetTriggerMoveAttack2();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // Landing picks the follow-up dive. If the boss faces the target, it heads
                    // towards the target; otherwise it heads 4 units ahead. Both use a -5 vertical
                    // offset and continue in step 1.
                    if (IsFacingV2(AlertTarget.transform.position))
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.jumpAttack, Target.alertTarget, -1, Target.self, -5, 1, Action.jumpAttack);
                    else
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.jumpAttack, Target.self, 4, Target.self, -5, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                // The flag makes JumpAttack1 trigger only once per dive, even though the target
                // stays within 4 units for several frames.
                if (!jumpAttackAttack)
                {
                    float targetDis = DistanceAbsXY(AlertTarget.transform.position);

                    if (targetDis < 4)
                    {
                        jumpAttackAttack = true;
                        SetTriggerJumpAttack1();
                    }
                }
                if (StraightTowardsV2(actionPoint, 3, 0))
                {
                    currentAction = Action.none;
                    SetTriggerJumpAttack2();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if(actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
    }

    private void AnimMoveAttackStart()
    {
        SetTriggerMoveAttack1();

        // The dash target depends only on facing, not on the target's position. It enters step 0,
        // which watches for a close pass.
        if (isFacingRight)
            ActionMoveTowardsV2(moveAttackV2[1], Action.none, moveAttackV2[1], 0, Action.moveAttack);
        else
            ActionMoveTowardsV2(moveAttackV2[0], Action.none, moveAttackV2[0], 0, Action.moveAttack);
    }

    /// <summary>
    /// Like AnimMoveAttackStart, but it enters step 3, so the second dash also checks for a close
    /// pass before ending.
    /// </summary>
    private void AnimMoveAttack3()
    {
        SetTriggerMoveAttack1();

        if (isFacingRight)
            ActionMoveTowardsV2(moveAttackV2[1], Action.none, moveAttackV2[1], 3, Action.moveAttack);
        else
            ActionMoveTowardsV2(moveAttackV2[0], Action.none, moveAttackV2[0], 3, Action.moveAttack);
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
        // Exit point 10 units straight below the current position.
        deathP = new Vector2(transform.position.x, transform.position.y - 10);
        StartCoroutine(RunAway());
    }
}

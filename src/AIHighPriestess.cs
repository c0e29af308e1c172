/*
 * A teleporting boss whose three actions all begin with the same Move animation. AutoDecision only
 * advances actionSelect in a cycle (1, 2, 0 from the start value) and sets the trigger. AnimMove1
 * then computes the destination into moveV2 and spawns a marker there, and AnimMove2 teleports to
 * it and starts an arrow shot, a dive, or a jump attack. The intro is started through Intro, and
 * death swaps the two door objects.
 */
using UnityEngine;

public class AIHighPriestess : AI
{
    [Header("AIHighPriestess")]
    public GameObject[] art;
    /// <summary>
    /// Written by AnimMove1 and read by AnimMove2, so the two must run in that order within one
    /// cycle. Otherwise the previous destination is reused.
    /// </summary>
    Vector2 moveV2;
    [SerializeField] GunnerVelocity gunnerArrow;
    [SerializeField] GunnerVelocity gunnerJumpAttack;

    [SerializeField] GameObject[] door;
    [SerializeField] GoAhead goAhead;
    /// <summary>
    /// A fixed world position, not an offset from the boss.
    /// </summary>
    Vector2 outP = new Vector2(-3, 0);

    public override void AutoDecision()
    {
        if (sleep) { return; }
        if (!DecAction) { return; }

        if (currentState == 0)
        {
            currentState = 1;
            // The first decision switches to state 1 and sets float state 1 once.
            SetFloatState(1);
        }

        // From 0 the next pick is 1, from 1 it is 2, and any other value restarts at 0.
        if (actionSelect == 0)
        {
            actionSelect = 1;
        }
        else if (actionSelect == 1)
        {
            actionSelect = 2;
        }
        else
        {
            actionSelect = 0;
        }
        if (actionSelect == 0)
        {
            SetTriggerMove();
        }
        else if (actionSelect == 1)
        {
            SetTriggerMove();
        }
        else if (actionSelect == 2)
        {
            SetTriggerMove();
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == AI.Action.moveAttack)
        {
            if (actionStep == 0)
            {
                // The dive started by AnimMove2 ends at the target offset, then hands off to the
                // MoveAttack1 animation.
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = AI.Action.none;
                    SetTriggerMoveAttack1();
                }
            }
        }
    }
    void AnimMove()//go
    {
        transform.position = outP;
    }
    void AnimMove1()//go
    {
        if (actionSelect == 0)
        {
            // Action 0 appears 10 units to the target's right. Action 1 appears 6 units above the
            // target. Action 2 appears 8 units to its left at 3 above the start height.
            moveV2 = new Vector2(AlertTarget.transform.position.x + 10, AlertTarget.transform.position.y);
            Instantiate(art[0], moveV2, Quaternion.identity);
        }
        else if (actionSelect == 1)
        {
            moveV2 = new Vector2(AlertTarget.transform.position.x, AlertTarget.transform.position.y + 6);
            Instantiate(art[1], moveV2, Quaternion.identity);
        }
        else if (actionSelect == 2)
        {
            moveV2 = new Vector2(AlertTarget.transform.position.x - 8, initPosition.y + 3);
            Instantiate(art[2], moveV2, Quaternion.identity);
        }
    }
    void AnimMove2()//go
    {
        if (actionSelect == 0)
        {
            SetTriggerAttack();
            transform.position = moveV2;
            LookAtTarget(AlertTarget);
        }
        else if (actionSelect == 1)
        {
            transform.position = moveV2;
            // Dives toward the target's x at 3 units below the target's height as moveAttack step
            // 0, which UpdateAction follows.
            ActionMoveTowardsTargetOffsetNL(AI.Target.alertTarget, AI.Action.moveAttack, AI.Target.alertTarget, 0, AI.Target.alertTarget, -3, 0, AI.Action.moveAttack);
        }
        else if (actionSelect == 2)
        {
            transform.position = moveV2;
            // The jump-attack gunner is placed 15 units left of the target at absolute height 4.
            gunnerJumpAttack.transform.position = new Vector2(AlertTarget.transform.position.x - 15, 4);
            SetTriggerJumpAttack();
        }
    }
    void AnimAttack()//go
    {
        gunnerArrow.Fire(isFacingRight);
    }
    void AnimJumpAttack()//go
    {
        Instantiate(art[3], gunnerJumpAttack.transform.position, Quaternion.identity);
        // Spawns art 3 at the gunner, which fires to the right.
        gunnerJumpAttack.Fire(true);
    }

    public void Intro()//go
    {
        SetTriggerIntro();
    }
    void AnimIntroExit()//go
    {
        BossIntroExit();
    }
    public override void Deathrattle()
    {
        door[0].SetActive(false);
        door[1].SetActive(true);
        // goAhead is optional and is only switched on when assigned.
        if (goAhead != null)
        {
            goAhead.AnimOn();
        }
    }
}

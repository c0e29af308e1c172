/*
 * Runs the Emperor boss. AutoDecision advances actionSelect by one each call, wrapping 3 to 0, and
 * changes the music once below 60% HP. UpdateAction steps each movement sequence by actionStep.
 * Animation handlers fire the two velocity gunners or the AIEmperorGunner support. The charID read
 * in Start selects the intro sound and dialogue. On death the boss is put back at its starting
 * height and runs off to the right.
 */
using UnityEngine;

public class AIEmperor : AI
{
    [Header("Emperor")]

    [SerializeField] AudioClip[] bossSE;   //皇帝的音效

    [SerializeField] GunnerVelocity[] gunnerVelocity;   //支援攻击
    [SerializeField] AIEmperorGunner aIEmperorGunner;   //支援攻击

    private void Start()
    {
        // Fills charID, which BossIntroEnter switches on.
        GetCharID();
    }

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        // Guarded by currentState so the music change happens only once.
        if (HpLessThan(0.6f) && currentState == 0)
        {
            currentState = 1;
            PersistentSingleton<SoundManager>.Instance.PlayBGM("Emperor&HangedMan1");
        }

        // Example: 1 becomes 2, and 3 wraps to 0.
        if (actionSelect == 3)
            actionSelect = 0;
        else
            actionSelect++;
        
        if (actionSelect == 0)   //近身攻击
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2, Target.self, 2, 0, Action.attack);
        }
        else if (actionSelect == 1)   //横扫攻击
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 3, Target.self, 0, 0, Action.moveAttack);
        }
        else if (actionSelect == 2)   //横扫攻击
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jumpAttack, Target.self, -3, Target.self, 6, 0, Action.jumpAttack);
        }
        else if (actionSelect == 3)   //跳跳攻击
        {
            // This choice has no movement sequence; the trigger alone starts the attack.
            SetTriggerJumpJump();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2, Target.self, -2, 1, Action.attack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // Clearing currentAction keeps UpdateAction from re-entering this branch while
                    // the attack animation plays.
                    currentAction = Action.none;
                    SetTriggerAttack();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                // One straight leg 3 units out from self, then the sweep trigger.
                if (StraightTowardsV2(actionPoint, 1, 0))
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
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -3, Target.self, -6, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // After the second landing, the support gunner fires at the alert target.
                    aIEmperorGunner.JumpAttackFire(AlertTarget.transform);
                    ActionToIdle();
                }
            }
        }
    }

    void AnimAttack()
    {
        gunnerVelocity[0].Fire(isFacingRight, null);   //皇帝近身发射
    }

    void AnimJumpAttack()
    {
        gunnerVelocity[1].Fire(isFacingRight, null);   //皇帝近身发射
    }

    void AnimJumpJump()
    {
        aIEmperorGunner.JumpJumpFire(AlertTarget.transform);   //皇帝近身发射
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        switch (charID)
        {
            case 2:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
                DialogueBox.Instance.StartDialogue(72);
                break;
            default:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                DialogueBox.Instance.StartDialogue(70);
                break;
        }
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        // Keeps x and restores the starting y. deathP, 10 units right of the start, is the point
        // faced before RunAway.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        deathP = new Vector2(initPosition.x + 10, initPosition.y);
        LookAtVector2(deathP);
        StartCoroutine(RunAway());
    }
}

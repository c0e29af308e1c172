/*
 * Runs a boss with four rotating moves plus a timed spell that unlocks below half health.
 * AutoDecision either starts a multi-step action, which UpdateAction advances through actionStep,
 * or sets an animator trigger. Each multi-step action ends by clearing currentAction and
 * triggering the ground animation. The Anim methods fire the velocity gunner or spawn a pooled
 * emerald. bossSE holds clips by index: 0 for the intro, 1 for death and 2 for the spell.
 */
using UnityEngine;

public class AIKakyoin : AI
{
    //--------------------------------------------------
    #region Kakyoin

    [Header("Kakyoin")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private GunnerVelocity gunnerVelocity;
    [SerializeField] private SimpleObjectPooler pollerEmerald;
    [SerializeField] private SimpleObjectPooler pollerBullet;

    /// <summary>
    /// Holds the emerald most recently taken from the pool and is overwritten on each spawn.
    /// </summary>
    private GameObject go;

    private void Start()
    {
        // Sets the WaitForSecondsSpell0CD wait to 20 seconds; Spell0CD is started below whenever
        // the spell is chosen.
        WaitForSecondsSpell0CD = new WaitForSeconds(20f);
    }

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        // The phase change happens only once, because currentState only moves from 0 to 1, so the
        // music switch does not repeat.
        if (HpLessThan(0.5f) && currentState == 0)
        {
            currentState = 1;
            SoundManager.Instance.PlayBGM("Clinic1");
        }

        // When the spell is ready in phase 1, it overrides the rotation and starts its cooldown;
        // otherwise actionSelect cycles 0, 1, 2, 3, 0. After a spell the value is 4, which falls
        // to the final else and restarts the cycle at 0.
        if (currentState == 1 && spell0CD)
        {
            StartCoroutine(Spell0CD());
            actionSelect = 4;
        }
        else if (actionSelect == 0) actionSelect = 1;
        else if (actionSelect == 1) actionSelect = 2;
        else if (actionSelect == 2) actionSelect = 3;
        else actionSelect = 0;

        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
        }
        else if (actionSelect == 1)
        {
            // move attack
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.self, 4, Target.self, 0f, 0, Action.moveAttack);
        }
        else if (actionSelect == 2)
        {
            // jump attack
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 1, Target.self, 2, 0, Action.jumpAttack);
        }
        else if (actionSelect == 3)
        {
            // jump jump
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.self, 7, Target.self, 0f, 0, Action.jumpJump);
        }
        else if (actionSelect == 4)
        {
            // spell
            LookAtTarget(AlertTarget);
            SoundManager.Instance.PlayBossSE(bossSE[2]);
            SetTriggerSpell();
        }
    }

    public override void UpdateAction()
    {
        // moveAttack runs five legs: a straight move, then two jump pairs, one using offsets 3
        // then -3 and the other 1 then -1, each time with offset -1 on the other axis. It ends on
        // the ground trigger.
        if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -1, Target.self, 3, 1, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, -1, Target.self, -3, 2, Action.moveAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -1, Target.self, 1, 3, Action.moveAttack);
                }
            }
            else if (actionStep == 3)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, -1, Target.self, -1, 4, Action.moveAttack);
                }
            }
            else if (actionStep == 4)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // Clearing currentAction before the ground trigger keeps UpdateAction from
                    // re-entering any of these branches.
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 1, Target.self, -2, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 0, Target.self, 3, 1, Action.jumpJump);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpJump, Target.self, 0, Target.self, -3, 2, Action.jumpJump);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
    }

    private void AnimAttack()
    {
        gunnerVelocity.Fire(isFacingRight);
    }

    private void AnimJumpAttack()
    {
        gunnerVelocity.Fire(isFacingRight);
    }

    private void AnimJumpJump()
    {
        // The emerald is positioned and given the bullet pooler before SetActive(true), so it is
        // fully set up by the time its OnEnable runs.
        go = pollerEmerald.GetPooledGameObject();
        go.transform.position = pollerEmerald.transform.position;
        go.GetComponent<KakyoinEmerald>().SetPooler(pollerBullet);
        go.SetActive(true);
    }

    private void AnimSpell(int i)
    {
        // Argument 1 fires straight at angle 0. Any other value picks an integer angle from 0 to
        // 6, because the int Random.Range excludes its maximum.
        if (i == 1)
        {
            gunnerVelocity.shootAngle = 0;
        }
        else
        {
            gunnerVelocity.shootAngle = Random.Range(0, 7);
        }
        gunnerVelocity.Fire(isFacingRight);
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        SoundManager.Instance.PlayBossSE(bossSE[0]);
        DialogueBox.Instance.StartDialogue(50);
    }

    public override void Deathrattle()
    {
        SoundManager.Instance.PlayBossSE(bossSE[1]);
        DialogueBox.Instance.StartDialogue(52);
        // Keeps x but snaps y back to initPosition, so a boss that dies mid-jump ends at its
        // starting height.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }

    #endregion
}

/*
 * Runs a boss fight in three states. In state 0 the boss waits until it is first damaged. It then
 * descends, takes the puppet's place and destroys it, which enters state 1. State 1 cycles four
 * jumping attacks. Below half HP, state 2 also casts a spell whenever attackTimer[1] is zero; the
 * spell visits point[2], point[3] and point[0] and ignites every Combustible in the scene.
 * AutoDecision picks a sequence, UpdateAction steps it through actionStep, and attackTimer[0]
 * gates a sound during jumpAttack.
 */
using UnityEngine;

public class AIEbonyDevil : AI
{
    [Header("EbonyDevil")]

    [SerializeField] AudioClip[] bossSE;   //黑妮的音效
    [SerializeField] AudioClip[] bossAction;   //黑妮的音效

    [SerializeField] GunnerVelocity gunnerJumpJump;    //跳弹铠甲炮台

    public GameObject puppet;   //黑妮的假人

    public Transform[] point;   //黑妮的序列点

    public override void Awake()
    {
        base.Awake();
        // Two timers are used: index 0 gates the jumpAttack sound and index 1 spaces out the spell
        // in state 2.
        SetAttackTimerNum(2);
    }

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        // At full HP nothing here changes. In state 0 the state-based cycle below is also skipped,
        // so actionSelect keeps whatever choice it already holds.
        if (CurrentHP != MaximumHP)
        {
            if (currentState == 0 && CurrentHP < MaximumHP)
            {
                actionSelect = 5;
            }
            else if (currentState == 1 && CurrentHP < MaximumHP / 2)
            {
                currentState = 2;
                gunnerJumpJump.raycastAccurate = 7;
            }
        }

        if (currentState > 0)
        {
            // The spell takes priority over the cycle. The timer is reloaded from attackSpeed[1],
            // so the spell is skipped until the timer is zero again.
            if (currentState == 2 && attackTimer[1] == 0)
            {
                attackTimer[1] = attackSpeed[1];
                actionSelect = 4;
            }
            else if (actionSelect == 0)
            {
                actionSelect = 2;
            }
            else if (actionSelect == 2)
            {
                actionSelect = 1;
            }
            else if (actionSelect == 1)
            {
                actionSelect = 3;
            }
            else
            {
                actionSelect = 0;
            }
        }

        if (actionSelect == 0)   //近
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2, Target.self, 2, 0, Action.attack);
        }
        else if (actionSelect == 1)   //后退
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -2, Target.self, 2, 0, Action.moveAttack);
        }
        else if (actionSelect == 2)   //远
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2, Target.self, 4, 0, Action.jumpAttack);
        }
        else if (actionSelect == 3)   //远
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 3, Target.self, 6, 0, Action.jumpJump);
        }
        else if (actionSelect == 4)    //召唤十字架
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
            // Holds off the jumpAttack sound while attackTimer[0] is nonzero.
            attackTimer[0] = 5;
            ActionMoveTowardsV2(point[2].position, Action.jump, point[2].position, 0, Action.spell);
        }
        else if (actionSelect == 5)    //直接挑下来
        {
            // The only use of Action.move; its completion in UpdateAction is what ends state 0.
            ActionMoveTowardsV2(point[0].position, Action.move, point[1].position, 0, Action.move);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            // This runs once: on arrival the boss snaps to the puppet, destroys it and sets state
            // 1, and AutoDecision only chooses this action in state 0.
            if (StraightTowardsV2(actionPoint, 1, 0))
            {
                SetFloatState(1);
                transform.position = puppet.transform.position;   //黑妮也挑下来
                Destroy(puppet);
                currentState = 1;
                ActionToIdle();
            }
        }
        else if (currentAction == Action.attack)   //黑妮发射近身投射物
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
                    // Clearing currentAction makes every branch here miss, so nothing moves the
                    // boss while the attack animation plays.
                    currentAction = Action.none;
                    SetTriggerAttack();
                }
            }
        }
        else if (currentAction == Action.moveAttack)   //黑妮发射近身投射物
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -2, 1, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // Third leg: a straight move 15 units out from self, completed in step 2.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.moveAttack, Target.self, 15, Target.self, 0, 2, Action.moveAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)   //黑妮向支援爆炸火炮火
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 1, Target.self, -1, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, -1, Target.self, 4, 2, Action.jumpAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // The sound plays only when attackTimer[0] is zero, so not right after the
                    // intro (7) or a spell (5).
                    if (attackTimer[0] == 0)
                        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jumpAttack, Target.self, 0, Target.self, -7, 3, Action.jumpAttack);
                }
            }
            else if (actionStep == 3)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.jumpJump)   //黑妮向支援跳弹铠甲炮台
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpJump, Target.self, 3, Target.self, -6, 1, Action.jumpJump);
                }
            }   
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionToIdle();
                }
            }
        }
        else if(currentAction == Action.spell)
        {
            if(actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsV2(point[3].position, Action.none, point[3].position, 1, Action.spell);
                }
            }
            else if(actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsV2(point[0].position, Action.spell, point[0].position, 2, Action.spell);
                }
            }
            else if(actionStep == 2)
            {
                // Final leg of the spell. On arrival at point[0], every Combustible found in the
                // scene is ignited, and then the boss idles.
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    foreach(Combustible combustible in FindObjectsOfType<Combustible>())
                    {
                        if (combustible.GetComponent<Combustible>() != null)
                            combustible.Ignition();
                    }
                    ActionToIdle();
                }
            }
        }
    }

    void AnimJumpJumpShoot()
    {
        // Fires the jump cannon in the facing direction with no target transform.
        gunnerJumpJump.Fire(isFacingRight, null);   //跳弹铠甲炮台发射
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        // Holds off the jumpAttack sound early in the fight.
        attackTimer[0] = 7;
        DialogueBox.Instance.StartDialogue(35);
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
    }
}

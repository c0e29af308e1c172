/*
 * Runs the Enya boss in two phases. At half HP it plays a line, triggers the tilemap animation and
 * casts a spell, and the rotation grows from three attacks to four. A coroutine fires a cloud
 * gunner every three seconds from alternating heights while the boss can act. Animation handlers
 * summon candle flames at fixed positions, fire the note cannon, reset the jump-jump damager and
 * start the eye. UpdateAction steps jump sequences by actionStep, or dashes toward the player
 * before triggering an attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIEnya : AI
{
    [Header("Enya")]

    [SerializeField] AudioClip[] bossSE;   //恩雅的音效

    [SerializeField] GunnerVelocity gunnerMoveAttack;   //连续音弹炮台

    [SerializeField] GunnerSummon gunnerSummon;   //烛炎

    [SerializeField] Damager damagerJumpJumpAttack;    //跳跳攻击的伤害体

    [SerializeField] Animator tilemap;    //地图

    [SerializeField] GunnerVelocity gunnerCloud;    //云
    [SerializeField] AIEye aIEye;    //恩雅的眼睛

    /// <summary>
    /// Cached so the coroutine reuses one wait object on every loop.
    /// </summary>
    readonly WaitForSeconds wfs = new WaitForSeconds(3f);
    /// <summary>
    /// Starts true, so the first cloud shot comes from cloudV2[0].
    /// </summary>
    bool cloudDown = true;

    /// <summary>
    /// Entries 0 and 1 are used on every summon; entries 2 and 3 are used only in phase 1.
    /// </summary>
    readonly Vector2[] candleV2 = new Vector2[]
    {
        new Vector2(-1, 4), new Vector2(26, 4), new Vector2(-3, 4), new Vector2(30, 4)
    };

    /// <summary>
    /// Fixed point the boss faces before every jump-jump attack.
    /// </summary>
    Vector2 jumpJumpV2 = new Vector2(30, 4);

    readonly Vector2[] cloudV2 = new Vector2[]
    {
        new Vector2(30, 4), new Vector2(30, 6.5f)
    };

    private void Start()
    {
        StartCoroutine(CloudOn());

        Singleton<LevelManager>.Instance.IHaveVictoryAnim(this);
    }

    public override void AutoDecision()
    {
        if (!DecAction)
            return;
        // The phase change takes this decision's slot: actionSelect 4 runs the spell now. In phase
        // 1 the next decision falls to the else and restarts at 0.
        if (currentState == 0 && CurrentHP <= MaximumHP / 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            DialogueBox.Instance.StartDialogue(116);
            currentState = 1;

            actionSelect = 4;
        }
        else if (currentState == 0)
        {
            if (actionSelect == 0)
                actionSelect = 1;
            else if (actionSelect == 1)
                actionSelect = 2;
            else
                actionSelect = 0;
        }
        else if (currentState == 1)
        {
            if (actionSelect == 0)
                actionSelect = 1;
            else if (actionSelect == 1)
                actionSelect = 2;
            else if (actionSelect == 2)
                actionSelect = 3;
            else
                actionSelect = 0;
        }

        if (actionSelect == 0)   //近身攻击，看玩家的位置属性
        {
            // Within 3 units along x the attack starts in place. Otherwise the boss moves to the
            // target, and UpdateAction's attack branch triggers the attack.
            if (DistanceAbsX(AlertTarget.transform.position) < 3)
            {
                LookAtTarget(AlertTarget);
                SetTriggerAttack();
            }
            else
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, 1, Target.self, 0, 0, Action.attack);
        }
        else if (actionSelect == 1)   //移动攻击，看玩家的距离属性，玩家近，向后跳，远，前进
        {
            // A far target (more than 10 along x) starts at step 0 with a forward jump. A near
            // target starts at step 1 with a backward jump. Both paths then go to step 2 and idle.
            if (DistanceAbsX(AlertTarget.transform.position) > 10)
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 3, Target.self, 4, 0, Action.moveAttack);
            else
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -3, Target.self, 4, 1, Action.moveAttack);
        }
        else if (actionSelect == 2)   //跳跳攻击
        {
            SetTriggerJumpAttack();
        }
        else if (actionSelect == 3)   //跳跳跳跳跳
        {
            // Same rule as the near attack: face jumpJumpV2 at once if close, otherwise approach
            // first.
            if (DistanceAbsX(AlertTarget.transform.position) < 3)
            {
                LookAtVector2(jumpJumpV2);
                SetTriggerJumpJump();
            }
            else
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, 0, Target.self, 0, 0, Action.jumpJump);
        }
        else if (actionSelect == 4)
        {
            // Both the map and the boss start their spell animations together.
            tilemap.SetTrigger("Spell");
            SetTriggerSpell();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)   //向支援攻击
        {
            // Keeps dashing each frame until DashTowardsPlayer reports arrival. currentAction is
            // then cleared so the trigger fires once.
            if (DashTowardsPlayer(-2, 1f) == true)
            {
                currentAction = Action.none;
                SetTriggerAttack();
            }
        }
        else if (currentAction == Action.moveAttack)   //向支援攻击
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.moveAttack, Target.self, 3, Target.self, -4, 2, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.moveAttack, Target.self, -3, Target.self, -4, 2, Action.moveAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(1, 1f) == true)
                {
                    currentAction = Action.none;
                    LookAtVector2(jumpJumpV2);
                    SetTriggerJumpJump();
                }
            }
        }
    }

    IEnumerator CloudOn()
    {
        while (true)
        {
            // The toggle and the shot only happen while DecAction holds, so the alternation pauses
            // with the boss.
            if (DecAction)
            {
                if (cloudDown)
                {
                    gunnerCloud.transform.position = cloudV2[0];
                }
                else
                {
                    gunnerCloud.transform.position = cloudV2[1];
                }
                cloudDown = !cloudDown;
                gunnerCloud.Fire(true, null);
            }
            // Example: shots from (30,4), then (30,6.5), then (30,4) again, three seconds apart.
            yield return wfs;
        }
    }

    void AnimMoveAttack()
    {
        gunnerMoveAttack.Fire(isFacingRight, AlertTarget.transform);
    }

    void AnimJumpAttackSummon()
    {
        // One summoner is moved between positions and fired at each, giving two flames per call.
        gunnerSummon.transform.position = candleV2[0];
        gunnerSummon.Fire();
        gunnerSummon.transform.position = candleV2[1];
        gunnerSummon.Fire();
    }

    void AnimJumpAttackSummon1()
    {
        // The outer pair only appears after the phase change.
        if (currentState <= 0)
            return;

        gunnerSummon.transform.position = candleV2[2];
        gunnerSummon.Fire();
        gunnerSummon.transform.position = candleV2[3];
        gunnerSummon.Fire();
    }

    void AnimJumpJumpClear()
    {
        // Resets the hit list so the same damager can hit again during the next jump.
        damagerJumpJumpAttack.ClearIgnoreList();
    }

    void AnimSpellExit()
    {
        aIEye.StartWork();
    }

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        DialogueBox.Instance.StartDialogue(115);
        SetTriggerIntro();
    }

    public override void Victory()
    {
        base.Victory();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        DialogueBox.Instance.StartDialogue(117);
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        transform.position = new Vector2(transform.position.x, initPosition.y);
        // Removes the summoned flames and shuts the eye down along with the boss.
        gunnerSummon.ListActiveFalse();
        aIEye.StopWork();
    }
}

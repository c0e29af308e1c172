/*
 * Boss logic for an AI subclass. AutoDecision picks one action per decision: it handles two HP
 * phase changes (below 75% and below 40%) and otherwise rotates through a close attack, jump
 * attacks, a move attack and a drop-and-slam. The parameterless Anim methods have no callers in
 * this class; they carry each sequence on by repositioning the boss, firing gunners, and either
 * setting the next animator trigger or starting a movement action. UpdateAction advances that
 * movement by actionStep and, on arrival, hands back to an animator trigger or to idle.
 * actionSelect, currentState and the two counters are the state these parts share.
 */
using UnityEngine;

public class AIHighDio : AI
{
    [Header("HighDio")]
    [SerializeField] AudioClip[] bossSE;
    /// <summary>
    /// Index 0 is the attack voice, which is throttled by timer 1. Index 1 starts a spell, and
    /// index 2 plays at the spell teleport.
    /// </summary>
    [SerializeField] AudioClip[] bossAction;
    [SerializeField] AudioClip[] bossSpell;
    [SerializeField] Animator hpAnim;

    [SerializeField] GunnerVelocity gunnerIntro;

    /// <summary>
    /// Counts close attacks in the current combo. It is reset when action 0 is chosen, and
    /// AnimAttack compares it with currentState + 1.
    /// </summary>
    int attackTimes;
    [SerializeField] GunnerVelocity gunnerAttack;
    /// <summary>
    /// Index 1 is the reference point whose x decides which side the boss is on. Indices 0 and 2
    /// are the end points picked by that side test.
    /// </summary>
    public Transform[] moveAttackPoints;
    [SerializeField] GunnerVelocity gunnerMoveAttack;
    /// <summary>
    /// Counts the jumps fired from AnimJumpAttackJump since action 2 began. The first jump chains
    /// to step 1, and any later jump chains to step 2.
    /// </summary>
    int jumpAttackTimes;
    [SerializeField] GunnerVelocity[] gunnerJumpAttack;
    [SerializeField] GunnerVelocity gunnerJumpJump;
    [SerializeField] AudioClip jumpJumpSE;
    [SerializeField] GunnerPosition gunnerSlam;
    [SerializeField] GunnerVelocity gunnerSpellKnife;
    [SerializeField] Transform[] knifeGun;

    public GameObject map1;
    public Transform map1Transform;
    public GameObject death2Effect;
    public Transform death2Transform;

    [SerializeField] Damager dashDamager;
    public override void Awake()
    {
        base.Awake();
        // Two timer slots are allocated: slot 0 gates the spell and slot 1 throttles the attack
        // voice.
        SetAttackTimerNum(2);
    }

    void Start()
    {
        GetCharID();
        if (charID != 7)//Gigadio
        {
            SetTriggerRoll();
        }
    }

    public override void AutoDecision()
    {
        if (sleep) { return; }
        if (!DecAction) { return; }

        // Each phase change also requires the previous state, so it fires once. For example, with
        // MaximumHP 100 and HP 70 in state 0, the intro runs. If HP were already 30, the 40%
        // change would wait for the next decision, because this chain stops at the first match.
        if (CurrentHP < MaximumHP * 0.75f && currentState == 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBGM("highDio");
            // Refilling timer 0 keeps the attackTimer[0] == 0 spell check below from passing again
            // until the timer is back at 0.
            attackTimer[0] = attackSpeed[0];
            currentState = 1;
            LookAtTarget(AlertTarget);
            SetTriggerIntro1();
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            // No action branch below matches -1, so only the intro trigger runs. The next decision
            // falls into the final else and picks 0.
            actionSelect = -1;//do Intro no matter what
        }
        else if (CurrentHP < MaximumHP * 0.4f && currentState == 1)
        {
            attackTimer[0] = attackSpeed[0];
            currentState = 2;
            // Action 5 is the phase-two opener: a jump that enters the spell action at step 10.
            actionSelect = 5;
        }
        else if (currentState >= 1 && attackTimer[0] == 0)
        {
            attackTimer[0] = attackSpeed[0];
            actionSelect = 4;
        }
        else if (actionSelect == 0)
        {
            actionSelect = 2;
        }
        else if (actionSelect == 1)
        {
            actionSelect = 3;
        }
        else if (actionSelect == 2)
        {
            actionSelect = 1;
        }
        else
        {
            actionSelect = 0;
        }

        if (actionSelect == 0)//close range attack
        {
            attackTimes = 0;
            // Within 3 units horizontally, the boss attacks in place. Otherwise Move1 plays,
            // AnimMove1 teleports it beside the target, and AnimMove2 then attacks.
            if (DistanceAbsX(AlertTarget.transform.position) < 3)
            {
                ActionAttack();
                return;
            }
            SetTriggerMove1();
        }
        else if (actionSelect == 1)//jump and move attack
        {
            // Near the reference point, the boss first jumps by offsets (-5, 3) from itself into
            // moveAttack step 0. From farther away, it starts the move-attack animation directly.
            if (DistanceAbsX(moveAttackPoints[1].position) < 7)
            {
                LookAtVector2(moveAttackPoints[1].position);
                ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.jump, AI.Target.self, -5, AI.Target.self, 3, 0, AI.Action.moveAttack);
            }
            else
            {
                LookAtTarget(AlertTarget);
                SetTriggerMoveAttack();
            }
        }
        else if (actionSelect == 2)//jump and jump attack
        {
            jumpAttackTimes = 0;
            // Jumps toward the target with offsets (-3, 5), starting the jump-attack chain at step
            // 0.
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, -3, AI.Target.self, 5, 0, AI.Action.jumpAttack);
        }
        else if (actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            SetTriggerMove1();
            // The jumpJump gunner fires as action 3 begins. AnimMove1 then lifts the boss 5 units
            // above its current height at the target's x.
            gunnerJumpJump.Fire(isFacingRight);
        }
        else if (actionSelect == 4)//spell
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
            LookAtTarget(AlertTarget);
            SetTriggerSpell();
        }
        else if (actionSelect == 5)
        {
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, 0f, AI.Target.self, 6f, 10, AI.Action.spell);
        }
    }
    int knifeNum;
    public override void UpdateAction()
    {
        if (currentAction == AI.Action.moveAttack)
        {
            if (actionStep == 0)
            {
                // Step 0 lands from the pre-jump, then jumps to the end point on the boss's own
                // side of point 1 (0 when left of it, else 2) as step 1.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    if (transform.position.x < moveAttackPoints[1].position.x)
                    {
                        ActionMoveTowardsV2(moveAttackPoints[1].position, AI.Action.none, moveAttackPoints[0].position, 1, AI.Action.moveAttack);
                    }
                    else
                    {
                        ActionMoveTowardsV2(moveAttackPoints[1].position, AI.Action.none, moveAttackPoints[2].position, 1, AI.Action.moveAttack);
                    }
                }
            }
            else if (actionStep == 1)
            {
                // Once at the end point, movement stops and the move-attack animation takes over.
                // AnimMoveAttack1 later starts the step 2 sweep.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = AI.Action.none;
                    SetTriggerMoveAttack();
                }
            }
            else if (actionStep == 2)
            {
                // Step 2 is the straight sweep toward the opposite end point, and it ends the
                // action.
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == AI.Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                // Steps 0 and 1 each trigger one jump attack on landing. That animation's jump
                // event chains to the next step, so a full run gives two jump attacks before the
                // step 2 landing returns to idle.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = AI.Action.none;
                    SetTriggerJumpAttack();
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = AI.Action.none;
                    SetTriggerJumpAttack();
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == AI.Action.jumpJump)
        {
            if (actionStep == 0)
            {
                // The drop from 5 units above ends with the slam sound and a slam fired to the
                // right. currentAction is cleared here rather than idled.
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    currentAction = AI.Action.none;
                    PersistentSingleton<SoundManager>.Instance.PlaySE(jumpJumpSE, transform.position);
                    gunnerSlam.Fire(true);
                }
            }
        }
        else if (currentAction == AI.Action.spell)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = AI.Action.none;
                    // Teleports to the target's x at 12 units above the start height. For example,
                    // with initPosition.y at 0 the boss appears at y = 12, and AnimSpellFall's -12
                    // offset brings it back to 0.
                    transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 12);
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[2]);
                    SetTriggerSpell1();
                }
            }
            else if (actionStep == 1)
            {
                // Step 1 is the fall started by AnimSpellFall. Arrival only clears the action.
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    currentAction = AI.Action.none;
                }
            }
            else if (actionStep == 10)
            {
                // Step 10 is reached only from action 5. Its landing plays the second intro, whose
                // AnimSpellIntro2Jump continues into spell step 0.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = AI.Action.none;
                    SetTriggerIntro2();
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
                }
            }
        }
    }
    public override void GetDamageThen()
    {
        base.GetDamageThen();
        // After the base damage handling, the boss also applies DashDamage with its own damager.
        DashDamage(dashDamager);
    }

    void AnimIntro()//do
    {
        gunnerIntro.Fire(isFacingRight);
    }
    void ActionAttack()
    {
        // The voice plays only when timer 1 is 0 and then refills it. The attack trigger still
        // runs every time.
        if (attackTimer[1] == 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
            attackTimer[1] = attackSpeed[1];
        }

        LookAtTarget(AlertTarget);
        SetTriggerAttack();
    }

    void AnimMove1()//do
    {
        if (actionSelect == 0)
        {
            SetTriggerMove2();
            if (transform.position.x > AlertTarget.transform.position.x)
            {
                // The boss lands 4 units on its own side of the target, clamped to initPosition.x
                // - 19 through + 3. For example, with the start x at 0 and the target at x = 10
                // while the boss is to its right, 10 - 4 = 6 is clamped to 3.
                float x = Mathf.Clamp(AlertTarget.transform.position.x - 4f, initPosition.x -19f, initPosition.x + 3f);
                transform.position = new Vector2(x, transform.position.y);
            }
            else
            {
                float x = Mathf.Clamp(AlertTarget.transform.position.x + 4f, initPosition.x - 19f, initPosition.x + 3f);
                transform.position = new Vector2(x, transform.position.y);
            }
            LookAtTarget(AlertTarget);
        }
        else if (actionSelect == 3)
        {
            SetTriggerMove2();
            transform.position = new Vector2(AlertTarget.transform.position.x, transform.position.y+5f);
        }
    }

    void AnimMove2()//do
    {
        if (actionSelect == 0)
        {
            ActionAttack();
        }
        else if (actionSelect == 3)
        {
            // Starts jumpJump step 0 toward offsets (0, -5), which undoes the 5-unit lift from
            // AnimMove1.
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jumpJump, AI.Target.self, 0f, AI.Target.self, -5f, 0, AI.Action.jumpJump);
        }
    }

    void AnimAttack()//do
    {
        attackTimes += 1;
        // A combo is one attack in state 0, two in state 1 and three in state 2. Each extra attack
        // loops back through Move1 and a new teleport.
        if (attackTimes >= currentState + 1)
        {
            SetTriggerIdle();
        }
        else
        {
            SetTriggerMove1();
        }
    }
    void AnimAttackShootStand()//do
    {
        gunnerAttack.Fire(isFacingRight);
    }
    void AnimMoveAttack()//do
    {
        // Before the first phase change, the move attack animates but does not shoot.
        if (currentState > 0)
        {
            gunnerMoveAttack.Fire(isFacingRight);
        }
    }
    void AnimMoveAttack1()//do
    {
        // The sweep goes to the end point opposite the one chosen in step 0: 2 when left of point
        // 1, else 0.
        if (transform.position.x < moveAttackPoints[1].position.x)
        {
            ActionMoveTowardsV2(moveAttackPoints[1].position, AI.Action.move, moveAttackPoints[2].position, 2, AI.Action.moveAttack);
        }
        else
        {
            ActionMoveTowardsV2(moveAttackPoints[1].position, AI.Action.move, moveAttackPoints[0].position, 2, AI.Action.moveAttack);
        }
    }
    void AnimJumpAttackShoot()//do
    {
        // Gunner 0 is passed the target's transform when the boss faces the target. Otherwise
        // gunner 1 fires without it.
        if (IsFacingV2(AlertTarget.transform.position))
        {
            gunnerJumpAttack[0].Fire(isFacingRight, AlertTarget.transform);
        }
        else
        {
            gunnerJumpAttack[1].Fire(isFacingRight);
        }
    }
    void AnimJumpAttackJump()//do
    {
        jumpAttackTimes += 1;
        if (jumpAttackTimes == 1)
        {
            ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.jump, AI.Target.self, 5, AI.Target.self, 2, 1, AI.Action.jumpAttack);
        }
        else
        {
            ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.jump, AI.Target.self, 2, AI.Target.self, -7, 2, AI.Action.jumpAttack);
        }
    }
    void AnimSpellSE()//do
    {
        // Integer Random.Range excludes its upper bound, so any clip index can be chosen.
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSpell[Random.Range(0, bossSpell.Length)]);
    }
    void AnimSpellShoot()//do
    {
        // One gunner is moved onto each knifeGun position in turn and fired there, so it shoots
        // once per position.
        for (int i = 0; i < knifeGun.Length; i++)
        {
            gunnerSpellKnife.transform.position = knifeGun[i].position;
            gunnerSpellKnife.Fire(isFacingRight);
        }
    }
    void AnimSpellMap()//do
    {
        Instantiate(map1, map1Transform.position, Quaternion.identity);
        // Spawns map1, then calls PlayerBeTheWorld with 5.
        PlayerBeTheWorld(5f);
    }
    void AnimSpellIntro2Jump()//do
    {
        ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, 0f, AI.Target.self, 6f, 0, AI.Action.spell);
    }
    void AnimSpellFall()//do
    {
        // Falls by 12 units as spell step 1, landing at the start height after the step 0
        // teleport.
        ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -12, 1, AI.Action.spell);
    }
    void AnimSpellEffect()//do
    {
        Instantiate(death2Effect, death2Transform.position, Quaternion.identity);
        CameraShake(0.5f, 0.2f);
    }

    public override void BossIntroEnter()
    {
        {
            if (charID == 7)
            {
                SetTriggerRoll1();
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
                Singleton<DialogueBox>.Instance.StartDialogue(108);
            }
            else
            {
                SetTriggerIntro();
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                Singleton<DialogueBox>.Instance.StartDialogue(105);
            }
        }
        // The health bar's intro plays in both branches.
        hpAnim.SetTrigger("Intro");
    }
    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        // The boss may die mid-air after a jump or the raised spell position, so its y is reset to
        // the start height.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
}

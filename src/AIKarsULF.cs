/*
 * Runs a two-phase boss fight. AutoDecision picks the next attack from a fixed cycle for each
 * phase. It switches to phase 1 once health drops below 60%, and an intro plays first.
 * UpdateAction advances the running move each frame, branching on currentAction and actionStep.
 * The private Anim methods place projectiles, teleport the boss or start the next movement step.
 * The counters attackArtTimes, attackFireTimes, moveAttackFireTimes and jumpJumpTimes are reset
 * when a move is chosen, then advanced by the Anim methods or UpdateAction.
 */
using UnityEngine;

public class AIKarsULF : AI
{
    /// <summary>
    /// Target positions recorded by AnimAttackArt and replayed in the same order by AnimAttackFire.
    /// It has four slots.
    /// </summary>
    private Vector2[] attackV2 = new Vector2[4];
    /// <summary>
    /// Start and end points of the current jumpJump pass.
    /// </summary>
    private Vector2[] jumpJumpV2 = new Vector2[2];
    /// <summary>
    /// High start height and low end height of a jumpJump pass, set in Start relative to
    /// initPosition.
    /// </summary>
    private float[] jumpJumpY = new float[2];
    /// <summary>
    /// Fixed point that AnimMoveOut teleports the boss to.
    /// </summary>
    private Vector2 outP = new Vector2(100, 25);

    [Header("AIKarsULF")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private Animator sliderAnim;

    //Attack
    [SerializeField] private Damager dashDamager;
    [SerializeField] private GunnerVelocity gunnerAttack;
    [SerializeField] private GameObject attackArt;
    [SerializeField] private AudioClip attackSe;
    private int attackArtTimes;
    private int attackFireTimes;

    //Move Attack
    [SerializeField] private GunnerVelocity gunnerMoveAttack;
    private int moveAttackFireTimes;

    //Jump Attack
    [SerializeField] private AIKarsFishSummon fishSummon;
    [SerializeField] private GunnerPosition gunnerWhiskers;

    //jumpJump
    private int jumpJumpTimes;

    //Intro
    [SerializeField] private Animator animGrid;
    [SerializeField] private Animator animBg;
    [SerializeField] private GameObject[] intro1Art;

    [SerializeField] private StoneManager stoneManager;

    /// <summary>
    /// Horizontal dividing line used to pick sides, 7.5 units left of the starting x.
    /// </summary>
    private float midP;

    private void Start()
    {
        midP = initPosition.x - 7.5f;

        jumpJumpY[0] = initPosition.y + 11;
        jumpJumpY[1] = initPosition.y - 6;
    }

    public override void AutoDecision()
    {
        if (sleep)
            return;

        if (!DecAction)
            return;

        // One-way switch to phase 1. Setting actionSelect to -1 makes the next pick the intro (5).
        if (HpLessThan(0.6f) && currentState == 0)
        {
            currentState = 1;
            actionSelect = -1;
        }

        if (currentState == 0)
        {
            // Phase 0 cycle: 0, 1, 2, repeating. Any other value restarts at 0.
            if (actionSelect == 0)
                actionSelect = 1;
            else if (actionSelect == 1)
                actionSelect = 2;
            else
                actionSelect = 0;
        }
        else if (currentState == 1)
        {
            // Phase 1 cycle after the intro. The 5 falls to the else branch, giving 0, 2, 1, 6, 3,
            // then back to 0.
            if (actionSelect == -1)
                actionSelect = 5;
            else if (actionSelect == 0)
                actionSelect = 2;
            else if (actionSelect == 2)
                actionSelect = 1;
            else if (actionSelect == 1)
                actionSelect = 6;
            else if (actionSelect == 6)
                actionSelect = 3;
            else
                actionSelect = 0;
        }

        if (actionSelect == 0)//Attack
        {
            attackArtTimes = 0;
            attackFireTimes = 0;
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
        }

        else if (actionSelect == 1)//Move Attack
        {
            moveAttackFireTimes = 0;
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.moveAttack, Target.self, -1, Target.self, 6, 0, Action.moveAttack);
        }
        else if (actionSelect == 2)//Jump Attack
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -1, Target.self, 5, 0, Action.jumpAttack);
        }
        else if (actionSelect == 3)//jumpJump
        {
            jumpJumpTimes = 0;
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.moveAttack, Target.self, 0, Target.self, 15, 0, Action.jumpJump);
        }
        else if (actionSelect == 5)//Intro
        {
            PlayerBeTheWorld(5);
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(221);
            SetTriggerIntro1();
        }
        else if (actionSelect == 6)//AttackArt
        {
            attackArtTimes = 0;
            attackFireTimes = 0;
            SetTriggerAttack1();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            // Only step 1, started by AnimAttackAirMove, moves here; landing ends the attack with
            // the ground trigger.
            if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                // Step 0 is the approach started by AutoDecision, and arrival triggers
                // MoveAttack1.
                if (StraightTowardsV2(actionPoint, 1, 0f))
                {
                    currentAction = Action.none;
                    SetTriggerMoveAttack1();
                }
            }
            else if (actionStep == 1)
            {
                // Step 1, started by AnimMoveAttackFireExit, does not end the move. On arrival it
                // chains straight into step 2 with a 10-unit offset move.
                if (StraightTowardsV2(actionPoint, 2f, 0f))
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 10, Target.self, 1, 2, Action.moveAttack);
            }
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, 2f, 0f))
                {
                    currentAction = Action.none;
                    SetTriggerMoveAttack2();
                }
            }
            else if (actionStep == 3)
            {
                // Step 3, started by AnimMoveAttackDashStart, dives towards the target when facing
                // it, otherwise 7 units ahead. Both use a -7 vertical offset and land in step 4.
                if (StraightTowardsV2(actionPoint, 0.5f, 0f))
                {
                    if (IsFacingV2(AlertTarget.transform.position))
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 0, Target.self, -7, 4, Action.moveAttack);
                    else
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 7, Target.self, -7, 4, Action.moveAttack);
                }
            }
            else if (actionStep == 4)
            {
                if (StraightTowardsV2(actionPoint, 3f, 0f))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            // Step 0 is the jump from AutoDecision and triggers the attack animation on landing.
            // Step 1 is the move from AnimJumpAttackMove and ends with the ground trigger.
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    SetTriggerJumpAttack();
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
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    currentAction = Action.none;
                    SetTriggerJumpJump();

                    // Each pass teleports to a high start point and moves to a low end point
                    // around the target's current x. With the target at x 0, the passes run 15 to
                    // -15, -10 to 5, and 5 to -5. A drop at 0 to initPosition.y follows in step 2.
                    float px = AlertTarget.transform.position.x;
                    jumpJumpV2[0] = new Vector2(px + 15, jumpJumpY[0]);
                    jumpJumpV2[1] = new Vector2(px - 15, jumpJumpY[1]);

                    transform.position = jumpJumpV2[0];
                    ActionMoveTowardsV2(jumpJumpV2[1], Action.none, jumpJumpV2[1], 1, Action.jumpJump);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 3, 0))
                {
                    jumpJumpTimes += 1;

                    // px is read again on every pass, so later passes follow the target's
                    // movement.
                    float px = AlertTarget.transform.position.x;
                    // The third completed pass ends the sequence with a vertical drop handed to
                    // step 2.
                    if (jumpJumpTimes == 3)
                    {
                        currentAction = Action.none;
                        jumpJumpV2[0] = new Vector2(px, jumpJumpY[0]);
                        jumpJumpV2[1] = new Vector2(px, initPosition.y);

                        transform.position = jumpJumpV2[0];
                        ActionMoveTowardsV2(jumpJumpV2[1], Action.none, jumpJumpV2[1], 2, Action.jumpJump);
                    }
                    else
                    {
                        currentAction = Action.none;

                        // Only counts 1 and 2 reach this switch, since 3 is handled above.
                        switch (jumpJumpTimes)
                        {
                            case 1:
                                jumpJumpV2[0] = new Vector2(px - 10, jumpJumpY[0]);
                                jumpJumpV2[1] = new Vector2(px + 5, jumpJumpY[1]);
                                break;
                            case 2:
                                jumpJumpV2[0] = new Vector2(px + 5, jumpJumpY[0]);
                                jumpJumpV2[1] = new Vector2(px - 5, jumpJumpY[1]);
                                break;
                        }

                        transform.position = jumpJumpV2[0];
                        ActionMoveTowardsV2(jumpJumpV2[1], Action.none, jumpJumpV2[1], 1, Action.jumpJump);
                    }
                }
            }
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, 3, 0))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
    }

    public override void GetDamageThen()
    {
        // Keeps the base damage response, then applies DashDamage with this boss's dash damager.
        base.GetDamageThen();
        DashDamage(dashDamager);
    }

    private void AnimMoveOut()
    {
        transform.position = outP;
    }

    private void AnimAttackArt()
    {
        // Phase 0 caps the markers at two. Phase 1 has no cap here, so this must run at most four
        // times per attack to stay within attackV2.
        if (currentState == 0 && attackArtTimes > 1)
            return;

        attackV2[attackArtTimes] = AlertTarget.transform.position;
        PersistentSingleton<SoundManager>.Instance.PlaySE(attackSe, attackV2[attackArtTimes]);
        Instantiate(attackArt, attackV2[attackArtTimes], Quaternion.identity);
        attackArtTimes += 1;
    }

    private void AnimAttackFire()
    {
        // Fires from the positions AnimAttackArt stored, in the same order, so each call must
        // follow its matching marker. Phase 0 caps it at two.
        if (currentState == 0 && attackFireTimes > 1)
            return;

        gunnerAttack.transform.position = attackV2[attackFireTimes];
        gunnerAttack.Fire(isFacingRight);
        attackFireTimes += 1;
    }

    private void AnimAttackAirBlink()
    {
        // Appears 5 units from the target on the side away from midP, 6 above the start height. A
        // target left of midP puts the boss to its right.
        if (AlertTarget.transform.position.x < midP)
            transform.position = new Vector2(AlertTarget.transform.position.x + 5, initPosition.y + 6);
        else
            transform.position = new Vector2(AlertTarget.transform.position.x - 5, initPosition.y + 6);

        LookAtTarget(AlertTarget);
    }

    private void AnimAttackAirMove()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -6, 1, Action.attack);
    }

    private void AnimMoveAttackFire()
    {
        // Shots sweep 345, 330, 315 and 300 degrees. Any later shot keeps 300, because no default
        // case resets the angle.
        switch (moveAttackFireTimes)
        {
            case 0:
                gunnerMoveAttack.shootAngle = 345;
                break;
            case 1:
                gunnerMoveAttack.shootAngle = 330;
                break;
            case 2:
                gunnerMoveAttack.shootAngle = 315;
                break;
            case 3:
                gunnerMoveAttack.shootAngle = 300;
                break;
        }
        gunnerMoveAttack.Fire(isFacingRight);

        moveAttackFireTimes += 1;
    }

    private void AnimMoveAttackFireExit()
    {
        // Faces towards midP before the exit move, which hands off to step 1.
        LookAtVector2(new Vector2(midP, 0));
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.moveAttack, Target.self, 10, Target.self, -1, 1, Action.moveAttack);
    }

    private void AnimMoveAttackDashStart()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -1, Target.self, 1, 3, Action.moveAttack);
    }

    private void AnimJumpAttackFish()
    {
        fishSummon.StartFish(AlertTarget);
    }

    private void AnimJumpAttackWhiskers()
    {
        // Whiskers fire only in phase 1. Their x is random, from 18 left to 2 right of the start,
        // because the integer Random.Range excludes its maximum.
        if (currentState == 0)
            return;

        gunnerWhiskers.transform.position = new Vector2(initPosition.x + Random.Range(-18, 3), initPosition.y - 4);
        gunnerWhiskers.Fire(true);
    }

    private void AnimJumpAttackMove()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -1, Target.self, -5, 1, Action.jumpAttack);
    }

    private void AnimIntro1Break()
    {
        // Needs intro1Art to hold at least two objects and bossSE at least five clips, since
        // indices up to 4 are read.
        CameraShake(3, 0.2f);
        PersistentSingleton<SoundManager>.Instance.PauseBGM();
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[4], transform.position);
        intro1Art[0].SetActive(true);
        intro1Art[1].SetActive(true);

        animGrid.SetTrigger("Move");
    }

    private void AnimIntro1Exit()
    {
        animBg.SetTrigger("Move");
        PersistentSingleton<SoundManager>.Instance.PlayBGM("ItsBloodyFate");
        // Stones start firing only once this runs.
        stoneManager.StartFire();
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        Singleton<DialogueBox>.Instance.StartDialogue(222);
        sliderAnim.SetTrigger("Intro");
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        Singleton<DialogueBox>.Instance.StartDialogue(223);
        // Exit point 20 above the start height, at the current x.
        deathP = new Vector2(transform.position.x, initPosition.y + 20);
        StartCoroutine(RunAway());
    }
}

/*
 * Runs a boss that works in HP phases. AutoDecision picks an action from the phase, two ready
 * timers and the previous choice. UpdateAction then advances that action one step each time a
 * movement helper reports arrival, starting animation triggers between steps. The private Anim
 * methods pick up from those animations: they fire the gunners or queue the next movement step,
 * until ActionToIdle ends the action. Update adds a timed summon volley in the last phase and
 * plays the fall-away sequence that Deathrattle arms.
 */
using UnityEngine;

public class AIBowser : AI
{
    [Header("AIBowser")]
    [SerializeField]
    private GunnerVelocity gunnerAttack;

    [SerializeField]
    private GunnerVelocity gunnerMoveAttack;

    /// <summary>
    /// Horizontal offset chosen in AutoDecision for the move attack. The landing hop in
    /// UpdateAction reuses it, so both hops shift the same way.
    /// </summary>
    private float moveAttackX;

    [SerializeField]
    private GunnerPosition gunnerPosition;

    /// <summary>
    /// Shoot points are used in pairs by AnimJumpAttack: indices 2k and 2k+1 serve the k-th volley.
    /// </summary>
    [SerializeField]
    private Transform[] jumpAttackV2;

    /// <summary>
    /// Counts jump-attack volleys. It is reset only when the jump attack reaches its step 2
    /// landing.
    /// </summary>
    private int jumpAttackTimes;

    [SerializeField]
    private GunnerVelocity gunnerJumpJump;

    /// <summary>
    /// Four anchors: [0] is the walk target before the leap, [1] is where the boss is placed for
    /// the leap, [2] is the return spawn point and [3] is the walk target after returning.
    /// </summary>
    [SerializeField]
    private Transform[] jumpJumpV2;

    [SerializeField]
    private AudioClip jumpJumpAudio;

    /// <summary>
    /// [0] is where the boss stands while casting. [1] and [2] are the left and right side points,
    /// used both as approach targets and as projectile origins.
    /// </summary>
    [SerializeField]
    private Transform[] spellV2;

    [SerializeField]
    private GunnerVelocity gunnerSpell;

    /// <summary>
    /// Set in AutoDecision when the spell is chosen: true when the target is left of the boss.
    /// Every later spell step reads it, so one value holds for the whole spell.
    /// </summary>
    private bool spellFromLeft;

    [SerializeField]
    private AIBowserGunner bowserGunner;

    [SerializeField]
    private GunnerVelocity gunnerGuard;

    [SerializeField]
    private GunnerVelocity gunnerSummon;

    /// <summary>
    /// Captured once in Awake, before the summon gunner is ever moved. Later placement uses this
    /// scene position to decide which side the player is on.
    /// </summary>
    private Vector2 gunnerSummonInitV2;

    /// <summary>
    /// Last known player x. It keeps its previous value, initially 0, when AlertTarget is null.
    /// </summary>
    private float playerX;

    /// <summary>
    /// Set only by Deathrattle. It makes Update run the fall-away sequence.
    /// </summary>
    private bool death;

    public override void Awake()
    {
        base.Awake();
        // Three timers: [0] gates jumpJump, [1] gates the jump attack and [2] gates the phase-2
        // summon.
        SetAttackTimerNum(3);
        gunnerSummonInitV2 = gunnerSummon.transform.position;
    }

    public override void Update()
    {
        base.Update();
        // Summon volley fires only in phase 2, whenever timer 2 reaches zero. The timer is
        // refilled first.
        if (currentState == 2 && attackTimer[2] == 0f)
        {
            attackTimer[2] = attackSpeed[2];
            if (AlertTarget != null)
            {
                playerX = AlertTarget.transform.position.x;
            }
            // Places the gunner 10 units from the player, on the side away from the summon's
            // starting x. Example: with start x 0 and the player at -4, the gunner goes to 6 and
            // fires with lookLeft false. With the player at 3, it goes to -7 and fires with
            // lookLeft true.
            if (playerX < gunnerSummonInitV2.x)
            {
                gunnerSummon.transform.position = new Vector2(playerX + 10f, gunnerSummonInitV2.y);
                gunnerSummon.Fire(lookLeft: false);
            }
            else
            {
                gunnerSummon.transform.position = new Vector2(playerX - 10f, gunnerSummonInitV2.y);
                gunnerSummon.Fire(lookLeft: true);
            }
        }
        // The death sequence runs here, apart from UpdateAction. Step 0 jumps to the point
        // Deathrattle set 2 units above the boss. Step 1 then jumps 20 units below that landing
        // point, and arrival hides the object.
        if (death)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    actionPoint = new Vector2(base.transform.position.x, base.transform.position.y - 20f);
                    actionStep = 1;
                }
            }
            else if (actionStep == 1 && JumpTowardsV2(actionPoint))
            {
                base.gameObject.SetActive(value: false);
            }
        }
    }

    public override void AutoDecision()
    {
        // Nothing is chosen while DecAction is false.
        if (!DecAction)
        {
            return;
        }
        // The thresholds are checked with else-if, so one call advances at most one phase.
        // Example: with max 100 and HP 30 in phase 0, this call moves to phase 1 and the next call
        // to phase 2.
        if (CurrentHP < MaximumHP * 0.75f && currentState == 0)
        {
            currentState = 1;
        }
        else if (CurrentHP < MaximumHP * 0.4f && currentState == 1)
        {
            currentState = 2;
            // Seeding actionSelect with 1 lets the phase-2 rotation below turn it into 4, so the
            // first phase-2 action is the spell.
            actionSelect = 1;
        }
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
            // Ready timers win, timer 0 first: jumpJump (3), then the jump attack (2). Otherwise
            // actions 0 and 1 alternate.
            if (attackTimer[0] == 0f)
            {
                attackTimer[0] = attackSpeed[0];
                actionSelect = 3;
            }
            else if (attackTimer[1] == 0f)
            {
                attackTimer[1] = attackSpeed[1];
                actionSelect = 2;
            }
            else if (actionSelect == 0)
            {
                actionSelect = 1;
            }
            else
            {
                actionSelect = 0;
            }
        }
        else if (currentState == 2)
        {
            // Same timer priority as phase 1; otherwise actions cycle 0, 1, 4, 5 and back to 0. A
            // 2 or 3 left over from a timer reaches the last branch and becomes 0.
            if (attackTimer[0] == 0f)
            {
                attackTimer[0] = attackSpeed[0];
                actionSelect = 3;
            }
            else if (attackTimer[1] == 0f)
            {
                attackTimer[1] = attackSpeed[1];
                actionSelect = 2;
            }
            else if (actionSelect == 0)
            {
                actionSelect = 1;
            }
            else if (actionSelect == 1)
            {
                actionSelect = 4;
            }
            else if (actionSelect == 4)
            {
                actionSelect = 5;
            }
            else
            {
                actionSelect = 0;
            }
        }
        if (actionSelect == 0)
        {
            // More than 10 units away, the attack starts in place. Closer, the boss first moves to
            // an offset of -2 from itself.
            if (DistanceAbsX(AlertTarget.transform.position) > 10f)
            {
                SetTriggerAttack();
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.self, -2f, Target.self, 0f, 0, Action.attack);
            }
        }
        else if (actionSelect == 1)
        {
            // Beyond 7 units the hop moves 2 units and shoots at 45. Within 7 units it hops back 1
            // unit and shoots steeper, at 75.
            if (DistanceAbsX(AlertTarget.transform.position) > 7f)
            {
                moveAttackX = 2f;
                gunnerMoveAttack.shootAngle = 45;
            }
            else
            {
                moveAttackX = -1f;
                gunnerMoveAttack.shootAngle = 75;
            }
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.moveAttack, Target.self, moveAttackX, Target.self, 3f, 0, Action.moveAttack);
        }
        else if (actionSelect == 2)
        {
            // Targets over 5 units away get an approach to 5 short of the target at step 0. Nearer
            // targets go straight to step 1, a 5-unit jump at the target's x.
            if (DistanceAbsX(AlertTarget.transform.position) > 5f)
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, -5f, Target.self, 0f, 0, Action.jumpAttack);
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, 0f, Target.self, 5f, 1, Action.jumpAttack);
            }
        }
        else if (actionSelect == 3)
        {
            SetTriggerJumpJump();
        }
        else if (actionSelect == 4)
        {
            LookAtTarget(AlertTarget);
            // Recorded before the trigger so AnimSpell and the later callbacks all agree on one
            // side.
            spellFromLeft = AlertTarget.transform.position.x < base.transform.position.x;
            SetTriggerSpell();
        }
        else if (actionSelect == 5)
        {
            // Starts the guard hops with an offset of +1, +1; the guard branch of UpdateAction
            // continues them.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.self, 1f, Target.self, 1f, 0, Action.guard);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                // On arrival currentAction is cleared, so UpdateAction does nothing while Attack1
                // plays. AnimAttack1Exit resumes the attack at step 1.
                if (StraightTowardsV2(actionPoint))
                {
                    currentAction = Action.none;
                    SetTriggerAttack1();
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    // Step 1 is the 3-unit rise queued by AnimAttack1Exit. It ends in Attack2 and
                    // a 3-unit drop as step 2, which returns to idle.
                    SetTriggerAttack2();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0f, Target.self, -3f, 2, Action.attack);
                }
            }
            else if (actionStep == 2 && JumpTowardsV2(actionPoint))
            {
                ActionToIdle();
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                // Up 3 with the moveAttackX shift, then down 3 with the same shift, ending in
                // idle.
                if (JumpTowardsV2(actionPoint))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, moveAttackX, Target.self, -3f, 1, Action.moveAttack);
                }
            }
            else if (actionStep == 1 && JumpTowardsV2(actionPoint))
            {
                ActionToIdle();
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            // This is not chained with else. When step 0 finishes and sets step 1, the step-1
            // check below also runs in the same frame.
            if (actionStep == 0 && StraightTowardsV2(actionPoint, 3f, 0f))
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, 0f, Target.self, 5f, 1, Action.jumpAttack);
            }
            if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    // Clearing currentAction pauses the action until AnimJumpAttackExit queues the
                    // 5-unit drop as step 2.
                    currentAction = Action.none;
                    SetTriggerJumpAttack();
                }
            }
            else if (actionStep == 2 && StraightTowardsV2(actionPoint, 5f, 0f))
            {
                currentAction = Action.none;
                // The volley count restarts here, before JumpAttack1 plays.
                jumpAttackTimes = 0;
                SetTriggerJumpAttack1();
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 3f, 0f))
                {
                    // On reaching jumpJumpV2[0], the boss is moved to [1] and turned toward [0].
                    // The music pauses for the leap sound.
                    base.transform.position = jumpJumpV2[1].position;
                    LookAtVector2(jumpJumpV2[0].position);
                    PersistentSingleton<SoundManager>.Instance.PauseBGM();
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(jumpJumpAudio);
                    // Phase 2 plays the second jumpJump variant; earlier phases play the first.
                    if (currentState == 2)
                    {
                        SetTriggerJumpJump2();
                    }
                    else
                    {
                        SetTriggerJumpJump1();
                    }
                    currentAction = Action.none;
                }
            }
            else if (actionStep == 1 && StraightTowardsV2(actionPoint, 3f, 0f))
            {
                // Step 1 is the walk from jumpJumpV2[2] to [3] that AnimJumpJumpBack set up.
                ActionToIdle();
            }
        }
        else if (currentAction == Action.spell)
        {
            // On arrival at the side point, the boss moves to spellV2[0] and the spell gunner to
            // the side chosen by spellFromLeft.
            if (actionStep == 0 && StraightTowardsV2(actionPoint, 4f, 0f))
            {
                currentAction = Action.none;
                base.transform.position = spellV2[0].position;
                if (spellFromLeft)
                {
                    gunnerSpell.transform.position = spellV2[1].position;
                }
                else
                {
                    gunnerSpell.transform.position = spellV2[2].position;
                }
                SetTriggerSpell1();
            }
        }
        else if (currentAction == Action.guard)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    // Guard hop chain: +1,+1 from AutoDecision, then +1,-1, then -1,+1, then
                    // -1,-1. If each offset is taken from the point just reached, x sums 1+1-1-1 =
                    // 0 and y sums 1-1+1-1 = 0. The guard then starts where the hops began.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 1f, Target.self, -1f, 1, Action.guard);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -1f, Target.self, 1f, 2, Action.guard);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -1f, Target.self, -1f, 3, Action.guard);
                }
            }
            else if (actionStep == 3 && JumpTowardsV2(actionPoint))
            {
                currentAction = Action.none;
                SetTriggerGuard();
            }
        }
    }

    private void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight);
    }

    private void AnimAttack1Exit()
    {
        // Resumes the attack at step 1: a jump 2 units back and 3 up.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.move, Target.self, -2f, Target.self, 3f, 1, Action.attack);
    }

    private void AnimMoveAttack()
    {
        gunnerMoveAttack.Fire(isFacingRight);
    }

    private void AnimJumpAttackExit()
    {
        // Resumes the jump attack at step 2: a straight 5-unit drop.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.move, Target.self, 0f, Target.self, -5f, 2, Action.jumpAttack);
    }

    private void AnimJumpAttack()
    {
        // Phase 0 fires no volleys, and phase 1 fires five (counts 0 to 4). Phase 2 has no count
        // limit here, so jumpAttackV2 must hold two points for every volley that can occur.
        // Example: count 2 fires from points 4 and 5.
        if (currentState != 0 && (currentState != 1 || jumpAttackTimes <= 4))
        {
            gunnerPosition.shootPoint = jumpAttackV2[jumpAttackTimes * 2];
            gunnerPosition.Fire(lookLeft: true);
            gunnerPosition.shootPoint = jumpAttackV2[jumpAttackTimes * 2 + 1];
            gunnerPosition.Fire(lookLeft: true);
            jumpAttackTimes++;
        }
    }

    private void AnimJumpJumpExit()
    {
        // Starts jumpJump at step 0, with jumpJumpV2[0] as the target.
        ActionMoveTowardsV2(jumpJumpV2[0].position, Action.move, jumpJumpV2[0].position, 0, Action.jumpJump);
    }

    private void AnimJumpJump()
    {
        gunnerJumpJump.Fire(lookLeft: false);
    }

    private void AnimJumpJumpBack()
    {
        // Resumes the music paused at the leap. The boss then returns through [2] toward [3] as
        // step 1.
        PersistentSingleton<SoundManager>.Instance.PlayBGM1();
        base.transform.position = jumpJumpV2[2].position;
        ActionMoveTowardsV2(jumpJumpV2[3].position, Action.move, jumpJumpV2[3].position, 1, Action.jumpJump);
    }

    private void AnimSpell()
    {
        // Approaches the side point that matches spellFromLeft. The spell branch of UpdateAction
        // handles arrival.
        if (spellFromLeft)
        {
            ActionMoveTowardsV2(spellV2[1].position, Action.move, spellV2[1].position, 0, Action.spell);
        }
        else
        {
            ActionMoveTowardsV2(spellV2[2].position, Action.move, spellV2[2].position, 0, Action.spell);
        }
    }

    private void AnimSpellFire()
    {
        if (spellFromLeft)
        {
            // Random.Range with ints excludes its maximum, so angles run 25 to 54 from the left
            // and 125 to 154 from the right.
            gunnerSpell.shootAngle = 40 + Random.Range(-15, 15);
        }
        else
        {
            gunnerSpell.shootAngle = 140 + Random.Range(-15, 15);
        }
        gunnerSpell.Fire(lookLeft: true);
    }

    private void AnimSpell1Exit()
    {
        if (spellFromLeft)
        {
            // Moves the boss back out to its side point, ends the action and starts the separate
            // gunner's timed stream.
            base.transform.position = spellV2[1].position;
        }
        else
        {
            base.transform.position = spellV2[2].position;
        }
        ActionToIdle();
        bowserGunner.StartFire();
    }

    private void AnimGuardFire()
    {
        gunnerGuard.Fire(isFacingRight);
    }

    public override void Deathrattle()
    {
        // Arms the death sequence in Update at step 0, with a point 2 units above the current
        // position.
        actionPoint = new Vector2(base.transform.position.x, base.transform.position.y + 2f);
        death = true;
        actionStep = 0;
    }
}

/*
 * Drives a boss that teleports to fixed scene points and walks scripted paths between them.
 * AutoDecision picks the next move, either the half-HP phase change or the next of three attacks
 * in a fixed rotation, and places the boss at that move's start. UpdateAction then moves it along
 * each call, using the class's own step for scripted paths and the inherited actionStep for moves
 * started through ActionMoveTowardsV2. The Anim methods are not called inside the class; they fire
 * bullets and effects and hand control back by setting step and currentAction again.
 */
using UnityEngine;

public class AIPetShop : AI
{
    [Header("PetShop")]
    [SerializeField]
    private AudioClip[] bossSE;
    [SerializeField]
    private AudioClip[] bossAction;
    public Transform[] intro1;
    public GameObject map1;
    public Transform map1Transform;
    [SerializeField]
    private GunnerVelocity gunnerAttack;
    public GameObject attackArt;
    [SerializeField]
    private GunnerPosition gunnerEffect;
    [SerializeField]
    private GunnerVelocity gunnerBullet;
    [SerializeField]
    private GunnerVelocity gunnerBulletAngle;
    public Transform[] moveAttack;
    public Transform[] moveAttackShootPoint;
    public Transform[] jumpAttack;
    private Vector2 jumpAttackV2;
    /// <summary>
    /// Fixed scene positions for attack 0: the point the boss teleports to, the point it then moves
    /// to before attacking, and where AnimAttack spawns the art.
    /// </summary>
    private Vector2[] attackV2 = new Vector2[]
    {
        new Vector2(30f,5f),
        new Vector2(-4f,18f),
        new Vector2(3f,10f),
    };
    /// <summary>
    /// Progress along the scripted paths of intro1, moveAttack and jumpAttack, kept apart from the
    /// inherited actionStep; -1 until a scripted move begins.
    /// </summary>
    private int step = -1;
    /// <summary>
    /// Start, firing and exit points of the current moveAttack run, copied from one half of
    /// moveAttack.
    /// </summary>
    private Vector2[] points = new Vector2[3];
    void Start()
    {
        SetTriggerMove();
    }

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // currentState turns to 1 only in AnimIntro1, so this branch keeps choosing the phase
        // change at half HP until that has run. Otherwise selection rotates 0, 1, 2, 0; after
        // action 3 the value is at least 2, so the rotation restarts at 0.
        if (CurrentHP <= MaximumHP * 0.5f && currentState == 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBGM("PetShop1");
            actionSelect = 3;
        }
        else if (actionSelect >= 2)
        {
            actionSelect = 0;
        }
        else
        {
            actionSelect++;
        }
        if (actionSelect == 0)
        {
            // Attack 0 teleports to (30,5) and moves to (-4,18); UpdateAction then handles it as
            // Action.attack at step 0.
            transform.position = attackV2[0];
            ActionMoveTowardsV2(attackV2[1], Action.move, attackV2[1], 0, Action.attack);
        }
        else if (actionSelect == 1)
        {
            // The side of intro1[1] the target stands on picks the run: right of it uses
            // moveAttack entries 0 to 2, otherwise 3 to 5.
            if (AlertTarget.transform.position.x > intro1[1].position.x)
            {
                points[0] = moveAttack[0].position;
                points[1] = moveAttack[1].position;
                points[2] = moveAttack[2].position;
            }
            else
            {
                points[0] = moveAttack[3].position;
                points[1] = moveAttack[4].position;
                points[2] = moveAttack[5].position;
            }
            transform.position = points[0];
            LookAtVector2(points[1]);
            SetTriggerMove();
            step = 0;
            currentAction = Action.moveAttack;
        }
        else if (actionSelect == 2)
        {
            // After the phase change the jump attack starts at jumpAttack[2] and passes
            // jumpAttack[0] before jumpAttack[1]; before it, the boss starts at jumpAttack[0] and
            // goes straight to jumpAttack[1] at step 1.
            if (currentState == 1)
            {
                transform.position = jumpAttack[2].position;
                LookAtVector2(jumpAttack[0].position);
                step = 0;
            }
            else
            {
                transform.position = jumpAttack[0].position;
                LookAtVector2(jumpAttack[1].position);
                step = 1;
            }
            SetTriggerJumpAttack();
            currentAction = Action.jumpAttack;
        }
        else if (actionSelect == 3)
        {
            transform.position = intro1[0].position;
            LookAtVector2(intro1[1].position);
            SetFloatState(1f);
            SetTriggerMove();
            step = 0;
            currentAction = Action.intro1;
        }
    }

    public override void UpdateAction()
    {
        // The intro started by BossIntroEnter has two legs: to intro1[1] at step 0, then to
        // intro1[0] at step 1, then idle.
        if (currentAction == Action.intro)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint))
                {
                    ActionMoveTowardsV2(intro1[0].position, Action.none, intro1[0].position, 1, Action.intro);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.intro1)
        {
            // Step 0 walks to intro1[1] and waits there for AnimIntro1, which sets step 1 so the
            // boss walks on to intro1[2]. Arrival needs a distance of exactly 0.
            if (step == 0)
            {
                LinearTowardsV2(intro1[1].position);
                if (DistanceAbsXY(intro1[1].position) == 0f)
                {
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
                    SetTriggerIntro1();
                    currentAction = Action.none;
                }
            }
            else if (step == 1)
            {
                LinearTowardsV2(intro1[2].position);
                if (DistanceAbsXY(intro1[2].position) == 0f)
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint))
                {
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
                    // Clearing currentAction stops movement while the attack animation plays;
                    // AnimAttack does the firing.
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    SetTriggerAttack();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (step == 0)
            {
                // Reaching points[1] starts the firing animation; AnimMoveAttackExit later sets
                // step 1 to leave towards points[2].
                LinearTowardsV2(points[1]);
                if (DistanceAbsXY(points[1]) == 0f)
                {
                    SetTriggerMoveAttack();
                    currentAction = Action.none;
                }
            }
            else if (step == 1)
            {
                LinearTowardsV2(points[2]);
                if (DistanceAbsXY(points[2]) == 0f)
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (step == 0)
            {
                LinearTowardsV2(jumpAttack[0].position);
                if (DistanceAbsXY(jumpAttack[0].position) == 0f)
                {
                    LookAtVector2(jumpAttack[1].position);
                    step = 1;
                }
            }
            else if (step == 1)
            {
                LinearTowardsV2(jumpAttack[1].position);
                if(DistanceAbsXY(jumpAttack[1].position)== 0f)
                {
                    ActionToIdle();
                }
            }
        }
    }

    private void AnimIntro1()
    {
        // Setting currentState to 1 here ends the half-HP branch of AutoDecision and switches the
        // jump attack to its three-point path.
        currentState = 1;
        SetFloatState(1f);
        Instantiate(map1, map1Transform.position, Quaternion.identity);
        step = 1;
        currentAction = Action.intro1;
    }
    private void AnimAttack()
    {
        Instantiate(attackArt, attackV2[2], Quaternion.identity);
        gunnerAttack.Fire(isFacingRight, AlertTarget.transform);
    }
    private void AnimMoveAttack(int i)
    {
        gunnerEffect.transform.position = moveAttackShootPoint[i].position;
        gunnerEffect.Fire(isFacingRight, null);
    }
    private void AnimMoveAttackFire(int i)
    {
        // A target more than 5 units away horizontally gets the aimed bullet; a nearer one gets
        // the angled gunner, fired without a target.
        if(DistanceAbsX(AlertTarget.transform.position)> 5f)
        {
            gunnerBullet.transform.position = moveAttackShootPoint[i].position;
            gunnerBullet.Fire(isFacingRight, AlertTarget.transform);
        }
        else
        {
            gunnerBulletAngle.transform.position = moveAttackShootPoint[i].position;
            gunnerBulletAngle.Fire(isFacingRight, null);
        }
    }
    private void AnimMoveAttackExit()
    {
        step = 1;
        currentAction = Action.moveAttack;
    }
    private void AnimJumpAttack()
    {
        // The position is saved so AnimJumpAttackFire shoots from where the effect appeared, even
        // after the boss has moved on.
        jumpAttackV2 = transform.position;
        gunnerEffect.transform.position = jumpAttackV2;
        gunnerEffect.Fire(isFacingRight, null);
    }
    private void AnimJumpAttackFire()
    {
        gunnerBullet.transform.position = jumpAttackV2;
        gunnerBullet.Fire(isFacingRight, AlertTarget.transform);
    }
    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(135);
        // Turning DecAction on lets AutoDecision start choosing moves once the intro is done.
        DecAction = true;
        sleep = false;
        ActionMoveTowardsV2(intro1[1].position, Action.none, intro1[1].position, 0, Action.intro);
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
    }
}

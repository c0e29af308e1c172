/*
 * Runs a three-phase boss. Below 70% health it summons an aIMariahElecn helper whenever none
 * exists. Below 40% it changes music, plays a clip and dialogue, sets the attack gunner's
 * raycastAccurate to 5 and unlocks a timed spell. Otherwise it rotates a melee jump, a move-attack
 * that fires gunnerTrap, and a jump attack that runs to an arena edge, teleports above the far
 * side and drops in. The Anim methods fire the gunners, spawn the summon and start the jump
 * attack's last leg.
 */
using UnityEngine;

public class AIMariah : AI
{
    //--------------------------------------------------
    #region Mariah

    [Header("AIMariah")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private GunnerVelocity gunnerAttack;
    [SerializeField] private GunnerPosition gunnerTrap;
    [SerializeField] private GunnerPosition gunnerCanned;
    /// <summary>
    /// Indices 0 to 2 sit on the left (x -4 to 3.5) and 3 to 5 mirror them on the right (x 21.5 to
    /// 29). Points 0 and 3 are the run targets, 1 and 4 the teleport spots, and 2 and 5 the landing
    /// points.
    /// </summary>
    private readonly Vector2[] jumpAttackP = {
        new Vector2(-4, 4), new Vector2(-2, 13), new Vector2(3.5f, 10),
        new Vector2(29, 4), new Vector2(27, 13), new Vector2(21.5f, 10) };
    /// <summary>
    /// Splits the arena at x 12.5 to choose between the left and right sets of points.
    /// </summary>
    private float midX = 12.5f + 0;
    [SerializeField] private GameObject aIMariahElecn;
    [SerializeField] private Transform jumpJumpV2;
    [SerializeField] private GunnerVelocity gunnerSpell;

    private GameObject summon;

    private void Start()
    {
        GetCharID();
        WaitForSecondsSpell0CD = new WaitForSeconds(25f);
    }

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        // Phases advance at most one per decision because of the else-if. A drop from full health
        // to 30% reaches phase 1 on one decision and phase 2 on the next.
        if (HpLessThan(0.7f) && currentState == 0)
        {
            currentState = 1;
        }
        else if (HpLessThan(0.4f) && currentState == 1)
        {
            currentState = 2;
            SoundManager.Instance.PlayBGM("PetShop1");
            SoundManager.Instance.PlayBossSE(bossSE[4]);
            DialogueBox.Instance.StartDialogue(126);
            gunnerAttack.raycastAccurate = 5;
        }

        // Priority goes to the spell, then a new summon when none exists, then the 0, 1, 2
        // rotation. Unity compares a destroyed object equal to null, so a killed helper gets
        // replaced. After a 3 or 4, the final else restarts the rotation at 0.
        if (currentState == 2 && spell0CD)
        {
            StartCoroutine(Spell0CD());
            actionSelect = 4;
        }
        else if (currentState >= 1 && summon == null)
        {
            actionSelect = 3;
        }
        else if (actionSelect == 0) actionSelect = 1;
        else if (actionSelect == 1) actionSelect = 2;
        else actionSelect = 0;

        if (actionSelect == 0)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -2, Target.self, 4, 0, Action.attack); // melee
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);

            SetTriggerMoveAttack();
        }
        else if (actionSelect == 2)
        {
            // Runs to the edge on the boss's own side: standing at x 10 sends it to (-4, 4), and
            // standing at x 20 sends it to (29, 4).
            if (transform.position.x < midX)
            {
                ActionMoveTowardsV2(jumpAttackP[0], Action.move, jumpAttackP[0], 0, Action.jumpAttack);
            }
            else
            {
                ActionMoveTowardsV2(jumpAttackP[3], Action.move, jumpAttackP[3], 0, Action.jumpAttack);
            }
        }
        else if (actionSelect == 3)
        {
            SetTriggerJumpJump();
        }
        else if (actionSelect == 4)
        {
            LookAtTarget(AlertTarget);
            SetTriggerSpell();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.attack, Target.self, -2, Target.self, -4, 1, Action.attack); // melee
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
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                    // Teleports to the side away from the player. A player at x 5 puts Mariah at
                    // (27, 13) and jumps her to (21.5, 10). Otherwise she appears at (-2, 13) and
                    // jumps to (3.5, 10).
                    if (AlertTarget.transform.position.x < midX)
                    {
                        transform.position = jumpAttackP[4];
                        ActionMoveTowardsV2(jumpAttackP[5], Action.move, jumpAttackP[5], 1, Action.jumpAttack);
                    }
                    else
                    {
                        transform.position = jumpAttackP[1];
                        ActionMoveTowardsV2(jumpAttackP[2], Action.move, jumpAttackP[2], 1, Action.jumpAttack);
                    }
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    SetTriggerJumpAttack();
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

    private void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight, AlertTarget.transform);
    }

    private void AnimMoveAttack()
    {
        gunnerTrap.Fire(isFacingRight);
    }

    private void AnimJumpAttack()
    {
        gunnerCanned.Fire(isFacingRight);
    }

    private void AnimJumpAttackExit()
    {
        // Starts the step 2 fall, which UpdateAction finishes with the ground trigger.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 2, Target.self, -6, 2, Action.jumpAttack);
    }

    private void AnimJumpJumpSummon()
    {
        summon = Instantiate(aIMariahElecn, jumpJumpV2.position, Quaternion.identity);
    }

    private void AnimSpellFire()
    {
        // The int Random.Range gives an angle from -3 to 2, because its maximum is excluded.
        gunnerSpell.shootAngle = Random.Range(-3, 3);
        gunnerSpell.Fire(isFacingRight, AlertTarget.transform);
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        // charID is read by GetCharID in Start. IDs 4 and 7 get their own clip and dialogue, and
        // every other ID gets the default pair.
        switch (charID)
        {
            case 4:
                SoundManager.Instance.PlayBossSE(bossSE[3]);
                DialogueBox.Instance.StartDialogue(128);
                break;
            case 7:
                SoundManager.Instance.PlayBossSE(bossSE[2]);
                DialogueBox.Instance.StartDialogue(129);
                break;
            default:
                SoundManager.Instance.PlayBossSE(bossSE[0]);
                DialogueBox.Instance.StartDialogue(125);
                break;
        }
    }

    public override void Deathrattle()
    {
        SoundManager.Instance.PlayBossSE(bossSE[1]);
        transform.position = new Vector2(transform.position.x, initPosition.y);
        // Removes a living summon so it does not outlast the boss.
        if (summon != null)
        {
            Destroy(summon);
        }
    }

    #endregion
    //-------------------------------------------------------------------------
}

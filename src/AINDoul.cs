/*
 * Runs a boss that fires gunners placed relative to the player and has no UpdateAction override.
 * AutoDecision plays a clip from bossAction and sets an animator trigger, rotating three attacks.
 * It casts a spell instead when the player is within 5 units in x and the 10-second cooldown
 * allows. Once the player comes within 70 units in x, phase 1 adds mirrored shots from the
 * player's other side.
 */
using UnityEngine;

public class AINDoul : AI
{
    //--------------------------------------------------
    #region NDoul

    [Header("NDoul")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private AudioClip[] bossAction;
    [SerializeField] private GunnerVelocity gunnerAttack;
    [SerializeField] private GunnerVelocity gunnerMoveAttack;
    [SerializeField] private GunnerVelocity[] gunnerJumpAttack;
    [SerializeField] private GameObject spellArt;
    [SerializeField] private GunnerVelocity[] gunnerSpell;

    private void Start()
    {
        WaitForSecondsSpell0CD = new WaitForSeconds(10f);
    }

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        // Phase 1 is permanent once reached, since nothing here sets currentState back to 0.
        if (currentState == 0 && DistanceAbsX(AlertTarget.transform.position) < 70)
        {
            currentState = 1;
        }

        if (DistanceAbsX(AlertTarget.transform.position) < 5 && spell0CD)
        {
            StartCoroutine(Spell0CD());
            actionSelect = 4;
        }
        else if (actionSelect == 0) actionSelect = 1;
        else if (actionSelect == 1) actionSelect = 2;
        else actionSelect = 0;

        if (actionSelect == 0)
        {
            SoundManager.Instance.PlayBossSE(bossAction[0]);
            SetTriggerAttack();

            // Example: a player at x 10 puts the gunner at x 35 at the boss's height and fires
            // with false. In phase 1 the gunner then moves to x -10 and fires again with true, so
            // both shots leave during this call.
            Vector2 v = new Vector2(AlertTarget.transform.position.x + 25, transform.position.y);
            gunnerAttack.transform.position = v;
            gunnerAttack.Fire(false);
            if (currentState == 1)
            {
                v = new Vector2(AlertTarget.transform.position.x - 20, transform.position.y);
                gunnerAttack.transform.position = v;
                gunnerAttack.Fire(true);
            }
        }
        else if (actionSelect == 1)
        {
            SoundManager.Instance.PlayBossSE(bossAction[1]);
            SetTriggerMoveAttack();
            // Only positions the gunner, 13 units right of the player and 2 below the boss's y.
            // AnimMoveAttackFire fires it later, so the shot starts from where the player stood at
            // decision time.
            gunnerMoveAttack.transform.position = new Vector2(AlertTarget.transform.position.x + 13, transform.position.y - 2);
        }
        else if (actionSelect == 2)
        {
            SoundManager.Instance.PlayBossSE(bossAction[2]);
            SetTriggerJumpAttack();
        }
        else if (actionSelect == 4)
        {
            SoundManager.Instance.PlayBossSE(bossAction[3]);
            SetTriggerSpell();
        }
    }

    private void AnimMoveAttackFire()
    {
        gunnerMoveAttack.Fire(false);
    }

    private void AnimJumpAttack()
    {
        // Reads the player's position when this method runs, not at decision time.
        gunnerJumpAttack[0].transform.position = new Vector2(AlertTarget.transform.position.x + 25, transform.position.y);
        gunnerJumpAttack[0].Fire(false);
    }

    private void AnimJumpAttack1()
    {
        if (currentState == 1)
        {
            gunnerJumpAttack[1].transform.position = new Vector2(AlertTarget.transform.position.x - 25, transform.position.y);
            gunnerJumpAttack[1].Fire(true);
        }
    }

    private void AnimSpellArt()
    {
        Instantiate(spellArt, transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Fires both spell gunners at once, the first with true and the second with false.
    /// </summary>
    private void AnimSpellFire()
    {
        gunnerSpell[0].Fire(true);
        gunnerSpell[1].Fire(false);
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        SoundManager.Instance.PlayBossSE(bossSE[0]);
        DialogueBox.Instance.StartDialogue(120);
    }

    public override void Deathrattle()
    {
        SoundManager.Instance.PlayBossSE(bossSE[1]);
        DialogueBox.Instance.StartDialogue(121);
    }

    #endregion
    //------------------------------------------------------------------------
}

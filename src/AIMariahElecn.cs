/*
 * Runs the summoned helper. Its first decision moves it by the self offset 5 with step 1, which
 * only ends in idle and clears up. Every later decision moves it onto the alert target with step 0
 * and triggers the attack, and AnimFire then plays the sound and fires.
 */
using UnityEngine;

public class AIMariahElecn : AI
{
    //--------------------------------------------------
    #region AIMariahElecn
    [Header("AIMariahElecn")]
    [SerializeField] private GunnerVelocity gunnerFire;
    [SerializeField] private AudioClip fireSE;

    /// <summary>
    /// Stays true only until the first leg finishes, so the opening move happens once per instance.
    /// </summary>
    bool up = true;

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        if (up)
        {
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.move, Target.self, 0, Target.self, 5, 1, Action.attack);
        }
        else
        {
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.move, Target.alertTarget, 0, Target.self, 0, 0, Action.attack);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    // Clearing currentAction keeps UpdateAction from repeating the move while the
                    // attack animation runs.
                    currentAction = Action.none;
                    SetTriggerAttack();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    up = false;
                    ActionToIdle();
                }
            }
        }
    }

    private void AnimFire()
    {
        SoundManager.Instance.PlaySE(fireSE, transform.position); 
        gunnerFire.Fire(isFacingRight);
    }

    #endregion
    //-------------------------------------------------------------------------
}

/*
 * Runs a minion that moves straight at the alert target on every update. OnEnable revives it and
 * re-enables its Damager when it is reused, and Death turns the Damager off after the base death
 * logic.
 */
using UnityEngine;

public class AIMariahCanned : AI
{
    //--------------------------------------------------
    #region AIMariahCanned
    [Header("AIMariahCanned")]
    [SerializeField] private Damager damager;

    private void OnEnable()
    {
        Rebirth();
        damager.enabled = true;
    }

    public override void UpdateAction()
    {
        LinearTowardsV2(AlertTarget.transform.position, 1);
    }

    public override void Death()
    {
        base.Death();
        damager.enabled = false;
    }

    #endregion
    //-------------------------------------------------------------------------
}

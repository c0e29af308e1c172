/*
 * Flies to the sickle passed to MoveToSickle and hides it on getting within 3 units, then chases
 * the Player-tagged object and triggers an attack whenever it is within 3 units.
 */
using UnityEngine;

public class AIDeath13Cloud : AI
{
    [Header("AIDeath13Cloud")]
    public GameObject sickle;

    public override void UpdateAction()
    {
        if(currentAction == Action.move)
        {
            LinearTowardsV2(AlertTarget.transform.position, 1f);
            // The same 3-unit radius is used for reaching the sickle and for reaching the player.
            if(DistanceAbsXY(AlertTarget.transform.position) < 3)
            {
                SetFloatState(1f);
                sickle.SetActive(false);
                AlertTarget = GameObject.FindGameObjectWithTag("Player");
                currentAction = Action.moveAttack;
            }
        }else if(currentAction == Action.moveAttack)
        {
            LookAtTarget(AlertTarget);
            LinearTowardsV2(AlertTarget.transform.position, 1f);
            if(DistanceAbsXY(AlertTarget.transform.position) < 3)
            {
                // Clearing the action halts the chase during the attack; AnimAttack restores it
                // afterward.
                currentAction = Action.none;
                SetTriggerAttack();
            }
        }
    }

    public void MoveToSickle(GameObject alertTarget)
    {
        AlertTarget = alertTarget;
        currentAction = Action.move;
    }

    void AnimAttack()
    {
        currentAction = Action.moveAttack;
    }
}

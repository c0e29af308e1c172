/*
 * Moves a hanging enemy between fixed points to follow the player and places a sword at the
 * matching point. It stays asleep until the linked emperor drops to two thirds HP, then revives.
 */
using UnityEngine;

public class AIHangedMan : AI
{
    /// <summary>
    /// -1 means the enemy has not reached any point yet.
    /// </summary>
    private int currentPoint = -1;

    [Header("HangedMan")]

    public AI emperor;

    public Transform sword;   //吊人的剑
    public Transform[] movePoints;   //吊人的移动点
    public Transform[] swordPoints;   //吊人的剑的移动点

    private int playerPoint;

    public override void AutoDecision()
    {
        // Checked before the sleep return so the revive can happen while asleep; currentState
        // limits it to once.
        if (emperor.CurrentHP <= (emperor.MaximumHP / 3 * 2) && currentState == 0)
        {
            currentState = 1;
            Rebirth();
        }

        if (sleep)
            return;

        if (!DecAction)
            return;

        float tar = AlertTarget.transform.position.x;
        // Picks the first point whose x plus 1.5 exceeds the player's x. Example: points at 0, 5
        // and 10 with the player at 6 give index 1. If no point matches, the previous index stays.
        for (int i = 0; i < movePoints.Length; i++)
        {
            if (tar < movePoints[i].position.x + 1.5)
            {
                playerPoint = i;
                break;
            }
        }

        // Because currentPoint starts at -1, the first decision always moves.
        if (playerPoint == currentPoint)
        {
            SetTriggerAttack();
        }
        else
        {
            ActionMoveTowardsV2(movePoints[playerPoint].position, Action.move, movePoints[playerPoint].position, 0, Action.move);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            if (StraightTowardsV2(actionPoint, 1, 0))
            {
                // Only arrival updates currentPoint, so an attack happens only at a point the
                // enemy has actually reached.
                currentPoint = playerPoint;
                ActionToIdle();
            }
        }
    }

    void AnimAttack()
    {
        // Relies on currentPoint, which holds a valid index only after a move has finished.
        sword.transform.position = swordPoints[currentPoint].position;
    }
}

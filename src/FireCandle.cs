/*
 * A summoned flame driven by the AI base class. Without a target it roams and scans a circle of
 * raycasts; with a target it moves toward it. Whenever spell0CD is set, it starts the cooldown and
 * has the summoning StandMRed play an effect at its position. Init must run before the candle
 * acts, since AutoDecision uses the stored stand.
 */
using UnityEngine;

public class FireCandle : PlayerSummon
{
    [Header("FireCandle")] [SerializeField]
    private LayerMask TargetLayerMask;

    [SerializeField] private RaycastList RaycastList;

    [SerializeField] private Damager damager;

    private StandMRed standMRed;

    private void Start()
    {
        WaitForSecondsSpell0CD = new WaitForSeconds(2); //幾秒產一道火
    }

    public void Init(StandMRed red, bool isFR, bool buff)
    {
        standMRed = red;
        isFacingRight = isFR;
        // Setting spell0CD here makes the first decision after Init show the effect at once.
        spell0CD = true;
        if (!buff)
        {
            // Without the buff upgrade, the candle's damager carries no buff.
            damager.buff = null;
        }
    }

    public override void AutoDecision()
    {
        if (AlertTarget == null)
        {
            ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.move, AI.Target.self, 1, AI.Target.self, 0, 0,
                AI.Action.move);
            AlertTarget = Raycast.RaycastCircle(transform, true, TargetLayerMask, RaycastList.RaycastOriginOffset,
                RaycastList.InitAngle, RaycastList.RaycastAccurate, RaycastList.Distance, Color.yellow);
        }
        else
        {
            ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.attack, AI.Target.self, 1, AI.Target.self, 0, 1,
                AI.Action.move);
        }
            

        if (spell0CD)
        {
            StartCoroutine(Spell0CD());
            standMRed.FireCandleArtistic(transform.position);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == AI.Action.move)
        {
            if (actionStep == 0)
            {
                // Step 0 goes idle once the move toward actionPoint reports arrival.
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    ActionToIdle();
                }
            }
            else if (actionStep == 1)
            {
                // Step 1 chases: actionPoint is refreshed to the target's position on each update,
                // and losing the target ends the action.
                if (AlertTarget == null)
                {
                    ActionToIdle();
                }
                else
                {
                    actionPoint = AlertTarget.transform.position;
                }

                //actionPoint是敵方位置
                if (StraightTowardsV2(actionPoint, 2, 0)) //得到return true == 靠近敵方
                {
                    ActionToIdle();
                }
            }
        }
    }

    public void SetFacingRight(bool b)
    {
        isFacingRight = b;
    }
}

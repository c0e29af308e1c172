/*
 * Applies a move-speed multiplier to a hit unit for moveSpeedDur.
 */
using UnityEngine;

// 상대에게 이속 배율과 기간을 준다.

public class DamagerMoveSpeed : MonoBehaviour
{
    [SerializeField] private float moveSpeedMult;
    [SerializeField] private float moveSpeedDur;

    public void SetMoveSpeed(Unit unit)
    {
        unit.SetMoveSpeedDur(moveSpeedMult, moveSpeedDur);
    }
}

/*
 * Stuns a hit unit by blocking its control for dur. A zero duration does nothing.
 */
using UnityEngine;

// 스턴

public class DamagerStun : MonoBehaviour
{
    [SerializeField] private float dur;

    public void SetStun(Unit unit)
    {
        if (dur == 0)
        {
            return;
        }
        unit.CtrlFalse(dur);
    }

    public void SetDur(float duration)
    {
        dur = duration;
    }
}

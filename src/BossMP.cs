/*
 * Exposes the boss's MP. MaxMP is true only when current MP exactly equals the maximum.
 */
using UnityEngine;
using UnityEngine.UI;
public class BossMP : UnitMP
{
    public bool MaxMP()
    {
        if(CurrentMP == MaximumMP)
        {
            return true;
        }
        return false;
    }

    public int GetCurrentMP()
    {
        return CurrentMP;
    }
}

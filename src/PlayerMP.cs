/*
 * Extends UnitMP with spending checks. CostToAttack deducts only when there is enough MP and
 * blinks the slider otherwise, EnoughMP only checks, and CostMP always deducts but clamps.
 */
using UnityEngine;


// mp 관련

public class PlayerMP : UnitMP
{
    public void SetMpRegen(int i)
    {
        mpRegen = i;
    }

    public bool CostToAttack(int cost)
    {
        // 공격을 할 수 없 음
        if (CurrentMP < cost)
        {
            mpSlider.AnimBlink();

            return false;
        }
        // 공격할 수 있음
        else
        {
            // No clamp is needed here because CurrentMP is at least cost.
            CurrentMP -= cost;
            mpSlider.UpdateValue(CurrentMP);
            return true;
        }
    }

    public bool EnoughMP(int cost)
    {
        // 공격을 할 수 없 음
        if (CurrentMP < cost)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void CostMP(int cost)
    {
        CurrentMP -= cost;
        // Keeps MP within 0 to MaximumMP, even when the cost is more than what is left or is
        // negative.
        CurrentMP = Mathf.Clamp(CurrentMP, 0, MaximumMP);
        mpSlider.UpdateValue(CurrentMP);
    }

    public void MpSliderBlink()
    {
        mpSlider.AnimBlink();
    }
}

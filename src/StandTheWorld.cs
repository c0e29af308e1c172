/*
 * Dio's stand: AnimListClear clears every damager's ignore list, and MoveAttackUp, called from
 * Dio's upgrade slot 3, sets lifesteal to 0.15.
 */
using UnityEngine;

public class StandTheWorld : PlayerStand
{
    [SerializeField] private Damager[] damager;
    [SerializeField] private DamagerLifesteal damagerLifesteal; //吸血


    public void AnimListClear()
    {
        for (var i = 0; i < damager.Length; i++) damager[i].ClearIgnoreList();
    }

    public void MoveAttackUp()
    {
        damagerLifesteal.SetLifesteal(.15f);
    }
}

/*
 * Adds random critical hits to the stand's first four damagers. CriticalStrikeInit records their
 * base damage, and each AnimClearIgnoreList event rolls once, setting either 1.5 times the base
 * with float number type 3 or the plain base with type 0, before clearing the ignore lists.
 */
using UnityEngine;

public class StandStoneFree : PlayerStand
{
    [SerializeField] private Damager[] damager;
    [SerializeField] private DamagerFloatNumber damagerFloatNumber;
    private readonly float procChance = .35f; //你要拿到的幸运值，在0到1之间。所以到这个程度就是35%的机会看到幸运
    private readonly float criticalDamage = 1.5f; //这是你要击中倍增倍增的敌人的百分比。所以在这里你会得到150%的伤害
    private int[] initDmg = new int[4];
    private bool criticalStrike;

    public void CriticalStrikeInit()
    {
        criticalStrike = true;
        // The snapshot must come before any roll, since rolls overwrite damage; with a base of 25,
        // a critical gives (int)37.5 = 37.
        for (int i = 0; i < initDmg.Length; i++)
        {
            initDmg[i] = damager[i].damage;
        }
    }
    
    private void CriticalStrike()
    {
        if(!criticalStrike)return;
        if (Random.value < procChance) //隨機值如果小於procChance就造成暴擊
        {
            damagerFloatNumber.type = 3;
            for (int i = 0; i < initDmg.Length; i++)
            {
                damager[i].damage =
                    (int)(initDmg[i] * criticalDamage); //用整數修正是必要的，因為我確實希望基準傷害是可分割的。而不是需要一個完美的方形
            }
        }
        else
        {
            damagerFloatNumber.type = 0;
            for (int i = 0; i < initDmg.Length; i++)
            {
                damager[i].damage = initDmg[i];
            }
        }
    }

    private void AnimClearIgnoreList()
    {
        CriticalStrike();
        for (int i = 0; i < damager.Length; i++) damager[i].ClearIgnoreList();
    }
}

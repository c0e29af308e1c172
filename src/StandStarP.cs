/*
 * Jotaro's stand owns four damagers whose damage SetDamage derives from an attack value. After
 * CriticalStrikeInit snapshots those values, each AnimAttackClear rolls a 20% chance to double all
 * four for the next swing, or otherwise restores the snapshot.
 */
using UnityEngine;
public class StandStarP : PlayerStand
{
    [SerializeField] private Damager[] damager;
    [SerializeField] private GunnerPosition jjArt;
    [SerializeField] private DamagerFloatNumber damagerFloatNumber;
    private readonly float procChance = .2f;
    private readonly float criticalDamage = 2f;
    private bool criticalStrike;
    private int[] initDmg=new int[4];
    public void SetSkin()
    {
        animator.SetFloat("Skin", 1);
    }
    public void SetDamage(int atk)
    {
        // The casts truncate. For example, atk 10 gives 6, 24, 20 and 15.
        damager[0].damage = (int) (atk*.6f);
        damager[1].damage = (int) (atk*2.4f);
        damager[2].damage = (int) (atk*2f);
        damager[3].damage = (int) (atk*1.5f);
    }
    /// <summary>
    /// 增加打击伤害
    /// </summary>
    public void CriticalStrikeInit()
    {
        // Once this is set, every roll rewrites all four damagers from the snapshot. Damage
        // changed later without also updating initDmg is lost on the next attack.
        criticalStrike = true;
        for (int i = 0; i < initDmg.Length; i++)
        {
            initDmg[i] = damager[i].damage;
        }
    }
    private void CriticalStrike()
    {
        if (!criticalStrike)
        {
            return;
        }
        if (Random.value < procChance)
        {
            damagerFloatNumber.type = 3;
            for (int i = 0; i < initDmg.Length; i++)
            {
                // Doubles from the snapshot, not from the current value, so consecutive crits do
                // not compound.
                damager[i].damage = (int)(initDmg[i] * criticalDamage);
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
    private void AnimAttackClear()
    {
        CriticalStrike();
        for (int i = 0; i < damager.Length; i++)
        {
            damager[i].ClearIgnoreList();
        }
    }
    public void AnimJumpJumpArt()
    {
        jjArt.Fire(true);
    }
    public void MoveAttackFinger()
    {
        GetComponent<Animator>().SetFloat("finger", 1);
    }
    public void JumpJumpUp()
    {
        damager[3].damage = 20;
        // The snapshot is updated too, so a later roll does not revert damager 3 to its old value.
        initDmg[3] = damager[3].damage;
    }
}

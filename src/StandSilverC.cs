/*
 * Stand that keeps the base damage of its first three damagers. During an avdSpt spell it scales
 * that damage by 1.2 and switches the animator State. Animation events clear the first damager's
 * hit list and fire spell shots only while the spell is on.
 */
using UnityEngine;
public class StandSilverC : PlayerStand
{
    [SerializeField] Damager[] damager;
    [SerializeField] GunnerVelocity gunnerSpell;
    private float attackDamageBonus = 0.2f;
    private int[] initDmg = new int[3];
    private bool spellShoot;
    void Start()
    {
        // damager needs at least three entries. SetDamage always scales from these stored values,
        // so repeated calls do not compound.
        for (int i = 0; i < 3; i++)
        {
            initDmg[i] = damager[i].damage;
        }
    }
    public void IggyJump()
    {
        animator.SetTrigger("IggyJump");
    }
    public void Guard()
    {
        animator.SetTrigger("Guard");
    }
    void AnimAttack()
    {
        damager[0].ClearIgnoreList();
    }
    public void Spell(bool on, bool avdSpt)
    {
        if (on)
        {
            spellShoot = true;
            if (avdSpt)
            {
                SetDamage(1 + attackDamageBonus);
                animator.SetFloat("State", 1);
            }
        }
        else
        {
            spellShoot = false;
            if (avdSpt)
            {
                SetDamage(1);
                animator.SetFloat("State", 0);
            }
        }
    }
    private void SetDamage(float multiplier)
    {
        for (int i = 0; i < 3; i++)
        {
            // The result is truncated toward zero: base 7 times 1.2 gives 8, and base 10 gives 12.
            damager[i].damage = (int)(initDmg[i] * multiplier);
        }
    }
    void AnimSpellFire()
    {
        if (spellShoot) gunnerSpell.Fire(IsFacingRight);
    }
}

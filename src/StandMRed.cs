/*
 * The stand used by Avdol: Avdol's Upgrade calls its enable methods to set flags and swap attack
 * objects. Its animation events fire the spell projectiles and summon fire candles that carry the
 * addBuff choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class StandMRed : PlayerStand
{
    [SerializeField] private GunnerVelocity gunnerSpell1;

    [SerializeField] private GameObject[] damagerAttack;

    [SerializeField] private Buff attackBuff;

    [SerializeField] private GunnerSummon gunnerSummon; //召喚火始

    [SerializeField] private GunnerPosition gunnerFireCandleArtistic; //生成火始的視覺效果

    private GameObject fireCandle;
    private bool addBuff;
    [SerializeField] private FireAnkh gunnerSpell;
    private bool upgradeSpellBuff;

    private void AnimSpellShoot1()
    {
        gunnerSpell1.Fire(IsFacingRight);
    }

    public void LongEnable()
    {
        // Switches the active attack damager from the first object to the second; both get the
        // same buff, so this works before or after AttackBuffEnable.
        damagerAttack[0].SetActive(false);
        damagerAttack[1].SetActive(true);
    }

    public void AttackBuffEnable()
    {
        damagerAttack[0].GetComponent<Damager>().buff = attackBuff;
        damagerAttack[1].GetComponent<Damager>().buff = attackBuff;
    }

    public void AddBuffEnable()
    {
        addBuff = true;
    }

    private void AnimJumpJump()
    {
        // Init runs before SetActive, so the candle holds this stand, its facing and the buff
        // choice before it becomes active.
        fireCandle = gunnerSummon.FireGO();
        fireCandle.GetComponent<FireCandle>().Init(this, IsFacingRight, addBuff);
        fireCandle.SetActive(true);
    }

    public void FireCandleArtistic(Vector2 p)
    {
        gunnerFireCandleArtistic.transform.position = p;
        gunnerFireCandleArtistic.Fire(true);
    }

    public void SetUpgradeSpellBuff(bool b)
    {
        upgradeSpellBuff = b;
    }

    private void AnimSpellShoot()
    {
        // The flag is pushed before every shot, so the current upgrade state applies to each
        // bullet.
        gunnerSpell.SetBuff(upgradeSpellBuff);
        gunnerSpell.Fire(IsFacingRight);
    }
}

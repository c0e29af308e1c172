/*
 * Builds this player character: Upgrade turns each unlocked skill slot into a stat change or a
 * flag on the stand, and CharSkill spends MP on the stand spell. When MP is short and slot 6 is
 * unlocked, CharSkill falls back to a free alternate stand spell. Damageable lets the flame guard
 * absorb hits once slot 7 has enabled it.
 */
using UnityEngine;

public class Avdol : PlayerControl
{
    [Header("Avdol")] [SerializeField] private StandMRed standMRed;
    [SerializeField] private GameObject victoryGo;
    private readonly int spellCost = 100;
        private bool skill5;
    
    [SerializeField] private AvdolFlameGuard flameGuard;
    private bool flameGuardEnable;
    
    protected override void Upgrade()
    {
        // Slots are checked in order 0 to 7, and each unlocked slot applies exactly one effect;
        // for example, slots 0 and 1 together give 30 more maximum HP and call UpdataMP(100).
        for (var a = 0; a < 8; a++)
            if (TempData.GetAvdSkillUnlocked(a) == 1)
                switch (a)
                {
                    case 0:
                        MaximumHP += 30;
                        break;
                    case 1:
                        playerMP.UpdataMP(100);
                        break;
                    case 2:
                        standMRed.AttackBuffEnable();
                        break;
                    case 3:
                        standMRed.SetUpgradeSpellBuff(true);
                        break;
                    case 4:
                        standMRed.LongEnable();
                        break;
                    case 5:
                        standMRed.AddBuffEnable();
                        break;
                    case 6:
                        skill5 = true;
                        break;
                    case 7:
                        FlameGuardEnable();
                        break;
                }
    }

    protected override void CharSkill()
    {
        // MP is tested first, so the free alternate spell through skill5 runs only when MP falls
        // short, and it still respects the attack cooldown.
        if (playerMP.EnoughMP(spellCost))
        {
            playerMP.CostMP(spellCost);
            if (audioSpell.Length != 0)
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(
                    audioSpell[Random.Range(0, audioSpell.Length)]);
            SetTriggerSpell();
            playerStand.SetTriggerSpell(isFacingRight);
        }
        else if (skill5)
        {
            if (AttackCD()) return;
            SetTriggerSpell();
            playerStand.SetTriggerSpell1(isFacingRight);
        }
        else
        {
            playerMP.MpSliderBlink();
        }
    }

    private void AnimVictory()
    {
        Instantiate(victoryGo, transform.position, Quaternion.identity);
    }

    public void FlameGuardEnable()
    {
        flameGuardEnable = true;
        flameGuard.gameObject.SetActive(true);
    }

    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        if (CurrentHP <= 0) return false;
        if (Invulnerable) return false;
        if (shield) return false;
        // The guard is checked last, so hits refused for death, invulnerability or shield never
        // spend a guard charge. Once the guard is enabled, damage gets through only after all its
        // charges are used.
        if (flameGuardEnable)
        {
            if (flameGuard.Damageable())
            {
                return true;
            }

            return false;
        }

        return true;
    }
}

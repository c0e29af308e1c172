/*
 * A damageable part linked to the High Priestess. It shows its remaining HP fraction through the
 * float state on start and after each hit, and when it dies it deals 1 damage to the linked AI.
 */
using UnityEngine;

public class AIHighPriestess1Tooth : AI
{
    [Header("HighPriestess")]
    public AI HighPriestess;
    [SerializeField] Damager damager;

    void Start()
    {
        // The cast makes the division fractional: 3 of 4 HP gives 0.75, where integer division
        // would give 0.
        SetFloatState((float)CurrentHP / MaximumHP);
    }
    public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, bool playDamageSE, bool playDamageVoice)
    {
        // The attacker position is not passed on; only the damage settings reach GetDamageBase.
        GetDamageBase(dmg,unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);

        SetFloatState((float)CurrentHP / MaximumHP);

        damager.ClearIgnoreList();
    }
    public override void Deathrattle()
    {
        // Each destroyed part costs the linked AI 1 HP, with no sound or voice.
        HighPriestess.GetDamage(transform.position, 1, false, 0, false, false);
    }
}

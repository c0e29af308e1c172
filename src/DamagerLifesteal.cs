/*
 * Heals this component's unit by a fraction of the damage dealt, after playing an optional sound.
 */
using UnityEngine;

// 상대에게 흡혈을 설정

public class DamagerLifesteal : MonoBehaviour
{
    [SerializeField] private Unit unit;
    [SerializeField] private AudioClip ac;
    [SerializeField] private float lifesteal;
    [SerializeField] private bool floatNumber;

    public void Heal(int dmg)
    {
        if (unit == null)
        {
            return;
        }

        // A zero factor skips both the sound and the heal.
        if (lifesteal == 0f) 
        {
            return;
        }

        if (ac != null)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(ac, transform.position);
        }

        // The product is truncated toward zero: 7 damage at 0.5 heals 3.
        unit.Heal((int)(dmg * lifesteal), floatNumber);
    }

    // 흡혈을 변경
    public void SetLifesteal(float factor)
    {
        lifesteal = factor;
    }
}

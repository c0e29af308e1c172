/*
 * Moves itself to the hit point first, then fires its GunnerPosition spawner from there.
 */
using UnityEngine;

// 상대에게 데미지를 줄 때 이펙트를 실행

[RequireComponent(typeof(GunnerPosition))]
public class DamagerHitEffect : MonoBehaviour
{

    [SerializeField] private GunnerPosition gunnerDamagerHitEffect;

    public void Fire(Vector2 hitPoint)
    {
        transform.position = hitPoint;
        gunnerDamagerHitEffect.Fire(true, null);
    }
}

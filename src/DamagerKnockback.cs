/*
 * Knocks a hit player back by blocking control for dur, shifting it by offset, then setting its
 * velocity to knockback.
 */
using UnityEngine;

// 상대에게 넉백 위치설정

public class DamagerKnockback : MonoBehaviour
{
    [SerializeField] private float dur;
    [SerializeField] private Vector2 offset;
    [SerializeField] private Vector2 knockback;

    // 공격 받은 유닛을 넉백시키기
    public void SetKnockback(PlayerControl pc)
    {
        pc.CtrlFalse(dur);
        pc.Offset(offset);
        pc.RigidbodyVelocityV2(knockback);
    }

    public void SetKnockbackX(float x)
    {
        // Only x is replaced. The y value keeps whatever was set before.
        knockback.x = x;
    }
}

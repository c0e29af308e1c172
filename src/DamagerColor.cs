/*
 * Tints a hit unit's sprite with a colour id for dur. An id of 0 means no tint.
 */
using UnityEngine;

// 상대에게 색을 바꿔주는 역할

public class DamagerColor : MonoBehaviour
{
    // 이펙트
    [SerializeField] private int spriteColor;
    [SerializeField] private float dur;

    public void SetUnitColor(Unit unit) 
    {
        if (spriteColor != 0) unit.SetSpriteColorDur(spriteColor, dur);
    }

    public void SetColor(int id)
    {
        spriteColor = id;
    }
}

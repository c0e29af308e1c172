/*
 * Gives a fixed MP amount to a PlayerMP on each frame Damager adds new hits.
 */
using UnityEngine;

// 흡수될 MP 설정

public class DamagerMpToGive : MonoBehaviour
{
    [SerializeField] private PlayerMP playerMP;
    [SerializeField] private int mpToGive;

    public void UpdataMP()
    {
        playerMP.UpdataMP(mpToGive);
    }
}

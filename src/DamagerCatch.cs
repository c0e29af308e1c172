/*
 * Holds a catch flag. Damager sets it to true whenever a hit target survives.
 */
using UnityEngine;

// 상대를 잡았는지 여부를 설정
public class DamagerCatch : MonoBehaviour
{
    public bool damagerCatch;
    public void SetCatch(bool caught) 
    {
        damagerCatch = caught;
    }

    public bool GetCatch()
    {
        return damagerCatch;
    }
}

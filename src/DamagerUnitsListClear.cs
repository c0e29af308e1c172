using UnityEngine;

// 적들을 가지고 있는 리스트 초기화

public class DamagerUnitsListClear : MonoBehaviour
{
    public Damager damager;

    /// <summary>
    /// Animation event hook; does the same as DamagerClearIgnoreList.
    /// </summary>
    void AnimClear()
    {
        damager.ClearIgnoreList();
    }
}

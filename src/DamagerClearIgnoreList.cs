using UnityEngine;

// 에니메이션으로 Ignore 리스트 초기화 시키기

public class DamagerClearIgnoreList : MonoBehaviour
{
    [SerializeField] private Damager damager;
    /// <summary>
    /// Called by an animation event so each swing can hit the same targets again.
    /// </summary>
    void AnimClearIgnoreList()
    {
        damager.ClearIgnoreList();
    }
}

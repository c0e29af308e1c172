using UnityEngine;

// 사망 이펙트

public class DamagerDeathInstantiate : MonoBehaviour
{
    /// <summary>
    /// The effect is fired from this GunnerPosition, with the target passed as its reference.
    /// </summary>
    [SerializeField] private GunnerPosition instGo;

    // 대상 위치에 vfx를 생성(죽음 이펙트)
    public void Fire(Transform target)
    {
        instGo.Fire(true, target);
    }
}

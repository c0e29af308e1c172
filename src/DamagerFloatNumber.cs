using UnityEngine;

// 데미지를 주면 데미지 숫자가 표시된다.

public class DamagerFloatNumber : MonoBehaviour
{
    /// <summary>
    /// Read by Damager on every damage call; 0 when the component is absent.
    /// </summary>
    public int type; // 플로팅 넘버 타입 (0 : 기본)
}

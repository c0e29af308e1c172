using UnityEngine;

// 잡힌 적을 일정 시간 붙잡아 둔다

public class DamagerCaught : MonoBehaviour
{
    [SerializeField] private float dur;

    // 공격 받은 유닛을 멈추고 조작 불가로 만들기
    public void SetKinematic(PlayerControl pc)
    {
        // Freezes the target for dur: kinematic, zero velocity and no control for the same time.
        pc.RigidbodyKinematic(dur);
        pc.RigidbodyVelocity0();
        pc.CtrlFalse(dur);
    }
}

/*
 * Registers itself with its Unit on Start. Drop fires one randomly chosen drop spawner, facing the
 * given direction.
 */
using UnityEngine;

// 적이 죽었을 때 처치 보상

public class KillRewards : MonoBehaviour
{
    [SerializeField] private GunnerVelocity[] gunnerDrop;

    void Start() 
    {
        GetComponent<Unit>().HaveKillRewards(this);
    }

    public void Drop(bool isFacingRight)
    {
        // Random.Range with int arguments excludes the upper bound, so any index from 0 to
        // Length-1 can be chosen.
        gunnerDrop[Random.Range(0, gunnerDrop.Length)].Fire(isFacingRight, null);
    }
}

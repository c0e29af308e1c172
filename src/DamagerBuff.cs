/*
 * Spawns a copy of buffGo at the target's position and parents it to the target.
 */
using UnityEngine;

// 잡았을때 발동되는 버프

public class DamagerBuff : MonoBehaviour
{
    [SerializeField] private GameObject buffGo;

    public void Fire(Transform target)
    {
        GameObject go = Instantiate(buffGo, target.position, Quaternion.identity);
        go.transform.parent = target;
    }
}

/*
 * Scene-wide access point that hands out objects from one SimpleObjectPooler.
 */
using UnityEngine;

public class GhostPooler : Singleton<GhostPooler>
{
    //由於有許多幽靈是直接放在Unity裡面,動態生成香蕉幽靈放在這個Singleton裡,就是為了需要抓取Pooler中的幽靈
    [SerializeField] private SimpleObjectPooler objectPooler;

    public GameObject GetGO()
    {
        return objectPooler.GetPooledGameObject();
    }
}

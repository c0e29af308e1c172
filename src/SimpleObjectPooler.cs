using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fixed pool of one prefab, made inactive at start. It never grows: with none free it hands
/// back one in use, in turn.
/// </summary>
public class SimpleObjectPooler : MonoBehaviour
{
    [SerializeField] private GameObject pooledObject;
    [SerializeField] private int pooledAmount = 10;
    private readonly List<GameObject> pool = new List<GameObject>();
    private int next;

    private void Awake()
    {
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject go = Instantiate(pooledObject);
            go.SetActive(false);
            pool.Add(go);
        }
    }

    /// <summary>
    /// Returns the object without activating it; the caller places it, then activates it.
    /// </summary>
    public GameObject GetPooledGameObject()
    {
        foreach (GameObject go in pool)
        {
            if (!go.activeSelf) return go;
        }
        next = (next + 1) % pool.Count;
        return pool[next];
    }
}

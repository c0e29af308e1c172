using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Summons at its own position and keeps every summon it made; an inactive one is reused.
/// </summary>
public class GunnerSummon : MonoBehaviour
{
    [SerializeField] private GameObject summon;
    private readonly List<GameObject> summons = new List<GameObject>();

    public void Fire()
    {
        FireGO().SetActive(true);
    }

    /// <summary>
    /// Returns the summon still inactive, so the caller can set it up before activating it.
    /// </summary>
    public GameObject FireGO()
    {
        GameObject go = summons.Find(s => s != null && !s.activeSelf);
        if (go == null)
        {
            go = Instantiate(summon, transform.position, Quaternion.identity);
            go.SetActive(false);
            summons.Add(go);
        }
        go.transform.position = transform.position;
        return go;
    }

    public void ListActiveFalse()
    {
        foreach (GameObject go in summons)
        {
            if (go != null) go.SetActive(false);
        }
    }
}

/*
 * When triggered, sets every object in go active or inactive according to active.
 */
using UnityEngine;

public class TTSetActive : TilemapTrigger
{
    [Header("TTSetActive")]
    public GameObject[] go;
    public bool active;

    public override void DoSomething()
    {
        for (int i = 0; i < go.Length; i++)
        {
            go[i].SetActive(active);
        }
    }
}

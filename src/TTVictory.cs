/*
 * When triggered, reports victory to the current LevelManager singleton.
 */
using UnityEngine;

public class TTVictory : TilemapTrigger
{
    public override void DoSomething()
    {
        Singleton<LevelManager>.Instance.Victory();
    }
}

/*
 * When triggered, starts the assigned boss's intro for dur, or does nothing if no boss is set.
 */
using UnityEngine;

public class TTBossIntro : TilemapTrigger
{
    [Header("TTBossIntro")]
    public AI boss;
    public float dur;

    public override void DoSomething()
    {
        if (boss != null) { boss.BossIntro(dur); }
    }
}

/*
 * Drives a thrown projectile through two phases. StartMove sends it to a fixed point, and then it
 * flies back to its owner at double speed. On arrival it tells the owner and deactivates itself so
 * it can be reused. It does not move while theWorld is set.
 */
using UnityEngine;

public class ClackerVolley : Bullet
{
    [Header("ClackerVolley")] 
    [SerializeField] private GunnerPosition gunnerPosition;
    [SerializeField] private Damager damager;
    [SerializeField] private int[] dmg;
    [SerializeField] private float moveSpeed=22f;
    /// <summary>
    /// The value -1 holds until StartMove runs, so Update moves nothing before the first throw.
    /// </summary>
    private int step=-1;//0普通攻击移动 1反式的计算
    private Joestar playerJos;
    private Vector2 targetV2;
    public override void Update()
    {
        base.Update();
        if (playerJos.CurrentHP <= 0)
        {
            Destroy(gameObject);
        }
        if (!theWorld)
        {
            if (step == 0)
            {
                transform.position = Vector2.MoveTowards(transform.position, targetV2, Time.deltaTime * moveSpeed);
                // Exact zero works because MoveTowards lands exactly on the target once the
                // remaining distance is smaller than one step. Clearing the ignore list lets
                // targets hit on the way out be hit again on the return, with dmg[1].
                if (Vector2.Distance(targetV2, transform.position) == 0)
                {
                    step = 1;
                    damager.ClearIgnoreList();
                    damager.damage = dmg[1];
                }
            }
            else if (step == 1)
            {
                transform.position=Vector2.MoveTowards(transform.position, playerJos.transform.position, Time.deltaTime * moveSpeed*2f);
                if (Vector2.Distance(playerJos.transform.position, transform.position) < 1f)
                {
                    playerJos.ClackerVolleyBack();
                    // Restores dmg[0] so the next outgoing throw deals it.
                    damager.damage = dmg[0];
                    gameObject.SetActive(false);//为了不销毁物体
                }
            }
        }
    }
    public void StartMove(Joestar pc, Vector2 target)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bulletAudio,transform.position);
        playerJos = pc;
        targetV2 = target;
        step = 0;
    }
    private void AnimFire()
    {
        gunnerPosition.Fire(true);
    }
}

/*
 * Fires coins from one shared gunner by moving it to each requested position and calling
 * Fire(true) there.
 */
using UnityEngine;
/// <summary>
/// 金币发射器
/// </summary>
public class CoinPooler : Singleton<CoinPooler>
{
    /// <summary>
    /// 发射金币的枪手
    /// </summary>
    [SerializeField]
    protected GunnerPosition gunnerJump;

    public void SetCoins(Transform[] transforms)
    {
        // The same gunner is moved and fired once per transform in array order; an empty array
        // fires nothing.
        for (int i = 0; i < transforms.Length; i++)
        {
            gunnerJump.transform.position = transforms[i].position;
            gunnerJump.Fire(true);
        }
    }

    public void SetCoin(Transform point)
    {
        gunnerJump.transform.position = point.position;
        gunnerJump.Fire(true);
    }
}

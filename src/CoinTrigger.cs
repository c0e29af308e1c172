/*
 * On the first trigger entry, asks CoinPooler to fire coins at every configured point, but only if
 * the entering object is tagged Player.
 */
using UnityEngine;
/// <summary>
/// 玩家进入时在各位置发射金币
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class CoinTrigger : MonoBehaviour
{
    /// <summary>
    /// 金币发射位置
    /// </summary>
    [SerializeField]
    private Transform[] points;
    private bool alreadyTriggered = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The flag is set before the tag check, so whatever object enters first, of any tag, uses
        // up the single trigger.
        if (alreadyTriggered)
            return;
        else
            alreadyTriggered = true;

        if (collision.gameObject.tag != "Player")
            return;

        CoinPooler.Instance.SetCoins(points);
    }
}

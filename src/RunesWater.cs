/*
 * Heals the picking player by HpToGive and, when a PlayerMP component is present, adds MpToGive
 * MP.
 */
using UnityEngine;
/// <summary>
/// 符水
/// </summary>
public class RunesWater : PickableItem
{
    [SerializeField]
    private int HpToGive = 200;
    [SerializeField]
    private int MpToGive = 200;

    protected override void Pick()
    {
        _collider.GetComponent<PlayerControl>().Heal(HpToGive, true);
        // A collider without PlayerMP still gets the heal.
        if (_collider.GetComponent<PlayerMP>() != null)
        {
            _collider.GetComponent<PlayerMP>().UpdataMP(MpToGive);
        }
    }
}

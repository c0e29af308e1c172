/*
 * Adds pointsToAdd points to the picking collider's PlayerControl when the coin is picked.
 */
using UnityEngine;
/// <summary>
/// 金币
/// </summary>
public class Coin : PickableItem
{
    [SerializeField]
    private int pointsToAdd = 1;    //增加分数
    protected override void Pick()
    {
        _collider.GetComponent<PlayerControl>().PointsAdd(pointsToAdd);
    }
}

using UnityEngine;
/// <summary>
/// 加速靴
/// </summary>
public class Haste : PickableItem
{
    /// <summary>
    /// Buff基类
    /// </summary>
    public Buff buff;
    /// <summary>
    /// 调用buff的StartBuff
    /// </summary>
    protected override void Pick()
    {
        // The buff is started on the Unit of the object that picked up the item.
        buff.StartBuff(_collider.gameObject.GetComponent<Unit>());
    }
}

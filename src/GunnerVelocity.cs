using UnityEngine;

/// <summary>
/// Fires one bullet from its own position, at shootAngle degrees (0 forward, 90 up) or toward a
/// target. The bullet comes from objectPooler when set, else from the bullet prefab.
/// </summary>
public class GunnerVelocity : MonoBehaviour
{
    [SerializeField] private GameObject bullet;
    public SimpleObjectPooler objectPooler;
    public int shootAngle;
    /// <summary>
    /// Rays cast round the gunner to aim at something on targetLayers when no target is given;
    /// 0 fires at shootAngle.
    /// </summary>
    public int raycastAccurate;
    [SerializeField] private LayerMask targetLayers;
    [SerializeField] private float raycastDistance = 20f;

    protected GameObject go;

    /// <summary>
    /// lookLeft true fires at shootAngle as set; false mirrors it (180 - shootAngle).
    /// </summary>
    public void Fire(bool lookLeft = true, Transform target = null)
    {
        int angle = lookLeft ? shootAngle : 180 - shootAngle;
        if (target == null && raycastAccurate > 0)
        {
            GameObject found = Raycast.RaycastCircle(transform, true, targetLayers, Vector2.zero, angle, raycastAccurate, raycastDistance, Color.yellow);
            if (found != null) target = found.transform;
        }
        if (target != null)
        {
            // Aimed shots turn by shootAngle round the target's direction (spreads, rings).
            angle = shootAngle + (int)Mathf.Round(Mathf.Atan2(target.position.y - transform.position.y, target.position.x - transform.position.x) * Mathf.Rad2Deg);
        }

        if (objectPooler != null)
        {
            go = objectPooler.GetPooledGameObject();
            go.transform.position = transform.position;
        }
        else
        {
            go = Instantiate(bullet, transform.position, Quaternion.identity);
        }
        go.SetActive(true);
        SetBullet();

        // Item drops (coins) carry BulletItems, with their own speed; other bullets BulletVelocity.
        BulletItems items = go.GetComponent<BulletItems>();
        if (items != null)
        {
            items.SetVelocity(angle);
        }
        else
        {
            go.GetComponent<BulletVelocity>().SetVelocity(angle, true);
        }
    }

    public virtual void SetBullet()
    {
    }
}

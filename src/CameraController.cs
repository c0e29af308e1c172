using UnityEngine;

/// <summary>
/// The follow camera (tagged "MainCamera"): it follows the hero at offset, never left of or below
/// the current map section's origin, and shakes on request.
/// </summary>
public class CameraController : Singleton<CameraController>
{
    [SerializeField] private Vector2 offset;
    private Vector2 follow;
    private Transform hero;
    private Transform section;
    private float shakeTime;
    private float shakeStrength;

    protected override void Awake()
    {
        base.Awake();
        follow = transform.position;
    }

    /// <summary>
    /// At the level start: where the hero will appear (the saved checkpoint).
    /// </summary>
    public void SetCameraPos()
    {
        follow = TempData.GetCheckPointV2() + offset;
    }

    /// <summary>
    /// Re-reads the bounds after a map section was loaded or unloaded.
    /// </summary>
    public void UpdateCameraTrigger()
    {
        section = Singleton<TilemapManager>.Instance.currTilemap.transform;
    }

    public void FindHero()
    {
        hero = GameObject.FindGameObjectWithTag("Player").transform;
    }

    /// <summary>
    /// Shakes for duration seconds by up to strength units, then settles back.
    /// </summary>
    public void CameraShake(float duration, float strength)
    {
        shakeTime = duration;
        shakeStrength = strength;
    }

    private void LateUpdate()
    {
        if (hero != null)
        {
            follow = new Vector2(hero.position.x + offset.x, hero.position.y + offset.y);
        }
        if (section != null)
        {
            follow = new Vector2(Mathf.Max(follow.x, section.position.x), Mathf.Max(follow.y, section.position.y));
        }
        Vector2 p = follow;
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            p += new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * shakeStrength;
        }
        transform.position = new Vector3(p.x, p.y, transform.position.z);
    }
}

using UnityEngine;

/// <summary>
/// This item projectile uses its own y acceleration and bounces on the Platforms layer.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class BulletItems : Bullet
{
    private float speed;
    public float ay;                    //y方向加速度
    [SerializeField]
    private bool jumpOnce = false;      //只跳跃一次
    private bool jumped = false;        //是否已经跳跃了一次
    private int state = 0;              //0下落 1上升
    private float vy;                   //上升时y方向的速度
    private RaycastHit2D raycastHit2D;
    private Vector2 initVelocity;

    /// <summary>
    /// State is reset whenever the pooled object is enabled again. jumped is reset only for
    /// jumpOnce items, which are the only ones that read it.
    /// </summary>
    private void OnEnable()
    {
        state = 0;
        if(jumpOnce)
        {
            jumped = false;
        }
    }

    public override void Update()
    {
        // While the world is stopped, there is no movement, bouncing or wall check.
        if (theWorld)
            return;
        //y方向自由落体
        if (state == 0)
        {
            // ay is added once per frame, not per second. The y speed is clamped to the range -15
            // to 15.
            body2d.velocity = new Vector2(body2d.velocity.x, Mathf.Clamp(body2d.velocity.y + ay, -15f, 15f));
            raycastHit2D = Physics2D.Raycast(transform.position, -Vector2.up, 0.5f, 1 << LayerMask.NameToLayer("Platforms"));
            Debug.DrawRay(transform.position, -Vector2.up * 0.5f, Color.blue);
            //撞到地面
            if (raycastHit2D.collider != null)
            {
                // A jumpOnce item bounces once at 5, and its next landing stops it. State -1 then
                // runs only the wall check below.
                if(jumpOnce)
                {
                    if (!jumped)
                    {
                        jumped = true;
                        body2d.velocity = new Vector2(body2d.velocity.x, 5f);
                        state = 1;
                    }
                    else
                    {
                        body2d.velocity = Vector2.zero;
                        state = -1;//停止运动
                    }
                }
                else
                {
                    // Items without jumpOnce bounce at 10 on every landing.
                    body2d.velocity = new Vector2(body2d.velocity.x, 10f);
                    state = 1;
                }
            }
        }

        //y方向减速上升
        else if(state == 1)
        {
            // Rising speed drops by 0.5 each frame. For example, 10 reaches the top in 20 frames,
            // and then the item falls again.
            vy = body2d.velocity.y - 0.5f;
            body2d.velocity = new Vector2(body2d.velocity.x, vy);
            if(vy <= 0)
            {
                state = 0;
            }
        }
        // This ray is cast to the left only and in every state. A hit sends the x speed right, away
        // from the wall, so an item still within the ray next frame keeps going.
        raycastHit2D = Physics2D.Raycast(transform.position, Vector2.left, 0.5f, 1 << LayerMask.NameToLayer("Platforms"));
        Debug.DrawRay(transform.position, Vector2.left * 0.5f, Color.blue);
        if (raycastHit2D.collider != null)
        {
            body2d.velocity = new Vector2(Mathf.Abs(body2d.velocity.x), body2d.velocity.y);
        }
    }

    public void SetVelocity(int angle)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bulletAudio, transform.position);
        // Degrees are converted to radians. For example, 90 fires straight up and 0 fires to the
        // right.
        float radian = Mathf.PI * (angle / 180f); //发射角度
        // The integer overload of Random.Range gives a speed of 10 to 14.
        speed = UnityEngine.Random.Range(10, 15);    //发射速率 随机
        float vx = Mathf.Cos(radian) * speed;       //x方向速率
        float vy = Mathf.Sin(radian) * speed;       //y方向速率
        body2d.velocity = new Vector2(vx, vy);
    }

    public override void TheWorld()
    {
        base.TheWorld();
        // Only a moving velocity is saved, so stopping the world twice does not overwrite it with
        // zero.
        if (body2d.velocity != Vector2.zero)
        {
            initVelocity = body2d.velocity;
        }
        body2d.velocity = Vector2.zero;
    }

    public override void TheWorldExit()
    {
        base.TheWorldExit();
        // If no velocity was saved since the last exit, this sets zero; the saved one is used once.
        body2d.velocity = initVelocity;
        initVelocity = Vector2.zero;
    }
}

using UnityEngine;

/// <summary>
/// A bullet that flies straight at Speed; a time stop keeps its velocity and gives it back after.
/// </summary>
public class BulletVelocity : Bullet
{
    public float Speed;
    private Vector2 initVelocity;

    /// <summary>
    /// Degrees: 0 flies right, 90 up. With facingRight false the x speed is mirrored.
    /// </summary>
    public void SetVelocity(int angle, bool facingRight)
    {
        float radian = Mathf.PI * (angle / 180f);
        Vector2 velocity = new Vector2(Mathf.Cos(radian) * Speed, Mathf.Sin(radian) * Speed);
        if (!facingRight)
        {
            velocity.x = -velocity.x;
        }
        body2d.velocity = velocity;
    }

    public override void TheWorld()
    {
        base.TheWorld();
        // Only a moving velocity is kept, so a second stop does not overwrite it with zero.
        if (body2d.velocity != Vector2.zero)
        {
            initVelocity = body2d.velocity;
        }
        body2d.velocity = Vector2.zero;
    }

    public override void TheWorldExit()
    {
        base.TheWorldExit();
        body2d.velocity = initVelocity;
    }
}

using UnityEngine;

/// <summary>
/// Base of everything tagged "Bullet": Unit.TheWorld and TheWorldExit call these on each one.
/// </summary>
public class Bullet : MonoBehaviour
{
    [SerializeField] protected AudioClip bulletAudio;
    protected Rigidbody2D body2d;
    protected bool theWorld;

    private void Awake()
    {
        body2d = GetComponent<Rigidbody2D>();
    }

    public virtual void Update()
    {
    }

    public virtual void TheWorld()
    {
        theWorld = true;
    }

    public virtual void TheWorldExit()
    {
        theWorld = false;
    }
}

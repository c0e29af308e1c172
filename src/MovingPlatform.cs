using UnityEngine;

/// <summary>
/// Moves from waypoint to waypoint (positions relative to where it starts), waiting each one's
/// Delay, and loops back to the first.
/// </summary>
public class MovingPlatform : MonoBehaviour
{
    [SerializeField] private PathMovementElement[] path;
    [SerializeField] private float speed = 2f;
    private float currentSpeed;
    private Vector2 origin;
    private int index;
    private float delay;

    private void Awake()
    {
        currentSpeed = speed;
        origin = transform.position;
    }

    private void Update()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        Vector2 target = origin + (Vector2)path[index].PathElementPosition;
        transform.position = Vector2.MoveTowards(transform.position, target, Time.deltaTime * currentSpeed);
        if (Vector2.Distance(target, transform.position) == 0)
        {
            delay = path[index].Delay;
            index = (index + 1) % path.Length;
        }
    }

    /// <summary>
    /// Stops it while time is stopped.
    /// </summary>
    public void SetSpeedTo0()
    {
        currentSpeed = 0;
    }

    public void SetSpeedToInit()
    {
        currentSpeed = speed;
    }
}

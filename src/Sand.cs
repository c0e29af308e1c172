/*
 * Each frame, checks a box for colliders on the chosen layers. While anything overlaps, it slides
 * ground toward edgePoint[1], and stops while theWorld is set. When the box is empty, ground
 * returns toward edgePoint[0] three times faster.
 */
using UnityEngine;
public class Sand: Environment
{
    [Header("OverlapArea2D")]
    public Vector2 size;
    public LayerMask Layers;

    [Header("Sand")]
    public GameObject ground;
    public Transform[] edgePoint;
    public float moveSpeed;
    [SerializeField] private Damager damager;

    protected int hitCount;

    protected ContactFilter2D m_ContactFilter;

    protected Collider2D m_LastHit;
    /// <summary>
    /// Fixed buffer of 10. Only whether hitCount is above zero matters.
    /// </summary>
    protected readonly Collider2D[] m_OverlapResults = new Collider2D[10];


    private void Awake()
    {
        m_ContactFilter.layerMask = Layers;
        m_ContactFilter.useLayerMask = true;
        // Trigger colliders also count as overlaps.
        m_ContactFilter.useTriggers = true;
    }

    private void Update()
    {
        // Top-left and bottom-right corners of a box of the given size, centered on this
        // transform.
        Vector2 start = new Vector2(transform.position.x - size.x / 2, transform.position.y + size.y / 2);
        Vector2 end = new Vector2(transform.position.x + size.x / 2, transform.position.y - size.y / 2);
        hitCount = Physics2D.OverlapArea(start, end, m_ContactFilter, m_OverlapResults);
        DoSomething();
    }


    private void DoSomething()
    {
        if (hitCount > 0)
        {
            if (theWorld) return;
            if(ground.transform.position != edgePoint[1].position)
            {
                ground.transform.position = Vector2.MoveTowards(ground.transform.position, edgePoint[1].position, Time.deltaTime * moveSpeed);
            }
        }
        else
        {
            // Resets the damager's ignore list every frame the area is empty.
            damager.ClearIgnoreList();
            if (ground.transform.position != edgePoint[0].position)
            {
                ground.transform.position = Vector2.MoveTowards(ground.transform.position, edgePoint[0].position, Time.deltaTime * moveSpeed * 3);
            }
        }
    }
}

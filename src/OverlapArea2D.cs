using UnityEngine;

/// <summary>
/// Counts the colliders on Layers inside a box of size centred on the transform each frame, then
/// calls DoSomething.
/// </summary>
public class OverlapArea2D : MonoBehaviour
{
    [Header("OverlapArea2D")]
    [SerializeField] private Vector2 size;
    [SerializeField] private LayerMask Layers;

    protected int hitCount;

    private ContactFilter2D m_ContactFilter;
    private readonly Collider2D[] m_OverlapResults = new Collider2D[10];

    private void Awake()
    {
        m_ContactFilter.layerMask = Layers;
        m_ContactFilter.useLayerMask = true;
        m_ContactFilter.useTriggers = true;
    }

    private void Update()
    {
        Vector2 start = new Vector2(transform.position.x - size.x / 2, transform.position.y + size.y / 2);
        Vector2 end = new Vector2(transform.position.x + size.x / 2, transform.position.y - size.y / 2);
        hitCount = Physics2D.OverlapArea(start, end, m_ContactFilter, m_OverlapResults);
        DoSomething();
    }

    public virtual void DoSomething()
    {
    }
}

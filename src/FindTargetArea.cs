/*
 * GetTarget queries a rectangle of the given size, centred on this transform, for colliders in
 * Layers, triggers included. It returns the game object of the leftmost collider tagged AI on the
 * Player2 layer, or null when none qualifies. Awake configures the contact filter that every query
 * uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindTargetArea : MonoBehaviour
{
    [Header("OverlapArea2D")]
    [SerializeField]
    private Vector2 size;
    [SerializeField]
    private LayerMask Layers;

    private int hitCount;
    /// <summary>
    /// The query writes at most ten results, so the chosen target is the leftmost among at most ten
    /// hits.
    /// </summary>
    private readonly Collider2D[] m_OverlapResults = new Collider2D[10];
    private List<Collider2D> unitsList = new List<Collider2D>();
    private ContactFilter2D m_ContactFilter;
    private Collider2D m_LastHit;
    
    private void Awake()
    {
        m_ContactFilter.layerMask = Layers;
        m_ContactFilter.useLayerMask = true;
        m_ContactFilter.useTriggers = true;
    }
    
    private GameObject alertTarget;
    private float minX;

    public GameObject GetTarget()
    {
        alertTarget = null;
        unitsList.Clear();
        var topLeft = new Vector2(transform.position.x - size.x / 2, transform.position.y + size.y / 2);
        var bottomRight = new Vector2(transform.position.x + size.x / 2, transform.position.y - size.y / 2);
        hitCount = Physics2D.OverlapArea(topLeft, bottomRight, m_ContactFilter, m_OverlapResults);
        if (hitCount != 0)
        {
            for (int i = 0; i < hitCount; i++)
            {
                m_LastHit = m_OverlapResults[i];
                if (m_LastHit.gameObject.layer == LayerMask.NameToLayer("Player2"))
                {
                    if (m_LastHit.gameObject.tag == "AI" && !unitsList.Contains(m_LastHit))//只讓小怪進入清單
                    {
                        unitsList.Add(m_LastHit);//疊代後一個個放進List裡
                    }
                }
            }

            // Selection is by smallest world x, not by distance: units at x 3 and x -2 give the
            // one at -2, whatever the facing.
            minX = int.MaxValue;
            for (int i = 0; i < unitsList.Count; i++)
            {
                float x = unitsList[i].transform.position.x;
                if (x < minX)
                {
                    minX = x;
                    alertTarget = unitsList[i].gameObject;
                }
            }

            // alertTarget was cleared at the start, so when there are hits but no qualifying unit,
            // this also returns null.
            return alertTarget;
        }

        return null;
    }
}

using UnityEngine;

public static class Raycast
{
    /// <summary>
    /// Casts accurate rays spread evenly round a full circle, the first at initAngle degrees, from
    /// origin + offset out to distance. Returns the first object hit on mask, or null.
    /// </summary>
    public static GameObject RaycastCircle(Transform origin, bool drawRay, LayerMask mask, Vector2 offset, float initAngle, int accurate, float distance, Color color)
    {
        Vector2 start = new Vector2(origin.position.x + offset.x, origin.position.y + offset.y);
        for (int i = 0; i < accurate; i++)
        {
            float radian = Mathf.PI * ((initAngle + 360f * i / accurate) / 180f);
            Vector2 direction = new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
            if (drawRay)
            {
                Debug.DrawRay(start, direction * distance, color);
            }
            RaycastHit2D hit = Physics2D.Raycast(start, direction, distance, mask);
            if (hit.collider != null)
            {
                return hit.collider.gameObject;
            }
        }
        return null;
    }
}

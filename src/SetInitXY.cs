/*
 * On Awake snaps x to the nearest 0.5 and y to a whole unit: (3.3, 2.6) becomes (3.5, 3).
 */
using UnityEngine;

public class SetInitXY : MonoBehaviour
{
    private void Awake()
    {
        float x, y;
        x = Mathf.Round(transform.position.x * 2) / 2;
        y = Mathf.Round(transform.position.y);
        transform.position = new Vector2(x, y);
    }
}

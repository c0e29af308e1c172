/*
 * Each frame casts 0.3 units straight down against the Platforms layer only. On a hit the object
 * deactivates, which stops further Updates, and spawns go where it stood.
 */
using UnityEngine;

public class RaycastPlatforms : MonoBehaviour
{
    public GameObject go;
    
    private void Update()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, 0.3f, 1 << LayerMask.NameToLayer("Platforms"));
        Debug.DrawRay(transform.position, -Vector2.up * 0.3f, Color.blue);

        if (hit.collider != null)
        {
            gameObject.SetActive(false);
            Instantiate(go, transform.position, Quaternion.identity);
        }
    }
}

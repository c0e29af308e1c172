using UnityEngine;

/// <summary>
/// Ends a bullet after a frame in which its Damager hit. It is deactivated, so pooled bullets can
/// be reused.
/// </summary>
public class BulletUnit : MonoBehaviour
{
    public void Death()
    {
        gameObject.SetActive(false);
    }
}

using UnityEngine;

/// <summary>
/// Spawns its prefab, with no velocity, at shootPoint (else at its own position), or at the
/// target when one is given. lookLeft false turns it round (180 degrees on y).
/// </summary>
public class GunnerPosition : MonoBehaviour
{
    [SerializeField] private GameObject prefab;
    public Transform shootPoint;

    public void Fire(bool lookLeft = true, Transform target = null)
    {
        Vector3 position = shootPoint != null ? shootPoint.position : transform.position;
        if (target != null)
        {
            position = target.position;
        }
        Instantiate(prefab, position, lookLeft ? Quaternion.identity : Quaternion.Euler(new Vector3(0, 180, 0)));
    }
}

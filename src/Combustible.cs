/*
 * Lets an object burn away when Ignition is called.
 */
using UnityEngine;

public class Combustible : MonoBehaviour
{
    [SerializeField]
    private bool destroy;
    public GameObject flame;
    
    /// <summary>
    /// Replaces the object with a flame at its position. Without destroy, the object stays in the
    /// scene, inactive.
    /// </summary>
    public void Ignition()
    {
        Instantiate(flame, transform.position, Quaternion.identity);
        gameObject.SetActive(false);

        if (destroy)
        {
            Destroy(gameObject);
        }
    }
}

/*
 * Turns this object every frame so its forward axis faces the main camera.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    void Update()
    {
        transform.LookAt(Camera.main.transform);
    }
}

/*
 * Defines empty Start and Update callbacks, so the component does nothing at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderState : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}

/*
 * Serializable path waypoint holding a position and a delay value.
 */
using UnityEngine;

[System.Serializable]
public class PathMovementElement
{
    public Vector3 PathElementPosition;
    public float Delay;
}

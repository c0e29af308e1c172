using UnityEngine;

/// <summary>
/// Inspector settings of a circular scan, passed on to Raycast.RaycastCircle.
/// </summary>
[System.Serializable]
public class RaycastList
{
    public Vector2 RaycastOriginOffset;
    public float InitAngle;
    public int RaycastAccurate;
    public float Distance;
}

using UnityEngine;

/// <summary>
/// The six-axis stats chart of the loading panel: each value puts its vertex that many units out
/// along its axis.
/// </summary>
public class Radar : MonoBehaviour
{
    [SerializeField] private float unit = 10f;
    private readonly Vector2[] vertices = new Vector2[6];

    /// <summary>
    /// Axes run clockwise from the top, one every 60 degrees, in the order given.
    /// </summary>
    public void SetRadar(int destructivePower, int speed, int range, int persistence, int precision, int developmentalPotential)
    {
        int[] values = { destructivePower, speed, range, persistence, precision, developmentalPotential };
        for (int i = 0; i < 6; i++)
        {
            float radian = Mathf.PI * ((90 - 60 * i) / 180f);
            vertices[i] = new Vector2(Mathf.Cos(radian), Mathf.Sin(radian)) * (values[i] * unit);
        }
    }
}

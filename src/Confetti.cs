/*
 * Gives a confetti piece a random sprite, a speed from 15 to 24, and a launch angle of 30 to 59
 * when left is true or 120 to 149 otherwise.
 */
using UnityEngine;

public class Confetti : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private Sprite[] sprites;
    [SerializeField] private BulletVelocity bulletVelocity;

    public void RandomConfetti(bool left)
    {
        spriteRenderer.sprite = sprites[Random.Range(0, sprites.Length)];
        bulletVelocity.Speed = Random.Range(15, 25);
        if (left)
        {
            bulletVelocity.SetVelocity(Random.Range(30, 60), true);
        }
        else
        {
            bulletVelocity.SetVelocity(Random.Range(120, 150), true);
        }
    }
}

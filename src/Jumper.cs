/*
 * When an object tagged Player enters the trigger, plays the Jumper animation and passes
 * JumpPlatformBoost to that object's PlayerControl.Jumper.
 */
using UnityEngine;

public class Jumper : MonoBehaviour
{
    public float JumpPlatformBoost;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            GetComponent<Animator>().SetTrigger("Jumper"); //EffectAnim
            collision.GetComponent<PlayerControl>().Jumper(JumpPlatformBoost);
        }
    }
}

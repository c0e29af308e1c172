/*
 * Absorbs hits for Avdol: while charges remain, each Damageable call spends one, plays a sound,
 * hides one sprite and returns false. After four absorbed hits it returns true and damage passes.
 */
using UnityEngine;

public class AvdolFlameGuard : MonoBehaviour
{
    private int numberOfInstances = 4;
    [SerializeField] private SpriteRenderer[] sprites;
    [SerializeField] private AudioClip se;

    public bool Damageable()
    {
        if (numberOfInstances == 0)
        {
            return true;
        }
        numberOfInstances--;
        PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);
        // The index follows the decremented count, so sprites[3] down to sprites[0] vanish in
        // turn.
        sprites[numberOfInstances].color = new Color32(0,0,0,0);
        return false;
    }
}

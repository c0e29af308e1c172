/*
 * Runs seven independent stone launchers once StartFire wakes them. Each frame every timer counts
 * down; on reaching zero it reloads from attackSpeed and fires its launcher from a random x.
 * Timers start at zero, so all seven fire on the first active frame. While theWorld is set, the
 * timers hold.
 */
using UnityEngine;

public class StoneManager : Environment
{
    public GunnerVelocity[] gunnerVelocities;
    public float[] attackSpeed;

    private float[] attackTimer = new float[7];
    private Vector2 firePosition = new Vector2(37.5f, -1);

    private bool sleep = true;


    private void Update()
    {
        if (sleep)
            return;

        if (theWorld)
            return;

        // Both public arrays need at least seven entries, since the count is fixed.
        for (int i = 0; i < 7; i++)
        {
            if (attackTimer[i] > 0)
                attackTimer[i] -= Time.deltaTime;
            else
            {
                attackTimer[i] = attackSpeed[i];
                Fire(i);
            }
        }
    }

    private void Fire(int i)
    {
        // Integer overload, so x runs from 25 to 49 while y stays -1.
        firePosition.x = Random.Range(25, 50);
        gunnerVelocities[i].transform.position = firePosition;
        gunnerVelocities[i].Fire(true);
    }

    public void StartFire()
    {
        sleep = false;
    }
}

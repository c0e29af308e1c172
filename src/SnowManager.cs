/*
 * Runs seven independent timers, each reloading from attackSpeed and firing its own gunner from a
 * random X at height 15 with a randomly tilted angle; all seven fire on the first unpaused frame.
 */
using System;
using UnityEngine;

public class SnowManager : Environment
{
	public GunnerVelocity[] gunnerVelocities;

	public float[] attackSpeed;

	private float[] attackTimer = new float[7];

	private Vector2 firePosition = new Vector2(0f, 15f);

	private void Update()
	{
		if (this.theWorld)
		{
			return;
		}
		for (int i = 0; i < 7; i++)
		{
			if (this.attackTimer[i] > 0f)
			{
				this.attackTimer[i] -= Time.deltaTime;
			}
			else
			{
				this.attackTimer[i] = this.attackSpeed[i];
				this.Fire(i);
			}
		}
	}

	private void Fire(int i)
	{
		this.firePosition.x = UnityEngine.Random.Range(-5, 30);
		this.gunnerVelocities[i].transform.position = this.firePosition;
		// Integer Range gives tilts from -15 to 14, so angles 255 to 284.
		this.gunnerVelocities[i].shootAngle = 270 + UnityEngine.Random.Range(-15, 15);
		this.gunnerVelocities[i].Fire(true);
	}
}

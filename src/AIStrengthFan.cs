/*
 * Moves a projectile to a given point, then sends it 50 units horizontally toward the side the
 * player was on when it arrived. It deactivates within 1 unit of that end point so its owner can
 * reuse it. StartMove must be called first; until then step stays -1 and Update runs only the
 * base.
 */
using UnityEngine;

public class AIStrengthFan : Bullet
{
	public override void Update()
	{
		base.Update();
		if (this.theWorld)
		{
			return;
		}
		if (this.step == 0)
		{
			base.transform.position = Vector2.MoveTowards(base.transform.position, this.traget0, Time.deltaTime * this.moveSpeed);
			if (Vector2.Distance(this.traget0, base.transform.position) == 0f)
			{
				this.step = 1;
				if (this.playerTransform.position.x > base.transform.position.x)
				{
					// For example, arriving at x 4 with the player at x 10 sets traget1 to x 54.
					this.traget1 = new Vector2(base.transform.position.x + 50f, base.transform.position.y);
				}
				else
				{
					this.traget1 = new Vector2(base.transform.position.x - 50f, base.transform.position.y);
				}
			}
		}
		else if (this.step == 1)
		{
			base.transform.position = Vector2.MoveTowards(base.transform.position, this.traget1, Time.deltaTime * this.moveSpeed);
			if (Vector2.Distance(this.traget1, base.transform.position) < 1f)
			{
				base.gameObject.SetActive(false);
			}
		}
	}

	public void StartMove(Vector2 p0, Transform player)
	{
		this.traget0 = p0;
		this.playerTransform = player;
		this.step = 0;
	}

	private Vector2 traget0;

	private Transform playerTransform;

	[Header("AIStrengthFan")]
	[SerializeField]
	private float moveSpeed = 12f;

	private Vector2 traget1;

	private int step = -1;
}

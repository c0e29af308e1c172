/*
 * Runs a boss whose every decision picks actionSelect 0. A target nearer than 3 along x gets a
 * jump followed by three air attacks; a farther one gets a ground attack. currentState becomes 1
 * below 90% HP and indexes the gunnerAttack and gunnerAttackAir arrays, so each needs at least two
 * entries. Deathrattle puts the boss at its starting height and starts RunAway facing a point 10
 * to the right of initPosition.
 */
using UnityEngine;

public class AIRui : AI
{
	#region Variables

	[Header( "AIAkaza" )]
	[SerializeField]
	private GunnerVelocity[] gunnerAttack;

	[SerializeField]
	private GunnerVelocity[] gunnerAttackAir;

	/// <summary>
	/// Air attacks made in the current jump sequence. It is reset before the jump, and the third
	/// landing ends the sequence.
	/// </summary>
	private int attackAirTimes;

	[SerializeField]
	private GunnerVelocity gunnerMoveAttack;

    private void Start()
    {
        GetCharID();
    }
    #endregion


    #region Decision Making

    public override void AutoDecision()
	{
		if ( this.DecAction == false )
		{
			return;
		}

		if ( this.CurrentHP < this.MaximumHP * 0.9f && this.currentState == 0 )
		{
			this.currentState = 1;
		}

		// actionSelect is forced to 0, so the MoveAttack branch below is never reached from this
		// method.
		this.actionSelect = 0;

		if ( this.actionSelect == 0 )
		{
			if ( this.DistanceAbsX( this.AlertTarget.transform.position ) < 3f )
			{
				this.attackAirTimes = 0;
				this.ActionMoveTowardsTargetOffsetNL( AI.Target.alertTarget, AI.Action.jump, AI.Target.self, -4f, AI.Target.self, 4f, 0, AI.Action.attack );
			}
			else
			{
				this.LookAtTarget( AlertTarget );
				this.SetTriggerAttack();
			}
		}
		else if ( this.actionSelect == 1 )
		{
			this.LookAtTarget( AlertTarget );
			this.SetTriggerMoveAttack();
		}
	}

	#endregion


	#region Update Action

	public override void UpdateAction()
	{
		if ( this.currentAction == AI.Action.attack )
		{
			// Step 0 lands from the opening jump and starts Attack1. AnimAttackAirMove queues step
			// 1 with offset (-2, 0.5), and step 1 leads to step 2 with offset (-2, -0.5). Each
			// step-2 landing raises the counter: at 3 the boss jumps with offset (-4, -4) into
			// step 3 and then idles; otherwise it attacks again.
			if ( this.actionStep == 0 )
			{
				if ( this.JumpTowardsV2( this.actionPoint, 1f ) == true )
				{
					this.currentAction = AI.Action.none;
					this.SetTriggerAttack1();
				}
			}
			else if ( this.actionStep == 1 )
			{
				if ( this.JumpTowardsV2( this.actionPoint, 1f ) == true )
				{
					this.ActionMoveTowardsTargetOffsetNL( AI.Target.none, AI.Action.none, AI.Target.self, -2f, AI.Target.self, -0.5f, 2, AI.Action.attack );
				}
			}
			else if ( this.actionStep == 2 )
			{
				if ( this.JumpTowardsV2( this.actionPoint, 1f ) == true )
				{
					this.attackAirTimes++;

					if ( this.attackAirTimes == 3 )
					{
						this.ActionMoveTowardsTargetOffsetNL( AI.Target.none, AI.Action.jump, AI.Target.self, -4f, AI.Target.self, -4f, 3, AI.Action.attack );
					}
					else
					{
						this.currentAction = AI.Action.none;
						this.SetTriggerAttack1();
					}
				}
			}
			else if ( this.actionStep == 3 )
			{
				if ( this.JumpTowardsV2( this.actionPoint, 1f ) == true )
				{
					this.ActionToIdle();
				}
			}
		}
	}

	#endregion


	#region Animation

	private void AnimAttackFire()
	{
		this.gunnerAttack[this.currentState].Fire( this.isFacingRight, null );
	}

	private void AnimAttackAirFire()
	{
		// Unlike the other gunners, the air gunner is given the target's transform.
		this.gunnerAttackAir[this.currentState].Fire( this.isFacingRight, this.AlertTarget.transform );
	}


    private void AnimAttackAirMove()
	{
		this.ActionMoveTowardsTargetOffsetNL( AI.Target.none, AI.Action.none, AI.Target.self, -2f, AI.Target.self, 0.5f, 1, AI.Action.attack );
	}

	private void AnimMoveAttackFire()
	{
		this.gunnerMoveAttack.Fire( this.isFacingRight, null );
	}

	#endregion


	#region Intro and Deathrattle

	public override void BossIntroEnter()
	{
		this.SetTriggerIntro();
	}

	public override void Deathrattle()
	{
		transform.position = new Vector2(transform.position.x, initPosition.y);
        deathP = new Vector2(initPosition.x +10, initPosition.y);
		LookAtVector2(deathP);
		StartCoroutine(RunAway());
	}

	#endregion
}

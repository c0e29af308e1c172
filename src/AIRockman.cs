/*
 * Drives a multi-phase boss. AutoDecision compares HP with MaximumHP to raise currentState,
 * rotates actionSelect through a cycle for each phase and starts an action. UpdateAction then
 * advances that action's numbered steps each time a move or jump reaches its point. Methods named
 * Anim* fire the gunners, play sounds and apply the spell's effects. Phase 3 adds behaviours
 * through the kak, avd, pol and jot flags. SetWeapon shows each of these by recolouring part1 and
 * part2 and swapping the item sprite for a second, which WeaponNone then resets.
 */
using UnityEngine;
using System.Collections;

public class AIRockman : AI
{
	#region Variables

	[Header( "AIRockman" )]
	[SerializeField]
	private AudioClip[] bossSE;

	[SerializeField]
	private SpriteRenderer part1;

	[SerializeField]
	private SpriteRenderer part2;

	[SerializeField]
	private SpriteRenderer item;

	[SerializeField]
	private Sprite[] items;

	[SerializeField]
	private GunnerVelocity gunnerDeath;

	[SerializeField]
	private GunnerVelocity gunnerDeath1;

	[SerializeField]
	private GunnerVelocity gunnerBullet;

	[SerializeField]
	private GunnerVelocity gunnerBullet1;

	[SerializeField]
	private GunnerPosition gunnerDash;

	[SerializeField]
	private GunnerVelocity gunnerKak;

	[SerializeField]
	private GunnerVelocity gunnerJot;

	/// <summary>
	/// Counts shots in one jot volley. It is reset to 0 when the dash before the volley ends, and
	/// AnimAttack1Fire picks the shot angle from it.
	/// </summary>
	private int gunnerJotTimes;

	[SerializeField]
	private GameObject fireCandle;

	/// <summary>
	/// Colour pairs for part1 and part2: one pair per weapon, applied by SetWeapon, plus the RockA,
	/// RockB and RockC pairs used by FlickerSprite.
	/// </summary>
	private readonly Color32 colorJot1 = new Color32( 160, 112, 255, 255 );

	private readonly Color32 colorJot2 = new Color32( 96, 16, 160, 255 );

	private readonly Color32 colorKak1 = new Color32( 255, 255, 255, 255 );

	private readonly Color32 colorKak2 = new Color32( 112, 224, 144, 255 );

	private readonly Color32 colorPol1 = new Color32( 255, 255, 255, 255 );

	private readonly Color32 colorPol2 = new Color32( 188, 188, 188, 255 );

	private readonly Color32 colorAvd1 = new Color32( 255, 255, 255, 255 );

	private readonly Color32 colorAvd2 = new Color32( 255, 120, 48, 255 );

	private readonly Color32 colorRockA1 = new Color32( 96, 208, 224, 255 );

	private readonly Color32 colorRockA2 = new Color32( 64, 96, 248, 255 );



	private readonly Color32 colorRockB1 = new Color32( 64, 96, 248, 255 );

	private readonly Color32 colorRockB2 = new Color32( 0, 0, 0, 255 );

	private readonly Color32 colorRockC1 = new Color32( 0, 0, 0, 255 );

	private readonly Color32 colorRockC2 = new Color32( 96, 208, 224, 255 );


	/// <summary>
	/// One cached wait shared by both halves of each flicker cycle, so a full cycle takes about 0.1
	/// s.
	/// </summary>
	private readonly WaitForSeconds waitForDelayFill = new WaitForSeconds( 0.05f );

	/// <summary>
	/// Horizontal distance to AlertTarget, refreshed at the start of each decision and used to
	/// choose between the near and far variants of an action.
	/// </summary>
	private float disX;

	/// <summary>
	/// Weapon index last applied by SetWeapon. It starts at 0, which no caller passes, so the first
	/// weapon change always takes effect.
	/// </summary>
	private int jojoType;

	/// <summary>
	/// Phase-3 flags. kak is set by the spell action; avd, pol and jot turn on at 80%, 60% and 40%
	/// HP while in state 3, and nothing here turns them off.
	/// </summary>
	private bool kak;

	private bool avd;

	private bool pol;

	private bool jot;

	private Coroutine weaponNoneCoroutine;
	#endregion


	#region Automatic Decision

	public override void AutoDecision()
	{
		if ( this.DecAction == false )
		{
			return;
		}

		// Read before any branch, so every action in this call sees the same distance.
		this.disX = this.DistanceAbsX( this.AlertTarget.transform.position );

		// Phase thresholds: below 75% HP state 0 becomes 1, and below 50% state 1 becomes 2. The
		// else-if chain allows one step per call, so a hit that drops HP from full to 40% reaches
		// state 2 only on the next decision.
		if ( this.CurrentHP < this.MaximumHP * 0.75f && this.currentState == 0 )
		{
			this.currentState = 1;
		}
		else if ( this.CurrentHP < this.MaximumHP * 0.5 && this.currentState == 1 )
		{
			this.currentState = 2;
		}
		else if ( this.currentState == 3 )
		{
			// Unlike the phase steps, these checks are independent, so one heavy hit can set
			// several flags. Example: with MaximumHP 1000 and CurrentHP 550, avd and pol turn on,
			// but jot waits until HP is below 400.
			if ( this.CurrentHP < this.MaximumHP * 0.8 && this.avd == false )
			{
				this.avd = true;
			}
			if ( this.CurrentHP < this.MaximumHP * 0.6 && this.pol == false )
			{
				this.pol = true;
			}
			if ( this.CurrentHP < this.MaximumHP * 0.4 && this.jot == false )
			{
				this.jot = true;
			}
		}

		// Cycle of actionSelect for each state. State 0 alternates 0 and 1. State 1 goes 0→4→2→0,
		// and any other value, such as a 1 left over from state 0, returns to 0. State 2 always
		// picks 5. State 3 goes 0→3→1→2→0.
		if ( this.currentState == 0 )
		{
			if ( this.actionSelect == 0 )
			{
				this.actionSelect = 1;
			}
			else
			{
				this.actionSelect = 0;
			}
		}
		else if ( this.currentState == 1 )
		{
			if ( this.actionSelect == 0 )
			{
				this.actionSelect = 4;
			}
			else if ( this.actionSelect == 4 )
			{
				this.actionSelect = 2;
			}
			else
			{
				this.actionSelect = 0;
			}
		}
		else if ( this.currentState == 2 )
		{
			this.actionSelect = 5;
		}
		else if ( this.currentState == 3 )
		{
			if ( this.actionSelect == 0 )
			{
				this.actionSelect = 3;
			}
			else if ( this.actionSelect == 3 )
			{
				this.actionSelect = 1;
			}
			else if ( this.actionSelect == 1 )
			{
				this.actionSelect = 2;
			}
			else
			{
				this.actionSelect = 0;
			}
		}        

        if ( this.actionSelect == 0 )
		{
			// A target above y 5 gets a jump toward it that continues in attack step 0. Otherwise
			// a target closer than 4 along x gets a hop into attack step 2, and a farther one is
			// shot at on the spot.
			if ( this.AlertTarget.transform.position.y > 5f )
			{
				this.ActionMoveTowardsTargetOffsetBoss( AI.Target.alertTarget, AI.Action.jump, AI.Target.self, 1f, AI.Target.self, 3f, 0, AI.Action.attack );
			}
			else
			{
				// Only changes the look; AnimAttackFire chooses the bullet from currentState.
				if ( this.kak == true )
				{
					this.SetWeapon( (1) );
				}

				if ( this.disX < 4f )
				{
					this.ActionMoveTowardsTargetOffsetBoss( AI.Target.alertTarget, AI.Action.jump, AI.Target.self, -1f, AI.Target.self, 1f, 2, AI.Action.attack );
					return;
				}
				else
				{
					this.LookAtTarget( AlertTarget );
					this.SetTriggerAttack();
				}
			}            
        }
		else if ( this.actionSelect == 1 )
		{
			// With pol, the boss takes weapon 3 and a move with offset 4 that enters move step 1,
			// which chains a jump and a second run. Without pol it makes one move with offset 8
			// that ends at step 0.
			if ( this.pol == true )
			{
				this.SetWeapon( ( 3 ) );
				this.ActionMoveTowardsTargetOffsetBoss( AI.Target.alertTarget, AI.Action.move, AI.Target.self, 4f, AI.Target.self, 0f, 1, AI.Action.move );
			}
			else
			{
				this.ActionMoveTowardsTargetOffsetBoss( AI.Target.alertTarget, AI.Action.move, AI.Target.self, 8f, AI.Target.self, 0f, 0, AI.Action.move );
			}
		}
		else if ( this.actionSelect == 2 )
		{
			if ( this.jot == true )
			{
                this.SetWeapon( ( 4 ) );

				// Farther than 8 along x, the boss first closes in through dash step 1, which then
				// fires the dash. Nearer, it dashes at once. Either way, dash step 0 ends in the
				// jot volley.
				if ( this.disX > 8f )
				{
					this.ActionMoveTowardsTargetOffsetBoss( AI.Target.alertTarget, AI.Action.move, AI.Target.alertTarget, -8f, AI.Target.self, 0f, 1, AI.Action.dash );
				}
				else
				{
					this.SetTriggerDash();
					this.gunnerDash.Fire( this.isFacingRight, null );
					this.ActionMoveTowardsTargetOffsetBoss( AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, 1f, AI.Target.self, 0f, 0, AI.Action.dash );
				}
			}
			else
			{
				// The plain dash fires gunnerDash before the move starts.
				this.SetTriggerDash();
				this.gunnerDash.Fire( this.isFacingRight, null );
				this.ActionMoveTowardsTargetOffsetBoss( AI.Target.alertTarget, AI.Action.none, AI.Target.self, 8f, AI.Target.self, 0f, 0, AI.Action.dash );
			}
		}
		else if ( this.actionSelect == 3 )
		{
			this.ActionMoveTowardsTargetOffsetBoss( AI.Target.alertTarget, AI.Action.jump, AI.Target.self, 2f, AI.Target.self, 4f, 0, AI.Action.jump );
		}
		else if ( this.actionSelect == 4 )
		{
            // Plays bossSE[2] and flickers for one second while moving, and the moveAttack steps
            // then dash and fire.
            PersistentSingleton<SoundManager>.Instance.PlayBossSE( this.bossSE[2] );
			this.StartCoroutine( this.FlickerSprite( 1f ) );
			this.ActionMoveTowardsTargetOffsetBoss( AI.Target.alertTarget, AI.Action.move, AI.Target.self, 4f, AI.Target.self, 0f, 0, AI.Action.moveAttack );
		}
		else if ( this.actionSelect == 5 )
		{
			// The spell action. State 2 lasts for a single decision: it jumps to state 3 with
			// actionSelect 3, so the next cycle picks 1. It also sets kak, faces x 28 and triggers
			// the spell animation.
			this.currentState = 3;
			this.actionSelect = 3;
			this.kak = true;
			this.LookAtVector2( new Vector2( 28f, 0f ) );
			this.SetTriggerSpell();
		}
	}

	#endregion


	#region Update Action

	/// <summary>
	/// Each branch is a small step machine. A step waits until StraightTowardsV2 or JumpTowardsV2
	/// returns true. It then queues the next step through ActionMoveTowardsTargetOffsetBoss, or
	/// ends with ActionToIdle, or clears currentAction and sets an animation trigger.
	/// </summary>
	public override void UpdateAction()
	{
		if ( this.currentAction == AI.Action.intro )
		{
			if ( this.actionStep == 0 && this.StraightTowardsV2( this.actionPoint, 3f, 0f ) == true )
			{
				// On arrival the resting spot is stored as the init position, before the second
				// intro animation starts.
				this.SetInitPosition();
				this.currentAction = AI.Action.none;
				this.SetTriggerIntro1();
			}
		}
		else if ( this.currentAction == AI.Action.attack )
		{
			if ( this.actionStep == 0 )
			{
				// Step 0 follows the jump at a high target: on landing it moves into a jump attack
				// with offset (1, -3), and step 1 then returns to idle.
				if ( this.JumpTowardsV2( this.actionPoint, 1f ) == true )
				{
					if ( this.kak == true )
					{
						this.SetWeapon( 1 );
					}
					this.ActionMoveTowardsTargetOffsetBoss( AI.Target.none, AI.Action.jumpAttack, AI.Target.self, 1f, AI.Target.self, -3f, 1, AI.Action.attack );
				}
			}
			else if ( this.actionStep == 1 )
			{
				if ( this.JumpTowardsV2( this.actionPoint, 1f ) == true )
				{
					this.ActionToIdle();
				}
			}
			else if ( this.actionStep == 2 )
			{
				// Steps 2 and 3 are the close-range retreat: a hop with offset (-1, -1), then a
				// ground shot once it lands.
				if ( this.JumpTowardsV2( this.actionPoint, 1f ) == true )
				{
					this.ActionMoveTowardsTargetOffsetBoss( AI.Target.none, AI.Action.none, AI.Target.self, -1f, AI.Target.self, -1f, 3, AI.Action.attack );
				}
			}
			else if ( this.actionStep == 3 )
			{
				if ( this.JumpTowardsV2( this.actionPoint, 1f ) == true )
				{
					this.currentAction = AI.Action.none;
					this.SetTriggerAttack();
				}
			}
		}
		else if ( this.currentAction == AI.Action.move )
		{
			// Step 0 is the plain move. Steps 1 to 4 are the pol chain: a run, a jump toward the
			// target, a run with offset 8 using the Move1 animation, and a jump with offset (2,
			// -3) back to idle.
			if ( this.actionStep == 0 )
			{
				if ( this.StraightTowardsV2( this.actionPoint, 1f, 0f ) == true )
				{
					this.ActionToIdle();
				}
			}
			else if ( this.actionStep == 1 )
			{
				if ( this.StraightTowardsV2( this.actionPoint, 1f, 0f ) == true )
				{
					this.ActionMoveTowardsTargetOffsetBoss( AI.Target.alertTarget, AI.Action.jump, AI.Target.self, 1f, AI.Target.self, 3f, 2, AI.Action.move );
				}
			}
			else if ( this.actionStep == 2 )
			{
				if ( this.JumpTowardsV2( this.actionPoint, 1f ) == true )
				{
					this.SetTriggerMove1();
					this.ActionMoveTowardsTargetOffsetBoss( AI.Target.none, AI.Action.none, AI.Target.self, 8f, AI.Target.self, 0f, 3, AI.Action.move );
				}
			}
			else if ( this.actionStep == 3 )
			{
				if ( this.StraightTowardsV2( this.actionPoint, 2f, 0f ) == true )
				{
					this.ActionMoveTowardsTargetOffsetBoss( AI.Target.none, AI.Action.jump, AI.Target.self, 2f, AI.Target.self, -3f, 4, AI.Action.move );
				}
			}
			else if ( this.actionStep == 4 )
			{
				if ( this.JumpTowardsV2( this.actionPoint, 1f ) == true )
				{
					this.ActionToIdle();
				}
			}
		}
		else if ( this.currentAction == AI.Action.dash )
		{
			if ( this.actionStep == 0 )
			{
				if ( this.StraightTowardsV2( this.actionPoint, 1.5f, 0f ) == true )
				{
					// With jot, the boss turns to the target and starts the Attack1 volley with
					// the shot counter reset; otherwise the dash ends in idle.
					if ( this.jot == true )
					{
						this.currentAction = AI.Action.none;
						this.gunnerJotTimes = 0;
						this.LookAtTarget( AlertTarget );
						this.SetTriggerAttack1();
                    }
					else 
					{
						this.ActionToIdle();
					}
				}
			}
			else if ( this.actionStep == 1 )
			{
				// The approach before a near dash: on arrival it fires gunnerDash and restarts at
				// step 0 aimed at the target.
				if ( this.StraightTowardsV2( this.actionPoint, 1f, 0f ) == true )
				{
					this.SetTriggerDash();
					this.gunnerDash.Fire( this.isFacingRight, null );
					this.ActionMoveTowardsTargetOffsetBoss( AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, 1f, AI.Target.self, 0f, 0, AI.Action.dash );
				}
			}            
        }
		else if ( this.currentAction == AI.Action.jump )
		{
			if ( this.actionStep == 0 )
			{
				if ( this.JumpTowardsV2( this.actionPoint, 1f ) == true )
				{
					// With avd, the end of the first jump leg changes the weapon and leaves a
					// fireCandle instance at the boss's position, before the fall with offset (2,
					// -4).
					if ( this.avd == true )
					{
						this.SetWeapon( 2 );
                        UnityEngine.Object.Instantiate( this.fireCandle, transform.position, Quaternion.identity );
					}
					this.ActionMoveTowardsTargetOffsetBoss( AI.Target.none, AI.Action.none, AI.Target.self, 2f, AI.Target.self, -4f, 1, AI.Action.jump );
				}
			}
			else if ( this.actionStep == 1 )
			{
				if ( this.JumpTowardsV2( this.actionPoint, 1f ) == true )
				{
                    this.ActionToIdle();
                }
			}
		}
		else if ( this.currentAction == AI.Action.moveAttack )
		{
			if ( this.actionStep == 0 )
			{
				// The dash leg fires gunnerDash, then step 1 stops and plays the MoveAttack
				// animation facing the target.
				if ( this.StraightTowardsV2( this.actionPoint, 1f, 0f ) == true )
				{
					this.SetTriggerDash();
					this.gunnerDash.Fire( this.isFacingRight, null );
					this.ActionMoveTowardsTargetOffsetBoss( AI.Target.none, AI.Action.none, AI.Target.self, 6f, AI.Target.self, 0f, 1, AI.Action.moveAttack );
				}
			}
			else if ( this.actionStep == 1 )
			{
				if ( this.StraightTowardsV2( this.actionPoint, 1f, 0f ) == true )
				{
					this.currentAction = AI.Action.none;
					this.LookAtTarget( AlertTarget );
					this.SetTriggerMoveAttack();
				}
			}
		}
	}

	#endregion


	#region Set Weapon

	private void SetWeapon( int i )
	{
		// The early return means repeated calls, such as the kak checks in both AutoDecision and
		// the attack landing, play the sound and restart the timer only when the weapon actually
		// changes.
		if ( this.jojoType == i )
		{
			return;
		}

		this.jojoType = i;

		PersistentSingleton<SoundManager>.Instance.PlayBossSE( this.bossSE[1] );

		if ( i == 1 )
		{
			this.part1.color = this.colorKak1;
			this.part2.color = this.colorKak2;
		}
		else if ( i == 2 )
		{
			this.part1.color = this.colorAvd1;
			this.part2.color = this.colorAvd2;
		}
		else if ( i == 3 )
		{
			this.part1.color = this.colorPol1;
			this.part2.color = this.colorPol2;
		}
		else if ( i == 4 )
		{
			this.part1.color = this.colorJot1;
			this.part2.color = this.colorJot2;
		}

		// items is indexed by weapon number, with 0 as the sprite WeaponNone restores, so it needs
		// at least five entries.
		this.item.sprite = this.items[i];

		// Each change stops the earlier reset and starts a new one, so the sprite stays its full second.
		if ( this.weaponNoneCoroutine != null )
			this.StopCoroutine( this.weaponNoneCoroutine );
		this.weaponNoneCoroutine = this.StartCoroutine( this.WeaponNone() );
	}

	private IEnumerator WeaponNone()
	{
		yield return new WaitForSeconds( 1f );

		this.item.sprite = this.items[0];
	}

	#endregion


	#region Sprite Efeccts and Animation

	/// <summary>
	/// Alternates the RockC and RockB pairs every 0.05 s until the duration passes, then sets the
	/// RockA pair. The time is checked only at the top of the loop, so the last cycle can run up to
	/// about 0.1 s past the stop time.
	/// </summary>
	private IEnumerator FlickerSprite( float flickerDuration )
	{
		float flickerStop = Time.time + flickerDuration;

		while ( Time.time < flickerStop )
		{
			this.part1.color = this.colorRockC1;
			this.part2.color = this.colorRockC2;
			yield return this.waitForDelayFill;

			this.part1.color = this.colorRockB1;
			this.part2.color = this.colorRockB2;
			yield return this.waitForDelayFill;
		}

		this.part1.color = this.colorRockA1;
		this.part2.color = this.colorRockA2;
	}

	/// <summary>
	/// Starts the intro move with offset (0, -12) and turns on decisions and waking, so
	/// AutoDecision begins acting from here.
	/// </summary>
	private void AnimIntroEnter()
	{
		this.ActionMoveTowardsTargetOffsetNL( AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -12f, 0, AI.Action.intro );
		this.DecAction = true;
		this.sleep = false;
	}

	private void AnimAttackFire()
	{
		// From state 3 on, after the spell, the shot uses gunnerKak; earlier phases use
		// gunnerBullet.
		if ( this.currentState > 2 )
		{
			this.gunnerKak.Fire( this.isFacingRight, null );
		}
		else
		{
			this.gunnerBullet.Fire( this.isFacingRight, null );
		}
	}

	private void AnimAttack1Fire()
	{
		// Angles by shot number are 0, 15 and -15. From the fourth shot on, the angle left by the
		// previous shot is reused.
		if ( this.gunnerJotTimes == 0 )
		{
			this.gunnerJot.shootAngle = 0;
		}
		else if ( this.gunnerJotTimes == 1 )
		{
			this.gunnerJot.shootAngle = 15;
		}
		else if ( this.gunnerJotTimes == 2 )
		{
			this.gunnerJot.shootAngle = -15;
		}

		this.gunnerJotTimes++;

		this.gunnerJot.Fire( this.isFacingRight, null );
	}

	private void AnimMoveAttackFire()
	{
		this.gunnerBullet1.Fire( this.isFacingRight, null );
	}

	private void AnimSpellSE( int i )
	{
		// i indexes bossSE. A value of 3 sets the world colour to 0.2 and calls PlayerBeTheWorld
		// with 5, 4 heals 1000, and 5 sets the colour back to 1. Other values only play the sound.
		PersistentSingleton<SoundManager>.Instance.PlayBossSE( this.bossSE[i] );

		if ( i == 3 )
		{
			Singleton<TheWorldColorS>.Instance.SetColor( 0.2f );
			this.PlayerBeTheWorld( 5f );
		}
		else if ( i == 4 )
		{
			this.Heal( 1000, true );
		}
		else if ( i == 5 )
		{
			Singleton<TheWorldColorS>.Instance.SetColor( 1f );
		}
	}

    private void AnimDeathFire()
	{
		// Both death gunners fire with true as the facing argument, whatever way the boss faces.
		this.gunnerDeath.Fire( true, null );
	}

	private void AnimDeathFire1()
	{
		this.gunnerDeath1.Fire( true, null );
	}

	#endregion


	#region Deathrattle

	public override void Deathrattle()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE( this.bossSE[0] );
	}

	#endregion
}

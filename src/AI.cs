/*
 * Base enemy behaviour built on Unit. Update runs the UpdateAction override and the attack
 * cooldowns only while DecAction is set and sleep is cleared; Death, CtrlFalse, CtrlTrue and
 * Rebirth switch those flags. A subclass starts an action with ActionMoveTowardsV2 or one of its
 * target-offset wrappers, which fire an animator trigger and store actionPoint, actionStep and
 * currentAction. UpdateAction then moves the unit each frame with the Linear, Straight, Dash, Jump
 * or Dec helpers until one returns true. Jump and decelerate moves keep their plan in private
 * fields between frames, so each unit has one of each in progress at a time.
 */
using System.Collections;
using UnityEngine;

public class AI : Unit {

	/// <summary>
	/// DecAction gates per-frame action updates. Death and CtrlFalse clear it, and CtrlTrue sets it
	/// only while HP is above zero.
	/// </summary>
	[Header("AI")]
	public bool DecAction;
	/// <summary>
	/// Starts true, so the unit does nothing until Rebirth clears it.
	/// </summary>
	public bool sleep = true;

	public float[] attackSpeed;					//[0] multiply attack speed
	public float[] attackTimer;                 //[0] attack timer
	/// <summary>
	/// How many of the first attackTimer slots AttackTimer counts down, up to three.
	/// </summary>
	private int AttackTimerNum;

	// int
	protected int actionSelect = -1;           	//AI選擇action
	/// <summary>
	/// Set by ActionMoveTowardsV2 and reset to -1 by ActionToIdle and ActionToRoll.
	/// </summary>
	protected int actionStep = -1;             	//AI步數
	protected int currentState;                	//AI狀態
	
	// Action
	public enum Action
	{
		none,
		intro,
		intro1,
		intro2,
		idle,
		move,
		jump,
		attack,
		moveAttack,
		jumpAttack,
		jumpJump,
		spell,
		spell1,
		guard,
		dash,
		summon,
		death,
	}
	protected Action currentAction;         	//AI下一個行動會走到哪個action
	
	// GameObject
	protected GameObject AlertTarget;           //當AI警戒狀態，警戒的目標  
	
	// Vector2
	protected Vector2 initPosition;		       	//初始位置 存取目前位置
    
    //Character ID, 給boss用而已
    protected int charID;

	// GetCharacter ID
	protected void GetCharID()
	{
		charID = TempData.GetCharacterID();
	}

	// Dash
	protected Coroutine DashDamagerCoroutine;
	/// <summary>
	/// Cached so that every dash reuses one 0.5 s wait object.
	/// </summary>
	private readonly WaitForSeconds wfsDashDamager = new WaitForSeconds(0.5f);
	/// <summary>
	/// A new call cancels any pending re-enable, so each call opens a fresh 0.5 s window with the
	/// damager off.
	/// </summary>
	protected void DashDamage(Damager dashDamager)
	{
		if (DashDamagerCoroutine != null)
		{
			StopCoroutine(DashDamagerCoroutine);
		}
		DashDamagerCoroutine = StartCoroutine(SetDashDamage(dashDamager));
	}
	protected IEnumerator SetDashDamage(Damager damager)
	{
		damager.enabled = false;
		yield return wfsDashDamager;
		// A unit that died during the wait keeps its damager disabled.
		if (CurrentHP > 0)
		{
			damager.enabled = true;
		}
	}

	// SetActionPoint
	protected Vector2 actionPoint;
	public enum Target
	{
		none,
		alertTarget,
		self,
		reAlertTarget,
	}

	/// <summary>
	/// Jump plan that JumpTowardsV2 caches on its first call: direction, height, horizontal
	/// distance, flight time, horizontal and vertical speed, and time left.
	/// </summary>
	private bool isUpward;
	private float jump_h;
	private float jump_s;
	private float jump_t;
	private float jump_vh;
	private float jump_vv;
	private float jump_timer;
	/// <summary>
	/// True while no jump or deceleration is in progress. Each helper flips its flag when it plans
	/// a move and flips it back on arrival.
	/// </summary>
	private bool jumpDataIsNotSet = true;
	private bool DecelerateDataIsNotSet = true;
	/// <summary>
	/// Deceleration plan from DecTowardsV2: total distance, acceleration, current speed, remaining
	/// distance, 2·a·d, and vt squared.
	/// </summary>
	private float dec_x;
	private float dec_a;
	private float dec_v;
	private float decX_x;
	private float dex2ax;
	private float dexVt2;

	public override void Awake()
	{
		base.Awake();
		
		// The player is the default alert target. The spawn position becomes the origin for
		// SetActionPoint's clamp and for Victory's height.
		AlertTarget = GameObject.FindGameObjectWithTag("Player");
		SetInitPosition();
		ResetDirection();
	}

	public override void Update()
	{
		base.Update();

		if (DecAction && !sleep)
		{
			UpdateAction();

			AttackTimer(AttackTimerNum);
		}
	}

	// AutoDecision
	public virtual void AutoDecision()
	{
		
	}

	public virtual void UpdateAction()
	{
		
	}

	// Set Init Position
	protected void SetInitPosition()
	{
		initPosition = new Vector2(transform.position.x,transform.position.y);
	}

	protected void SetAttackTimerNum(int i)
	{
		AttackTimerNum = i;
	}

	public void SetAlertTarget()
	{
		AlertTarget = GameObject.FindGameObjectWithTag("Player");
	}

	// AttackTimer
	private void AttackTimer(int i)
	{
		// Counts each of the first i timers down by frame time. A value that dips below zero is
		// set to 0 on the next frame: 0.01 minus a 0.016 frame gives -0.006, then 0.
		if (i > 0)
		{
			if (attackTimer[0] > 0f)
			{
				attackTimer[0] -= Time.deltaTime;
			}
			else
			{
				attackTimer[0] = 0f;
			}
		}
		
		if (i > 1)
		{
			if (attackTimer[1] > 0f)
			{
				attackTimer[1] -= Time.deltaTime;
			}
			else
			{
				attackTimer[1] = 0f;
			}
		}
		
		if (i > 2)
		{
			if (attackTimer[2] > 0f)
			{
				attackTimer[2] -= Time.deltaTime;
			}
			else
			{
				attackTimer[2] = 0f;
			}
		}
	}

	// BossIntro
	public void BossIntro(float dur)
	{
		// Fires the intro trigger. After dur seconds BossIntroExit runs, which by default calls
		// Rebirth to wake the boss at full HP.
		BossIntroEnter();
		StartCoroutine(IntroExit(dur));
	}
	public virtual void BossIntroEnter()
	{
		SetTriggerIntro();
	}
	private IEnumerator IntroExit(float dur)
	{
		yield return new WaitForSeconds(dur);
		BossIntroExit();
	}
	public virtual void BossIntroExit()
	{
		Rebirth();
	}

	// GetDamage
	public override void GetDamageThen()
	{
		// Flickers the sprite for 0.2 s on each hit.
		float dur = 0.2f;
		flickerCoroutine = StartCoroutine(FlickerSpriteRenderer(spriteRenderer, dur));
	}

	// Death
	public override void Death()
	{
		// Stops decisions and clears the current action. Clearing all triggers first leaves the
		// death trigger as the only one pending, and disabling the collider stops further
		// collisions.
		base.Death();
		DecAction = false;
		currentAction = Action.none;

		if (animator != null)
		{
			ResetAllTriggers();
			SetTriggerDeath();
		}
		
		if (boxCollider2D != null)
		{
			boxCollider2D.enabled = false;
		}
	}

	/// <summary>
	/// Restores full HP before CtrlTrue, because CtrlTrue sets DecAction only when HP is above
	/// zero.
	/// </summary>
	public void Rebirth()
	{
		if (boxCollider2D != null)
		{
			boxCollider2D.enabled = true;
		}

		sleep = false;
		SetAlertTarget();
		CurrentHP = MaximumHP;
		CtrlTrue();
	}
	//Is Hp Less Than
	protected bool HpLessThan(float fraction)
	{
		// The comparison is strict: with MaximumHP 200 and fraction 0.5, HP 100 gives false and HP
		// 99 gives true.
		if (CurrentHP < MaximumHP * fraction)
		{
			return true;
		}

		return false;
	}
	//CtrlTrue 補回動畫
	public override void CtrlTrue()
	{
		// A dead unit gets its animation speed back but not its decisions.
		if (CurrentHP > 0)
		{
			DecAction = true;
		}
		if (animator != null)
        {
            animator.speed = 1;
        }
	}
	//CtrlFalse 控制型技能
	public override void CtrlFalse(float dur)
	{
		// A duration of -1 is stored as it is. Any other duration replaces the timer only when it
		// is longer, so overlapping controls keep the longest one. Animator speed 0 freezes the
		// pose until CtrlTrue runs.
		if (dur == -1)
        {
            controlFalseTimer = dur;
        }
        else if (dur > controlFalseTimer)
        {
            controlFalseTimer = dur;
        }
		DecAction = false;
		if (animator != null)
        {
            animator.speed = 0;
        }
	}
	//PlayerBeTheWorld
	protected void PlayerBeTheWorld(float dur)
	{
		// Needs AlertTarget to carry a PlayerControl.
		AlertTarget
			.GetComponent<PlayerControl>()
			.BeTheWorld(dur);
	}

	// SetActionPoint
	//                                                                              widthLimitL     widthLimitR
	protected void SetActionPoint(Target typeX, float offsetX, Target typeY, float offsetY, int limitL, int limitR)
	{
		// Any typeX other than self uses AlertTarget's x. The X offset is mirrored when facing
		// left and, unless limitL is -1, clamped to [initX - limitL, initX + limitR]. The Y offset
		// is never mirrored or clamped. Example: facing left at x 10, init x 10, typeX self,
		// offsetX 8, limits 4 and 6 gives 10 - 8 = 2, which clamps to 6.
		float newX;
		if (typeX == Target.self)
		{
			if (!isFacingRight)
			{
				offsetX *= -1;
			}
			newX = transform.position.x + offsetX;
			if (limitL != -1)
			{
				newX = Mathf.Clamp(newX, initPosition.x - limitL, initPosition.x + limitR);
			}
		}
		else
		{
			if (!isFacingRight)
			{
				offsetX *= -1;
			}
			newX = AlertTarget.transform.position.x + offsetX;
			if (limitL != -1)
			{
				newX = Mathf.Clamp(newX, initPosition.x - limitL, initPosition.x + limitR);
			}
		}
		
		float newY;
		if (typeY == Target.self)
		{
			newY = transform.position.y + offsetY;
		}
		else
		{
			newY = AlertTarget.transform.position.y + offsetY;
		}
		
		actionPoint = new Vector2(newX, newY);
	}
	
	/// <summary>
	/// Passes -1 limits, so the point is never clamped.
	/// </summary>
	protected void SetActionPointBoss(Target typeX, int offsetX, Target typeY, int offsetY)
	{
		SetActionPoint(typeX, offsetX, typeY, offsetY, -1, -1);
	}

	protected void ActionMoveTowardsTargetOffsetBoss(Target lookAt, Action anim, Target typeX, float offsetX, Target typeY, float offsetY, int step, Action updateAction)
	{
		// Clamps the X target to 19 units left and 4 units right of the initial x.
		ActionMoveTowardsTargetOffset(lookAt, anim, typeX, offsetX, typeY, offsetY, step, updateAction, 19, 4);
	}
	protected void ActionMoveTowardsTargetOffsetNL(Target lookAt, Action anim, Target typeX, float offsetX, Target typeY, float offsetY, int step, Action updateAction)
	{
		ActionMoveTowardsTargetOffset(lookAt, anim, typeX, offsetX, typeY, offsetY, step, updateAction, -1, -1);
	}
	
	

	protected void ActionMoveTowardsTargetOffsetLimit(Target lookAt, Action anim, Target typeX, float offsetX, Target typeY, float offsetY, int step, Action updateAction, int limitL, int limitR)
	{
		ActionMoveTowardsTargetOffset(lookAt, anim, typeX, offsetX, typeY, offsetY, step, updateAction, limitL, limitR);
	}

	/// <summary>
	/// Faces lookAt first, so that SetActionPoint mirrors offsetX for the new facing. It then
	/// starts the action toward the computed point.
	/// </summary>
	private void ActionMoveTowardsTargetOffset(Target lookAt, Action anim, Target typeX, float offsetX, Target typeY, float offsetY, int step, Action updateAction, int limitL, int limitR)
	{
		Vector2 lookAtV2;
		
		switch (lookAt)
		{
			case Target.none:
				lookAtV2 = transform.position;
				break;
			case Target.alertTarget:
				lookAtV2 = AlertTarget.transform.position;
				break;
			// Looks one unit away from AlertTarget, so the unit turns its back on it. An equal x
			// picks left.
			case Target.reAlertTarget:
				if (transform.position.x - AlertTarget.transform.position.x > 0)
				{
					lookAtV2 = transform.position + Vector3.right;
				}
				else
				{
					lookAtV2 = transform.position + Vector3.left;
				}
				break;
			case Target.self:
				lookAtV2 = transform.position;
				break;
			default:
				lookAtV2 = transform.position;
				break;
		}

		LookAtVector2(lookAtV2);

		SetActionPoint(typeX, offsetX, typeY, offsetY, limitL, limitR);

		ActionMoveTowardsV2(lookAtV2, anim, actionPoint, step, updateAction);
	}
	
	
	

	
	
	
	
	/// <summary>
	/// Fires the trigger that matches anim; none, intro, intro1, intro2 and idle fire nothing. It
	/// then stores the point, step and next action for an UpdateAction override to read.
	/// </summary>
	protected void ActionMoveTowardsV2(Vector2 lookAt, Action anim, Vector2 point, int step, Action updateAction)
	{
		LookAtVector2(lookAt);
		
		switch (anim)
		{
			case Action.move:
				SetTriggerMove();
				break;
			case Action.jump:
				SetTriggerJump();
				break;
			case Action.dash:
				SetTriggerDash();
				break;
			case Action.attack:
				SetTriggerAttack();
				break;
			case Action.moveAttack:
				SetTriggerMoveAttack();
				break;
			case Action.jumpAttack:
				SetTriggerJumpAttack();
				break;
			case Action.jumpJump:
				SetTriggerJumpJump();
				break;
			case Action.spell:
				SetTriggerSpell();
				break;
			case Action.spell1:
				SetTriggerSpell1();
				break;
			case Action.none:
				break;
			case Action.intro:
				break;
			case Action.intro1:
				break;
			case Action.intro2:
				break;
			case Action.idle:
				break;
		}
		
		actionPoint = point;
		actionStep = step;
		currentAction = updateAction;
	}

	protected void ActionToIdle()
	{
		actionStep = -1;
		currentAction = Action.none;
		SetTriggerIdle();
	}
	
	protected void ActionToRoll()
	{
		actionStep = -1;
		currentAction = Action.none;
		SetTriggerRoll();
		
	}

	// Linear
	//To v2
	protected void LinearTowardsV2(Vector2 destination, float mult = 1f)
	{
		transform.position = Vector2.MoveTowards(transform.position, destination, Time.deltaTime * moveSpeed * mult);
	}
	//To v2 then something
	protected bool StraightTowardsV2(Vector2 destination, float mult = 1f, float dis = 0f)
	{
		// Moves at moveSpeed times mult per second and reports arrival once DistanceAbsXY to the
		// destination is within dis.
		transform.position = Vector2.MoveTowards(transform.position, destination, Time.deltaTime * moveSpeed * mult);
		if (DistanceAbsXY(destination) <= dis)
		{
			return true;
		}
		return false;
	}

	//To target
	protected bool DashTowardsPlayer(int targetX, float mult = 1f)
	{
		// Chases a point targetX from the player, mirrored for facing, at the unit's own height.
		// It finishes within 0.5 of that point, or at once when IsFacingV2 is false for the
		// player, and clears triggers in both cases.
		if (IsFacingV2(AlertTarget.transform.position))
		{
			SetActionPointBoss(Target.alertTarget, targetX, Target.self, 0);
			LinearTowardsV2(actionPoint, mult);
			if (DistanceAbsXY(actionPoint) <= 0.5)
			{
				ResetAllTriggers();
				return true;
			}
			return false;	
		}
		
		ResetAllTriggers();
		return true;

	}

	// Bezier
	//parabola 拋物線
	protected bool JumpTowardsV2(Vector2 destination,float mult = 1f)
	{
		// Moves along a parabola with vertical acceleration 20 * mult, one frame per call. Keep
		// calling it until it returns true, because the plan is cleared only on landing.
		if (jumpDataIsNotSet)
		{
			isUpward = destination.y > transform.position.y;
			jump_h = Mathf.Abs(destination.y - transform.position.y);
			jump_s = destination.x - transform.position.x;
			// Flight time to cover height h from rest: h 5 and mult 1 give sqrt(0.5) ≈ 0.707 s,
			// and a 7-unit horizontal gap then gives about 9.9 units/s.
			jump_t = Mathf.Sqrt(jump_h * 2 / (20 * mult));
			jump_timer = jump_t;
			jump_vh = jump_s / jump_t;
			jumpDataIsNotSet = !jumpDataIsNotSet;
		}

		if (jump_timer > 0)
		{
			jump_timer -= Time.deltaTime;
			if (isUpward)
			{
				// When rising, vertical speed starts at 20 * mult * t and falls linearly to zero,
				// so the unit slows into the destination height (starting near 14.1 for h 5).
				jump_vv = jump_timer * 20 * mult;
			}
			else
			{
				// When falling, speed starts at zero and grows to -20 * mult * t, so the unit
				// speeds up toward the lower destination.
				jump_vv = (jump_timer - jump_t) * 20 * mult;
			}
			transform.position = 
				new Vector2(transform.position.x + Time.deltaTime * jump_vh , transform.position.y + Time.deltaTime * jump_vv);
			
			return false;
		}

		// Snaps to the destination to absorb frame-step error and re-arms the plan for the next
		// jump.
		transform.position = destination;
		jumpDataIsNotSet = !jumpDataIsNotSet;
		return true;
	}
	//decelerate
	protected bool DecTowardsV2(Vector2 destination, float v0, float vt)
	{

		// Eases speed from v0 to vt along a straight line. a = (vt² - v0²) / 2x, and at remaining
		// distance d the speed is sqrt(vt² - 2ad), which is v0 at the start and vt at the end.
		// Example: v0 10, vt 2 and x 8 give a = -6; at d 4 the speed is sqrt(4 + 48) ≈ 7.2. Within
		// 0.2 of the destination it snaps there and re-arms.
		if (DecelerateDataIsNotSet)
		{
			dec_x = Vector2.Distance(destination, transform.position);
			dec_a = (vt * vt - v0 * v0) / (2 * dec_x);
			DecelerateDataIsNotSet = !DecelerateDataIsNotSet;
			dexVt2 = vt * vt;
		}

		if (Vector2.Distance(destination, transform.position) < 0.2f)
		{
			transform.position = destination;
			DecelerateDataIsNotSet = !DecelerateDataIsNotSet;
			return true;
		}
		
		
		decX_x = Vector2.Distance(destination, transform.position);
		dex2ax = 2f * dec_a * decX_x;
		dec_v = Mathf.Sqrt(dexVt2 - dex2ax);
					
		// Expressed as a multiple of initMoveSpeed, so when moveSpeed equals its initial value the
		// unit moves at exactly dec_v.
		float mult = dec_v / initMoveSpeed;
		
		transform.position = Vector2.MoveTowards(transform.position, destination, Time.deltaTime * moveSpeed * mult);
		
		return false;
	}
	
	//Reset Direction
	protected void LookAtVector2(Vector2 point)
	{
		// An equal x keeps the current facing. The unit is mirrored by a 180° Y rotation rather
		// than a negative scale.
		if (point.x > transform.position.x)
		{
			isFacingRight = true;
		}
		else if (point.x < transform.position.x)
		{
			isFacingRight = false;
		}
		
		ResetDirection();
	}
	
	protected void LookAtTarget(GameObject target)
	{
		LookAtVector2(target.transform.position);
	}
	
	protected void ResetDirection()
	{
		if (isFacingRight)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		}
		else
		{
			transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
		}
	}

	//Victory
	public virtual void Victory()
	{
		SetTriggerVictory();
		// Drops the unit back to its spawn height and keeps its x.
		transform.position = new Vector2(transform.position.x, initPosition.y);
	}
	
	protected IEnumerator RunAway()
	{
		// Flies to deathP at 15 units/s, then destroys the whole object once within 0.5.
		while (Vector2.Distance(deathP, transform.position) > 0.5f)
		{
			transform.position = Vector2.MoveTowards(transform.position, deathP, Time.deltaTime * 15);
			yield return null;
		}
		Destroy(gameObject);
	}

	protected Vector2 deathP;
}

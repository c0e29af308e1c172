/*
 * Base component for anything with health: HP and its slider, the damage path, invulnerability, a
 * timed loss of control, tint and speed effects, buffs and death, with virtual hooks for
 * subclasses. Damage asks Damageable first, then runs GetDamage. Its default, GetDamageBase, plays
 * sounds, changes HP through UpdataHP and shows a floating number. It then calls either Death or
 * the GetDamageThen and GetDamagePlayer hooks. Awake must run before any of this, since it caches
 * the renderer, animator and materials. Protected helpers freeze and unfreeze tagged scene objects
 * and forward to Animator parameters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Unit : MonoBehaviour
{
    [Header("Health")]
    public int MaximumHP;
    public int CurrentHP;
    public UISlider hpSlider;
    WaitForSeconds waitForDelayFill = new WaitForSeconds(0.05f);
    /// <summary>
    /// Damageable refuses every hit while this is true.
    /// </summary>
    protected bool Invulnerable;
    protected bool InvulnerableEver;
    /// <summary>
    /// When true, FloatNumber shows nothing for this unit, heals included.
    /// </summary>
    public bool hideFloatImg;
    protected AudioClip damageSfx;

    private Material whiteDefault;
    private Material materialDefault;
    [Header("Defense")]
    public bool shield;
    public bool facingShield;
    [SerializeField]
    protected AudioClip shieldSfx;
    /// <summary>
    /// Read by the facing-shield check, IsFacingV2 and the kill-reward drop.
    /// </summary>
    public bool isFacingRight = true;
    [Header("Movement")]
    [SerializeField]
    protected float moveSpeed;
    [Header("System")]
    public List<TilemapTrigger> ud;
    private bool tileUnitsDeath;
    protected SpriteRenderer spriteRenderer;
    protected Animator animator;
    protected BoxCollider2D boxCollider2D;
    protected bool getDamageTrigger;
    /// <summary>
    /// True means the spell is ready; Spell0CD holds it false for WaitForSecondsSpell0CD.
    /// </summary>
    protected bool spell0CD = true;
    protected Coroutine flickerCoroutine;
    protected WaitForSeconds WaitForSecondsSpell0CD;
    private Coroutine spriteColorCoroutine;
    /// <summary>
    /// Base speed captured in Awake; SetMoveSpeedDur scales from it and restores to it.
    /// </summary>
    protected float initMoveSpeed;
    private Coroutine moveSpeedCoroutine;
    [SerializeField]
    protected float controlFalseTimer = -1f;

    public List<Buff> buffs;
    private KillRewards killRewards;
    public virtual void Awake()
    {
        // Upgrade runs before CurrentHP is filled and initMoveSpeed is captured, so an override
        // that raises MaximumHP or moveSpeed takes effect from the start; other units load enemy
        // sounds, replacing any shieldSfx set in the Inspector.
        if (gameObject.tag == "Player")
        {
            damageSfx = Resources.Load<AudioClip>("Audio/damagePlayer");
            Upgrade();
        }
        else
        {
            damageSfx = Resources.Load<AudioClip>("Audio/damageEnemy");
            shieldSfx = Resources.Load<AudioClip>("Audio/shield");
        }
        CurrentHP = MaximumHP;
        if (hpSlider != null)
        {
            hpSlider.UpdateMaxValue(MaximumHP);
            hpSlider.UpdateValue(CurrentHP);
        }
        whiteDefault = Resources.Load<Material>("Material/White");
        materialDefault = Resources.Load<Material>("Material/Default");
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        boxCollider2D = GetComponent<BoxCollider2D>();
        initMoveSpeed = moveSpeed;
    }
    protected virtual void Upgrade()
    {

    }
    public virtual void Update()
    {
        ControlTimer();
    }
    public virtual bool Damageable(Vector2 attackerV2, int damage)
    {
        // Checks run in order and stop at the first refusal: dead, invulnerable, full shield,
        // facing shield; only the shield checks play the shield sound.
        if (CurrentHP <= 0)
        {
            return false;
        }
        if (Invulnerable)
        {
            return false;
        }
        if (shield)
        {
            PlaySeShield();
            return false;
        }
        // Blocks hits from the side the unit faces: at x 2 facing right, an attacker at x 5 is
        // blocked and one at x -1 gets through; an attacker at the same x always gets through.
        if (facingShield)
        {
            if (isFacingRight && attackerV2.x > transform.position.x)
            {
                PlaySeShield();
                return false;
            }
            if (!isFacingRight && attackerV2.x < transform.position.x)
            {
                PlaySeShield();
                return false;
            }
        }
        return true;
    }
    public virtual void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, bool playDamageSE, bool playDamageVoice)
    {
        // The default ignores the attacker's position; overrides can use it before calling
        // GetDamageBase.
        GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);
    }
    protected void GetDamageBase(int dmg, bool unInvulnerable, int floatNumberType, bool playDamageSE, bool playDamageVoice)
    {
        if (playDamageSE)
        {
            PlayDamageSE();
        }
        if (playDamageVoice)
        {
            PlayDamageVoice(dmg);
        }
        // dmg is passed negated, so dmg 30 lowers HP by 30 and FloatNumber, which flips the sign
        // back for damage types, shows 30.
        UpdataHP(dmg * -1);
        FloatNumber(floatNumberType, dmg * -1);
        // A killing hit calls Death and skips the GetDamageThen and GetDamagePlayer hooks, so
        // unInvulnerable has no effect then.
        if (CurrentHP <= 0)
        {
            Death();
            return;
        }
        GetDamageThen();
        GetDamagePlayer(unInvulnerable);
    }
    void PlayDamageSE()
    {
        if (damageSfx != null)
        {
            SoundManager.Instance.PlaySE(damageSfx, transform.position);
        }
    }
    public virtual void PlayDamageVoice(int dmg)
    {

    }
    public virtual void GetDamageThen()
    {

    }
    public virtual void GetDamagePlayer(bool unInvulnerable)
    {

    }
    public void UpdataHP(int amount)
    {
        CurrentHP += amount;
        // Clamped to 0..MaximumHP: with max 100, 90 plus 25 gives 100, and any overkill stops at
        // 0.
        CurrentHP = Mathf.Clamp(CurrentHP, 0, MaximumHP);
        if (hpSlider != null)
        {
            hpSlider.UpdateValue(CurrentHP);
        }
    }
    public void Heal(int amount, bool floatNumber)
    {
        UpdataHP(amount);
        if (floatNumber)
        {
            // Type 2 keeps the sign, so the healed amount shows as given.
            FloatNumber(2, amount);
        }
    }
    public void UpdataHPdeath()
    {
        // The large negative amount clamps HP to 0 so the slider empties before Death runs,
        // whatever the unit had left.
        UpdataHP(-10000);
        Death();
    }
    public virtual void Death()
    {
        CurrentHP = 0;
        Deathrattle();
        // Stopping a flicker mid-cycle could leave the white material on, so the default is put
        // back.
        if (flickerCoroutine != null)
        {
            StopCoroutine(flickerCoroutine);
            spriteRenderer.material = materialDefault;
        }
        if (tileUnitsDeath)
        {
            for (int i = 0; i < ud.Count; i++)
            {
                ud[i].UnitDeath();
            }
        }
        // Runs after Deathrattle and the trigger calls; each buff gets its own RemoveBuff before
        // the list is cleared.
        RemoveAllBuffs();
    }
    public virtual void Deathrattle()
    {
        DoKillRewards();
    }
    protected void PlaySeShield()
    {
        if (shieldSfx != null)
        {
            SoundManager.Instance.PlaySE(shieldSfx, transform.position);
        }
    }
    /// <summary>
    /// Public entry point: GetDamage runs only if Damageable accepts the hit.
    /// </summary>
    public void Damage(Vector2 attackerV2, //為攻擊者的位置
        int dmg, //為傷害
        bool unInvulnerable, //(是否使用受傷後的無敵畫面)
        int floatNumberType, //(顯示傷害類型) 0：英雄；1：一般；2：治療綠色；3+數值：閃避橘色
        bool playDamageSE, //(是否發出受傷聲)
        bool playDamageVoice //(是否發出受傷語音)
        )
    {
        if (Damageable(attackerV2, dmg))
        {
            GetDamage(attackerV2, dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);
        }
    }
    /// <summary>
    /// Damage styles depend on layer: layer 9 uses style 1, layer 10 uses style 0, and units on
    /// other layers show no number for any type other than 2, 3 and 4.
    /// </summary>
    void FloatNumber(int type, int amount)//飄字0：英雄；；1：一般；2：治療綠色；3：不消失閃避
    {
        if(hideFloatImg)
        {
            return;
        }
        if (type == 2)
        {
            Singleton<FloatImg>.Instance.FloatNumber(transform.position, 2, amount);
        }
        else if (type == 3)
        {
            Singleton<FloatImg>.Instance.FloatNumber(transform.position, 3, amount * -1);
        }
        else if (type == 4)
        {
            Singleton<FloatImg>.Instance.FloatNumber(transform.position, 4, amount * -1);
        }
        else
        {
            if (gameObject.layer == 9)
            {
                Singleton<FloatImg>.Instance.FloatNumber(transform.position, 1, amount * -1);
            }
            if (gameObject.layer == 10)
            {
                Singleton<FloatImg>.Instance.FloatNumber(transform.position, 0, amount * -1);
            }
        }

    }
    public IEnumerator FlickerSpriteRenderer(SpriteRenderer sr, float flickerDuration)
    {
        if (sr != null)
        {
            // Each loop shows white and then default for 0.05 s apiece, so a 0.5 s duration gives
            // about five flashes; it always ends on the default material.
            float flickerStop = Time.time + flickerDuration;
            while(Time.time<flickerStop)
            {
                sr.material = whiteDefault;
                yield return waitForDelayFill;

                sr.material = materialDefault;
                yield return waitForDelayFill;
            }
            sr.material = materialDefault;
        }

    }
    protected IEnumerator Spell0CD()
    {
        spell0CD = false;
        // Subclasses set WaitForSecondsSpell0CD; if it is still null the yield lasts a single
        // frame.
        yield return WaitForSecondsSpell0CD;
        spell0CD = true;
    }

    void ControlTimer()
    {
        // The float -1 is an exact sentinel, so callers must store -1 itself to mean idle.
        if (controlFalseTimer == -1)
        {
            return;
        }
        if (controlFalseTimer > 0)
        {
            controlFalseTimer -= Time.deltaTime;
        }
        else
        {
            // The timer returns to -1 before CtrlTrue, so it fires only once; set to 0.5, CtrlTrue
            // comes on the first frame after about half a second.
            controlFalseTimer = -1;
            CtrlTrue();
        }
    }
    public virtual void CtrlTrue()
    {

    }
    public virtual void CtrlFalse(float dur)//dur=-1 COOLDOWN
    {

    }
    public void InvulnerableTrue(bool ever)
    {
        if (ever)
        {
            InvulnerableEver = true;
        }
        Invulnerable = true;
    }
    /// <summary>
    /// InvulnerableFalse(true) clears both flags; InvulnerableFalse(false) ends only the plain
    /// state and does nothing while the sticky one set by InvulnerableTrue(true) remains.
    /// </summary>
    public void InvulnerableFalse(bool ever)
    {
        if (ever)
        {
            InvulnerableEver = false;
        }
        if (InvulnerableEver)
        {
            return;
        }
        Invulnerable = false;
    }
    public void SetUnitsDeath(TilemapTrigger trigger)
    {
        tileUnitsDeath = true;
        // No duplicate check: a trigger added twice receives UnitDeath twice on death.
        ud.Add(trigger);
    }
    /// <summary>
    /// Returns true when point lies on the side the unit faces; a point at exactly the same x counts
    /// as in front only when facing right.
    /// </summary>
    protected bool IsFacingV2(Vector2 point)
    {
        if (isFacingRight)
        {
            if (transform.position.x > point.x)
            {
                return false;
            }
            return true;
        }

        if (transform.position.x > point.x)
        {
            return true;
        }
        return false;
    }
    protected float DistanceAbsXY(Vector2 point)
    {
        // Full 2D distance, despite the name; DistanceAbsX below measures only the horizontal gap.
        return Vector2.Distance(point, transform.position);
    }
    protected float DistanceAbsX(Vector2 point)
    {
        return Mathf.Abs(point.x - transform.position.x);
    }

    /// <summary>
    /// Freezes scene objects found by tag; FindGameObjectsWithTag returns only active objects, so
    /// anything inactive now keeps running when it appears. Each tagged object must carry the
    /// component read for its tag, except bullets, which are checked first.
    /// </summary>
    protected void TheWorld()
    {
        foreach (var obj in GameObject.FindGameObjectsWithTag("Doodads"))
        {
            obj.GetComponent<Animator>().speed = 0;
        }
        foreach (var obj in GameObject.FindGameObjectsWithTag("TheWorldAnim"))
        {
            obj.GetComponent<Animator>().speed = 0;
        }
        foreach (var obj in GameObject.FindGameObjectsWithTag("MovingPlatform"))
        {
            obj.GetComponent<MovingPlatform>().SetSpeedTo0();
        }
        foreach (var obj in GameObject.FindGameObjectsWithTag("AI"))
        {
            obj.GetComponent<AI>().CtrlFalse(-1f);
        }
        var bullets = GameObject.FindGameObjectsWithTag("Bullet");
        for (int i = 0; i < bullets.Length; i++)
        {
            if (bullets[i].GetComponent<Bullet>() != null)
            {
                bullets[i].GetComponent<Bullet>().TheWorld();
            }
        }
        foreach (var obj in GameObject.FindGameObjectsWithTag("Environment"))
        {
            obj.GetComponent<Environment>().TheWorld();
        }
    }
    /// <summary>
    /// Reverses TheWorld with fixed values: animators go to speed 1 and platforms to their initial
    /// speed, not to whatever they had before the freeze.
    /// </summary>
    protected void TheWorldExit()
    {
        foreach (var obj in GameObject.FindGameObjectsWithTag("Doodads"))
        {
            obj.GetComponent<Animator>().speed = 1;
        }
        foreach (var obj in GameObject.FindGameObjectsWithTag("TheWorldAnim"))
        {
            obj.GetComponent<Animator>().speed = 1;
        }
        foreach (var obj in GameObject.FindGameObjectsWithTag("MovingPlatform"))
        {
            obj.GetComponent<MovingPlatform>().SetSpeedToInit();
        }
        foreach (var obj in GameObject.FindGameObjectsWithTag("AI"))
        {
            obj.GetComponent<AI>().CtrlTrue();
        }
        foreach (var obj in GameObject.FindGameObjectsWithTag("Bullet"))
        {
            if (obj.GetComponent<Bullet>() != null)
            {
                obj.GetComponent<Bullet>().TheWorldExit();
            }
        }
        foreach (var obj in GameObject.FindGameObjectsWithTag("Environment"))
        {
            obj.GetComponent<Environment>().TheWorldExit();
        }
    }
    protected void CameraShake(float duration, float strength)
    {
        Singleton<CameraController>.Instance.CameraShake(duration, strength);
    }
    public void SetSpriteColorDur(int i, float dur)//1 blue, 2 yellow
    {
        switch (i)
        {
            // An unknown value of i leaves the color unchanged but still schedules the reset to
            // white.
            case 1:
                spriteRenderer.color = new Color32(160, 255, 240, 255);
                break;
            case 2:
                spriteRenderer.color = new Color32(255, 160, 0, 255);
                break;
        }
        // Restarting the reset timer means the latest call wins: dur 2 at t 0 and dur 2 at t 1
        // turn the sprite white at t 3.
        if (spriteColorCoroutine != null)
        {
            StopCoroutine(spriteColorCoroutine);
        }
        spriteColorCoroutine = StartCoroutine(ReColorDur(dur));
    }
    IEnumerator ReColorDur(float dur)
    {
        yield return new WaitForSeconds(dur);
        spriteRenderer.color = new Color32(255, 255, 255, 255);
    }
    /// <summary>
    /// No timer here; ReColor restores white, and so does a pending SetSpriteColorDur reset.
    /// </summary>
    public void SetSpriteColor(int i)//1 blue, 2 yellow
    {
        switch (i)
        {
            case 1:
                spriteRenderer.color = new Color32(160, 255, 240, 255);
                break;
            case 2:
                spriteRenderer.color = new Color32(255, 160, 0, 255);
                break;
        }
    }
    public void ReColor()
    {
        spriteRenderer.color = new Color32(255, 255, 255, 255);
    }
    public void SetMoveSpeedDur(float mult, float dur)
    {
        // Scales from initMoveSpeed rather than the current speed, so repeated calls don't stack:
        // base 4 with mult 0.5 gives 2, and after dur it goes back to 4, discarding any
        // SetMoveSpeed change made meanwhile.
        moveSpeed = initMoveSpeed * mult;
        if (moveSpeedCoroutine != null)
        {
            StopCoroutine(moveSpeedCoroutine);
        }
        moveSpeedCoroutine = StartCoroutine(ReMoveSpeedDur(dur));
    }
    IEnumerator ReMoveSpeedDur(float dur)
    {
        yield return new WaitForSeconds(dur);
        moveSpeed = initMoveSpeed;
    }
    /// <summary>
    /// Multiplies the current speed, so calls stack: 4 times 0.5 twice is 1, and ReMoveSpeed with
    /// the same mult undoes one step back to 2; mult must be nonzero for that undo.
    /// </summary>
    public void SetMoveSpeed(float mult)
    {
        moveSpeed *= mult;
    }
    public void ReMoveSpeed(float mult)
    {
        moveSpeed /= mult;
    }
    public void AddBuff(Buff buff)
    {
        buffs.Add(buff);
    }
    public void RemoveBuff(Buff buff)
    {
        buffs.Remove(buff);
    }
    void RemoveAllBuffs()
    {
        // Walks backward so an entry that removes itself from buffs during RemoveBuff doesn't
        // shift those still to visit; Clear then drops anything left.
        for (int i = buffs.Count - 1; i >= 0; i--)
        {
            buffs[i].RemoveBuff();
        }
        buffs.Clear();
    }
    /// <summary>
    /// This and the wrappers below each set one Animator parameter by a fixed name, so the unit's
    /// controller must define that name.
    /// </summary>
    protected void SetBoolGrounded(bool b)
    {
        animator.SetBool("Grounded", b);
    }
    protected void SetIntegerCombo(int i)
    {
        animator.SetInteger("Combo", i);
    }
    protected void SetFloatMove(float f)
    {
        animator.SetFloat("Move", f);
    }
    protected void SetFloatVertical(float f)
    {
        animator.SetFloat("Vertical", f);
    }
    protected void SetFloatWeapon(float f)
    {
        animator.SetFloat("Weapon", f);
    }
    protected void SetFloatSkin(float f)
    {
        animator.SetFloat("Skin", f);
    }
    protected void SetTriggerVictory()
    {
        animator.SetTrigger("Victory");
    }
    protected void SetTriggerIntro()
    {
        animator.SetTrigger("Intro");
    }
    protected void SetTriggerIntro1()
    {
        animator.SetTrigger("Intro1");
    }
    protected void SetTriggerIntro2()
    {
        animator.SetTrigger("Intro2");
    }
    protected void SetTriggerDamage()
    {
        animator.SetTrigger("Damage");
    }
    protected void SetTriggerDamage1()
    {
        animator.SetTrigger("Damage1");
    }
    protected void SetTriggerDeath()
    {
        animator.SetTrigger("Death");
    }
    protected void SetTriggerIdle()
    {
        animator.SetTrigger("Idle");
    }
    protected void SetTriggerRoll()
    {
        animator.SetTrigger("Roll");
    }
    protected void SetTriggerRoll1()
    {
        animator.SetTrigger("Roll1");
    }
    protected void SetFloatState(float f)
    {
        animator.SetFloat("State", f + 0);
    }
    protected void SetTriggerMove()
    {
        animator.SetTrigger("Move");
    }
    protected void SetTriggerMove1()
    {
        animator.SetTrigger("Move1");
    }
    protected void SetTriggerMove2()
    {
        animator.SetTrigger("Move2");
    }
    protected void SetTriggerDash()
    {
        animator.SetTrigger("Dash");
    }
    protected void SetTriggerDash1()
    {
        animator.SetTrigger("Dash1");
    }
    protected void SetTriggerJump()
    {
        animator.SetTrigger("Jump");
    }
    protected void SetTriggerJump1()
    {
        animator.SetTrigger("Jump1");
    }
    protected void SetTriggerJump2()
    {
        animator.SetTrigger("Jump2");
    }
    protected void SetTriggerFall()
    {
        animator.SetTrigger("Fall");
    }
    protected void SetTriggerFly()
    {
        animator.SetTrigger("Fly");
    }
    protected void SetTriggerGround()
    {
        animator.SetTrigger("Ground");
    }
    protected void SetTriggerAttack()
    {
        animator.SetTrigger("Attack");
    }
    protected void SetTriggerAttack1()
    {
        animator.SetTrigger("Attack1");
    }
    protected void SetTriggerAttack2()
    {
        animator.SetTrigger("Attack2");
    }
    protected void SetTriggerAttack3()
    {
        animator.SetTrigger("Attack3");
    }
    protected void SetTriggerAttack4()
    {
        animator.SetTrigger("Attack4");
    }
    protected void SetTriggerMoveAttack()
    {
        animator.SetTrigger("MoveAttack");
    }
    protected void SetTriggerMoveAttack1()
    {
        animator.SetTrigger("MoveAttack1");
    }
    protected void SetTriggerMoveAttack2()
    {
        animator.SetTrigger("MoveAttack2");
    }
    protected void SetTriggerMoveAttack3()
    {
        animator.SetTrigger("MoveAttack3");
    }
    protected void SetTriggerJumpAttack()
    {
        animator.SetTrigger("JumpAttack");
    }
    protected void SetTriggerJumpAttack1()
    {
        animator.SetTrigger("JumpAttack1");
    }
    protected void SetTriggerJumpAttack2()
    {
        animator.SetTrigger("JumpAttack2");
    }
    protected void SetTriggerJumpAttack3()
    {
        animator.SetTrigger("JumpAttack3");
    }
    protected void SetTriggerJumpJump()
    {
        animator.SetTrigger("JumpJump");
    }
    protected void SetTriggerJumpJump1()
    {
        animator.SetTrigger("JumpJump1");
    }
    protected void SetTriggerJumpJump2()
    {
        animator.SetTrigger("JumpJump2");
    }
    protected void SetTriggerJumpJump3()
    {
        animator.SetTrigger("JumpJump3");
    }
    protected void SetTriggerFire()
    {
        animator.SetTrigger("Fire");
    }
    protected void SetTriggerJumpFire()
    {
        animator.SetTrigger("JumpFire");
    }
    protected void SetTriggerSlam()
    {
        animator.SetTrigger("Slam");
    }
    protected void SetTriggerGuard()
    {
        animator.SetTrigger("Guard");
    }
    protected void SetTriggerGuard1()
    {
        animator.SetTrigger("Guard1");
    }
    protected void SetTriggerSpell()
    {
        animator.SetTrigger("Spell");
    }
    protected void SetTriggerSpell_1()
    {
        animator.SetTrigger("Spell_1");
    }
    protected void SetTriggerSpell1()
    {
        animator.SetTrigger("Spell1");
    }
    protected void SetTriggerSpell2()
    {
        animator.SetTrigger("Spell2");
    }
    protected void SetTriggerCombo()
    {
        animator.SetTrigger("Combo");
    }
    public void ResetAllTriggers()
    {
        foreach (AnimatorControllerParameter param in animator.parameters)
        {
            if (param.type == AnimatorControllerParameterType.Trigger)
            {
                string paramName = param.name;

                // Only triggers that are currently set get reset, clearing queued triggers so they
                // can't fire a transition later.
                if (animator.GetBool(paramName))
                {
                    animator.ResetTrigger(paramName);
                }
            }
        }
    }
    public void HaveKillRewards(KillRewards _killRewards)
    {
        killRewards = _killRewards;
    }
    void DoKillRewards()
    {
        if (killRewards != null)
        {
            // Drops the stored rewards, passing the facing direction at death; a unit that never
            // got HaveKillRewards drops nothing.
            killRewards.Drop(isFacingRight);
        }
    }

}

/*
 * Player subclass that adds a short horizontal dash after a jump attack, upgrade-driven stats and
 * abilities, a front guard when MP is short, and two spell variants chosen by avdSpt. The
 * overridden HorizontalMovement and VerticalMovement let a running dash replace vx and vy, and
 * CtrlFalse cancels any dash. The animation event methods at the end play spell sounds, fire
 * projectiles and run the spell countdown shown by the UI fill.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Polnareff : PlayerControl
{
    [Header("Polnareff")]
    [SerializeField] StandSilverC standSilver;
    [SerializeField] GameObject victoryGo;
    [SerializeField] GameObject ui;
    [SerializeField] Image fill;
    [SerializeField] PlayerCD jj1cd;
    [SerializeField] GameObject jumpJumpStand;
    readonly WaitForSeconds wfsSkill3 = new(1);
    bool guard;
    bool frontGuard;
    Coroutine skill3Coroutine;
    bool iggyJump;
    //技能AVD 辅助+大招
    [SerializeField] GunnerPosition gunnerAvd;
    [SerializeField] GunnerVelocity gunnerFire;
    /// <summary>
    /// Spell countdown length in seconds. Upgrade slot 4 raises it to 12.
    /// </summary>
    private float dur = 8f;
    bool avdSpt;
    readonly int spellCost = 100;
    /// <summary>
    /// Seconds left in the current dash. While positive, dashSpeedX and dashSpeedY replace the
    /// normal velocities.
    /// </summary>
    private float dashTimer;
    private float dashSpeedX;
    private float dashSpeedY;
    private bool dashFacingRight;
    void Start()
    {
        shieldSfx = Resources.Load<AudioClip>("Audio/shield");
    }
    //技能后有左右急停
    protected override void HorizontalMovement()
    {
        // Unlike the base version, this ignores lockHorizontalMove and lockTurn.
        if (inputManager.ArrowLeft==InputManager.ButtonStates.ButtonPressed)
        {
            MoveAnim(1);
            // MoveAnim has just updated isFacingRight, so pressing against the dash direction
            // cancels the dash. Dashing right and pressing left zeroes dashTimer and gives
            // -moveSpeed.
            if (dashFacingRight != isFacingRight)
            {
                dashTimer = 0;
            }
            vx = moveSpeed * -1;
        }
        else if (inputManager.ArrowRight == InputManager.ButtonStates.ButtonPressed)
        {
            MoveAnim(2);
            if (dashFacingRight != isFacingRight)
            {
                dashTimer = 0;
            }
            vx = moveSpeed;
        }
        else
        {
            vx = 0;
            MoveAnim(0);
        }
        if (dashTimer > 0)
        {
            // The dash timer counts down only here, so it pauses while movement is not running.
            dashTimer -= Time.deltaTime;
            var direction = dashFacingRight ? 1 : -1;
            vx = dashSpeedX * direction;
        }
    }
    private void StartDash(float dashTime, float speedX, float speedY,bool facingRight)
    {
        dashTimer = dashTime;
        dashSpeedX = speedX;
        dashSpeedY = speedY;
        dashFacingRight = facingRight;
    }
    protected override void VerticalMovement()
    {
        vy = body2D.velocity.y;
        if (lockJump is false)
        {
            if (inputManager.AButton == InputManager.ButtonStates.ButtonDown)
            {
                if (grounded || graceTimer > 0)
                {
                    gunnerJump.Fire(true);
                    graceTimer = -1;
                    transform.position = new Vector2(transform.position.x, transform.position.y + 0.2f);
                    vy = jumpVelocity;
                }
                else if (curAirJumpTime > 0) JumpJump();
            }
            else if (inputManager.AButton == InputManager.ButtonStates.ButtonUp)
            {
                if (freeJump is false) return;
                if (vy > 16.7f)
                    vy = 5;
                else if (vy > 12.6f)
                    vy = 3;
                else if (vy > 6.3f)
                    vy = 1;
                else if (vy > 0)
                    vy = 0;
            }
            // During a dash vy is held at dashSpeedY. The jump attack dash uses 0, so the player
            // keeps height for 0.2 s.
            if (dashTimer > 0)
            {
                vy = dashSpeedY;
            }
        }
        if (vy < -20)
            vy = -20;
    }
    public override void CtrlFalse(float dur)
    {
        base.CtrlFalse(dur);
        // Losing control ends any dash.
        dashTimer = 0;
    }
    protected override void Upgrade()
    {
        // Checks eight unlock slots and applies each slot whose value is 1. Slot 0 adds 30 max HP,
        // 1 calls SetMpRegen(5), 2 calls UpdataMP(100), 3 enables guard, 4 sets the spell to 12 s,
        // 5 inits jj1cd, 6 gives a second air jump and 7 enables avdSpt.
        for (int i = 0; i < 8; i++)
        {
            switch (TempData.GetPolSkillUnlocked(i))
            {
                case 1:
                    switch (i)
                    {
                        case 0:
                            MaximumHP += 30;
                            break;
                        case 1:
                            playerMP.SetMpRegen(5);
                            break;
                        case 2:
                            playerMP.UpdataMP(100);
                            break;
                        case 3:
                            guard = true;
                            break;
                        case 4:
                            dur = 12;
                            break;
                        case 5:
                            jj1cd.Init();
                            break;
                        case 6:
                            iggyJump = true;
                            airJumpTimes = 2;
                            break;
                        case 7:
                            avdSpt = true;
                            break;
                    }
                    break;
                default: break;
            }
        }
    }
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        // false means the hit is ignored. The checks run in order: dead, invulnerable, shield,
        // then front guard.
        if (CurrentHP <= 0) return false;
        if (Invulnerable) return false;
        if (shield) return false;
        // Front guard: a hit from the facing side under 15 damage is blocked while frontGuard is on.
        if (IsFacingV2(attackerV2) && damage < 15 && frontGuard)
        {
            PlaySeShield();
            return false;
        }
        return true;
    }
    protected override void JumpAttack()
    {
        base.JumpAttack();
        // The dash starts even when base.JumpAttack returned early on cooldown.
        StartDash(0.2f, 20f, 0f, isFacingRight);
    }
    protected override void JumpJump()
    {
        if (AttackCD()) return;
        // iggyJump comes with airJumpTimes 2. The first air jump (2 left) is the normal PolJJ, and
        // the second (1 left) plays the stand's IggyJump with vy 25.
        if (iggyJump)
        {
            if (curAirJumpTime == 2)
            {
                PolJJ();
            }
            else if (curAirJumpTime == 1)
            {
                if (audioJumpJump.Length != 0) PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioJumpJump[0]);
                standSilver.IggyJump();
                vy = 25;
            }
        }
        else
        {
            PolJJ();
        }
        // Spent only after the cooldown check passes.
        curAirJumpTime--;
    }
    private void PolJJ()
    {
        // The extra stand spawns only when jj1cd allows it, turned to match the facing side. The
        // air jump itself happens either way.
        if (jj1cd.Work())
        {
            if (isFacingRight)
            {
                Instantiate(jumpJumpStand, transform.position, Quaternion.identity);
            }
            else
            {
                Instantiate(jumpJumpStand, transform.position, Quaternion.Euler(new Vector3(0, 180, 0)));
            }
        }
        SetTriggerJumpJump();
        vy = airJumpVelocity;
        if (playerStand != null) playerStand.SetTriggerJumpJump(isFacingRight);
    }
    protected override void CharSkill()
    {
        // With enough MP the spell needs the player grounded. In the air it does nothing and
        // spends nothing.
        if (playerMP.EnoughMP(spellCost))
        {
            if (grounded is false) return;
            // The avdSpt variant uses audioSpell[1] and pauses GameTimer until AnimEnd resumes it.
            // Once AnimAvdAnswer and AnimEnd run, audioSpell needs at least four clips.
            if (avdSpt)
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[1]);
                SetTriggerCombo();
                playerStand.SetTriggerSpell1(isFacingRight);
                playerMP.CostMP(spellCost);
                TheWorld();
                Singleton<GameTimer>.Instance.Timing(false);
                gunnerAvd.Fire(isFacingRight);
                return;
            }
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
            SetTriggerSpell();
            playerStand.SetTriggerSpell(isFacingRight);
            playerMP.CostMP(spellCost);
        }
        else
        {
            // Short on MP: without guard the MP bar blinks. With guard, and off cooldown, the
            // stand guards and frontGuard turns on for one second.
            if (guard is false)
            {
                playerMP.MpSliderBlink();
                return;
            }
            if (AttackCD()) return;
            standSilver.Guard();
            // The old coroutine is stopped so each new guard gets the full second.
            if (skill3Coroutine != null) StopCoroutine(skill3Coroutine);
            skill3Coroutine = StartCoroutine(Spell1());
        }
    }
    IEnumerator Spell1()
    {
        frontGuard = true;
        yield return wfsSkill3;
        frontGuard = false;
    }
    void AnimSpell()
    {
        StartCoroutine(SetGhost());
    }
    IEnumerator SetGhost()
    {
        ui.SetActive(true);
        standSilver.Spell(true, avdSpt);
        // Counts dur down to 0 and drives the fill from 1 to 0; with dur 8, after 2 s the fill is
        // 0.75. The stand's spell mode stays on for the whole countdown.
        float cdValue = dur;
        while (cdValue > 0)
        {
            fill.fillAmount = cdValue / dur;
            cdValue = Mathf.Max(cdValue - Time.deltaTime, 0);
            yield return null;
        }
        ui.SetActive(false);
        standSilver.Spell(false, avdSpt);
    }
    void AnimAvdAnswer()
    {
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[2]);
    }
    void AnimFire()
    {
        // Random.Range with ints excludes 30, so the angle is 150 to 179.
        gunnerFire.shootAngle = 150 + Random.Range(0, 30);
        gunnerFire.Fire(isFacingRight);
    }
    void AnimEnd()
    {
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[3]);
        Singleton<GameTimer>.Instance.Timing(true);
        // Resumes the game timer, leaves TheWorld and starts the spell countdown.
        TheWorldExit();
        StartCoroutine(SetGhost());
    }
    void AnimVictory()
    {
        Instantiate(victoryGo, transform.position, Quaternion.identity);
    }
}

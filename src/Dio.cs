/*
 * Dio's player logic centres on a timed time stop. CharSkill only checks MP and grounding and
 * triggers the spell animation; the AnimSpell event then spends MP, sets theWorldIng and starts
 * SpellTheWorldExit, which counts down dur seconds on a UI fill before restoring music, colours
 * and frozen knives. While theWorldIng holds, another skill press can trigger the road roller once
 * per stop if slot 5 was unlocked, and knives thrown during the stop are frozen. Other animation
 * events lock and unlock movement around the slam and knife moves.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Dio : PlayerControl
{
    [Header("Dio")] [SerializeField] private StandTheWorld standTheWorld;
    [SerializeField] private GunnerVelocity gunnerKnife;
    private readonly int spellCost = 100;
    private bool skill7;
    private DioKnife[] knives;
    [SerializeField] private AudioClip jumpJumpSE;
    [SerializeField] private SimpleObjectPooler slamPooler;
    private GameObject slamGO;
    private bool jjDmgUp;
    private bool ableRoadRoller;
    [SerializeField] private AudioClip roadRoller;
    [SerializeField] private GunnerPosition gunnerSlam1Effect;
    private bool skill6;
    [SerializeField] private SpriteRenderer roadRollerSprite;
    [SerializeField] private Sprite roadRoller1;
    private int roadRollerAudio;
    [SerializeField] private AudioClip theWorld;
    private float dur = 5; //TheWorld持續時間5秒


    [SerializeField] private GameObject ui;
    [SerializeField] private Image fill; //TheWorld剩餘時間

    private bool theWorldIng;


    private void Start()
    {
        // Takes effect only if Upgrade has already set skill7 by the time Start runs.
        if (skill7)
        {
            gunnerKnife.raycastAccurate = 5; //瞄準增加
        }

        if (TempData.GetAvatarDio() == 1)
            SetFloatSkin(1);
        // In stages 19 and 31 the road roller uses the alternate sprite, and roadRollerAudio 1
        // makes CharSkill play audioSpellAir[1] instead of audioSpellAir[0].
        if (TempData.GetStageID() == 19 || TempData.GetStageID() == 31)
        {
            roadRollerSprite.sprite = roadRoller1;
            roadRollerAudio = 1;
        }
    }

    protected override void Upgrade()
    {
        for (var a = 0; a < 8; a++)
            if (TempData.GetDioSkillUnlocked(a) == 1)
                switch (a)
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
                        standTheWorld.MoveAttackUp();
                        break;
                    case 4:
                        // dur is both the countdown length and the fill divisor, so this makes the
                        // stop last 6 seconds instead of 5.
                        dur++; //TheWorld延長1秒
                        break;
                    case 5:
                        skill6 = true;
                        break;
                    case 6:
                        skill7 = true;
                        break;
                    case 7:
                        jjDmgUp = true;
                        break;
                }
    }

    protected override void JumpAttack()
    {
        if (AttackCD()) return;
        SetTriggerJumpAttack();
    }

    protected override void JumpJump()
    {
        if (AttackCD()) return;
        SetTriggerJumpJump();
        vy = airJumpVelocity;
        curAirJumpTime--;
    }

    protected override void CharSkill()
    {
        // AnimSpell sets ableRoadRoller true and this branch sets it false, so the road roller
        // fires at most once per stop.
        if (theWorldIng && ableRoadRoller && skill6) //TheWorld狀態中 且開啟第六技能 瘋狂鈍器
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpellAir[roadRollerAudio]);
            SetTriggerSpell1();
            ableRoadRoller = false;
            return;
        }
        // One time stop at a time: the spell is not cast again while one runs.
        if (theWorldIng) return;

        // MP is only checked here; the cost is taken in AnimSpell, so if that event does not fire,
        // no MP is spent. With enough MP but airborne, the press is ignored without the MP blink.
        if (playerMP.EnoughMP(spellCost))
        {
            if (!grounded) return;
            if (audioSpell != null)
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[Random.Range(0, audioSpell.Length)]);
            PersistentSingleton<SoundManager>.Instance.PlaySE(theWorld, transform.position);
            SetTriggerSpell();
        }
        else
        {
            playerMP.MpSliderBlink();
        }
    }

    public override void StateIdle()
    {
        lockHorizontalMove = false; //左右移動
        lockTurn = false; //翻轉
        lockJump = false; //跳躍
    }

    private void AnimGround()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(jumpJumpSE, transform.position);
        slamGO = slamPooler.GetPooledGameObject();
        slamGO.transform.position = slamPooler.transform.position;
        // The damage raise is applied to the pooled instance before SetActive, so the slam is
        // active only after its damage is set.
        if (jjDmgUp)
        {
            slamGO.GetComponent<UpdateDamager>().UpdateDmg(30);
        }

        slamGO.SetActive(true);

        // Movement, turning and jumping stay locked until AnimGroundExit or StateIdle clears them.
        lockHorizontalMove = true;
        lockTurn = true;
        lockJump = true;
    }

    private void AnimGroundExit()
    {
        lockHorizontalMove = false; //左右移動
        lockTurn = false; //翻轉
        lockJump = false; //跳躍
    }

    protected override void AnimationSpellEnter()
    {
        CtrlFalse(-1);
    }

    private void AnimSpell1Effect()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(roadRoller, transform.position);
        CameraShake(1, 0.2f);
        gunnerSlam1Effect.Fire(true);
    }

    private void AnimSpell()
    {
        playerMP.CostMP(spellCost);
        theWorldIng = true;
        ableRoadRoller = true;
        TheWorld();
        PersistentSingleton<SoundManager>.Instance.PauseBGM();
        Singleton<TheWorldColorS>.Instance.TheWorld();
        StartCoroutine(SpellTheWorldExit());
    }

    private IEnumerator SpellTheWorldExit()
    {
        ui.SetActive(true);
        var cdValue = dur;
        while (cdValue > 0)
        {
            // The fill runs from 1 toward 0; with dur 5, after 2 seconds cdValue is 3 and the fill
            // shows 0.6.
            fill.fillAmount = cdValue / dur;
            cdValue = Mathf.Max(cdValue - Time.deltaTime, 0);
            yield return null;
        }

        theWorldIng = false;
        TheWorldExit();
        PersistentSingleton<SoundManager>.Instance.PlayBGM1();
        Singleton<TheWorldColorS>.Instance.TheWorldExit();
        // Knives are searched again at exit, so every knife frozen during the stop, including ones
        // thrown after the first, is released; FindObjectsOfType returns only active objects.
        knives = FindObjectsOfType(typeof(DioKnife)) as DioKnife[];
        foreach (var d in knives) d.gameObject.GetComponent<BulletVelocity>().TheWorldExit();
        ui.SetActive(false);
    }

    private void AnimKnife()
    {
        if (theWorldIng)
        {
            gunnerKnife.Fire(isFacingRight);
            // Every active DioKnife gets TheWorld, not only the new one, so earlier knives receive
            // it again on each throw.
            knives = FindObjectsOfType(typeof(DioKnife)) as DioKnife[];
            foreach (var d in knives)
            {
                d.gameObject.GetComponent<BulletVelocity>().TheWorld();
            }
        }
        else
        {
            gunnerKnife.Fire(isFacingRight);
        }
    }

    private void AnimKnifeLock()
    {
        lockHorizontalMove = true; 
        lockTurn = true;
        lockJump = true;
    }

    private void AnimKnifeExit()
    {
        lockHorizontalMove = false; 
        lockTurn = false;
        lockJump = false;
    }
}

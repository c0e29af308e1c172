/*
 * Player character whose upgrades come from eight unlock flags and whose attacks spawn pooled
 * KakyoinEmerald turrets. On the ground, CharSkill spends 100 MP. With unlock 4 and a target from
 * findTargetArea, it runs a combo that calls TheWorld, sets the game timer's Timing to false and
 * sends SupportJos to the target's x. Otherwise it casts the stand spell. In the air, unlock 7
 * allows one performance spell that places a web and art around the camera. Animation events do
 * the spawning and the combo timing.
 */
using System.Collections;
using UnityEngine;

public class Kakyoin : PlayerControl
{
    [Header("Kakyoin")] 
    [SerializeField] private StandHGreen standHGreen;
    [SerializeField] private SimpleObjectPooler pollerEmerald;
    [SerializeField] private SimpleObjectPooler pollerBullet;
    private GameObject go;
    [SerializeField] private GunnerPosition jjArt;
    [SerializeField] private Transform[] JJTransform;
    [SerializeField] private PlayerCD jj1cd;
    private bool josSpt;
    [SerializeField] private AudioClip[] comboAudio;
    [SerializeField] private FindTargetArea findTargetArea;
    private GameObject alertTarget;
    [SerializeField] private SupportJos supportJos;
    /// <summary>
    /// Base 4, raised to 6 by unlock 1. It is applied once, after the loop in Upgrade.
    /// </summary>
    private int mpRegen = 4;
    private readonly int spellCost = 100;
    //空中的重写
    private bool spellAirEnable;
    /// <summary>
    /// Set on the first air spell and never cleared in this class, so each instance gets the air
    /// spell once.
    /// </summary>
    private bool once;
    public GameObject Web;
    public GameObject Artistic;
    public Transform[] spellPoints;
    private Vector2 artisticOffset = new Vector2(9f, 0);
    //表演
    private GameObject cameraGO;
    private Vector2 cameraV2;
    private void Start()
    {
        cameraGO = GameObject.FindGameObjectWithTag("MainCamera");
        if (TempData.GetAvatarKak() == 1)
        {
            SetFloatSkin(1);
        }
    }
    protected override void Upgrade()
    {
        for (int i = 0; i < 8; i++)
        {
            if (TempData.GetKakSkillUnlocked(i) == 1)
            {//增强版
                switch (i)
                {
                    case 0:
                        MaximumHP += 30;
                        break;
                    case 1:
                        mpRegen += 2;
                        break;
                    case 2:
                        standHGreen.Bullet1Enable();
                        break;
                    case 3:
                        playerMP.UpdataMP(100);
                        break;
                    case 4:
                        josSpt = true;
                        break;
                    case 5:
                        standHGreen.BulletMEnable();
                        break;
                    case 6:
                        // Only this unlock initialises jj1cd, which AnimJumpJump asks for a second
                        // emerald.
                        jj1cd.Init();//打开一波CD
                        break;
                    case 7:
                        spellAirEnable = true;
                        break;
                }
            }
        }
        playerMP.SetMpRegen(mpRegen);
    }
    //跳跳补丁
    private void AnimJumpJump()
    {
        // Always summons an emerald at point 0, and a second one at point 1 when jj1cd.Work()
        // returns true.
        SummonEmerald(JJTransform[0].position);
        if (jj1cd.Work())
        {
            SummonEmerald(JJTransform[1].position);
        }
        jjArt.Fire(true);//艺术费
    }
    //法术
    protected override void CharSkill()
    {
        if (grounded)
        {
            if (!playerMP.CostToAttack(spellCost))
            {
                return;
            }
            // The target is looked up after MP is spent, so the 100 MP is paid whichever branch
            // runs.
            alertTarget = findTargetArea.GetTarget();
            if (josSpt && alertTarget!=null)
            {//支援技能的效果
                SetTriggerCombo();
                TheWorld();
                // TheWorld ends after a fixed 7.5 s, independent of the combo animation. The timer
                // turned off on the next line is switched back on by combo audio step 2.
                StartCoroutine(SpellTheWorldExit());
                Singleton<GameTimer>.Instance.Timing(false);
                supportJos.gameObject.SetActive(true);
                supportJos.SetAlertTargetX(alertTarget.transform.position.x);
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
                SetTriggerSpell1();
                playerStand.SetTriggerSpell1(isFacingRight);
            }
        }
        else
        {
            SpellAir();
        }
    }
    private void SpellAir()
    {
        if (!spellAirEnable)
        {
            return;
        }
        if (once)
        {
            return;
        }
        once = true;
        if (audioSpellAir != null)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpellAir[0]);
        }
        SetTriggerSpell();//播放表演动画
    }
    private void AnimSpellAir()
    {
        // Both objects are placed relative to the camera, not the player: the web at the camera
        // position and the art 9 units to its right. Assigning to a Vector2 drops the camera's z,
        // so both spawn at z = 0. Moving spellPoints[0] makes AnimSpellJJ(0) summon an emerald at
        // the camera position.
        cameraV2 = cameraGO.transform.position;
        Instantiate(Web, cameraV2, Quaternion.identity);
        spellPoints[0].position = cameraV2;
        cameraV2 += artisticOffset;
        Instantiate(Artistic, cameraV2, Quaternion.identity);
    }
    private void AnimSpellJJ(int i)
    {
        SummonEmerald(spellPoints[i].position);
    }
    private void SummonEmerald(Vector2 position)
    {
        // Each emerald gets the bullet pool before it is activated. SetPooler only stores a pool
        // when the gun has none, so a reused emerald keeps its first pool.
        go = pollerEmerald.GetPooledGameObject();
        go.transform.position = position;
        go.GetComponent<KakyoinEmerald>().SetPooler(pollerBullet);
        go.SetActive(true);
    }
    private IEnumerator SpellTheWorldExit()
    {
        yield return new WaitForSeconds(7.5f);
        TheWorldExit();
    }
    private void AnimComboAudio(int i)
    {
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(comboAudio[i]);
        // Step 2 sets Timing back to true after the combo set it to false. Step 3 triggers the
        // stand's spell.
        if (i == 2)
        {
            Singleton<GameTimer>.Instance.Timing(true);
        }
        else if(i==3)
        {
            playerStand.SetTriggerSpell1(isFacingRight);
        }
    }
}

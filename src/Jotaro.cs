/*
 * Player character whose extra stats and abilities come from eight unlock flags read in Upgrade.
 * Damageable adds a random dodge once unlock 3 is set. On the ground, CharSkill spends 100 MP on
 * the stand spell. In the air, with unlock 7, it spends 100 MP to call TheWorld for five seconds,
 * shown by a draining bar, after which SpellTheWorldExit reverses TheWorld, the music and the
 * colour effect. AnimSpell shakes the camera when the spell's damager finds a unit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class Jotaro : PlayerControl
{
    [Header("Jotaro")] 
    [SerializeField] private StandStarP standStarP;
    [SerializeField] private GameObject ui;
    [SerializeField] private Image fill;
    private readonly int spellCost = 100;
    [SerializeField] private Damager damager;
    [SerializeField] private AudioClip theWorld;
    private float dur = 5f;
    private bool spell9;
    private bool evasion;
    private float passiveEvasion=.2f;
    private void Start()
    {
        if (TempData.GetAvatarJot() == 1)
        {
            SetFloatSkin(1);
            standStarP.SetSkin();
        }
    }
    /// <summary>
    /// Index i reads TempData flag i, and only a value of 1 applies an effect. The cases stack:
    /// with flags 0 and 2 set, max HP rises by 30 and UpdataMP(100) is called.
    /// </summary>
    protected override void Upgrade()
    {
        for (int i = 0; i < 8; i++)
        {
            if (TempData.GetJotSkillUnlocked(i) == 1)
            {//增强版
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
                        evasion = true;
                        break;
                    case 4:
                        standStarP.MoveAttackFinger();
                        break;
                    case 5:
                        standStarP.JumpJumpUp();
                        break;
                    case 6:
                        standStarP.CriticalStrikeInit();
                        break;
                    case 7:
                        spell9 = true;
                        break;
                }
            }
        }
    }
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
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
            return false;
        }
        if (evasion)
        {
            // Random.value lies in [0, 1], so a value below 0.2 gives about a one-in-five dodge on
            // each hit.
            if (Random.value < passiveEvasion)
            {
                Singleton<FloatImg>.Instance.FloatNumber(transform.position, 5);
                return false;
            }
        }
        return true;
    }
    protected override void CharSkill()
    {
        if (grounded)
        {
            // CostToAttack both gates and pays. The cast stops here when it reports false.
            if (!playerMP.CostToAttack(spellCost))
            {
                return;
            }
            if (audioSpell != null)
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[Random.Range(0, audioSpell.Length)]);
            }
            SetTriggerSpell();
            playerStand.SetTriggerSpell(isFacingRight);
        }
        else
        {
            // The air version needs the index-7 unlock. It is checked before the cost so that no
            // MP is spent when the spell is locked. Its bar is up while a time stop runs, and no
            // second one starts then.
            if (!spell9 || ui.activeSelf)
            {
                return;
            }
            if (!playerMP.CostToAttack(spellCost))
            {
                return;
            }
            if (audioSpellAir != null)
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpellAir[Random.Range(0, audioSpellAir.Length)]);
            }
            PersistentSingleton<SoundManager>.Instance.PlaySE(theWorld, transform.position);
            SetTriggerSpell1();//接住恢复动作
            TheWorld();
            PersistentSingleton<SoundManager>.Instance.PauseBGM();
            Singleton<TheWorldColorS>.Instance.TheWorld();
            // The bar stays active for the whole coroutine, which is what the ui.activeSelf check
            // reads to refuse a second cast.
            StartCoroutine(SpellTheWorldExit());
        }
    }
    private IEnumerator SpellTheWorldExit()
    {
        ui.SetActive(true);
        // Counts five seconds of frame time down. At 60 fps each frame removes about 0.0167, and
        // the fill falls from 1 toward 0. The fill is written before each decrement, and the clamp
        // makes the final value exactly 0, which ends the loop.
        float cdValue = dur;
        while (cdValue > 0)
        {
            fill.fillAmount = cdValue / dur;
            cdValue -= Time.deltaTime;
            cdValue= Mathf.Max(cdValue,0);
            yield return null;
        }
        // Undoes, once the bar is empty, what CharSkill started: TheWorld, the paused music, the
        // colour effect and the bar.
        TheWorldExit();
        PersistentSingleton<SoundManager>.Instance.PlayBGM1();
        Singleton<TheWorldColorS>.Instance.TheWorldExit();
        ui.SetActive(false);
    }
    private void AnimSpell()
    {
        if (damager.GetClosestUnit() != null)
        {
            CameraShake(3f, .2f);
        }
    }
}

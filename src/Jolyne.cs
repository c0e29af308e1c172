/*
 * Jolyne's player logic: Upgrade sets flags and stats, and JumpJump gives one air jump, or two
 * with slot 4, the second making a lightning effect. CharSkill uses the ground spell when grounded
 * and an MP-costing air spell otherwise. With slot 6 and a target from FindTargetArea, the air
 * spell becomes a timed stop that pauses the game timer; AnimComboAudio step 2 resumes the timer,
 * and the stop ends after 7.7 seconds. The camera, cached in Start, places the web and lightning
 * effects.
 */
using UnityEngine;

public class Jolyne : PlayerControl
{
    [Header("Jolyne")] [SerializeField] private StandStoneFree standStoneFree;
    private readonly int spellCost = 100;
    [SerializeField] private AudioClip jumpJumpWet;
    [SerializeField] private GunnerPosition gunnerLightning; //雷擊,在空中觸發效果給玩家跳二段
    private bool skill6;
    [SerializeField] private FindTargetArea findTargetArea;
    private GameObject alertTarget;
    [SerializeField] private AudioClip[] jotJln;
    [SerializeField] private GunnerPosition gunnerJot;
    private bool jotSpt;
    [SerializeField] private GunnerPosition gunnerWeb;
    private GameObject cameraGO;
    private bool spellGroundEnable;
    private bool once;
    [SerializeField] private PlayerCD jj1cd;
    [SerializeField] private GunnerPosition gunnerWeb1;

    private void Start()
    {
        cameraGO = GameObject.FindGameObjectWithTag("MainCamera");
    }

    protected override void Upgrade()
    {
        for (var a = 0; a < 8; a++)
            if (TempData.GetJlnSkillUnlocked(a) == 1)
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
                        standStoneFree.CriticalStrikeInit();
                        break;
                    case 4:
                        skill6 = true;
                        // With skill6 the air jump count is 2, which JumpJump reads to tell the
                        // first air jump from the second.
                        airJumpTimes = 2;
                        break;
                    case 5:
                        jj1cd.Init();
                        break;
                    case 6:
                        jotSpt = true;
                        break;
                    case 7:
                        spellGroundEnable = true;
                        break;
                }
    }

    protected override void JumpJump()
    {
        SetTriggerJumpJump();
        if (skill6)
        {
            // curAirJumpTime is read before the decrement below, so 2 means the first air jump and
            // 1 the second. The second uses a fixed upward speed of 10 instead of airJumpVelocity.
            if (curAirJumpTime == 2)
            {
                vy = airJumpVelocity;
                JumpJumpWeb();
            }
            else if (curAirJumpTime == 1)
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(jumpJumpWet);
                // The lightning starts at Jolyne's x, 7 units below the camera's centre.
                gunnerLightning.transform.position =
                    new Vector2(transform.position.x, cameraGO.transform.position.y - 7);
                gunnerLightning.Fire(true);
                vy = 10;
            }
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(
                audioJumpJump[Random.Range(0, audioJumpJump.Length)]);
            vy = airJumpVelocity;
            JumpJumpWeb();
        }

        curAirJumpTime--;
        if (playerStand != null)
            playerStand.SetTriggerJumpJump(isFacingRight);
    }

    protected override void CharSkill()
    {
        // On the ground the skill always goes to SpellGround, so MP is spent only in the air.
        if (grounded)
        {
            SpellGround();
            return;
        }

        // If CostToAttack returns false, the press does nothing further.
        if (!playerMP.CostToAttack(spellCost)) return;

        alertTarget = findTargetArea.GetTarget();
        if (jotSpt && alertTarget != null)
        {
            SetTriggerCombo();
            TheWorld();
            StartCoroutine(SpellTheWorldExit());
            Singleton<GameTimer>.Instance.Timing(false);
            // The effect appears one unit to the facing side of the target and fires with the
            // opposite facing flag.
            gunnerJot.transform.position = new Vector2(alertTarget.transform.position.x + (isFacingRight?1:-1),
                alertTarget.transform.position.y); //視覺效果做在敵方位置
            gunnerJot.Fire(!isFacingRight);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpellAir[0]);
            SetTriggerSpell();
            if (alertTarget != null)
                CameraShake(3, 0.2f);
            playerStand.SetTriggerSpell(isFacingRight);
        }
    }

    private void SpellGround()
    {
        if (!spellGroundEnable) return;
        // once is set and never cleared in this class, so the ground spell runs at most once per
        // instance.
        if (once) return;
        once = true;
        if (audioSpell != null)
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
        SetTriggerSpell1();
    }

    private void AnimSpell1Web()
    {
        gunnerWeb.transform.position = new Vector2(cameraGO.transform.position.x, cameraGO.transform.position.y);
        gunnerWeb.Fire(true);
    }

    private void JumpJumpWeb()
    {
        // The web effect is skipped whenever jj1cd.Work returns false.
        if (!jj1cd.Work()) return;
        gunnerWeb1.transform.position = new Vector2(transform.position.x, cameraGO.transform.position.y);
        gunnerWeb1.Fire(true);
    }

    private System.Collections.IEnumerator SpellTheWorldExit()
    {
        // The stop ends on this timer alone, however far the combo has progressed.
        yield return new WaitForSeconds(7.7f); //jotaro的TheWorld是7.7秒
        TheWorldExit();
    }

    private void AnimComboAudio(int i)
    {
        // Clips come in pairs, voice at i*2 and sound at i*2+1, so step 2 reads indices 4 and 5
        // and jotJln needs at least six clips; step 2 also resumes the timer that CharSkill
        // paused.
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(jotJln[i * 2]);
        PersistentSingleton<SoundManager>.Instance.PlaySE(jotJln[i * 2 + 1], transform.position);
        if (i == 2)
        {
            playerStand.SetTriggerSpell(isFacingRight);
            CameraShake(3, 0.2f);
            Singleton<GameTimer>.Instance.Timing(true);
        }
    }
}

/*
 * Each frame it finds colliders on the chosen layers inside a box centred on this object and hits
 * each new collider at most once until the ignore list is cleared. A hit deals damage and then
 * runs whichever optional effect components are set. Part-tagged colliders take no direct damage:
 * the lowest armour among hit parts is tracked, and the owning body takes damage minus that armour
 * once per cycle. Any frame with a new hit then runs the MP gain, lifesteal, optional self-death
 * and bullet death steps. ClearIgnoreList starts a new cycle and is called from OnEnable and
 * BulletInit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// Damage 스크립트

public class Damager : MonoBehaviour
{
    // 사이즈
    public Vector2 size;

    // 겹치는 범위
    public LayerMask Layers;

    /// <summary>
    /// Fixed buffer, so at most 10 overlapping colliders are seen per frame.
    /// </summary>
    private readonly Collider2D[] m_OverlapResults = new Collider2D[10];
    private int hitCount = 0;

    // 충돌 필터
    private ContactFilter2D m_ContactFilter;
    // 맞은 부분
    private Collider2D m_LastHit;
    /// <summary>
    /// Every collider hit since the last clear, on any layer in the mask. GetClosestUnit also reads
    /// it.
    /// </summary>
    private List<Collider2D> _ignoredGameObjects = new List<Collider2D>();

    // 공격당할때 당한스크립트에게 줄 파라미터
    public int damage = 1;
    public Transform attacker; // 공격자 타겟

    public bool thenAnimDeath; //공격했을때 스스로 에뉴메이션 죽기 실행여부

    // 데미지 ---------------------------
    [Header("Damage")]
    [SerializeField] private bool UnInvulnerable; // 무적무시
    [SerializeField] private bool UnPlayDamageSE; // 공격소리 끄기
    public PlayerControl.AnimDmg anim;

    // comp -------------------------
    [Header("Comp")]
    [SerializeField] private DamagerDeathInstantiate damagerDeathInstantiate;
    [SerializeField] private BulletUnit bulletUnit;
    [SerializeField] private DamagerColor damagerColor;
    [SerializeField] private DamagerMoveSpeed damagerMoveSpeed;
    [SerializeField] private DamagerStun damagerStun;
    [SerializeField] private DamagerCatch damagerCatch;
    [SerializeField] private DamagerFloatNumber damagerFloatNumber;
    private int floatNumberType;
    [SerializeField] private DamagerBuff damagerBuff;
    [SerializeField] private DamagerHitEffect damagerHitEffect;
    public Buff buff;
    [SerializeField] private DamagerCaught damagerCaught;
    [SerializeField] private DamagerKnockback damagerKnockback;
    [SerializeField] private DamagerLifesteal damagerLifesteal;
    [SerializeField] private DamagerMpToGive damagerMpToGive;
    // ------------------------------

    private PlayerControl playerControl;
    private Unit unit;

    private int aIPartArm;
    private Unit body;
    private bool dmged;
    private GameObject ClosestUnit;
    private float minX;
    /// <summary>
    /// Lowest armour among hit parts. ClearIgnoreList resets it to damage, so only armour below
    /// damage lowers the body hit.
    /// </summary>
    private int minArm = 100;

    private void Awake()
    {
        // The filter is built once here, so changing Layers after Awake has no effect.
        m_ContactFilter.layerMask = Layers;
        m_ContactFilter.useLayerMask = true;
        m_ContactFilter.useTriggers = true;

        if (attacker == null)
        {
            // With no attacker set, this object's own position is used for the Damageable and
            // GetDamage calls.
            attacker = transform;
        }
    }

    private void OnEnable()
    {
        ClearIgnoreList();
    }

    void Update()
    {
        // 겹치는 범위
        Vector2 pointA = new Vector2(transform.position.x - size.x / 2f, transform.position.y + size.y / 2f);
        // pointA is the top-left and pointB the bottom-right corner: size (2,1) at (0,0) gives
        // (-1,0.5) and (1,-0.5).
        Vector2 pointB = new Vector2(transform.position.x + size.x / 2f, transform.position.y - size.y / 2f);

        // 겹치는 Layer 찾기.
        hitCount = Physics2D.OverlapArea(pointA, pointB, m_ContactFilter, m_OverlapResults);
        if (hitCount == 0) return;
        // Compared after the loop to tell whether this frame added any new collider.
        int hitBefore = _ignoredGameObjects.Count;

        for (int i = 0; i < hitCount; i++)
        {
            // 피해자
            m_LastHit = m_OverlapResults[i];

            // 리스트 갱신
            // A collider that was already hit is skipped; later colliders are still checked.
            if (_ignoredGameObjects.Contains(m_LastHit)) continue;
            // The collider is recorded before the layer and Damageable checks, so a collider that
            // is rejected, or that is on a layer other than Player1 or Player2, still counts as a
            // new hit.
            _ignoredGameObjects.Add(m_LastHit);

            // 부딛힌 대상이 플레이어 or 상대 일 때 ------------------
            if (m_LastHit.gameObject.layer == LayerMask.NameToLayer("Player1") || m_LastHit.gameObject.layer == LayerMask.NameToLayer("Player2"))
            {
                // 유닛
                unit = m_LastHit.GetComponent<Unit>();
                // Nothing below runs unless the unit accepts damage from the attacker's position.
                if (unit.Damageable(attacker.position, damage))
                {

                    if (m_LastHit.gameObject.tag == "Part")
                    {
                        AIPart aIPart = m_LastHit.GetComponent<AIPart>();
                        // The body comes from the first part hit in this cycle. Later parts only
                        // add their armour to the minimum.
                        if (body == null) body = aIPart.body;
                        aIPartArm = aIPart.armor;

                        if (aIPartArm < minArm) minArm = aIPartArm;
                    }
                    else
                    {
                        // A zero damage value skips the GetDamage call but still applies the
                        // effects below.
                        if (damage != 0)Damage(unit, damage);
                    }

                    // 대상이 죽지 않았을 때 --------------------------
                    if (unit.CurrentHP > 0)
                    { 
                        // 색
                        if (damagerColor != null)
                        {
                            damagerColor.SetUnitColor(unit);
                        }

                        // 이속
                        if (damagerMoveSpeed != null)
                        {
                            damagerMoveSpeed.SetMoveSpeed(unit);
                        }

                        // 스턴
                        if (damagerStun != null)
                        {
                            damagerStun.SetStun(unit);
                        }

                        // 잡기
                        if (damagerCatch != null)
                        {
                            damagerCatch.SetCatch(true);
                        }

                        // 잡기버프
                        if (damagerBuff != null)
                        {
                            damagerBuff.Fire(m_LastHit.transform);
                        }

                        // 피격 이펙트
                        if (damagerHitEffect != null)
                        {
                            damagerHitEffect.Fire(m_LastHit.transform.position);
                        }

                        // 버프
                        if (buff != null)
                        {
                            buff.StartBuff(unit);
                        }

                        // pc
                        playerControl = m_LastHit.gameObject.GetComponent<PlayerControl>();
                        if (playerControl != null)
                        {

                            // The caught and knockback steps below call CtrlFalse again with their
                            // own durations, after this call.
                            if (damage != 0)playerControl.CtrlFalse(0.3f);




                            // 잡기
                            if (damagerCaught != null)
                            {
                                damagerCaught.SetKinematic(playerControl);
                            }

                            // 넉백
                            if (damagerKnockback != null)
                            {
                                damagerKnockback.SetKnockback(playerControl);
                            }

                            // 당한 애니메이션
                            playerControl.AnimDamage1(anim);
                        }
                    }
                }
            }
            // -------------------------------------- 부딛힌 대상이 플레이어 or 상대 일 때
        }
        // Only a frame that hit something new goes on to the steps below.
        if (_ignoredGameObjects.Count == hitBefore) return;

        // dmged limits the body hit to once per cycle. Parts first hit in a later frame of the
        // same cycle therefore no longer change it.
        if (!dmged)
        {
            if (body != null)
            {
                dmged = true;
                // Example: damage 10 with parts of armour 3 and 6 hit in one frame gives 7. A part
                // with armour 12 leaves minArm at 10, so the body gets 0.
                Damage(body, damage - minArm);

            }
        }

        // 적에게 흡수할 mp 획득
        if (damagerMpToGive != null)
        {
            damagerMpToGive.UpdataMP();
        }

        // 흡혈
        if (damagerLifesteal != null)
        {
            // Lifesteal uses the full damage value, not the body damage after armour.
            damagerLifesteal.Heal(damage);
        }

        if (thenAnimDeath)
        {
            // This needs an Animator and a Rigidbody2D on the same object, fetched on every call.
            GetComponent<Animator>().SetTrigger("Death");
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

            // 죽음 에셋 생성
            if (damagerDeathInstantiate != null) 
            {
                damagerDeathInstantiate.Fire(transform);
            }
        }

        if (bulletUnit != null)
        {
            bulletUnit.Death();
        }
    }

    void Damage(Unit unit, int dmg)
    {
        // 플로우팅 넘버를 사용하는가?
        if (damagerFloatNumber == null)
        {
            floatNumberType = 0;
        }
        else
        {
            // floatNumberType falls back to 0 when no DamagerFloatNumber is set.
            floatNumberType = damagerFloatNumber.type;
        }

        // UnPlayDamageSE is passed inverted, and UnInvulnerable is passed as it is.
        unit.GetDamage(attacker.position, dmg, UnInvulnerable, floatNumberType, true, !UnPlayDamageSE);

    }

    public void ClearIgnoreList()
    {
        _ignoredGameObjects.Clear();

        body = null;

        // Resetting minArm to damage means a cycle with no part below that armour gives the body
        // damage of 0.
        minArm = damage;

        dmged = false;
    }

    public void BulletInit()
    {
        // Re-enables the component and starts a new hit cycle, so a reused bullet can hit the same
        // colliders again.
        enabled = true;

        ClearIgnoreList();
    }

    public GameObject GetClosestUnit() 
    {
        if (_ignoredGameObjects.Count == 0)
        {
            return null;
        }
        // 리스트를 순회하면서 x값이 가장 작은 유닛 찾기
        minX = int.MaxValue;
        for (int i = 0; i < _ignoredGameObjects.Count; i++)
        {
            float _x = _ignoredGameObjects[i].transform.position.x;

            // The strict comparison keeps the earliest entry when two colliders share the smallest
            // x, so the result is the leftmost collider hit.
            if (_x < minX)
            {
                minX = _x;
                ClosestUnit = _ignoredGameObjects[i].gameObject;
            }
        }

        return ClosestUnit;
    }
}

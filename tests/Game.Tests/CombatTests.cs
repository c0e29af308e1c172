/*
 * Drives the combat code through xUnit facts. Each fact spawns a character with Spawn, optionally
 * with unlocked skill keys, and builds hitboxes, pickups or enemies in code. It then advances the
 * simulation with TestKit.Step or TestKit.Seconds and reads the outcome from public members,
 * Animator triggers and private fields fetched by name. Hitbox does not activate its object, so a
 * fact can attach on-hit parts to the Damager and only then call SetActive. Item activates its
 * pickup at once, so the next step's trigger contact hands it to the player.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static CharactersTests;
using static Compose;

/// <summary>MP, hits on a unit with their on-hit parts and guards, buffs and pickups, upgrades, and a time stop received.</summary>
public class CombatTests
{
    /// <summary>
    /// Builds a 40 by 40 Damager that hits only units on one layer, dealing the given damage per
    /// hit.
    /// </summary>
    static GameObject Hitbox(Vector3 at, int layer, int damage)
    {
        GameObject go = Make("Hitbox");
        go.transform.position = at;
        Damager d = go.AddComponent<Damager>();
        d.size = new Vector2(40, 40);
        // Shifting 1 by the layer index gives a mask with just that bit set; layer 9 becomes 512.
        d.Layers = 1 << layer;
        d.damage = damage;
        return go;
    }

    /// <summary>
    /// Drops a trigger pickup of type T exactly where the player stands, so no movement is needed
    /// for it to be collected.
    /// </summary>
    static GameObject Item<T>(GameObject p) where T : PickableItem
    {
        GameObject go = Make("Item");
        go.transform.position = p.transform.position;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        T item = go.AddComponent<T>();
        // A Haste pickup carries its BuffHaste on its own object; without this its buff field is
        // left unset.
        if (item is Haste h) h.buff = go.AddComponent<BuffHaste>();
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Reads a member by name through Compose's Get; used for private state such as control,
    /// moveSpeed and regening.
    /// </summary>
    static T Field<T>(object o, string f) => Get<T>(o, f);

    [Fact]
    public void A_spell_spends_100_MP_is_refused_with_less_and_MP_regenerates_4_a_second_to_the_maximum()
    {
        GameObject p = Spawn(0);
        UISlider bar = Field<UISlider>(p.GetComponent<PlayerMP>(), "mpSlider");
        // The starting MP is below the 100 a spell costs, so the first press must be refused and
        // only blink the bar.
        int mp = MP(p);
        Press("C");
        Assert.True(Trig(bar.gameObject, "Blink"));
        Assert.False(Trig(p, "Spell") || Trig(Stand(p), "Spell"));
        Assert.Equal(mp, MP(p));
        TestKit.Seconds(10);
        // Ten seconds at 4 a second is 40; the lower bound of 36 tolerates up to 4 MP lost to when
        // regeneration starts.
        Assert.InRange(MP(p) - mp, 36, 40);
        // Adding 500 overshoots, yet two seconds later MP reads 200, so the value is held at the
        // maximum.
        p.GetComponent<PlayerMP>().UpdataMP(500);
        TestKit.Seconds(2);
        Assert.Equal(200, MP(p));

        // With 200 MP the press succeeds and takes 100, so the bar's text reads 100 of 200.
        Press("C");
        Assert.Equal(100, MP(p));
        Assert.Equal("100/200", Field<UnityEngine.UI.Text>(bar, "hpNum").text);
        Assert.True(Trig(p, "Spell") && Trig(Stand(p), "Spell"));
        // While casting the player loses control and its body turns kinematic; ending the cast
        // restores both.
        Spell(p, true);
        Assert.False(Field<bool>(p.GetComponent<PlayerControl>(), "control"));
        Assert.Equal(RigidbodyType2D.Kinematic, p.GetComponent<Rigidbody2D>().bodyType);
        Spell(p, false);
        Assert.True(Field<bool>(p.GetComponent<PlayerControl>(), "control"));
        Assert.Equal(RigidbodyType2D.Dynamic, p.GetComponent<Rigidbody2D>().bodyType);
    }

    [Fact]
    public void A_hit_lowers_HP_once_until_cleared_then_1_25s_invulnerability_and_the_on_hit_parts_work()
    {
        GameObject p = Spawn(5);
        PlayerControl pc = p.GetComponent<PlayerControl>();
        AI e = Enemy(p, 3);
        // Lowers the enemy from 1000 to 900, so the lifesteal heal of half the 10 damage shows as
        // 905.
        e.UpdataHP(-100);
        GameObject go = Hitbox(p.transform.position, 9, 10);
        Damager d = go.GetComponent<Damager>();
        // Each on-hit part is wired in by pointing one of the Damager's private fields at its
        // component.
        Set(d, "damagerColor", go.AddComponent<DamagerColor>());
        Set(d.GetComponent<DamagerColor>(), "spriteColor", 1);
        Set(d.GetComponent<DamagerColor>(), "dur", 1f);
        Set(d, "damagerMoveSpeed", go.AddComponent<DamagerMoveSpeed>());
        Set(d.GetComponent<DamagerMoveSpeed>(), "moveSpeedMult", 0.5f);
        Set(d.GetComponent<DamagerMoveSpeed>(), "moveSpeedDur", 1f);
        Set(d, "damagerStun", go.AddComponent<DamagerStun>());
        d.GetComponent<DamagerStun>().SetDur(2);
        Set(d, "damagerCatch", go.AddComponent<DamagerCatch>());
        Set(d, "damagerBuff", go.AddComponent<DamagerBuff>());
        // DamagerBuff instantiates this effect; its copy, Grab(Clone), is later found parented to
        // the player.
        Set(d.GetComponent<DamagerBuff>(), "buffGo", PlayerPrefabs.Effect(PrefabRoot, "Grab"));
        GameObject fx = Child(go, "HitEffect");
        Set(d, "damagerHitEffect", fx.AddComponent<DamagerHitEffect>());
        Set(fx.GetComponent<GunnerPosition>(), "prefab", PlayerPrefabs.Effect(PrefabRoot, "Spark"));
        Set(fx.GetComponent<DamagerHitEffect>(), "gunnerDamagerHitEffect", fx.GetComponent<GunnerPosition>());
        Set(d, "damagerKnockback", go.AddComponent<DamagerKnockback>());
        Set(d.GetComponent<DamagerKnockback>(), "dur", 0.5f);
        Set(d.GetComponent<DamagerKnockback>(), "offset", new Vector2(-1, 0));
        Set(d.GetComponent<DamagerKnockback>(), "knockback", new Vector2(0, 5));
        Set(d, "damagerLifesteal", go.AddComponent<DamagerLifesteal>());
        Set(d.GetComponent<DamagerLifesteal>(), "unit", e);
        Set(d.GetComponent<DamagerLifesteal>(), "lifesteal", 0.5f);
        Set(d, "damagerMpToGive", go.AddComponent<DamagerMpToGive>());
        Set(d.GetComponent<DamagerMpToGive>(), "playerMP", p.GetComponent<PlayerMP>());
        Set(d.GetComponent<DamagerMpToGive>(), "mpToGive", 50);
        // The x is taken before the hit because the knockback offset moves the player one unit
        // left.
        float x = p.transform.position.x;
        int mp = MP(p);
        // Activation comes after every part is wired, so the first overlap in the next step runs
        // all of them.
        go.SetActive(true);
        TestKit.Step();

        // 200 minus the 10 damage.
        Assert.Equal(190, pc.CurrentHP);
        Assert.Equal(905, e.CurrentHP);
        Assert.Equal(mp + 50, MP(p));
        Assert.Equal(new Color32(160, 255, 240, 255), (Color32)p.GetComponent<SpriteRenderer>().color);
        // moveSpeedMult 0.5 on the base speed of 8 gives 4, for the 1 s moveSpeedDur.
        Assert.Equal(4f, Field<float>(pc, "moveSpeed"));
        Assert.True(d.GetComponent<DamagerCatch>().GetCatch());
        Assert.Equal(p.transform, Object.FindObjectsOfType<GameObject>().Single(g => g.name == "Grab(Clone)").transform.parent);
        Assert.Equal(x, Object.FindObjectsOfType<GameObject>().Single(g => g.name == "Spark(Clone)").transform.position.x);
        // The offset (-1, 0) shifts the player exactly one unit; the knockback (0, 5) becomes the
        // body's velocity.
        Assert.Equal(x - 1, p.transform.position.x);
        Assert.Equal(new Vector2(0, 5), p.GetComponent<Rigidbody2D>().velocity);
        Assert.True(Trig(p, "Damage"));

        // Clearing the ignore list lets the Damager hit the same unit again, but the 1.25 s
        // invulnerability still refuses it.
        TestKit.Step(10);
        d.ClearIgnoreList();
        TestKit.Step();
        Assert.Equal(190, pc.CurrentHP);
        // At 1.3 s the 1 s slow and the 1 s tint are both over, so speed is back to 8 and the
        // colour to white.
        TestKit.Seconds(1.3f);
        Assert.Equal(8f, Field<float>(pc, "moveSpeed"));
        Assert.Equal(new Color32(255, 255, 255, 255), (Color32)p.GetComponent<SpriteRenderer>().color);
        Assert.False(Field<bool>(pc, "control")); // the 2 s stun outlasts the knockback's 0.5 s
        // Together with the ten earlier steps this passes the 2 s stun.
        TestKit.Seconds(0.6f);
        Assert.True(Field<bool>(pc, "control"));
        d.ClearIgnoreList();
        TestKit.Step();
        // The invulnerability has ended, so this hit lands: 190 minus 10.
        Assert.Equal(180, pc.CurrentHP);

        // With knockback removed, the caught part alone decides the body's state after the next
        // hit.
        Set(d, "damagerCaught", go.AddComponent<DamagerCaught>());
        Set(d.GetComponent<DamagerCaught>(), "dur", 1f);
        Set(d, "damagerKnockback", null);
        // Waits past the 1.25 s invulnerability left by the previous hit.
        TestKit.Seconds(1.3f);
        d.ClearIgnoreList();
        TestKit.Step();
        Assert.Equal(170, pc.CurrentHP);
        Assert.Equal(RigidbodyType2D.Kinematic, p.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(Vector2.zero, p.GetComponent<Rigidbody2D>().velocity);
        // 1.1 s passes the caught part's 1 s dur.
        TestKit.Seconds(1.1f);
        Assert.Equal(RigidbodyType2D.Dynamic, p.GetComponent<Rigidbody2D>().bodyType);
    }

    [Fact]
    public void A_hitbox_still_on_a_unit_it_hit_hits_one_that_comes_in_after()
    {
        GameObject p = Spawn(5);
        AI first = Enemy(p, 3), second = Enemy(p, 30);
        GameObject go = Hitbox(first.transform.position, 10, 10);
        // A 2 by 2 box keeps the second enemy outside until it is moved onto the first.
        go.GetComponent<Damager>().size = new Vector2(2, 2);
        go.SetActive(true);
        TestKit.Step();
        Assert.Equal(990, first.CurrentHP);
        second.transform.position = first.transform.position;
        TestKit.Step();
        // The first enemy is not hit again, but the newcomer is, so the ignore list is kept per
        // unit.
        Assert.Equal((990, 990), (first.CurrentHP, second.CurrentHP));
    }

    [Fact]
    public void A_part_passes_the_damage_less_its_armour_to_its_body()
    {
        GameObject p = Spawn(5);
        AI body = Enemy(p, 10);
        GameObject go = Make("Part", null, "Part", 10);
        go.transform.position = p.transform.position + new Vector3(1.5f, 0);
        go.AddComponent<BoxCollider2D>();
        AIPart part = go.AddComponent<AIPart>();
        part.MaximumHP = 50;
        part.body = body;
        part.armor = 3;
        go.SetActive(true);
        AttackHits(body, p, "AnimClearIgnoreList", 7);
        // The part's own HP stays at its maximum of 50, so the hit is passed on rather than taken.
        Assert.Equal(50, part.CurrentHP);
    }

    [Fact]
    public void Guards_refuse_hits_evasion_front_guard_flame_guard_and_dodge()
    {
        // A fixed seed makes the evasion rolls repeatable.
        Random.InitState(3);
        GameObject p = Spawn(0, 0, "jotSkillUnlocked3");
        Unit u = p.GetComponent<Unit>();
        for (int i = 0; i < 50; i++) u.Damage(u.transform.position, 1, true, 0, false, false);
        // Between 151 and 199 means some of the fifty 1-point hits were evaded but not all of
        // them.
        Assert.InRange(u.CurrentHP, 151, 199);
        Assert.Contains(Object.FindObjectsOfType<FloatNumber>(), f => Trig(f.gameObject, "miss"));

        p = Spawn(2, 0, "polSkillUnlocked3");
        u = p.GetComponent<Unit>();
        Vector3 front = u.transform.position + Vector3.right, back = u.transform.position + Vector3.left;
        Press("C");
        Assert.True(Trig(Stand(p), "Guard"));
        u.Damage(front, 10, true, 0, false, false);
        Assert.Equal(200, u.CurrentHP);
        u.Damage(front, 15, true, 0, false, false);
        u.Damage(back, 10, true, 0, false, false);
        // The first front hit is absorbed; the next front hit and the back hit land in full: 200 -
        // 15 - 10 = 175.
        Assert.Equal(175, u.CurrentHP);
        TestKit.Seconds(1);
        u.Damage(front, 10, true, 0, false, false);
        Assert.Equal(165, u.CurrentHP);

        p = Spawn(3, 0, "avdSkillUnlocked7");
        u = p.GetComponent<Unit>();
        for (int i = 0; i < 5; i++) u.Damage(front, 10, true, 0, false, false);
        // Only 10 is lost, so four of the five hits are refused.
        Assert.Equal(190, u.CurrentHP);

        p = Spawn(7);
        u = p.GetComponent<Unit>();
        u.Damage(front, 10, true, 0, false, false);
        Assert.Equal(200, u.CurrentHP);
        Assert.Equal(12f, Field<float>(u, "moveSpeed"));
        TestKit.Seconds(2.9f);
        u.Damage(front, 10, true, 0, false, false);
        Assert.Equal(200, u.CurrentHP);
        TestKit.Seconds(0.2f);
        u.Damage(front, 10, true, 0, false, false);
        Assert.Equal(190, u.CurrentHP);
        // A hit at 2.9 s is still refused and one at 3.1 s lands, so the dodge and its speed of 12
        // end between those times.
        Assert.Equal(8f, Field<float>(u, "moveSpeed"));
    }

    [Fact]
    public void Burning_ticks_for_5_5s_haste_lasts_10s_runes_water_refills_and_death_removes_every_buff()
    {
        GameObject p = Spawn(3, 0, "avdSkillUnlocked2");
        PlayerControl pc = p.GetComponent<PlayerControl>();
        AI e = Enemy(p, 2.5f);
        TestKit.Step();
        Assert.Equal(990, e.CurrentHP);
        TestKit.Seconds(3.05f);
        // After the first 10 on contact, ticks take 15 more by 3.05 s.
        Assert.Equal(975, e.CurrentHP);
        TestKit.Seconds(2.5f);
        Assert.Equal(965, e.CurrentHP);
        // By 5.55 s ticks have taken 10 more, and then the burning component and the unit's buff
        // list are both gone.
        Assert.Null(e.GetComponent<BuffBurning>());
        Assert.Empty(e.buffs);

        // Drops HP to 50 so the refill to 200 is visible.
        pc.UpdataHP(-150);
        int mp = MP(p);
        GameObject item = Item<RunesWater>(p);
        TestKit.Step();
        Assert.False(item.activeSelf);
        Assert.Equal(200, pc.CurrentHP);
        Assert.Equal(200, MP(p));

        Item<Haste>(p);
        TestKit.Step(3);
        Assert.NotNull(p.GetComponent<BuffHaste>());
        // Haste doubles move speed from 8 to 16 and raises jump velocity from 20 to 25; a Ghost
        // copy is spawned while it runs.
        Assert.Equal(16f, Field<float>(pc, "moveSpeed"));
        Assert.Equal(25f, Field<float>(pc, "jumpVelocity"));
        Assert.Contains(Object.FindObjectsOfType<GameObject>(), g => g.name == "Ghost(Clone)");
        TestKit.Seconds(10);
        Assert.Null(p.GetComponent<BuffHaste>());
        Assert.Equal(8f, Field<float>(pc, "moveSpeed"));
        Assert.Equal(20f, Field<float>(pc, "jumpVelocity"));

        Item<Haste>(p);
        TestKit.Step();
        Field<Buff>(Stand(p).GetComponent<StandMRed>(), "attackBuff").StartBuff(pc);
        Assert.Equal(2, pc.buffs.Count);
        // Death must strip both buffs and restore the base speed of 8.
        pc.UpdataHPdeath();
        TestKit.Step();
        Assert.Null(p.GetComponent<BuffHaste>());
        Assert.Null(p.GetComponent<BuffBurning>());
        Assert.Equal(8f, Field<float>(pc, "moveSpeed"));
    }

    [Fact]
    public void Bought_slots_0_and_4_change_the_spawned_character()
    {
        GameObject p = Spawn(0, 0, "jotSkillUnlocked0", "jotSkillUnlocked4");
        // Slots 0 and 4 raise maximum and current HP from 200 to 230 and set the stand's finger
        // parameter to 1.
        Assert.Equal(230, p.GetComponent<Unit>().MaximumHP);
        Assert.Equal(230, p.GetComponent<Unit>().CurrentHP);
        Assert.Equal(1, Stand(p).GetComponent<Animator>().GetFloat("finger"));
    }

    [Fact]
    public void An_AI_time_stop_freezes_the_player_for_its_duration_then_gives_control_back()
    {
        GameObject p = Spawn(0);
        AI e = Enemy(p, 5);
        // PlayerBeTheWorld is non-public, so reflection invokes it with a 2 s duration.
        typeof(AI).GetMethod("PlayerBeTheWorld", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(e, new object[] { 2f });
        PlayerControl pc = p.GetComponent<PlayerControl>();
        Assert.False(Field<bool>(pc, "control"));
        Assert.Equal(RigidbodyType2D.Kinematic, p.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(0, p.GetComponent<Animator>().speed);
        Assert.False(Field<bool>(p.GetComponent<PlayerMP>(), "regening"));
        float x = p.transform.position.x;
        // Input is held to the right during the stop, so the unchanged x shows the freeze rather
        // than idleness.
        Input.SetAxis("Horizontal", 1);
        TestKit.Seconds(1.9f);
        Assert.Equal(x, p.transform.position.x);
        TestKit.Seconds(0.2f);
        Assert.True(Field<bool>(pc, "control") && p.GetComponent<Animator>().speed == 1);
        Assert.Equal(RigidbodyType2D.Dynamic, p.GetComponent<Rigidbody2D>().bodyType);
        Assert.True(Field<bool>(p.GetComponent<PlayerMP>(), "regening"));
        TestKit.Step(2);
        // Once control is back, the held input moves the player right within two steps.
        Assert.True(p.transform.position.x > x);
    }
}

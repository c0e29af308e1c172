using UnityEngine;
using Xunit;
using static BossKit;
using static Compose;

/// <summary>Boss fights, part 3 (issue 9): each boss woken as the game does, played through its actions, phases and death.</summary>
public class BossesPart3Tests
{
    static GameObject P;

    /// <summary>The level with its player, and a boss of T at a position; its sound arrays sized.</summary>
    static T Fight<T>(float x, float speed, params string[] clips) where T : AI
    {
        P = TestKit.Level();
        // The player's attack hitboxes are switched on by its attack clips; it stands still here.
        foreach (Damager d in P.GetComponentsInChildren<Damager>()) d.enabled = false;
        T b = Boss<T>(typeof(T).Name, new Vector2(x, P.transform.position.y));
        Set(b, "moveSpeed", speed);
        foreach (string c in clips) Set(b, c, Blank<AudioClip>(c, 6));
        return b;
    }

    static int Hp() { return P.GetComponent<Unit>().CurrentHP; }
    static void Hit(AI ai, int dmg) { ai.Damage(P.transform.position, dmg, false, 0, false, false); }
    static void At(Component c, float x, float y) { Assert.True(Near(c, x, y, 0.5f), c.name + " at " + (Vector2)c.transform.position); }
    static string BossSe() { return Get<AudioSource>(SoundManager.Instance, "AudioSourceBoss").clip.name; }
    /// <summary>n route points from (x0, y), 3 apart on x.</summary>
    static Transform[] Line(int n, float x0, float y)
    {
        Vector2[] v = new Vector2[n];
        for (int i = 0; i < n; i++) v[i] = new Vector2(x0 + 3 * i, y);
        return Points(v);
    }
    static void Run(float s) { TestKit.Seconds(s); }
    static void Anim(Component c, string e, object arg = null) { TestKit.Call(c.gameObject, e, arg); }

    [Fact]
    public void AIMariah()
    {
        AIMariah m = Fight<AIMariah>(25, 8, "bossSE");
        Set(m, "gunnerAttack", Gun<GunnerVelocity>(m.gameObject, "Attack", Bullet("MarShot")));
        GameObject trap = Effect("Trap");
        trap.AddComponent<BoxCollider2D>().isTrigger = true;
        Set(trap.AddComponent<AIMariahTrap>(), "anim", trap.AddComponent<Animator>());
        Set(m, "gunnerTrap", Gun<GunnerPosition>(m.gameObject, "Trap", trap));
        AIMariahCanned can = Minion<AIMariahCanned>("Canned", 10);
        Set(can, "damager", Hitbox(can.gameObject, "Hit", 10));
        Set(m, "gunnerCanned", Gun<GunnerPosition>(m.gameObject, "Canned", can.gameObject));
        AIMariahElecn el = Minion<AIMariahElecn>("Elecn", 5, true);
        Set(el, "gunnerFire", Gun<GunnerVelocity>(el.gameObject, "Fire", Bullet("ElecShot")));
        Set(m, "aIMariahElecn", el.gameObject);
        Set(m, "jumpJumpV2", Points(new Vector2(5, 3))[0]);
        Set(m, "gunnerSpell", Gun<GunnerVelocity>(m.gameObject, "Spell", Bullet("MarSpell")));
        m.gameObject.SetActive(true);
        VictoryOn(m);
        Intro(m, P);
        Assert.True(Trig(m, "Intro") && m.DecAction && !m.sleep);
        GameObject sw = Make("Switch"); // a pickup that hangs a buff on the player
        sw.transform.position = P.transform.position;
        sw.AddComponent<BoxCollider2D>().isTrigger = true;
        Set(sw.AddComponent<AIMariahSwitch>(), "buffGo", Effect("Magnet"));
        sw.SetActive(true);
        Run(0.1f);
        Assert.True(sw == null && Live("Magnet")[0].transform.parent == P.transform);

        Decide(m); // 0: hop back and up, then down again
        Run(2);
        At(m, 29, P.transform.position.y);
        Assert.True(Trig(m, "Ground"));
        Anim(m, "AnimAttackFire");
        GameObject shot = Live("MarShot")[0];
        Assert.True(shot.GetComponent<Rigidbody2D>().velocity.x < 0);
        int hp = Hp();
        Run(3.5f);
        Assert.True(Hp() < hp && !shot.activeSelf);

        Decide(m); // 1: a trap on the floor, set off by the player
        Anim(m, "AnimMoveAttack");
        GameObject t = Live("Trap")[0];
        P.transform.position = t.transform.position;
        Run(0.1f);
        Assert.True(Trig(t.GetComponent<AIMariahTrap>(), "Fire"));
        P.transform.position = new Vector2(0, 0.8f);

        Decide(m); // 2: run to the corner (29, 4), up to (27, 13), jump to (21.5, 10), throw a can
        Run(4);
        At(m, 21.5f, 10);
        Assert.True(Trig(m, "JumpAttack"));
        Anim(m, "AnimJumpAttack");
        AIMariahCanned c = Live("Canned")[0].GetComponent<AIMariahCanned>();
        Assert.True(c.DecAction && !c.sleep);
        Anim(m, "AnimJumpAttackExit");
        Run(1);
        At(m, 19.5f, 4);
        hp = Hp();
        Run(3.5f);
        Assert.True(Hp() < hp);
        Hit(c, 10);
        Assert.False(Get<Damager>(c, "damager").enabled);

        m.CurrentHP = 690; // phase 1: an Elecn while none is alive
        Decide(m);
        Assert.True(Trig(m, "JumpJump"));
        Anim(m, "AnimJumpJumpSummon");
        AIMariahElecn e = Live("Elecn")[0].GetComponent<AIMariahElecn>();
        At(e, 5, 3);
        Decide(e); // it rises 5 first, then goes over the player and fires
        Run(2);
        Decide(e);
        Run(2);
        At(e, 0, 8);
        Assert.True(Trig(e, "Attack"));
        Anim(e, "AnimFire");
        Assert.NotEmpty(Live("ElecShot"));

        m.CurrentHP = 390; // phase 2: spell on a 25 s cooldown, aimed shots
        Decide(m);
        Assert.True(Trig(m, "Spell"));
        Assert.Equal((5, "PetShop1"), (Get<GunnerVelocity>(m, "gunnerAttack").raycastAccurate, Bgm()));
        Anim(m, "AnimSpellFire");
        Assert.NotEmpty(Live("MarSpell"));

        Hit(m, 390);
        Assert.True(Trig(m, "Death") && Won());
        Run(0.1f);
        Assert.True(e == null);
    }

    [Fact]
    public void AIMeng()
    {
        AIMeng m = Fight<AIMeng>(25, 8, "bossAction");
        AIMengAttackHeart h = Minion<AIMengAttackHeart>("Heart", 5);
        Set(h, "gunnerVelocity", Gun<GunnerVelocity>(h.gameObject, "Gun", Bullet("HeartShot")));
        Set(m, "attackHeart", new[] { h.gameObject, h.gameObject });
        Set(m, "attackPoint", Points(new Vector2(20, 3), new Vector2(18, 3), new Vector2(22, 3)));
        Set(m, "stave", Child(m.gameObject, "Stave").AddComponent<Animator>());
        GameObject staff = Make("Staff");
        staff.AddComponent<Animator>();
        Set(m, "staffSpriteRenderer", staff.AddComponent<SpriteRenderer>());
        Set(m, "staff", Blank<Sprite>("staff", 13));
        Set(m, "gunnerBox", Gun<GunnerVelocity>(m.gameObject, "Box", Bullet("Box")));
        Set(m, "gunnerCoin", Gun<GunnerVelocity>(m.gameObject, "Coin", Bullet("MengCoin")));
        m.gameObject.SetActive(true);
        VictoryOn(m);
        Intro(m, P);
        Assert.Equal("Roundabout", Bgm());

        Decide(m); // three attacks: a heart turret at attackPoint[0], reused
        Anim(m, "AnimAttackFire");
        AIMengAttackHeart heart = Live("Heart")[0].GetComponent<AIMengAttackHeart>();
        At(heart, 20, 3);
        Assert.True(heart.DecAction);
        Anim(heart, "AnimFireCircle");
        Live("HeartShot")[0].name = "FirstShot(Clone)";
        Anim(heart, "AnimFireCircle");
        Assert.Equal(30, Get<GunnerVelocity>(heart, "gunnerVelocity").shootAngle);
        // the ring turns round the direction to the player: 90, then 30 degrees off it
        Vector2 a = Live("FirstShot")[0].GetComponent<Rigidbody2D>().velocity, b = Live("HeartShot")[0].GetComponent<Rigidbody2D>().velocity;
        Assert.InRange((Mathf.Atan2(a.y, a.x) - Mathf.Atan2(b.y, b.x)) * Mathf.Rad2Deg, 59.5f, 60.5f);
        Anim(heart, "AnimExit");
        Assert.False(heart.gameObject.activeSelf);
        Decide(m);
        Anim(m, "AnimAttackFire");
        Assert.True(heart.gameObject.activeSelf);
        Decide(m); // the third starts phase 1 and the staff shown every 6 s
        Assert.Equal(("staff0", "on"), (staff.GetComponent<SpriteRenderer>().sprite.name, Trig(staff.transform, "on") ? "on" : ""));
        At(staff.transform, 5, 8);
        Run(6.1f);
        Assert.Equal("staff1", staff.GetComponent<SpriteRenderer>().sprite.name);
        At(staff.transform, 20, 8);

        Decide(m); // phase 1 opens with the stave move attack, then the box thrown at the player
        Anim(m, "AnimMoveAttack");
        Assert.True(Trig(Get<Animator>(m, "stave"), "on"));
        Decide(m);
        Assert.True(Trig(m, "JumpAttack"));
        Anim(m, "AnimFlyOut");
        At(m, 30, 20);
        Anim(m, "AnimJumpAttack");
        Assert.True(Live("Box")[0].GetComponent<Rigidbody2D>().velocity.y < 0);

        Hit(m, 25); // one coin per 10 damage, the rest kept
        Assert.Equal((975, 5), (m.CurrentHP, Get<int>(m, "getDmg")));
        Assert.NotEmpty(Live("MengCoin"));
        Hit(m, 975);
        Assert.True(Trig(m, "Death") && Won());
    }

    [Fact]
    public void AINDoul()
    {
        AINDoul n = Fight<AINDoul>(25, 1, "bossSE", "bossAction");
        GameObject shot = Bullet("NShot");
        Set(n, "gunnerAttack", Gun<GunnerVelocity>(n.gameObject, "Attack", shot));
        Set(n, "gunnerMoveAttack", Gun<GunnerVelocity>(n.gameObject, "MoveAttack", shot));
        Set(n, "gunnerJumpAttack", new[] { Gun<GunnerVelocity>(n.gameObject, "Jump0", shot), Gun<GunnerVelocity>(n.gameObject, "Jump1", Bullet("NJump")) });
        Set(n, "spellArt", Effect("NArt"));
        Set(n, "gunnerSpell", new[] { Gun<GunnerVelocity>(n.gameObject, "Spell0", shot), Gun<GunnerVelocity>(n.gameObject, "Spell1", shot) });
        n.gameObject.SetActive(true);
        VictoryOn(n);
        Intro(n, P);
        Assert.True(Trig(n, "Intro") && n.DecAction);

        Decide(n); // shots from 25 right and, with the player within 70, 20 left of the player
        Assert.True(Trig(n, "Attack"));
        At(Get<GunnerVelocity>(n, "gunnerAttack"), -20, 0.8f);
        int hp = Hp();
        Run(2.6f);
        Assert.True(Hp() < hp);
        Decide(n); // gunner placed 13 right of the player, 2 lower; the clip fires it
        At(Get<GunnerVelocity>(n, "gunnerMoveAttack"), 13, -1.2f);
        Anim(n, "AnimMoveAttackFire");
        Assert.True(Live("NShot")[0].GetComponent<Rigidbody2D>().velocity.x < 0);
        Decide(n);
        Assert.True(Trig(n, "JumpAttack"));
        Anim(n, "AnimJumpAttack");
        At(Get<GunnerVelocity[]>(n, "gunnerJumpAttack")[0], 25, 0.8f);
        Anim(n, "AnimJumpAttack1"); // state 1: the second shot from 25 left of the player, firing right at them
        At(Get<GunnerVelocity[]>(n, "gunnerJumpAttack")[1], -25, 0.8f);
        Assert.True(Live("NJump")[0].GetComponent<Rigidbody2D>().velocity.x > 0);

        P.transform.position = new Vector2(22, 0.8f); // within 5: the spell, then a 10 s cooldown
        Decide(n);
        Assert.True(Trig(n, "Spell"));
        Anim(n, "AnimSpellArt");
        Assert.NotEmpty(Live("NArt"));
        Decide(n);
        Assert.Equal(0, Get<int>(n, "actionSelect"));

        Hit(n, 1000);
        Assert.True(Trig(n, "Death") && Won());
    }

    [Fact]
    public void AIPetShop()
    {
        AIPetShop b = Fight<AIPetShop>(25, 20, "bossSE", "bossAction");
        b.intro1 = Points(new Vector2(25, 5), new Vector2(12.5f, 5), new Vector2(30, 5));
        b.map1 = Effect("Map1");
        b.map1Transform = b.intro1[1];
        b.attackArt = Effect("PetArt");
        Set(b, "gunnerAttack", Gun<GunnerVelocity>(b.gameObject, "Attack", Bullet("PetShot")));
        Set(b, "gunnerEffect", Gun<GunnerPosition>(b.gameObject, "Effect", Effect("PetFx")));
        Set(b, "gunnerBullet", Gun<GunnerVelocity>(b.gameObject, "Bullet", Bullet("PetBullet")));
        b.moveAttack = Points(new Vector2(30, 8), new Vector2(20, 8), new Vector2(-5, 8), new Vector2(-5, 8), new Vector2(10, 8), new Vector2(30, 8));
        b.moveAttackShootPoint = Points(new Vector2(11, 7));
        b.gameObject.SetActive(true);
        VictoryOn(b);
        Intro(b, P); // wakes itself, flies to the centre and back, then idles
        Run(2);
        At(b, 25, 5);
        Assert.True(Trig(b, "Idle") && b.DecAction);

        Decide(b); // 0: in at (30, 5), out to (-4, 18), then the shot at the player
        Run(2.5f);
        At(b, -4, 18);
        Assert.True(Trig(b, "Attack"));
        Anim(b, "AnimAttack");
        Assert.NotEmpty(Live("PetArt"));
        Assert.True(Live("PetShot")[0].GetComponent<Rigidbody2D>().velocity.y < 0);

        Decide(b); // 1: player left of the centre, so points 3-5: (-5, 8) to (10, 8), fire, leave at (30, 8)
        Run(1);
        At(b, 10, 8);
        Assert.True(Trig(b, "MoveAttack"));
        Anim(b, "AnimMoveAttack", 0);
        At(Live("PetFx")[0].transform, 11, 7);
        Anim(b, "AnimMoveAttackFire", 0);
        Assert.NotEmpty(Live("PetBullet"));
        Anim(b, "AnimMoveAttackExit");
        Run(2);
        At(b, 30, 8);

        b.CurrentHP = 500; // at half HP: music, walk to the centre, Intro1, the phase-1 map
        Decide(b);
        Assert.Equal("PetShop1", Bgm());
        Run(1);
        At(b, 12.5f, 5);
        Assert.True(Trig(b, "Intro1"));
        Anim(b, "AnimIntro1");
        At(Live("Map1")[0].transform, 12.5f, 5);
        Run(1);
        At(b, 30, 5);

        Hit(b, 500);
        Assert.True(Trig(b, "Death") && Won());
    }

    [Fact]
    public void AIPolnareff()
    {
        AIPolnareff b = Fight<AIPolnareff>(25, 10, "bossSE");
        Set(b, "damagerAttack", Hitbox(b.gameObject, "Attack", 10));
        Set(b, "gunnerDash", Gun<GunnerPosition>(b.gameObject, "Dash", Effect("PolDash")));
        Set(b, "gunnerSpell", Gun<GunnerVelocity>(b.gameObject, "Spell", Bullet("PolSpell")));
        b.gameObject.SetActive(true);
        VictoryOn(b);
        P.transform.position = new Vector2(12, 0.8f);
        Intro(b, P);

        Decide(b); // 1: shielded dash that ends on reaching the player, then Roll
        Assert.True(Trig(b, "MoveAttack"));
        Hit(b, 10);
        Assert.Equal(1000, b.CurrentHP);
        Anim(b, "AnimMoveAttack");
        Assert.NotEmpty(Live("PolDash"));
        Run(1.5f);
        At(b, 12, 0.8f);
        Assert.True(Trig(b, "Roll"));
        Hit(b, 10);
        Assert.Equal(990, b.CurrentHP);
        P.transform.position = new Vector2(16, 0.8f);
        Decide(b); // 2: jump at the player, dash 8, hop down
        Run(3);
        At(b, 24, 0.8f);
        P.transform.position = new Vector2(22, 0.8f);
        Decide(b); // within 3.5: the close attack, once per 2 s
        Assert.True(Trig(b, "Attack"));

        b.CurrentHP = 490; // half HP: the spell once, up to (35, 12), over to (28, 24), down at (28, 4)
        Decide(b);
        Assert.True(Trig(b, "Spell"));
        Anim(b, "AnimSpell_0");
        Run(2);
        At(b, 28, 24);
        Assert.True(Trig(b, "Spell1"));
        Anim(b, "AnimSpellFire", 20);
        At(Live("PolSpell")[0].transform, 28, 24);
        Anim(b, "AnimSpell_1");
        At(b, 28, 4);
        Assert.False(Won());

        Hit(b, 490);
        At(b, 28, 0.8f);
        Assert.True(Trig(b, "Death") && Won());
    }

    [Fact]
    public void AIRedHot()
    {
        AIRedHot b = Fight<AIRedHot>(25, 10, "bossSE", "bossAttack", "bossJumpJump", "bossAction");
        b.isFacingRight = false;
        b.attackTimer = new float[2];
        b.attackSpeed = new float[] { 20, 20 };
        Set(b, "elec", Effect("Elec"));
        Set(b, "elecP", Points(new Vector2(5, 5), new Vector2(20, 5)));
        b.jumpJumpArt = Effect("RedArt");
        b.spellPoint = Points(new Vector2(0, 10), new Vector2(10, 10), new Vector2(20, 10), new Vector2(25, 10), new Vector2(15, 10), new Vector2(5, 10));
        b.jumpAttackBullet = Effect("RedSlam");
        Set(b, "dashDamager", Hitbox(b.gameObject, "Dash", 10));
        b.gameObject.SetActive(true);
        VictoryOn(b);
        P.transform.position = new Vector2(12, 0.8f);
        Intro(b, P);

        Decide(b); // phase 0: speed up 3 ahead, dash to the player, slide 5 on, turn round
        Run(3);
        At(b, 7, 0.8f);
        Assert.True(b.isFacingRight && Trig(b, "Idle"));

        b.CurrentHP = 790; // phase 1: music, Intro1, then the jump-jump from under the player
        Decide(b);
        Assert.Equal("RedHot1", Bgm());
        Assert.True(Trig(b, "Intro1") && Trig(b, "JumpJump"));
        Anim(b, "AnimJumpJump");
        At(Live("RedArt")[0].transform, 12, 0.8f);
        At(b, 12, -5.2f);
        Run(1);
        At(b, 12, 0.8f);

        b.CurrentHP = 390; // phase 2: two elecs, then the spell: three points, a slam on the player
        Decide(b);
        Assert.Equal("RedHot2", Bgm());
        At(Live("Elec")[0].transform, 5, 5);
        Assert.True(Trig(b, "Spell"));
        Anim(b, "AnimSpell");
        Run(3);
        Assert.True(Trig(b, "Idle"));
        At(Live("RedSlam")[0].transform, 12, 0.8f);

        Hit(b, 390);
        Assert.True(Trig(b, "Death") && Won());
    }

    [Fact]
    public void AIRockman()
    {
        AIRockman b = Fight<AIRockman>(25, 8, "bossSE");
        b.isFacingRight = false;
        b.transform.position = new Vector2(25, 12.8f);
        foreach (string s in new[] { "part1", "part2", "item" }) Set(b, s, Child(b.gameObject, s).AddComponent<SpriteRenderer>());
        Set(b, "items", Blank<Sprite>("item", 5));
        foreach (string g in new[] { "gunnerBullet", "gunnerBullet1", "gunnerKak", "gunnerDeath" })
            Set(b, g, Gun<GunnerVelocity>(b.gameObject, g, Bullet(g)));
        Set(b, "gunnerDash", Gun<GunnerPosition>(b.gameObject, "Dash", Effect("RockDash")));
        b.gameObject.SetActive(true);
        VictoryOn(b);
        P.transform.position = new Vector2(12, 0.8f);
        Intro(b, P);
        Anim(b, "AnimIntroEnter"); // the intro clip: slides 12 down, then Intro1
        Run(1);
        At(b, 25, 0.8f);
        Assert.True(Trig(b, "Intro1"));

        Decide(b); // phase 0: the buster from afar, then a walk 8 on
        Assert.True(Trig(b, "Attack"));
        Anim(b, "AnimAttackFire");
        Assert.True(Live("gunnerBullet")[0].GetComponent<Rigidbody2D>().velocity.x < 0);
        Decide(b);
        Run(1.5f);
        At(b, 17, 0.8f);

        b.CurrentHP = 740; // phase 1: an attack, then 4: flicker, walk 4, dash 6 and fire
        Decide(b);
        Decide(b);
        Run(2);
        At(b, 7, 0.8f);
        Assert.NotEmpty(Live("RockDash"));
        Assert.True(Trig(b, "MoveAttack"));
        Anim(b, "AnimMoveAttackFire");
        Assert.NotEmpty(Live("gunnerBullet1"));

        b.CurrentHP = 490; // phase 2: the spell stops time for the player and heals to full
        Decide(b);
        Assert.True(Trig(b, "Spell"));
        Anim(b, "AnimSpellSE", 3);
        Assert.Equal(0, P.GetComponent<Animator>().speed);
        Anim(b, "AnimSpellSE", 4);
        Assert.Equal(1000, b.CurrentHP);
        Anim(b, "AnimAttackFire"); // phase 3 fires the kak bullet
        Assert.NotEmpty(Live("gunnerKak"));

        Hit(b, 1000);
        Anim(b, "AnimDeathFire");
        Assert.NotEmpty(Live("gunnerDeath"));
        Assert.True(Trig(b, "Death") && Won());
    }

    [Fact]
    public void AIRui()
    {
        AIRui b = Fight<AIRui>(25, 8);
        b.isFacingRight = false;
        GameObject web = Bullet("Web"), air = Bullet("AirWeb");
        Set(b, "gunnerAttack", new[] { Gun<GunnerVelocity>(b.gameObject, "A0", web), Gun<GunnerVelocity>(b.gameObject, "A1", web) });
        Set(b, "gunnerAttackAir", new[] { Gun<GunnerVelocity>(b.gameObject, "Air0", air), Gun<GunnerVelocity>(b.gameObject, "Air1", air) });
        b.gameObject.SetActive(true);
        VictoryOn(b);
        Intro(b, P);

        Decide(b); // far: threads shot from where it stands
        Assert.True(Trig(b, "Attack"));
        Anim(b, "AnimAttackFire");
        int hp = Hp();
        Run(3);
        Assert.True(Hp() < hp);

        b.CurrentHP = 890; // phase 1 (the second gunners); near: jump back, three aimed air volleys, drop
        P.transform.position = new Vector2(23, 0.8f);
        Decide(b);
        Run(1);
        At(b, 29, 4.8f);
        Assert.True(Trig(b, "Attack1"));
        Anim(b, "AnimAttackAirFire");
        Assert.True(Live("AirWeb")[0].GetComponent<Rigidbody2D>().velocity.y < 0);
        for (int i = 0; i < 3; i++)
        {
            Anim(b, "AnimAttackAirMove");
            Run(1);
        }
        Run(1);
        At(b, 45, 0.8f);
        Assert.True(Trig(b, "Idle"));

        Hit(b, 890); // runs off 10 right of its start and is gone
        Assert.True(Trig(b, "Death") && Won());
        Run(1);
        Assert.True(b == null);
    }

    [Fact]
    public void AISabito()
    {
        AISabito b = Fight<AISabito>(25, 8, "bossSE", "guardSE");
        b.isFacingRight = false;
        b.transform.position = new Vector2(25, 3.8f);
        b.attackEffect = Gun<GunnerPosition>(b.gameObject, "Effect", Effect("SabSlash"));
        b.guardEffect = Gun<GunnerPosition>(b.gameObject, "Guard", Effect("SabGuard"));
        b.shake = Child(b.gameObject, "Shake").AddComponent<Animator>();
        b.stone = Child(b.gameObject, "Stone").AddComponent<Animator>();
        Set(b, "damagerMoveAttack", b.gameObject.AddComponent<DamagerKnockback>());
        b.spellPoint = Points(new Vector2(20, 10), new Vector2(16, 3), new Vector2(12, 3), new Vector2(8, 3), new Vector2(6, 3),
            new Vector2(8, 8), new Vector2(12, 8), new Vector2(16, 8), new Vector2(20, 8), new Vector2(22, 0.8f));
        b.gameObject.SetActive(true);
        VictoryOn(b);
        P.transform.position = new Vector2(12, 0.8f);
        Intro(b, P); // after 2 s: a jump in, down to the ground, which becomes its start
        Run(3);
        At(b, 22, 0.8f);
        Assert.True(Trig(b, "Ground") && b.DecAction);

        Decide(b); // 0: a second later the slash and a guarded lunge
        Run(1.1f);
        Assert.True(Trig(b, "Attack1"));
        Assert.NotEmpty(Live("SabSlash"));
        Hit(b, 20); // a heavy hit from the front is guarded and countered
        Assert.Equal(1000, b.CurrentHP);
        Assert.True(Trig(b, "Attack3") && Trig(b.shake, "Shake"));
        Assert.NotEmpty(Live("SabGuard"));

        b.CurrentHP = 940; // under 95%: phase 1 line; 1: a jump half-way, a dive onto the player
        Decide(b);
        Assert.Equal(1, Get<int>(b, "currentState"));
        Run(2.5f);
        Assert.True(Trig(b, "JumpAttack2"));
        P.transform.position = new Vector2(6, 0.8f);
        Decide(b); // 0 again: the lunge passes the player, backs off, waits 0.5 s to lunge again
        Run(2);
        Assert.True(Trig(b, "Attack4"));
        Hit(b, 940); // killed during that wait: no second lunge
        Run(0.6f);
        Assert.False(Trig(b, "Attack1"));
        Assert.True(Trig(b, "Death") && Trig(b.stone, "Death") && Won());
    }

    [Fact]
    public void AIStrength()
    {
        AIStrength b = Fight<AIStrength>(25, 8, "bossSE");
        Damager body = Hitbox(b.gameObject, "Body", 10);
        Set(b, "damager", body);
        Set(b, "dashDamager", body.gameObject.AddComponent<DamagerKnockback>());
        b.midPoint = Points(new Vector2(12.5f, 0))[0];
        b.jumpJumpGO = new[] { Effect("Warning"), Effect("Ape") };
        b.summons = Make("Summons");
        b.summons.SetActive(true);
        Set(b, "jumpAttackP", Points(new Vector2(20, 5), new Vector2(15, 5)));
        Set(b, "aiStrengthBullet", Effect("Fan").AddComponent<AIStrengthFan>().gameObject);
        AIStrengthHanger h = Boss<AIStrengthHanger>("Hanger", new Vector2(20, 6), 50);
        h.attackTimer = new float[1];
        h.attackSpeed = new float[] { 5 };
        Set(h, "moveSpeed", 8f);
        h.gameObject.SetActive(true);
        b.hanger = h;
        b.gameObject.SetActive(true);
        VictoryOn(b);
        P.transform.position = new Vector2(12, 0.8f);
        Intro(b, P);

        Decide(b); // 0: up and forward, then a dive onto the player
        Run(2);
        At(b, 12, 0.8f);
        Assert.True(Trig(b, "Ground"));
        Decide(b);
        Assert.True(Trig(b, "MoveAttack"));
        Decide(b); // 2: the fan flies to (15, 5), then sweeps 50 toward the player and folds
        Anim(b, "AnimJumpAttackSummon");
        AIStrengthFan fan = Live("Fan")[0].GetComponent<AIStrengthFan>();
        Assert.True(fan.transform.parent == b.summons.transform);
        Run(0.4f);
        At(fan, 15, 5);
        Run(4.5f);
        Assert.False(fan.gameObject.activeSelf);
        Decide(b); // 3: a warning under the player, then the summon there
        Anim(b, "AnimJumpJumpWarning");
        Anim(b, "AnimJumpJumpSummon");
        At(Live("Ape")[0].transform, 12, 0.8f);

        b.CurrentHP = 490; // half HP: the spell wakes the hanger, which attacks, then follows the player
        Decide(b);
        Assert.True(Trig(b, "Spell"));
        Anim(b, "AnimSpell");
        Decide(h);
        Assert.True(Trig(h, "Attack"));
        Decide(h);
        Run(1.5f);
        At(h, 13, 6);
        Assert.True(Trig(h, "Idle"));

        Hit(b, 490);
        Assert.False(b.summons.activeSelf);
        Assert.True(Trig(b, "Death") && Won());
    }

    [Fact]
    public void AITomiokaGiyuu()
    {
        AITomiokaGiyuu b = Fight<AITomiokaGiyuu>(25, 8, "hpAudio", "guardSE");
        BossMP mp = MP(b, 12, 0);
        b.guardEffect = Gun<GunnerPosition>(b.gameObject, "Guard", Effect("TomGuard"));
        b.moveEffect = Gun<GunnerPosition>(b.gameObject, "Move", Effect("TomMove"));
        b.shake = Child(b.gameObject, "Shake").AddComponent<Animator>();
        Set(b, "damagerAttack", b.gameObject.AddComponent<DamagerKnockback>());
        Set(b, "damagerJumpAttack", b.gameObject.AddComponent<DamagerKnockback>());
        b.gameObject.SetActive(true);
        mp.UpdataMP(12);
        VictoryOn(b);
        P.transform.position = new Vector2(12, 0.8f);
        Intro(b, P);

        Decide(b); // the guard stance: hits cost MP, not HP; at 0 MP a counter
        Assert.True(Trig(b, "Spell"));
        Hit(b, 5);
        Assert.Equal((1000, 7), (b.CurrentHP, mp.GetCurrentMP()));
        Assert.True(Trig(b.shake, "Shake"));
        Assert.NotEmpty(Live("TomGuard"));
        Hit(b, 7);
        Assert.True(Trig(b, "Attack"));
        Hit(b, 10);
        Assert.Equal(990, b.CurrentHP);
        Decide(b); // 0: from afar a dash to the player, then Attack1
        Assert.NotEmpty(Live("TomMove"));
        Run(2);
        Assert.True(Trig(b, "Attack1"));
        At(b, 12, 0.8f);

        b.CurrentHP = 690; // under 70%: phase 1 line; 3: two hops back, then JumpJump
        Decide(b);
        Assert.Equal("hpAudio0", BossSe());
        Run(2);
        Assert.True(Trig(b, "JumpJump"));
        Anim(b, "AnimJumpJumpExit"); // 15 on, kept in the arena
        At(b, 6, 0.8f);

        Hit(b, 690);
        Assert.Equal("hpAudio3", BossSe());
        Assert.True(Trig(b, "Death") && Won());
    }

    [Fact]
    public void AIVanillaIce()
    {
        AIVanillaIce b = Fight<AIVanillaIce>(35, 10, "bossSE", "bossAction");
        b.isFacingRight = false;
        b.attackTimer = new float[1];
        b.attackSpeed = new float[] { 30 };
        Set(b, "attackDamager", b.gameObject.AddComponent<DamagerKnockback>());
        b.jumpAttackArt = Effect("IceArt");
        b.jumpAttackArtPoint = b.transform;
        b.strikeArt = Effect("Strike");
        b.death2Effect = Effect("Crumble");
        b.spellPoint = Points(new Vector2(0, 10), new Vector2(3, 10), new Vector2(3, 3), new Vector2(6, 3), new Vector2(8, 5),
            new Vector2(10, 3), new Vector2(12, 3), new Vector2(20, 3), new Vector2(22, 3), new Vector2(25, 0.8f));
        b.brick = new[] { Make("Brick0"), Make("Brick1") };
        b.gameObject.SetActive(true);
        VictoryOn(b);
        P.transform.position = new Vector2(12, 0.8f);
        Intro(b, P); // wakes at once and walks 10 in
        Run(1);
        At(b, 25, 0.8f);

        Decide(b); // 0: runs at the player, then attacks
        Run(1.5f);
        At(b, 12, 0.8f);
        Assert.True(Trig(b, "Attack"));
        Decide(b); // 2: voice, hop, dive 20 down, come up under the player, drop back
        Assert.Equal("bossAction2", BossSe());
        Run(1);
        Anim(b, "AnimMove1");
        Run(4.5f);
        At(b, 12, 4.8f);
        Assert.NotEmpty(Live("IceArt"));
        Anim(b, "AnimMove2");
        Run(1);
        At(b, 12, 0.8f);
        Decide(b);
        Decide(b); // 0, then 1: its voice waits for the timer (30 s)
        Assert.Equal("bossAction2", BossSe());
        Assert.True(Trig(b, "Move1"));

        b.CurrentHP = 490; // half HP: music, then the spell route breaking bricks
        Decide(b);
        Assert.Equal("VanillaIce1", Bgm());
        Anim(b, "AnimMove1");
        Run(6);
        At(b, 25, 0.8f);
        Anim(b, "AnimSpell", 1);
        Assert.False(b.brick[1].activeSelf);
        Assert.NotEmpty(Live("Strike"));

        Hit(b, 490);
        Assert.True(Trig(b, "Death") && Won());
    }

    [Fact]
    public void AIWamuu()
    {
        AIWamuu b = Fight<AIWamuu>(25, 8, "bossSE", "bossAction");
        b.isFacingRight = false;
        b.attackTimer = new float[1];
        b.attackSpeed = new float[] { 20 };
        foreach (string k in new[] { "attack1", "damagerMoveAttack", "damagerJumpAttack" }) Set(b, k, b.gameObject.AddComponent<DamagerKnockback>());
        Set(b, "gunnerJumpAttack", new[] { Gun<GunnerVelocity>(b.gameObject, "JA", Bullet("Wind")) });
        Set(b, "gunnerJumpJump", Gun<GunnerVelocity>(b.gameObject, "JJ", Bullet("Wind")));
        Set(b, "gunnerSpell", Gun<GunnerVelocity>(b.gameObject, "Spell", Bullet("Storm")));
        b.gameObject.SetActive(true);
        VictoryOn(b);
        P.transform.position = new Vector2(12, 0.8f);
        Intro(b, P);
        Assert.Equal("bossSE0", BossSe());

        Decide(b); // 1: the clip hands over a slowing 12-unit dash, then MoveAttack2
        Assert.True(Trig(b, "MoveAttack"));
        Anim(b, "AnimMoveAttackExit");
        Run(2);
        At(b, 13, 0.8f);
        Assert.True(Trig(b, "MoveAttack2"));
        P.transform.position = new Vector2(3, 0.8f);
        Decide(b); // 3 (player over 3 away): jump, then the clip's dive onto the player
        Run(1);
        At(b, 11, 5.8f);
        Anim(b, "AnimJumpAttack2");
        Run(1);
        At(b, 3, 0.8f);
        Assert.True(Trig(b, "Ground"));

        b.CurrentHP = 490; // half HP: Intro1, the phase-1 cycle, and the spell every 20 s
        Decide(b);
        Assert.True(Trig(b, "Intro1"));
        Assert.Equal(3, Get<GunnerVelocity>(b, "gunnerJumpJump").raycastAccurate);
        Decide(b);
        Decide(b);
        Assert.True(Trig(b, "JumpAttack3"));
        Anim(b, "AnimJumpAttack", 0);
        Assert.NotEmpty(Live("Wind"));
        Decide(b);
        Decide(b);
        Assert.True(Trig(b, "Spell"));
        Anim(b, "AnimSpellMove");
        At(b, 26, 0.8f);
        Anim(b, "AnimSpellFire");
        Assert.NotEmpty(Live("Storm"));

        Hit(b, 490);
        Assert.Equal("bossSE2", BossSe());
        Assert.True(Trig(b, "Death") && Won());
    }

    [Fact]
    public void AIWheelOfFortune()
    {
        AIWheelOfFortune b = Fight<AIWheelOfFortune>(25, 10, "bossSE");
        foreach (string g in new[] { "gunnerBullet", "gunnerOil", "gunnerOil1" }) Set(b, g, Gun<GunnerVelocity>(b.gameObject, g, Bullet(g)));
        b.moveV2s = Points(new Vector2(2, 0.8f), new Vector2(12.5f, 0.8f), new Vector2(25, 0.8f));
        Set(b.gameObject.AddComponent<KillRewards>(), "gunnerDrop", new[] { Gun<GunnerVelocity>(b.gameObject, "Drop", Bullet("WheelCoin")) });
        Combustible c = Make("Barrel").AddComponent<Combustible>();
        c.flame = Effect("Flame");
        c.gameObject.SetActive(true);
        b.gameObject.SetActive(true);
        VictoryOn(b);
        P.transform.position = new Vector2(12, 0.8f);
        Intro(b, P);

        Decide(b); // drive across to the far point, spilling oil
        Assert.True(Trig(b, "Move1"));
        Anim(b, "AnimMove1");
        Anim(b, "AnimMove");
        Assert.NotEmpty(Live("gunnerOil"));
        Run(3);
        At(b, 2, 0.8f);
        Assert.True(Trig(b, "Idle"));
        Decide(b); // attack: only the phase-0 shot fires
        Assert.True(Trig(b, "Attack"));
        Anim(b, "AnimAttackFire", 1);
        Assert.Empty(Live("gunnerBullet"));
        Anim(b, "AnimAttackFire", 0);
        Assert.NotEmpty(Live("gunnerBullet"));
        Decide(b);
        b.CurrentHP = 490; // half HP: the spell lights every Combustible and spills more oil
        Decide(b);
        Assert.True(Trig(b, "Spell"));
        Anim(b, "AnimSpell");
        Assert.False(c.gameObject.activeSelf);
        Assert.NotEmpty(Live("Flame"));
        Anim(b, "AnimSpellOil");
        Assert.NotEmpty(Live("gunnerOil1"));

        Hit(b, 490); // no Deathrattle of its own: the kill reward drops
        Assert.NotEmpty(Live("WheelCoin"));
        Assert.True(Trig(b, "Death") && Won());
    }

    [Fact]
    public void AIWhiteAlbum()
    {
        AIWhiteAlbum b = Fight<AIWhiteAlbum>(25, 8, "bossSE", "bossAction");
        b.attackTimer = new float[1];
        b.attackSpeed = new float[] { 20 };
        GameObject gas = Bullet("Gas");
        Set(b, "gunnerfrozenGas", new[] { Gun<GunnerVelocity>(b.gameObject, "Gas0", gas), Gun<GunnerVelocity>(b.gameObject, "Gas1", gas) });
        GameObject[] dmg = { Child(b.gameObject, "Dmg0"), Child(b.gameObject, "Dmg1") };
        dmg[1].SetActive(false);
        Set(b, "moveAttackDmg", dmg);
        GameObject shield = Effect("Shield");
        shield.AddComponent<BoxCollider2D>().isTrigger = true;
        shield.GetComponent<BoxCollider2D>().size = new Vector2(4, 4);
        Set(shield.AddComponent<WhiteAlbumShield>(), "gunnerBullet", Gun<GunnerPosition>(shield, "Reflect", Effect("Reflected")));
        DamagerBuff buff = b.gameObject.AddComponent<DamagerBuff>();
        Set(buff, "buffGo", shield);
        Set(b, "shieldBuff", buff);
        Set(b, "dashDamager", Hitbox(b.gameObject, "Dash", 10));
        WhiteAlbumGunner wg = Child(b.gameObject, "IceGunner").AddComponent<WhiteAlbumGunner>();
        Set(wg, "gunnerVelocity", Gun<GunnerVelocity>(wg.gameObject, "Gun", Bullet("Ice")));
        b.gameObject.SetActive(true);
        VictoryOn(b);
        P.transform.position = new Vector2(12, 0.8f);
        Intro(b, P);

        Decide(b); // 0: skate to the left edge, up to (-3, 7), leap in, skate 4 on
        Anim(b, "AnimAttack");
        Run(4);
        At(b, 10, 4);
        Assert.True(Trig(b, "Ground"));
        Decide(b);
        Decide(b); // 1: frozen gas at the clip's angle
        Anim(b, "AnimMoveAttack", 45);
        Vector2 v = Live("Gas")[0].GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(45f, Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg, 0);
        Anim(wg, "AnimFire"); // the ice shot aimed at the player
        Assert.True(Live("Ice")[0].GetComponent<Rigidbody2D>().velocity.x > 0);

        b.CurrentHP = 490; // half HP: faster, the other gas hitbox, and the shield that turns bullets back
        Decide(b);
        Assert.True(dmg[1].activeSelf && !dmg[0].activeSelf && Trig(b, "JumpAttack"));
        Anim(b, "AnimJumpAttack");
        Assert.True(Live("Shield")[0].transform.parent == b.transform);
        GameObject shot = Object.Instantiate(Bullet("PlayerShot"), b.transform.position, Quaternion.identity);
        Run(0.1f);
        Assert.False(shot.activeSelf);
        Assert.NotEmpty(Live("Reflected"));

        Hit(b, 490);
        Assert.True(Trig(b, "Death") && Won());
    }

    [Fact]
    public void AIYellowTemperance()
    {
        AIYellowTemperance b = Fight<AIYellowTemperance>(25, 8, "bossSE", "bossAction");
        BossMP mp = MP(b, 20, 20);
        Set(b, "gunnerAttack", Gun<GunnerVelocity>(b.gameObject, "Attack", Bullet("Slime")));
        Set(b, "gunnerJumpAttack", Gun<GunnerVelocity>(b.gameObject, "Jump", Bullet("Slime")));
        Set(b, "gunnerSpell", Gun<GunnerPosition>(b.gameObject, "Spell", Effect("Pillar")));
        Set(b, "damagerMoveAttack", new[] { b.gameObject.AddComponent<DamagerKnockback>(), b.gameObject.AddComponent<DamagerKnockback>() });
        b.gameObject.SetActive(true);
        VictoryOn(b);
        P.transform.position = new Vector2(12, 0.8f);
        Intro(b, P);
        Assert.Equal("bossSE2", BossSe());

        Decide(b); // 0: two hops toward the player, shooting
        Run(2);
        At(b, 19, 0.8f);
        Assert.True(Trig(b, "Idle"));
        Anim(b, "AnimAttack");
        Assert.True(Live("Slime")[0].GetComponent<Rigidbody2D>().velocity.x < 0);
        Decide(b); // 1: a run to the player, then the close attack
        Run(2);
        At(b, 13, 0.8f);
        Assert.True(Trig(b, "MoveAttack"));

        b.CurrentHP = 500; // half HP: Intro1; with full MP the spell, where hits drain MP only
        Decide(b);
        Assert.True(Trig(b, "Intro1") && Get<GunnerVelocity>(b, "gunnerAttack").raycastAccurate == 5);
        Decide(b);
        Assert.True(Trig(b, "Spell"));
        Anim(b, "AnimSpellEnter");
        Anim(b, "AnimSpell");
        Assert.NotEmpty(Live("Pillar"));
        Hit(b, 20);
        Assert.Equal((500, 0), (b.CurrentHP, mp.GetCurrentMP()));
        Assert.True(Trig(b, "Idle"));
        Decide(b); // 2: up 15, over to (-2, 10), a run to (27, 10), down at (23, 4)
        Run(6);
        At(b, 23, 4);

        AIYellowTemperanceSlimer s = Boss<AIYellowTemperanceSlimer>("Slimer", new Vector2(20, 0.8f), 10);
        Set(s, "moveSpeed", 5f);
        s.gameObject.SetActive(true); // a pooled slime wakes on enable, hops twice, attacks
        Assert.True(s.DecAction && !s.sleep);
        Decide(s);
        Run(2);
        Assert.True(Trig(s, "Attack"));

        Hit(b, 500);
        Assert.True(Trig(b, "Death") && Won());
    }

    [Fact]
    public void AIYoshikageKira()
    {
        AIYoshikageKira b = Fight<AIYoshikageKira>(25, 8, "bossSE");
        Set(b, "damagerAttack", Hitbox(b.gameObject, "Attack", 10));
        Set(b, "gunnerMoveAttack", Gun<GunnerVelocity>(b.gameObject, "Coin", Bullet("KiraCoin")));
        Set(b, "jumpAttackCatch", b.gameObject.AddComponent<DamagerCatch>());
        Set(b, "gunnerBomb", Gun<GunnerPosition>(b.gameObject, "Bomb", Effect("Bomb")));
        Set(b, "damagerJumpJump", b.gameObject.AddComponent<DamagerKnockback>());
        AISheerHeartAttack sha = Minion<AISheerHeartAttack>("SHA", 8);
        Set(sha, "bossSE", new AudioClip[2]);
        Set(sha, "gunnerBomb", Gun<GunnerPosition>(sha.gameObject, "Bomb", Effect("ShaBomb")));
        Set(b, "sheerHeartAttack", sha.gameObject);
        Animator go = BossKit.GoAhead(b);
        GameObject wall = Wall(b);
        b.gameObject.SetActive(true);
        VictoryOn(b);
        P.transform.position = new Vector2(12, 0.8f);
        Intro(b, P);
        Assert.Equal("Killer", Bgm());

        Decide(b); // 0: a run to 2 short of the player, then Attack
        Run(2);
        At(b, 14, 0.8f);
        Assert.True(Trig(b, "Attack"));
        P.transform.position = new Vector2(6, 0.8f);
        Hit(b, 20);
        Decide(b); // the first hit brings Jotaro's line; 1: the coin shot, steeper when close
        Assert.Equal("bossSE2", BossSe());
        Anim(b, "AnimMoveAttackFire");
        Assert.Equal(60, Get<GunnerVelocity>(b, "gunnerMoveAttack").shootAngle);
        Decide(b); // 2: run in, JumpAttack, a bomb on the player
        Run(1);
        Anim(b, "AnimJumpAttackBomb");
        At(Live("Bomb")[0].transform, 6, 0.8f);
        Decide(b); // 3: a hit in the counter window is countered, not taken
        Anim(b, "AnimJumpJumpEnter");
        Hit(b, 10);
        Assert.Equal(980, b.CurrentHP);
        Assert.True(Trig(b, "JumpJump1"));

        b.CurrentHP = 490; // half HP: walk to (25, 4), up to (25, 25), summon Sheer Heart Attack
        Decide(b);
        Assert.Equal("SecondBomb1", Bgm());
        Run(3);
        At(b, 25, 25);
        Anim(b, "AnimSpellSummon");
        AISheerHeartAttack s = Live("SHA")[0].GetComponent<AISheerHeartAttack>();
        At(s, 25, 4);
        Assert.True(s.DecAction && !s.sleep);
        Hit(s, 10); // it cannot be hurt
        Assert.Equal(10, s.CurrentHP);
        Decide(s);
        Assert.True(Trig(s, "Attack"));
        Anim(b, "AnimSpellExit");
        At(b, 25, 4);

        Hit(b, 490); // runs off, takes its summon, opens the way
        Assert.True(Trig(go, "on") && !wall.activeSelf && Won());
        Run(1.5f);
        Assert.True(b == null && s == null);
    }

    [Fact]
    public void Dragon()
    {
        Dragon d = Fight<Dragon>(25, 30, "bossSE");
        d.root = d.transform;
        d.introP = Points(new Vector2(30, 20), new Vector2(25, 15), new Vector2(20, 10), new Vector2(20, 5), new Vector2(25, 5), new Vector2(25, 3));
        d.attackL = Line(6, 0, 3);
        d.attackR = Line(6, 30, 3);
        d.moveAttack = Line(9, 0, 6);
        d.jumpJump = Line(5, 0, 12);
        d.spell = Line(9, 0, 15);
        d.cross = new[] { Make("Cross0"), Make("Cross1") };
        d.cross[1].transform.position = new Vector2(12.5f, 0);
        d.gunnerAttack = Gun<GunnerPosition>(d.gameObject, "Fire", Effect("Flame"));
        d.gunnerAttack.shootPoint = Make("ShootPoint").transform;
        d.attackShootPointL = Line(3, 2, 6);
        GameObject orb = Bullet("Orb");
        foreach (string g in new[] { "gunnerMoveAttack", "gunnerJumpJump" }) Set(d, g, Gun<GunnerVelocity>(d.gameObject, g, orb));
        DragonBody body = Make("DragonBody").AddComponent<DragonBody>();
        SpriteRenderer[] segs = Children<SpriteRenderer>(body.gameObject, "Seg", 21);
        body.dragon = d.transform;
        foreach (SpriteRenderer r in segs) { body.bodylist.Add(r.transform); body.spriteRenderers.Add(r); }
        body.bodylist[0] = d.transform;
        body.hands = Children<SpriteRenderer>(body.gameObject, "Hand", 4);
        d.dragonBody = body;
        body.gameObject.SetActive(true);
        d.gameObject.SetActive(true);
        VictoryOn(d);
        P.transform.position = new Vector2(12, 0.8f);
        Intro(d, P); // down the intro route to roar at introP[4], then on to introP[5]
        Run(0.3f);
        At(d, 25, 5);
        Assert.True(Trig(d, "Intro"));
        Run(2);
        At(d, 25, 3);
        Assert.True(Trig(d, "Idle"));
        Assert.True(Vector2.Distance(body.bodylist[1].position, d.transform.position) <= 1.3f);

        int hp = Hp();
        Decide(d); // moveAttack: the body balls up at the route's start, aimed shots at points 1 and 5
        Assert.Equal(d.moveAttack[0].position, body.bodylist[20].position);
        Run(1.5f);
        At(d, 24, 6);
        Assert.True(Trig(d, "Idle") && Hp() < hp);
        Decide(d); // jumpJump: in phase 0 two shots at most
        for (int i = 0; i < 3; i++) Anim(d, "AnimJumpJump");
        Assert.Equal(2, Get<int>(d, "jumpJumpTime"));

        d.CurrentHP = 590; // under 600: the spell stops at point 6 with the cross for a player left of the split
        Decide(d);
        Run(1);
        At(d, 18, 15);
        Assert.True(Trig(d, "Spell") && d.cross[0].activeSelf);
        Anim(d, "AnimSpellExit");
        Run(1);
        At(d, 24, 15);
        d.CurrentHP = 340; // under 350: with the player right of the split, the attack from the left
        P.transform.position = new Vector2(16, 0.8f);
        Decide(d);
        At(d, 0, 3);
        Assert.True(Trig(d, "Attack"));
        Anim(d, "AnimAttack");
        At(Live("Flame")[0].transform, 2, 6);
        Assert.False(Won());

        Hit(d, 340); // the crosses go, the body drifts 50 up
        Assert.True(!d.cross[0].activeSelf && Trig(d, "Death") && Won());
        Vector2 at = d.transform.position;
        Run(2);
        At(d, at.x, at.y + 50);
    }
}

using System.Linq;
using UnityEngine;
using Xunit;
using static BossKit;
using static Compose;

/// <summary>Boss fights, part 1 (issue 7): each boss with its minions, summons and bullets, in the level beside a player.</summary>
public class BossesPart1Tests
{
    GameObject player;

    /// <summary>The level with its player, and an inactive boss offset from the player, facing it, with its move speed.</summary>
    T Boss<T>(float dx, int hp = 1000, float speed = 10) where T : AI
    {
        player = TestKit.Level();
        T ai = BossKit.Boss<T>(typeof(T).Name, (Vector2)player.transform.position + new Vector2(dx, 0), hp);
        Set(ai, "moveSpeed", speed);
        ai.isFacingRight = dx < 0;
        return ai;
    }

    static float X(Component c) { return c.transform.position.x; }
    static void At(Component c, float x, float y) { Assert.Equal(x, X(c), 2); Assert.Equal(y, c.transform.position.y, 2); }
    int PlayerHP() { return player.GetComponent<Unit>().CurrentHP; }

    /// <summary>A gunner child of the boss with a bullet prefab named after it.</summary>
    static GunnerVelocity Gv(AI ai, string name) { return Gun<GunnerVelocity>(ai.gameObject, name, Bullet(name + "Shot")); }

    /// <summary>How far a bullet of that gunner flies in 3 frames.</summary>
    static Vector2 Flies(string gunner)
    {
        GameObject b = GameObject.Find(gunner + "Shot(Clone)");
        Assert.NotNull(b);
        Vector2 p = b.transform.position;
        TestKit.Step(3);
        return (Vector2)b.transform.position - p;
    }

    /// <summary>A bullet of that gunner flies straight at the player.</summary>
    void Aimed(string gunner)
    {
        Vector2 to = player.transform.position - Live(gunner + "Shot")[0].transform.position;
        Assert.True(Vector2.Dot(Flies(gunner).normalized, to.normalized) > 0.999f);
    }

    /// <summary>Every flying bullet of that gunner.</summary>
    static Rigidbody2D[] Shots(string gunner)
    {
        return System.Array.FindAll(Object.FindObjectsOfType<Rigidbody2D>(), b => b.name == gunner + "Shot(Clone)");
    }

    /// <summary>A player hit of dmg on the boss, from the player's position.</summary>
    void Hit(AI ai, int dmg) { ai.Damage(player.transform.position, dmg, false, 0, false, false); }

    [Fact]
    public void AIAkaza()
    {
        AIAkaza a = Boss<AIAkaza>(-10);
        Set(a, "bossSE", Se(5));
        Set(a, "gunnerBullet", Gv(a, "Bullet"));
        Set(a, "gunnerAttack2", Gv(a, "Attack2"));
        Damager dash = Hitbox(a.gameObject, "Dash", 15);
        Set(a, "dashDamager", dash);
        a.gameObject.SetActive(true);
        VictoryOn(a);
        float x0 = X(a);
        Intro(a, player);
        Assert.True(a.DecAction && !a.sleep && Trig(a, "Intro"));

        Decide(a);  // far away: runs in 4, then lunges up to 6 past its start
        Assert.True(Trig(a, "Move"));
        TestKit.Seconds(1);
        Assert.True(Trig(a, "Attack1"));
        Assert.Equal(x0 + 6, X(a), 3);

        int hp = PlayerHP();
        TestKit.Call(a.gameObject, "AnimAttack2On");  // reappears beside the player: contact hurts
        TestKit.Step(2);
        Assert.Equal(hp - 15, PlayerHP());
        Hit(a, 301);  // below 70%: the dash damager rests half a second, the next pick is the phase-1 intro
        Assert.False(dash.enabled);
        TestKit.Seconds(0.6f);
        Assert.True(dash.enabled);
        Decide(a);
        Assert.True(Trig(a, "Intro1"));
        TestKit.Call(a.gameObject, "AnimJumpJumpFire");
        Aimed("Bullet");
        TestKit.Call(a.gameObject, "AnimSpellHeal");
        Assert.Equal(899, a.CurrentHP);

        Hit(a, 899);
        Assert.True(Trig(a, "Death") && Won());
        TestKit.Seconds(1.5f);  // runs off 10 right of its start and is gone
        Assert.True(a == null);
    }

    [Fact]
    public void AIAnubis()
    {
        AIAnubis a = Boss<AIAnubis>(10);
        Set(a, "bossSE", Se(5));
        a.moveAttackGO = Effect("Sweep");
        a.moveAttackPoints = Points(new Vector2(-15, 0), new Vector2(-10, 0), new Vector2(-5, 0), new Vector2(5, 0), new Vector2(10, 0), new Vector2(15, 0), new Vector2(0, 20));
        Set(a, "gunnerJumpAttack", Gv(a, "JumpAttack"));
        Set(a, "gunnerDash", Gun<GunnerPosition>(a.gameObject, "Dash", Effect("DashFx")));
        Animator go = BossKit.GoAhead(a);
        GameObject wall = Wall(a);
        a.gameObject.SetActive(true);
        VictoryOn(a);
        Intro(a, player);
        float px = X(player.transform), y0 = a.transform.position.y;

        Decide(a);  // runs at the player and stops one short to slash
        TestKit.Seconds(1.2f);
        Assert.True(Trig(a, "Attack"));
        Assert.Equal(px + 1, X(a), 0);
        TestKit.Call(a.gameObject, "AnimJumpAttackShoot");
        Assert.True(Flies("JumpAttack").x < 0);
        TestKit.Call(a.gameObject, "AnimMoveAttack");  // the sweep comes up at the first point right of the player
        Assert.Equal(new Vector3(5, 0, 0), Live("Sweep")[0].transform.position);

        Hit(a, 501);  // below half: jumps 15 up, drops from above the player
        Decide(a);
        TestKit.Seconds(1.3f);
        Assert.True(Trig(a, "Spell"));
        TestKit.Seconds(1.3f);
        Assert.True(Trig(a, "Spell1"));
        At(a, X(player.transform), y0);

        Hit(a, 499);
        Assert.True(go.GetBool("on") && !wall.activeSelf && Won());
    }

    [Fact]
    public void AIAnubisPolnareff()
    {
        AIAnubisPolnareff a = Boss<AIAnubisPolnareff>(10);
        Set(a, "bossSE", Se(4));
        Animator slider = Make("HpSlider").AddComponent<Animator>();
        Set(a, "sliderAnim", slider);
        Set(a, "gunnerAttack", Gv(a, "Attack"));
        Set(a, "damagerAttack1", Hitbox(a.gameObject, "Attack1", 12));
        Set(a, "gunnerJumpAttack1", Gv(a, "JumpAttack1"));
        Set(a, "damagerKnockback", a.gameObject.AddComponent<DamagerKnockback>());
        a.gameObject.SetActive(true);
        VictoryOn(a);
        Intro(a, player);
        Assert.True(slider.GetBool("Intro"));
        float px = X(player.transform);

        Decide(a);
        Assert.True(Trig(a, "Attack"));
        TestKit.Call(a.gameObject, "AnimAttackFire");
        Assert.True(Flies("Attack").x < 0);
        Decide(a);  // move attack: a frontal shield stops hits under 15
        Hit(a, 10);
        Assert.Equal(1000, a.CurrentHP);
        Hit(a, 20);
        Assert.Equal(980, a.CurrentHP);
        int hp = PlayerHP();
        TestKit.Call(a.gameObject, "AnimMoveAttack");  // dashes at a point 2 past the player, ending as it passes
        TestKit.Seconds(1);
        Assert.True(Trig(a, "Roll"));
        Assert.Equal(px, X(a), 0);
        Assert.Equal(hp - 12, PlayerHP());

        Hit(a, 481);  // below half: the spell fires both ways
        Decide(a);
        Assert.True(Trig(a, "Spell"));
        TestKit.Call(a.gameObject, "AnimSpellFire");
        Rigidbody2D[] shots = Shots("Attack");
        Assert.Equal(2, shots.Length);
        Assert.True(shots[0].velocity.x * shots[1].velocity.x < 0);

        Hit(a, 499);
        Assert.True(Trig(a, "Death") && Won());
    }

    [Fact]
    public void AIAnubisPolnareff_beating_the_player_plays_its_victory_then_the_lose_screen()
    {
        AIAnubisPolnareff a = Boss<AIAnubisPolnareff>(10);
        Set(a, "bossSE", Se(4));
        Set(a, "sliderAnim", Make("HpSlider").AddComponent<Animator>());
        Set(a, "damagerAttack1", Hitbox(a.gameObject, "Attack1", 12));
        a.gameObject.SetActive(true);
        VictoryOn(a);
        Intro(a, player);

        player.GetComponent<Unit>().CurrentHP = 12;  // the player walks into its strike with 12 HP left
        player.transform.position = a.transform.position;
        TestKit.Step();
        LevelManager level = Singleton<LevelManager>.Instance;
        Assert.True(PlayerHP() == 0 && Trig(a, "Victory") && Get<AudioSource>(SoundManager.Instance, "AudioSourceBoss").clip.name == "se1");
        TestKit.Seconds(1.9f);
        Assert.False(level.animLoseUI.GetBool("on"));
        TestKit.Seconds(0.2f);
        Assert.True(level.animLoseUI.GetBool("on") && Bgm() == "lose0" && !Won());
    }

    [Fact]
    public void AIAvdol()
    {
        AIAvdol a = Boss<AIAvdol>(10);
        Set(a, "bossSE", Se(3));
        Set(a, "bossAction", Blank<AudioClip>("action", 5));
        Set(a, "gunnerFireBall", new[] { Gv(a, "Ball0"), Gv(a, "Ball1") });
        AIAvdolFireCandle candle = Minion<AIAvdolFireCandle>("FireCandle", 10, false, 20);
        Set(candle, "gunnerFireCandleArtistic", Gun<GunnerPosition>(candle.gameObject, "Art", Effect("CandleArt")));
        Set(candle, "damager", Hitbox(candle.gameObject, "Hit", 7));
        (candle.attackTimer, candle.attackSpeed) = (new float[1], new[] { 1f });
        Set(a, "gunnerFireCandle", Gun<GunnerPosition>(a.gameObject, "Candle", candle.gameObject));
        Set(a, "gunnerFireAnkh", Gv(a, "Ankh"));
        a.spellPoints = Points(new Vector2(-5, 3), new Vector2(15, 3), new Vector2(5, 6), new Vector2(-10, 1), new Vector2(20, 1), new Vector2(20, 1), new Vector2(10, 1));
        a.fireRedHot = Effect("RedHot");
        a.gameObject.SetActive(true);
        VictoryOn(a);
        Intro(a, player);
        float px = X(player.transform), y0 = a.transform.position.y;

        Decide(a);
        Assert.True(Trig(a, "Attack"));
        TestKit.Call(a.gameObject, "AnimAttack", 1);
        Assert.True(Flies("Ball1").x < 0);
        Decide(a);
        Assert.True(Trig(a, "MoveAttack"));
        Decide(a);  // jumps 5 up, dives onto the player
        TestKit.Seconds(2);
        Assert.True(Trig(a, "Roll"));
        At(a, px, y0);
        Decide(a);
        Decide(a);
        Decide(a);  // hops back; at the top a fire candle wakes and drifts at the player, shooting
        TestKit.Seconds(0.7f);
        AIAvdolFireCandle c = Live("FireCandle")[0].GetComponent<AIAvdolFireCandle>();
        Assert.True(c.DecAction && !c.sleep && Live("CandleArt").Any());
        int hp = PlayerHP();
        TestKit.Seconds(1.5f);
        Assert.Equal(hp - 7, PlayerHP());
        Hit(c, 20);
        Assert.False(Get<Damager>(c, "damager").enabled);

        Hit(a, 501);  // below half: three passes through the centre, then out, and red-hot fire at the last point
        Decide(a);
        Assert.True(Trig(a, "Spell"));
        TestKit.Call(a.gameObject, "AnimSpell");
        TestKit.Seconds(1.5f);
        Assert.True(Trig(a, "Spell_1"));
        At(a, 15, 3);
        for (int i = 0; i < 3; i++)
        {
            TestKit.Call(a.gameObject, "AnimSpellAttack");
            TestKit.Call(a.gameObject, "AnimSpellEnd");
            TestKit.Seconds(1.5f);
        }
        Assert.Equal(new Vector3(10, 1, 0), Live("RedHot")[0].transform.position);
        Assert.Equal(3, Shots("Ankh").Length);

        Hit(a, 499);
        Assert.True(Trig(a, "Death") && Won());
    }

    [Fact]
    public void AIBowser()
    {
        AIBowser a = Boss<AIBowser>(12);
        foreach (string g in new[] { "gunnerAttack", "gunnerMoveAttack", "gunnerJumpJump", "gunnerSpell", "gunnerGuard", "gunnerSummon" })
            Set(a, g, Gv(a, g));
        Set(a, "gunnerPosition", Gun<GunnerPosition>(a.gameObject, "Pillar", Effect("Pillar")));
        Set(a, "jumpAttackV2", Points(new Vector2(2, 0), new Vector2(6, 0)));
        Set(a, "jumpJumpV2", Points(new Vector2(20, 5), new Vector2(30, 5), new Vector2(-10, 5), new Vector2(12, 0.8f)));
        Set(a, "spellV2", Points(new Vector2(5, 8), new Vector2(-5, 3), new Vector2(15, 3)));
        (a.attackTimer, a.attackSpeed) = (new float[3], new[] { 30f, 30f, 3f });
        // Nothing in code wakes the burst gunner: its scene object is left awake, as the inspector would.
        AIBowserGunner gun = BossKit.Boss<AIBowserGunner>("BowserGunner", new Vector2(5, 6));
        (gun.attackTimer, gun.sleep, gun.DecAction) = (new float[1], false, true);
        Set(gun, "gunnerVelocity", Gv(gun, "Burst"));
        gun.gameObject.SetActive(true);
        Set(a, "bowserGunner", gun);
        a.gameObject.SetActive(true);
        VictoryOn(a);
        Intro(a, player);
        float px = X(player.transform);

        Decide(a);  // far: shoots from where it stands
        Assert.True(Trig(a, "Attack"));
        TestKit.Call(a.gameObject, "AnimAttackFire");
        Assert.True(Flies("gunnerAttack").x < 0);
        Decide(a);  // hops in and shoots at 45 degrees
        TestKit.Call(a.gameObject, "AnimMoveAttack");
        Vector2 v = Flies("gunnerMoveAttack");
        Assert.Equal(-v.x, v.y, 3);

        Hit(a, 251);  // below 75%: the jump-jump off the screen edge, then the jump attack's pillars
        Decide(a);
        Assert.True(Trig(a, "JumpJump"));
        TestKit.Call(a.gameObject, "AnimJumpJumpExit");
        TestKit.Seconds(1);
        Assert.True(Trig(a, "JumpJump1"));
        At(a, 30, 5);
        TestKit.Call(a.gameObject, "AnimJumpJump");
        Assert.True(Flies("gunnerJumpJump").x < 0);
        Decide(a);
        TestKit.Call(a.gameObject, "AnimJumpAttack");
        Assert.Equal(2, Live("Pillar").Length);

        Hit(a, 400);  // below 40%: a summon shoots from 10 past the player; the spell ends in the gunner's burst
        Decide(a);
        TestKit.Step();
        Assert.Equal(px + 10, X(Get<GunnerVelocity>(a, "gunnerSummon")), 3);
        Assert.True(Flies("gunnerSummon").x < 0);
        Assert.True(Trig(a, "Spell"));
        TestKit.Call(a.gameObject, "AnimSpell");
        TestKit.Seconds(1);
        Assert.True(Trig(a, "Spell1"));
        At(a, 5, 8);
        TestKit.Call(a.gameObject, "AnimSpellFire");
        Assert.True(Flies("gunnerSpell").x > 0);
        TestKit.Call(a.gameObject, "AnimSpell1Exit");
        TestKit.Seconds(1);
        Assert.True(Shots("Burst").Length >= 4);
        TestKit.Seconds(2.5f);
        int n = Shots("Burst").Length;
        TestKit.Seconds(0.5f);
        Assert.Equal(n, Shots("Burst").Length);

        Hit(a, 349);  // hops up, falls off and is hidden
        Assert.True(Won());
        TestKit.Seconds(2);
        Assert.False(a.gameObject.activeSelf);
    }

    [Fact]
    public void AIBucciarati()
    {
        AIBucciarati a = Boss<AIBucciarati>(10);
        a.transform.position += new Vector3(0, 12, 0);  // waits up a thread, drops on the intro
        float px = X(player.transform), y0 = player.transform.position.y;
        Set(a, "offcourt", Points(new Vector2(40, 0))[0]);
        foreach (string f in new[] { "bossSE", "bossAttack", "bossMoveAttack" }) Set(a, f, Blank<AudioClip>(f, 3));
        GameObject sticky = Make("Sticky"), stickyH = Make("StickyH");
        sticky.AddComponent<Animator>();
        stickyH.AddComponent<Animator>();
        Set(a, "Sticky", sticky);
        Set(a, "StickyH", stickyH);
        Set(a, "StickySpriteRenderer", Compose.Children<SpriteRenderer>(a.gameObject, "Thread", 4));
        DamagerCatch grab = a.gameObject.AddComponent<DamagerCatch>();
        Damager hit = Hitbox(a.gameObject, "Attack", 9, new Vector2(4, 2));
        Set(hit, "damagerCatch", grab);
        Set(a, "damagerAttack", new[] { hit });
        Set(a, "damagerAttackAir1", a.gameObject.AddComponent<DamagerKnockback>());
        Set(a, "damagerCatch", grab);
        Set(a, "gunnerImpact", Gun<GunnerPosition>(a.gameObject, "Impact", Effect("Impact")));
        a.gameObject.SetActive(true);
        VictoryOn(a);
        Intro(a, player);
        Assert.True(sticky.GetComponent<Animator>().GetBool("On"));
        TestKit.Seconds(3.3f);  // after 2 s it drops 12 to the floor and takes that as its start
        Assert.True(Trig(a, "Ground") && sticky.GetComponent<Animator>().GetBool("Off"));
        At(a, px + 10, y0);

        int hp = PlayerHP();
        Decide(a);  // runs in and strikes
        TestKit.Seconds(1.2f);
        Assert.True(Trig(a, "Attack"));
        Assert.Equal(px + 1, X(a), 0);
        Assert.Equal(hp - 9, PlayerHP());
        Decide(a);  // dashes off court, back 2 beside the player a second later
        TestKit.Call(a.gameObject, "AnimDash");
        At(a, 40, 0);
        TestKit.Seconds(1.1f);
        Assert.True(Trig(a, "Dash1"));
        At(a, px + 2, y0);

        Hit(a, 201);  // below 80%: four moves; the third climbs a thread 15 up
        Decide(a);
        Decide(a);
        TestKit.Seconds(1.4f);
        Assert.True(Trig(a, "JumpAttack"));
        Assert.Equal(y0 + 15, a.transform.position.y, 2);

        Hit(a, 300);  // below half: drops onto the player from off court and grabs
        Decide(a);
        Assert.Equal(1, a.GetComponent<Animator>().GetFloat("State"));
        TestKit.Call(a.gameObject, "AnimDash");
        TestKit.Seconds(1.1f);
        TestKit.Call(a.gameObject, "AnimClearIgnoreList");
        TestKit.Call(a.gameObject, "AnimDash1");
        TestKit.Seconds(1);
        Assert.True(Trig(a, "JumpJump"));
        TestKit.Call(a.gameObject, "AnimJumpJumpCheck");
        Assert.True(Trig(a, "JumpJump1") && !grab.GetCatch());

        Hit(a, 499);
        Assert.True(Trig(a, "Death") && Won());
    }

    [Fact]
    public void AIDarkBlueMoon()
    {
        AIDarkBlueMoon a = Boss<AIDarkBlueMoon>(10);
        Set(a, "bossSE", Se(2));
        Set(a, "bossAction", Blank<AudioClip>("action", 1));
        Set(a, "gunnerMoveAttack", Gv(a, "MoveAttack"));
        Set(a, "gunnerJumpAttack", Gv(a, "JumpAttack"));
        a.moveAttackPoint = Points(new Vector2(-8, 1), new Vector2(-6, 1), default, new Vector2(18, 1), new Vector2(16, 1));
        a.spellPoint = Points(new Vector2(-5, 15), new Vector2(5, 10));
        (a.attackTimer, a.attackSpeed) = (new float[1], new[] { 10f });
        a.gameObject.SetActive(true);
        VictoryOn(a);
        Intro(a, player);
        float px = X(player.transform), y0 = player.transform.position.y;

        Decide(a);
        Assert.True(Trig(a, "Attack"));
        TestKit.Call(a.gameObject, "AnimAttack");  // two hops of 6 over the player
        TestKit.Seconds(1);
        Assert.True(Trig(a, "Roll"));
        At(a, px - 2, y0);
        Decide(a);
        Assert.True(Trig(a, "MoveAttack"));
        TestKit.Call(a.gameObject, "AnimMoveAttack1");
        Assert.True(Flies("MoveAttack").x > 0);
        Decide(a);  // jumps 4 on and 6 up, turns and shoots at the player
        TestKit.Seconds(1);
        Assert.True(Trig(a, "JumpAttack"));
        TestKit.Call(a.gameObject, "AnimJumpAttack");
        Aimed("JumpAttack");

        Hit(a, 500);  // at half: climbs out, crosses high from one spell point to the next, then drops 3
        Decide(a);
        Assert.Equal(5, Get<GunnerVelocity>(a, "gunnerJumpAttack").raycastAccurate);
        TestKit.Seconds(2);
        Assert.True(Trig(a, "Spell"));
        At(a, 5, 10);
        TestKit.Call(a.gameObject, "AnimSpellEnd");
        TestKit.Seconds(1);
        At(a, 5, 7);

        Hit(a, 500);
        Assert.True(Trig(a, "Death") && Won());
    }

    [Fact]
    public void AIDeath13()
    {
        AIDeath13 a = Boss<AIDeath13>(10);
        Set(a, "bossSE", Se(4));
        a.state0movePoints = Points(new Vector2(10, 6), new Vector2(-10, 6), new Vector2(-10, 9), new Vector2(10, 9), new Vector2(10, 6), new Vector2(-10, 6), new Vector2(-10, 9), new Vector2(10, 9));
        a.state1movePoints = a.state0movePoints;
        AIDeath13Bullet bone = Prefab("Bone").AddComponent<AIDeath13Bullet>();
        Set(bone, "gunnerVelocity", Gun<GunnerVelocity>(bone.gameObject, "Bone", Bullet("BoneShot")));
        Set(a, "gunnerBullet", Gun<GunnerPosition>(a.gameObject, "Bones", bone.gameObject));
        a.sickle = Make("Sickle");
        a.sickleV2 = Points(new Vector2(15, 8))[0];
        a.sickle.transform.position = a.sickleV2.position;
        // Nothing in code wakes the cloud: its scene object is left awake, as the inspector would.
        AIDeath13Cloud cloud = BossKit.Boss<AIDeath13Cloud>("Cloud", new Vector2(20, 8), 100);
        (cloud.sleep, cloud.DecAction, cloud.sickle) = (false, true, a.sickle);
        Set(cloud, "moveSpeed", 10f);
        Hitbox(cloud.gameObject, "Hit", 8, new Vector2(6, 6));
        a.cloud = cloud;
        a.IntroArtistic = Effect("Artistic");
        Set(a, "gunnerBalloon", new[] { Gv(a, "Balloon") });
        a.gameObject.SetActive(true);
        VictoryOn(a);
        Intro(a, player);
        Assert.NotEmpty(Live("Bone"));  // a bone thrower each second
        TestKit.Call(Live("Bone")[0], "AnimFire");
        Aimed("Bone");
        TestKit.Call(a.gameObject, "AnimInit", 0);
        Assert.True(Flies("Balloon").x < 0);
        TestKit.Seconds(1);  // patrols up to point 0, then on toward point 1
        Assert.True(a.transform.position.y == 6 && X(a) < 10);
        Assert.Equal(2, Object.FindObjectsOfType<AIDeath13Bullet>().Length);

        Hit(a, 250);  // at 75%: takes up the sickle
        Decide(a);
        TestKit.Seconds(2);
        Assert.True(a.sickle.activeSelf && a.GetComponent<Animator>().GetFloat("State") == 0.5f);

        Hit(a, 350);  // at 40%: the cloud comes for the sickle, then for the player; the boss casts from on high
        Decide(a);
        Assert.True(cloud.gameObject.activeSelf);
        TestKit.Step();
        Assert.True(Trig(a, "Spell"));
        TestKit.Call(a.gameObject, "AnimSpell");
        At(a, 12.5f, 20);
        int hp = PlayerHP();
        TestKit.Seconds(2.5f);
        Assert.True(!a.sickle.activeSelf && Trig(cloud, "Attack"));
        Assert.Equal(hp - 8, PlayerHP());

        Hit(a, 400);
        Assert.True(!cloud.gameObject.activeSelf && !a.sickle.activeSelf && Won());
    }

    [Fact]
    public void AIDiavolo()
    {
        AIDiavolo a = Boss<AIDiavolo>(10);
        Set(a, "bossSE", Se(7));
        Set(a, "bossAction", Blank<AudioClip>("action", 3));
        Animator slider = Make("HpSlider").AddComponent<Animator>();
        Set(a, "sliderAnim", slider);
        Set(a, "gunnerMoveEffect", Gun<GunnerPosition>(a.gameObject, "Move", Effect("Blink")));
        Set(a, "damagerCatch", a.gameObject.AddComponent<DamagerCatch>());
        Set(a, "jumpJumpThrow", a.gameObject.AddComponent<DamagerKnockback>());
        GameObject mask = Make("SpellMask");
        Set(a, "spellMask", mask);
        Set(a, "spell1P", Points(new Vector2(0, 5))[0]);
        foreach (string g in new[] { "gunnerSpell1bg1", "gunnerSpell1bg1Exit", "gunnerSpell1gravel" })
            Set(a, g, Gun<GunnerPosition>(a.gameObject, g, Effect(g)));
        Set(a, "spell1bg", Make("Spell1bg").AddComponent<SpriteRenderer>());
        GameObject stand = Effect("Stand");
        stand.AddComponent<Animator>();
        Set(a, "standJumpAttack1", stand);
        (a.attackTimer, a.attackSpeed) = (new float[2], new[] { 10f, 8f });
        a.gameObject.SetActive(true);
        VictoryOn(a);
        Intro(a, player);
        Assert.True(Trig(a, "Intro1") && slider.GetBool("Intro") && Bgm() == "diavolo");
        float px = X(player.transform), y0 = player.transform.position.y;

        Decide(a);  // guard: a hit from the front is answered by a blink behind the player
        Assert.True(Trig(a, "MoveAttack"));
        TestKit.Call(a.gameObject, "AnimMoveAttackEnter");
        Hit(a, 50);
        Assert.True(a.CurrentHP == 1000 && Trig(a, "MoveAttack1"));
        At(a, px - 3, y0);
        Assert.Equal(2, Live("Blink").Length);
        Decide(a);  // the mask: a hit opens the stand's counter, which freezes the player
        Assert.True(Trig(a, "Spell"));
        TestKit.Call(a.gameObject, "AnimSpellMask");
        Assert.True(mask.activeSelf);
        Hit(a, 50);
        Assert.True(a.CurrentHP == 1000 && Trig(a, "Spell1") && !mask.activeSelf);
        TestKit.Call(a.gameObject, "AnimSpell1Gravel");
        Assert.False(a.GetComponent<BoxCollider2D>().enabled);
        TestKit.Call(a.gameObject, "AnimSpell1JumpAttack");
        Assert.Equal(0, player.GetComponent<Animator>().speed);
        TestKit.Call(a.gameObject, "AnimSpell1JumpAttackExit");
        Assert.True(Live("Stand")[0].GetComponent<Animator>().GetBool("attack") && a.GetComponent<BoxCollider2D>().enabled);

        Hit(a, 501);  // below half: Spell2, with its music
        Decide(a);
        Assert.True(Trig(a, "Spell2"));
        TestKit.Call(a.gameObject, "AnimIntro");
        Assert.Equal("cavaliere", Bgm());

        Hit(a, 499);
        Assert.True(Trig(a, "Death") && Won());
    }

    [Fact]
    public void AIDio()
    {
        AIDio a = Boss<AIDio>(10);
        Set(a, "bossSE", Se(6));
        Set(a, "bossAction", Blank<AudioClip>("action", 4));
        Set(a, "damagerAttack", Hitbox(a.gameObject, "Attack", 20));
        Get<Damager>(a, "damagerAttack").gameObject.SetActive(false);  // its clip switches it on
        Set(a, "gunnerDash", Gun<GunnerPosition>(a.gameObject, "Dash", Effect("DashFx")));
        Set(a, "gunnerSlam", Gun<GunnerPosition>(a.gameObject, "Slam", Effect("Slam")));
        Set(a, "gunnerJumpJump", Gv(a, "Knife"));
        Set(a, "gunnerCloak", Gv(a, "Cloak"));
        (a.Artistic, a.map1) = (Effect("Artistic"), Effect("Map1"));
        Set(a, "dashDamager", Hitbox(a.gameObject, "Body", 15));
        Animator go = BossKit.GoAhead(a);
        GameObject wall = Wall(a);
        a.gameObject.SetActive(true);
        VictoryOn(a);
        Intro(a, player);
        float y0 = player.transform.position.y;

        int hp = PlayerHP();
        Decide(a);  // two dashes, each with its effect, through the player
        Assert.True(Trig(a, "MoveAttack"));
        TestKit.Call(a.gameObject, "AnimMoveAttack");
        TestKit.Seconds(3);
        Assert.True(Trig(a, "Idle") && Live("DashFx").Length == 2);
        Assert.Equal(hp - 15, PlayerHP());
        Decide(a);  // up 20 out of sight, down from 15 over the player onto it
        TestKit.Seconds(2.4f);
        Assert.True(Trig(a, "JumpAttack1") && Live("Slam").Length == 1);
        At(a, X(player.transform), y0);

        Hit(a, 400);  // at 60%: music, then the time-stop spell
        Decide(a);
        Assert.Equal("Dio", Bgm());
        TestKit.Seconds(1);
        Assert.True(Trig(a, "Spell"));
        TestKit.Call(a.gameObject, "AnimSpell");
        Assert.True(Live("Map1")[0].transform.position == Vector3.zero && player.GetComponent<Animator>().speed == 0);
        TestKit.Call(a.gameObject, "AnimSpellThrow");
        Assert.True(Flies("Cloak").x != 0 && a.GetComponent<Animator>().GetFloat("State") == 1);
        TestKit.Call(a.gameObject, "AnimSpellMove");
        TestKit.Seconds(1.5f);
        Assert.True(Trig(a, "Spell1"));

        Hit(a, 600);  // runs off up and right, opens the way on
        Assert.True(go.GetBool("on") && !wall.activeSelf && Won());
        TestKit.Seconds(2);
        Assert.True(a == null);
    }

    [Fact]
    public void AIDoppio()
    {
        AIDoppio a = Boss<AIDoppio>(10);
        Set(a, "bossSE", Se(3));
        Damager[] hits = { Hitbox(a.gameObject, "Hit0", 8, new Vector2(4, 2)), Hitbox(a.gameObject, "Hit1", 4) };
        foreach (Damager d in hits) d.gameObject.SetActive(false);  // their clips switch them on
        Set(a, "damagers", hits);
        GameObject seed = Bullet("SeedShot");
        Set(a, "gunnerAttack", new[] { 0, 1, 2, 3 }.Select(i => Gun<GunnerVelocity>(a.gameObject, "Seed" + i, seed)).ToArray());
        Set(a, "gunnerAttack1", Gv(a, "Attack1"));
        GameObject mask = Make("SpellMask");
        Set(a, "spellMask", mask);
        SpriteRenderer sprite = a.GetComponent<SpriteRenderer>();
        Set(a, "sprite", sprite);
        Animator go = BossKit.GoAhead(a);
        GameObject wall = Wall(a);
        (a.attackTimer, a.attackSpeed) = (new float[3], new[] { 8f, 4f, 6f });
        a.gameObject.SetActive(true);
        VictoryOn(a);
        Intro(a, player);
        Assert.Equal("LottaFeroce", Bgm());
        float px = X(player.transform), y0 = player.transform.position.y;

        Decide(a);  // the mask: a hit puts it 6 over the player, and it falls on them
        Assert.True(Trig(a, "Spell"));
        TestKit.Call(a.gameObject, "AnimSpellMask");
        Hit(a, 50);
        Assert.True(a.CurrentHP == 1000 && Trig(a, "Spell1") && !mask.activeSelf);
        At(a, px, y0 + 6);
        TestKit.Call(a.gameObject, "AnimSpell1Exit");
        TestKit.Seconds(0.5f);
        Assert.True(Trig(a, "Ground"));
        At(a, px, y0);
        Decide(a);  // two seeds each side of it, 1.75 out and 1.5 down
        Assert.True(Trig(a, "Attack"));
        TestKit.Call(a.gameObject, "AnimAttackFire", 2);
        Rigidbody2D[] seeds = Shots("Seed");
        Assert.Equal(2, seeds.Length);
        Assert.Equal(3.5f, System.Math.Abs(X(seeds[0]) - X(seeds[1])), 3);
        Assert.Equal(y0 - 1.5f, seeds[0].transform.position.y, 3);
        TestKit.Call(a.gameObject, "AnimAttack1Fire");
        Aimed("Attack1");

        Hit(a, 501);  // below half: the damage of both hitboxes changes; half-seen and untouchable, then the stomp beside the player
        Decide(a);
        Assert.Equal((12, 6), (hits[0].damage, hits[1].damage));
        Assert.True(Trig(a, "JumpAttack"));
        TestKit.Call(a.gameObject, "AnimJumpAttack");
        Assert.True(sprite.color.a == 0.5f && !a.GetComponent<BoxCollider2D>().enabled);
        TestKit.Seconds(4.1f);
        int hp = PlayerHP();
        Decide(a);
        Assert.True(sprite.color.a == 1 && a.GetComponent<BoxCollider2D>().enabled && Trig(a, "JumpJump"));
        At(a, px + 1, y0);
        hits[0].gameObject.SetActive(true);
        TestKit.Step();
        Assert.Equal(hp - 12, PlayerHP());

        Hit(a, 499);
        Assert.True(go.GetBool("on") && !wall.activeSelf && Won() && Bgm() == "diavolo1");
    }

    [Fact]
    public void AIEbonyDevil()
    {
        AIEbonyDevil a = Boss<AIEbonyDevil>(10);
        Set(a, "bossSE", Se(2));
        Set(a, "bossAction", Blank<AudioClip>("action", 2));
        Set(a, "gunnerJumpJump", Gv(a, "Cannon"));
        a.puppet = Make("Puppet");
        a.puppet.transform.position = player.transform.position + new Vector3(8, 0, 0);
        a.puppet.SetActive(true);
        a.point = Points(new Vector2(15, 5), new Vector2(12, 3), new Vector2(2, 6), new Vector2(-6, 4));
        (a.attackTimer, a.attackSpeed) = (new float[2], new[] { 0f, 8f });
        Combustible wood = Make("Wood").AddComponent<Combustible>();
        wood.flame = Effect("Flame");
        wood.gameObject.SetActive(true);
        a.gameObject.SetActive(true);
        VictoryOn(a);
        Intro(a, player);
        float px = X(player.transform), y0 = player.transform.position.y;

        Decide(a);  // untouched it waits; the first hit brings it down in the puppet's place
        Assert.Equal(new[] { "Intro" }, a.GetComponent<Animator>().parameters.Select(p => p.name));
        Hit(a, 1);
        Decide(a);
        Assert.True(Trig(a, "Move"));
        TestKit.Seconds(1);
        Assert.True(a.puppet == null && Trig(a, "Idle"));
        At(a, px + 8, y0);
        Decide(a);  // hops in twice and strikes
        TestKit.Seconds(1);
        Assert.True(Trig(a, "Attack"));
        At(a, px + 4, y0);
        TestKit.Call(a.gameObject, "AnimJumpJumpShoot");
        Assert.True(Flies("Cannon").x < 0);

        Hit(a, 500);  // below half: over points 2, 3 and 0, then everything combustible burns
        Decide(a);
        Assert.Equal(7, Get<GunnerVelocity>(a, "gunnerJumpJump").raycastAccurate);
        TestKit.Seconds(3);
        Assert.True(Trig(a, "Spell") && !wood.gameObject.activeSelf && Live("Flame").Length == 1);
        At(a, 15, 5);

        Hit(a, 499);
        Assert.True(Trig(a, "Death") && Won());
    }

    [Fact]
    public void AIEmperor()
    {
        AIEmperor a = Boss<AIEmperor>(10, 90);
        Set(a, "bossSE", Se(3));
        Set(a, "gunnerVelocity", new[] { Gv(a, "Gun0"), Gv(a, "Gun1") });
        AIEmperorGunner hol = Make("Hol").AddComponent<AIEmperorGunner>();
        hol.transform.position = new Vector2(0, 8);
        Set(hol, "gunnerVelocity", Gun<GunnerVelocity>(hol.gameObject, "Hol", Bullet("HolShot", 10, 1)));
        hol.gameObject.SetActive(true);
        Set(a, "aIEmperorGunner", hol);
        AIHangedMan h = BossKit.Boss<AIHangedMan>("HangedMan", new Vector2(20, 6), 50);
        Set(h, "moveSpeed", 10f);
        h.emperor = a;
        h.sword = Make("Sword").transform;
        h.movePoints = Points(new Vector2(-5, 6), new Vector2(5, 6), new Vector2(15, 6));
        h.swordPoints = Points(new Vector2(-5, 1), new Vector2(5, 1), new Vector2(15, 1));
        a.gameObject.SetActive(true);
        h.gameObject.SetActive(true);
        VictoryOn(a, h);
        Intro(a, player);
        float px = X(player.transform), y0 = player.transform.position.y;

        Decide(a);  // two hops in, then the strike's shot
        TestKit.Seconds(1);
        Assert.True(Trig(a, "Attack"));
        At(a, px + 6, y0);
        TestKit.Call(a.gameObject, "AnimAttack");
        Assert.True(Flies("Gun0").x < 0);
        Decide(a);
        Decide(a);  // jumps back and up; on landing Hol Horse shoots from somewhere along the arena
        TestKit.Seconds(2);
        Assert.True(Trig(a, "JumpAttack") && Trig(a, "Idle"));
        Aimed("Hol");
        Decide(a);
        TestKit.Call(a.gameObject, "AnimJumpJump");
        Assert.Equal(12.5f, X(hol));
        Aimed("Hol");

        Decide(h);  // the Hanged Man sleeps until the emperor is down a third
        Assert.True(h.sleep);
        Hit(a, 37);
        Decide(h);
        Assert.True(!h.sleep && Trig(h, "Move"));
        TestKit.Seconds(2.5f);
        At(h, 5, 6);
        Decide(h);
        Assert.True(Trig(h, "Attack"));
        TestKit.Call(h.gameObject, "AnimAttack");
        At(h.sword, 5, 1);
        Decide(a);  // below 60% only the music changes
        Assert.Equal("Emperor&HangedMan1", Bgm());

        Hit(a, 53);  // runs off; the stage is won when the Hanged Man falls too
        TestKit.Seconds(1.5f);
        Assert.True(a == null && !Won());
        Hit(h, 50);
        Assert.True(Won());
    }

    [Fact]
    public void AIEnya()
    {
        AIEnya a = Boss<AIEnya>(10);
        Set(a, "bossSE", Se(5));
        Set(a, "gunnerMoveAttack", Gv(a, "Note"));
        // Its candles: nothing in code wakes them, so the prefab is saved awake, as the inspector would.
        AICandle candle = Minion<AICandle>("Candle", 10, true);
        Set(a, "gunnerSummon", Gun<GunnerSummon>(a.gameObject, "Summon", candle.gameObject));
        Set(a, "damagerJumpJumpAttack", Hitbox(a.gameObject, "JumpJump", 10));
        Animator map = Make("Tilemap").AddComponent<Animator>();
        Set(a, "tilemap", map);
        GunnerVelocity cloud = Gv(a, "Cloud");
        cloud.shootAngle = 180;
        Set(a, "gunnerCloud", cloud);
        AIEye eye = BossKit.Boss<AIEye>("Eye", new Vector2(12, 10));
        Set(eye, "gunnerEye", Gv(eye, "Eye"));
        eye.gameObject.SetActive(true);
        Set(a, "aIEye", eye);
        a.gameObject.SetActive(true);
        VictoryOn(a);
        Intro(a, player);
        float px = X(player.transform);
        TestKit.Seconds(2.5f);  // while awake the cloud shoots from the right edge every 3 s
        Assert.Equal(4, Live("CloudShot")[0].transform.position.y);
        Assert.True(Flies("Cloud").x < 0);

        Decide(a);  // runs to 2 short of the player and strikes
        TestKit.Seconds(1);
        Assert.True(Trig(a, "Attack"));
        Assert.Equal(px + 2, X(a), 0);
        Decide(a);
        TestKit.Call(a.gameObject, "AnimMoveAttack");
        Aimed("Note");
        Decide(a);  // two candles come up at the arena's ends; each hops at the player
        Assert.True(Trig(a, "JumpAttack"));
        TestKit.Call(a.gameObject, "AnimJumpAttackSummon");
        AICandle[] candles = Object.FindObjectsOfType<AICandle>();
        Assert.Equal(2, candles.Length);
        AICandle c = candles.First(k => X(k) < 0);
        At(c, -1, 4);
        Decide(c);
        Assert.True(Trig(c, "Jump"));
        TestKit.Call(c.gameObject, "AnimJumpAttack");
        TestKit.Seconds(1);
        Assert.True(Trig(c, "Idle"));
        At(c, 3, 4);
        Decide(c);  // then the move attack: slows to a stop 3 past the player
        Assert.True(Trig(c, "MoveAttack"));
        TestKit.Call(c.gameObject, "AnimMoveAttack");
        TestKit.Seconds(1.2f);
        At(c, px - 3, 4);

        Hit(a, 500);  // at half: the map's spell, then the eye wakes and shoots
        Decide(a);
        Assert.True(Trig(a, "Spell") && map.GetBool("Spell"));
        TestKit.Call(a.gameObject, "AnimSpellExit");
        Assert.True(!eye.sleep && Trig(eye, "Attack"));
        TestKit.Call(eye.gameObject, "AnimFire");
        Aimed("Eye");

        Hit(a, 500);  // the candles go out and the eye closes
        Assert.True(candles.All(k => !k.gameObject.activeSelf) && Trig(eye, "Death") && Won());
    }
}

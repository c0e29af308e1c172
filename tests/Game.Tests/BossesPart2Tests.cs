using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static BossKit;
using static Compose;

/// <summary>Boss fights HighDio to Lexnol: each boss composed as its prefab would be, beside the level's player.</summary>
public class BossesPart2Tests
{
    static GameObject P;
    static PlayerControl Pc => P.GetComponent<PlayerControl>();

    /// <summary>The Level scene with its player at (0, 0.8), then an inactive boss on the same floor.</summary>
    static T Boss<T>(float x = 10, int hp = 1000) where T : AI
    {
        P = TestKit.Level();
        T ai = BossKit.Boss<T>(typeof(T).Name, new Vector2(x, P.transform.position.y), hp);
        Set(ai, "moveSpeed", 6f);
        return ai;
    }

    /// <summary>A gunner child of the owner, with a bullet prefab named after the field, set on the field.</summary>
    static GunnerVelocity GV(Component o, string field, int angle = 0, string bullet = null)
    {
        GunnerVelocity g = Gun<GunnerVelocity>(o.gameObject, field ?? bullet, Bullet(bullet ?? field));
        g.shootAngle = angle;
        if (field != null) Set(o, field, g);
        return g;
    }

    static GunnerPosition GP(Component o, string field)
    {
        GunnerPosition g = Gun<GunnerPosition>(o.gameObject, field, Effect(field));
        Set(o, field, g);
        return g;
    }

    static Animator Anim(Component o, string field)
    {
        Animator a = Child(o.gameObject, field).AddComponent<Animator>();
        Set(o, field, a);
        return a;
    }

    static void Go(Component c) { c.gameObject.SetActive(true); TestKit.Step(); }

    static void Ev(Component c, string e, object arg = null) { TestKit.Call(c.gameObject, e, arg); }

    /// <summary>Whether the animator trigger is set; clears it, as the clip it starts would.</summary>
    static bool Trig(Component c, string t)
    {
        Animator a = c.GetComponent<Animator>();
        bool b = a.GetBool(t);
        a.ResetTrigger(t);
        return b;
    }

    static bool Until(Func<bool> f, float s = 5)
    {
        for (int i = 0; i < s * 60; i++) { if (f()) return true; TestKit.Step(); }
        return f();
    }

    /// <summary>Whether what a does takes HP from the player within the time given.</summary>
    static bool Hurts(Action a, float s = 1.5f)
    {
        Pc.InvulnerableFalse(false);
        int hp = Pc.CurrentHP;
        a();
        return Until(() => Pc.CurrentHP < hp, s);
    }

    static void Kill(Unit u) { u.Damage(P.transform.position, u.CurrentHP, false, 1, false, false); TestKit.Step(); }

    [Fact]
    public void AIHighDio()
    {
        AIHighDio b = Boss<AIHighDio>(6);
        Set(b, "bossSE", Se(5));
        Set(b, "bossAction", Se(3));
        Set(b, "bossSpell", Se(1));
        Animator hp = Anim(b, "hpAnim");
        GV(b, "gunnerIntro");
        GV(b, "gunnerAttack");
        GV(b, "gunnerSpellKnife", 270);
        Set(b, "knifeGun", Points(new Vector2(-2, 6), new Vector2(0, 6), new Vector2(2, 6)));
        b.map1 = Effect("Map1");
        b.map1Transform = b.transform;
        Set(b, "dashDamager", Hitbox(b.gameObject, "Dash", 10));
        b.attackTimer = new float[2];
        b.attackSpeed = new float[] { 1, 1 };
        Go(b);
        Assert.True(Trig(b, "Roll"));
        Intro(b, P);
        Assert.True(Trig(hp, "Intro") && Trig(b, "Intro") && b.DecAction && !b.sleep);

        // Far from the player: Move1, AnimMove1 blinks 4 past the player and turns to it, AnimMove2 attacks.
        Decide(b);
        Assert.True(Trig(b, "Move1"));
        Ev(b, "AnimMove1");
        Assert.True(Near(b, -4, 0.8f) && b.isFacingRight && Trig(b, "Move2"));
        Ev(b, "AnimMove2");
        Assert.True(Trig(b, "Attack") && b.attackTimer[1] > 0); // the voice line arms its gate
        Assert.True(Hurts(() => Ev(b, "AnimAttackShootStand")));
        Ev(b, "AnimAttack");
        Assert.True(Trig(b, "Idle"));

        // Below 75%: Intro1 (AnimIntro shoots); once timer 0 runs out, the spell.
        b.CurrentHP = 740;
        Decide(b);
        Assert.True(Trig(b, "Intro1"));
        Ev(b, "AnimIntro");
        Assert.Single(Live("gunnerIntro"));
        TestKit.Seconds(1.1f);
        Decide(b);
        Assert.True(Trig(b, "Spell"));
        Ev(b, "AnimSpellShoot");
        Assert.Equal(3, Live("gunnerSpellKnife").Length);
        Ev(b, "AnimSpellMap");
        Assert.True(Live("Map1").Length == 1 && P.GetComponent<Animator>().speed == 0);
        Ev(b, "AnimSpellIntro2Jump");
        Assert.True(Until(() => Trig(b, "Spell1")) && Near(b, 0, 12.8f));
        Ev(b, "AnimSpellFall");
        Assert.True(Until(() => Near(b, 0, 0.8f)));

        // Below 40%: a jump of 6 that ends in Intro2.
        b.CurrentHP = 390;
        Decide(b);
        Assert.True(Until(() => Trig(b, "Intro2")) && Near(b, 0, 6.8f));

        // Death snaps it to the floor; the stage's victory trigger ends the level.
        VictoryOn(b);
        Kill(b);
        Assert.True(Near(b, 0, 0.8f) && Trig(b, "Death") && !b.GetComponent<BoxCollider2D>().enabled && Won());
    }
    [Fact]
    public void AIHighPriestess()
    {
        AIHighPriestess b = Boss<AIHighPriestess>();
        b.art = new[] { Effect("Art0"), Effect("Art1"), Effect("Art2"), Effect("Art3") };
        GV(b, "gunnerArrow");
        GunnerVelocity jump = GV(b, "gunnerJumpAttack");
        GameObject[] door = { Make("Door0"), Make("Door1") };
        door[0].SetActive(true);
        Set(b, "door", door);
        Animator on = BossKit.GoAhead(b);
        AIHighPriestessTrigger t = Make("Trigger").AddComponent<AIHighPriestessTrigger>();
        t.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        Set(t, "aIHighPriestess", b);
        Go(b);
        // The player walks into its trigger box (once only): Intro; the clip's AnimIntroExit wakes it.
        t.transform.position = P.transform.position;
        Go(t);
        Assert.True(Trig(b, "Intro"));
        t.transform.position += Vector3.right * 30;
        TestKit.Step(2);
        t.transform.position = P.transform.position;
        TestKit.Step(2);
        Assert.False(Trig(b, "Intro"));
        Ev(b, "AnimIntroExit");
        Assert.True(b.DecAction && !b.sleep);

        // 0: out at (-3,0), art 10 right of the player, appear there and shoot an arrow at it.
        Decide(b);
        Assert.True(Trig(b, "Move") && b.GetComponent<Animator>().GetFloat("State") == 1);
        Ev(b, "AnimMove");
        Assert.True(Near(b, -3, 0));
        Ev(b, "AnimMove1");
        Assert.True(Near(Live("Art0")[0].transform, 10, 0.8f));
        Ev(b, "AnimMove2");
        Assert.True(Near(b, 10, 0.8f) && !b.isFacingRight && Trig(b, "Attack"));
        Assert.True(Hurts(() => Ev(b, "AnimAttack")));
        // 1: appear 6 above the player and plunge to 3 below it: MoveAttack1.
        Decide(b);
        Ev(b, "AnimMove1");
        Ev(b, "AnimMove2");
        Assert.True(Near(b, 0, 6.8f) && Trig(b, "MoveAttack"));
        Assert.True(Until(() => Trig(b, "MoveAttack1")) && Near(b, 0, -2.2f));
        // 2: appear 8 left of the player, the gunner 15 left at y 4 fires art[3] and a shot to the right.
        Decide(b);
        Ev(b, "AnimMove1");
        Ev(b, "AnimMove2");
        Assert.True(Near(b, -8, 3.8f) && Near(jump, -15, 4) && Trig(b, "JumpAttack"));
        Ev(b, "AnimJumpAttack");
        Assert.True(Live("Art3").Length == 1 && Live("gunnerJumpAttack")[0].GetComponent<Rigidbody2D>().velocity.x > 0);

        // Death swaps the doors, shows GoAhead; victory.
        VictoryOn(b);
        Kill(b);
        Assert.True(!door[0].activeSelf && door[1].activeSelf && on.GetBool("on") && Won());
    }
    [Fact]
    public void AIHighPriestess1()
    {
        AIHighPriestess1 b = Boss<AIHighPriestess1>(0, 3);
        b.transform.position = new Vector2(0, 8);
        Set(b, "bossSE", Se(2));
        Animator anim = Anim(b, "anim");
        Anim(b, "eye");
        Anim(b, "mouth");
        b.eddy = Child(b.gameObject, "Eddy");
        b.eddy.SetActive(false);
        b.moveAttackShootPoint = Child(b.gameObject, "Shoot", new Vector2(0, -2)).transform;
        b.moveAttackPoints = Children<Transform>(b.moveAttackShootPoint.gameObject, "At", 2);
        b.moveAttackPoints[1].localPosition = new Vector2(3, 0);
        GV(b, "moveAttackGunner", 270);
        GV(b, "jumpAttackGunner");
        b.eyeTransforms = Points(new Vector2(-2, 8), new Vector2(2, 8));
        b.eyePoints = Points(new Vector2(-1, 9), new Vector2(0, 9), new Vector2(1, 9), new Vector2(-1, 7), new Vector2(0, 7), new Vector2(1, 7));
        b.edgeTransforms = Points(new Vector2(-5, 0), new Vector2(5, 0));
        // Its HP is its teeth: each tooth's death takes 1 from it. Tooth 0 bites where the player stands.
        var teeth = new AIHighPriestess1Tooth[3];
        for (int i = 0; i < 3; i++)
        {
            teeth[i] = BossKit.Boss<AIHighPriestess1Tooth>("Tooth", new Vector2(i * 10, 0.8f), 2);
            teeth[i].HighPriestess = b;
            Set(teeth[i], "damager", Hitbox(teeth[i].gameObject, "Bite", 10));
        }
        Go(b);
        Intro(b, P);
        Assert.True(Trig(anim, "Intro") && Trig(b, "Intro") && b.DecAction);
        Assert.True(Hurts(() => { foreach (var t in teeth) Go(t); }));
        Assert.Equal(1, teeth[1].GetComponent<Animator>().GetFloat("State"));

        // First decision opens the eye and opens the mouth (eddy); the eyes follow the player's zone.
        Decide(b);
        Assert.True(Trig(b.eye, "Open") && Trig(b, "Attack"));
        Ev(b, "AnimAttack");
        Assert.True(Trig(b.mouth, "Open") && b.eddy.activeSelf);
        Ev(b, "AnimAttack1");
        Assert.True(Trig(b.mouth, "Close") && !b.eddy.activeSelf);
        Assert.True(Until(() => Near(b.eyeTransforms[0], 0, 9) && Near(b.eyeTransforms[1], 0, 7)));
        // MoveAttack shakes the camera and rains one shot from each point.
        Decide(b);
        Assert.True(Trig(b, "MoveAttack") && Get<float>(Singleton<CameraController>.Instance, "shakeTime") > 0);
        Ev(b, "AnimMoveAttack");
        Assert.True(Trig(b.eye, "Close"));
        Ev(b, "AnimMoveAttackShoot");
        GameObject[] shots = Live("moveAttackGunner");
        Assert.True(shots.Length == 2 && shots.All(s => s.GetComponent<Rigidbody2D>().velocity.y < 0));
        Decide(b);
        Assert.True(Trig(b, "JumpAttack"));
        Ev(b, "AnimJumpAttackShoot");
        Assert.Single(Live("jumpAttackGunner"));

        // A tooth shows its HP as State; its death takes 1 from the face: at 2 of 3 the phase line comes.
        teeth[1].Damage(P.transform.position, 1, false, 1, false, false);
        Assert.Equal(0.5f, teeth[1].GetComponent<Animator>().GetFloat("State"));
        Kill(teeth[1]);
        Assert.Equal(2, b.CurrentHP);
        Decide(b);
        Assert.Equal(2, Get<int>(b, "currentState"));
        VictoryOn(b);
        Ev(b, "AnimAttack");
        Kill(teeth[0]);
        Kill(teeth[2]);
        Assert.True(b.CurrentHP == 0 && !b.eddy.activeSelf && Trig(b.eye, "Death") && Trig(b.mouth, "Death") && Won());
    }
    [Fact]
    public void AIJudgement()
    {
        AIJudgement b = Boss<AIJudgement>();
        Set(b, "bossSE", Se(4));
        b.warningArt = Effect("Warning");
        b.atkArt = Effect("AtkArt");
        var mimic = Minion<AIJudgementMimic>("Mimic");
        GP(mimic, "gunnerGround");
        var sister = Minion<AIJudgementSister>("Sister", hp: 100); // outlasts the player's always-on hitboxes
        var avdol = Minion<AIJudgementAvdol>("Avdol");
        b.summon = new[] { mimic.gameObject, sister.gameObject, avdol.gameObject, Effect("SummonFx") };
        b.point = Points(new Vector2(12, 0.8f), new Vector2(8, 0.8f), default, default, new Vector2(4, 0.8f), new Vector2(6, 0.8f));
        var mud = Minion<AIJudgementMudman>("Mudman", 6, true);
        Set(b, "gunnerSummon", Gun<GunnerSummon>(b.gameObject, "Summon", mud.gameObject));
        Go(b);
        Assert.True(Get<bool>(Singleton<LevelManager>.Instance, "bossVictoryAnim"));
        Intro(b, P);
        Assert.True(Trig(b, "Intro") && b.DecAction);

        // 0 (spell0CD ready): out to point 0, warning at point 5, appear there, Attack; its art and a summon.
        Decide(b);
        Assert.True(Trig(b, "Move1") && b.GetComponent<Animator>().GetFloat("State") == 1);
        Ev(b, "AnimMove1");
        Assert.True(Near(b, 12, 0.8f) && Trig(b, "Move"));
        Ev(b, "AnimMoveTips");
        Ev(b, "AnimMoveMove");
        Assert.True(Live("Warning").Length == 1 && Near(b, 6, 0.8f));
        Ev(b, "AnimMoveEnd");
        Assert.True(Trig(b, "Attack"));
        Ev(b, "AnimAttackArt");
        Ev(b, "AnimAttackSummon");
        Assert.True(Live("AtkArt").Length == 1 && Live("SummonFx").Length == 1 && Trig(b, "Idle"));
        // The mimic comes awake under point 3; far from the player it hops twice, rolls and shoots the ground.
        var m = Live("Mimic")[0].GetComponent<AI>();
        Assert.True(m.transform.parent == b.point[3] && m.DecAction);
        Decide(m);
        Assert.True(Until(() => Trig(m, "Roll")) && Near(m, 4, 0.8f) && Live("gunnerGround").Length == 1);

        // 1: reappears 2 right of the player, MoveAttack; the next summons are the sister and Avdol.
        Decide(b);
        Ev(b, "AnimMove1");
        Ev(b, "AnimMoveTips");
        Ev(b, "AnimMoveMove");
        Ev(b, "AnimMoveEnd");
        Assert.True(Near(b, 2, 0.8f) && Trig(b, "MoveAttack"));
        Ev(b, "AnimAttackSummon");
        var s = Live("Sister")[0].GetComponent<AI>();
        Decide(s);
        Assert.True(Trig(s, "MoveAttack"));
        Ev(s, "AnimMoveAttack");
        Assert.True(Until(() => Trig(s, "Roll")) && Near(s, 0, 0.8f));
        Ev(b, "AnimAttackSummon");
        var a = Live("Avdol")[0].GetComponent<AI>();
        Decide(a);
        Assert.True(Trig(a, "Attack"));

        // 2: JumpAttack; its summon raises a mud man at each of the six candle spots, which dashes at the player.
        Decide(b);
        Ev(b, "AnimMove1");
        Ev(b, "AnimMoveEnd");
        Assert.True(Trig(b, "JumpAttack"));
        Ev(b, "AnimJumpAttackSummon");
        GameObject[] muds = Live("Mudman");
        Assert.True(muds.Length == 6 && Near(muds[0].transform, 2, 4));
        Decide(muds[0].GetComponent<AI>());
        Assert.True(Until(() => Trig(muds[0].transform, "Attack")) && Math.Abs(muds[0].transform.position.x) <= 0.5f);

        // Death hides every summon; victory.
        VictoryOn(b);
        Kill(b);
        Assert.True(!m.gameObject.activeInHierarchy && !a.gameObject.activeInHierarchy && !muds.Any(g => g.activeSelf) && Won());
    }
    [Fact]
    public void AIKakyoin()
    {
        AIKakyoin b = Boss<AIKakyoin>();
        Set(b, "bossSE", Se(3));
        GunnerVelocity gun = GV(b, "gunnerVelocity");
        // The emerald summon fires from the bullet pool the boss hands it.
        var em = Minion<KakyoinEmerald>("Emerald");
        em.gunnerVelocity = Gun<GunnerVelocity>(em.gameObject, "Gun", null);
        SimpleObjectPooler bullets = PlayerPrefabs.Pool(b.gameObject, "Bullets", Bullet("Splash"), 5);
        Set(b, "pollerEmerald", PlayerPrefabs.Pool(b.gameObject, "Emeralds", em.gameObject, 2));
        Set(b, "pollerBullet", bullets);
        Go(b);
        Intro(b, P);
        Assert.True(Trig(b, "Intro") && b.DecAction);

        // 0 Attack (a shot at the player) -> 1 walk 4, two hops back -> 2 hop, JumpAttack -> 3 walk 7, hop.
        Decide(b);
        Assert.True(Trig(b, "Attack") && !b.isFacingRight);
        Assert.True(Hurts(() => Ev(b, "AnimAttack")));
        Decide(b);
        Assert.True(Trig(b, "Move") && Until(() => Trig(b, "Ground")) && Near(b, 10, 0.8f));
        Decide(b);
        Assert.True(Until(() => Trig(b, "JumpAttack")) && Near(b, 9, 2.8f));
        Ev(b, "AnimJumpAttack");
        Assert.True(Until(() => Trig(b, "Ground")) && Near(b, 8, 0.8f) && Live("gunnerVelocity").Length == 1);
        Decide(b);
        Assert.True(Until(() => Trig(b, "Ground")) && Near(b, 1, 0.8f));
        Ev(b, "AnimJumpJump");
        KakyoinEmerald e = Live("Emerald")[0].GetComponent<KakyoinEmerald>();
        Assert.True(e.gunnerVelocity.objectPooler == bullets);

        // Below 50%: the spell (its shot at angle 0 on event 1), then a 20 s cooldown.
        b.CurrentHP = 490;
        Decide(b);
        Assert.True(Trig(b, "Spell"));
        gun.shootAngle = 30;
        Ev(b, "AnimSpell", 1);
        Assert.Equal(0, gun.shootAngle);
        Decide(b);
        Assert.True(Trig(b, "Attack"));

        VictoryOn(b);
        Kill(b);
        Assert.True(Trig(b, "Death") && Won());
    }
    [Fact]
    public void AIKars()
    {
        AIKars b = Boss<AIKars>();
        Set(b, "bossSE", Se(6));
        GV(b, "gunnerAttack");
        Set(b, "attackArt", Effect("KarsArt"));
        GP(b, "gunnerDash");
        Set(b, "artJumpJump", Effect("JumpJumpArt"));
        var sub = Minion<AIKarsSub>("KarsSub", 6, true, 100);
        Set(sub, "bossSE", Se(1));
        Set(b, "AIKarsSub", sub.gameObject);
        BossMP mp = MP(b, 100, 0);
        Animator on = BossKit.GoAhead(b);
        GameObject wall = Wall(b);
        Go(b);
        Intro(b, P);
        Assert.True(Trig(b, "Intro") && b.DecAction);

        // 0 Attack: a mark where the player stands and a blast there; blink 5 beside it, 6 up, and drop.
        Decide(b);
        Assert.True(Trig(b, "Attack") && !b.isFacingRight);
        Ev(b, "AnimAttackArt");
        Assert.True(Near(Live("KarsArt")[0].transform, 0, 0.8f));
        Assert.True(Hurts(() => Ev(b, "AnimAttackFire")));
        Ev(b, "AnimAttackAirBlink");
        Assert.True(Near(b, 5, 6.8f));
        Ev(b, "AnimAttackAirMove");
        Assert.True(Until(() => Trig(b, "Ground")) && Near(b, 7, 0.8f));
        // 1 MoveAttack: a dash toward the far wall; passing the player it slides 3.5 on and turns.
        Decide(b);
        Assert.True(Trig(b, "MoveAttack"));
        Ev(b, "AnimMoveAttackStart");
        Assert.True(Live("gunnerDash").Length == 1 && Until(() => Trig(b, "MoveAttack3")) && b.transform.position.x < -3);
        // Guard (cooldown ready, MP over 50): hits take MP, not HP; MP at 0 breaks it.
        Set(mp, "CurrentMP", 60);
        int hp = b.CurrentHP;
        Decide(b);
        Assert.True(Trig(b, "Guard"));
        b.Damage(P.transform.position, 10, false, 1, false, false);
        Assert.True(b.CurrentHP == hp && mp.GetCurrentMP() == 50 && Trig(b, "Guard1"));
        b.Damage(P.transform.position, 50, false, 1, false, false);
        Assert.True(b.CurrentHP == hp && Trig(b, "Idle"));

        // Below 50%: 0, 1, then 3: jump, out of sight, and a Kars clone summoned at the player's side.
        b.CurrentHP = 490;
        Decide(b);
        Assert.True(Trig(b, "Attack"));
        Decide(b);
        Assert.True(Trig(b, "MoveAttack"));
        Decide(b);
        Assert.True(Until(() => Trig(b, "JumpJump")));
        Ev(b, "AnimJumpJumpMoveOut");
        Ev(b, "AnimJumpJumpArt");
        Ev(b, "AnimJumpJumpFire");
        Assert.True(Near(b, 12.5f, 25) && Live("JumpJumpArt").Length == 1);
        AI clone = Live("KarsSub")[0].GetComponent<AI>();
        Assert.True(Near(clone, 3, 11));
        // The clone drops onto the player's x (JumpJump1, then Ground).
        Decide(clone);
        Assert.True(Trig(clone, "JumpJump1") && Until(() => Trig(clone, "Ground")) && Near(clone, 0, 4));

        // Death: the clone goes, GoAhead shows, the wall opens, Kars runs off below and is gone; victory.
        VictoryOn(b);
        Kill(b);
        Assert.True(clone == null && on.GetBool("on") && !wall.activeSelf && Won());
        Assert.True(Until(() => b == null));
    }
    [Fact]
    public void AIKarsULF()
    {
        AIKarsULF b = Boss<AIKarsULF>(20);
        Set(b, "bossSE", Se(5));
        Animator slider = Anim(b, "sliderAnim");
        Set(b, "dashDamager", Hitbox(b.gameObject, "Dash", 10));
        GV(b, "gunnerAttack");
        Set(b, "attackArt", Effect("UlfArt"));
        GunnerVelocity fan = GV(b, "gunnerMoveAttack");
        GP(b, "gunnerWhiskers");
        AIKarsFishSummon fish = Make("FishSummon").AddComponent<AIKarsFishSummon>();
        fish.transform.position = new Vector2(30, 0.8f);
        fish.gameObject.AddComponent<Animator>();
        GV(fish, "fishSummon");
        Go(fish);
        Set(b, "fishSummon", fish);
        Animator grid = Anim(b, "animGrid"), bg = Anim(b, "animBg");
        GameObject[] art = { Make("IntroArt0"), Make("IntroArt1") };
        Set(b, "intro1Art", art);
        StoneManager stones = Make("Stones").AddComponent<StoneManager>();
        stones.gunnerVelocities = Enumerable.Range(0, 7).Select(i => GV(stones, null, 90, "Stone")).ToArray();
        stones.attackSpeed = Enumerable.Repeat(1f, 7).ToArray();
        Go(stones);
        Set(b, "stoneManager", stones);
        Go(b);
        Intro(b, P);
        Assert.True(Trig(b, "Intro") && Trig(slider, "Intro") && b.DecAction);

        // 0 Attack: in phase 0 only two marks and two blasts; blink beside the player, drop.
        Decide(b);
        Assert.True(Trig(b, "Attack"));
        for (int i = 0; i < 3; i++) Ev(b, "AnimAttackArt");
        Assert.Equal(2, Live("UlfArt").Length);
        Assert.True(Hurts(() => Ev(b, "AnimAttackFire")));
        Ev(b, "AnimAttackAirBlink");
        Ev(b, "AnimAttackAirMove");
        Assert.True(Until(() => Trig(b, "Ground")) && Near(b, 7, 0.8f));
        // 1 MoveAttack: rise 6, then a fan of four shots at 345..300 degrees.
        Decide(b);
        Assert.True(Trig(b, "MoveAttack") && Until(() => Trig(b, "MoveAttack1")) && Near(b, 8, 6.8f));
        for (int i = 0; i < 4; i++) Ev(b, "AnimMoveAttackFire");
        Assert.True(fan.shootAngle == 300 && Live("gunnerMoveAttack").Length == 4);
        // 2 jump, JumpAttack: the fish summon leaps at the player from 10 to one side; no whiskers yet.
        Decide(b);
        Assert.True(Until(() => Trig(b, "JumpAttack")));
        Ev(b, "AnimJumpAttackFish");
        Assert.True(Trig(fish, "fish"));
        Assert.True(Hurts(() => Ev(fish, "AnimFish")));
        Ev(b, "AnimJumpAttackWhiskers");
        Assert.Empty(Live("gunnerWhiskers"));

        // Below 60%: Intro1 freezes the player; the break shows the art, the exit starts the stone rain.
        b.CurrentHP = 590;
        Decide(b);
        Assert.True(Trig(b, "Intro1") && P.GetComponent<Animator>().speed == 0);
        Ev(b, "AnimIntro1Break");
        Assert.True(art[0].activeSelf && art[1].activeSelf && Trig(grid, "Move"));
        Ev(b, "AnimIntro1Exit");
        Assert.True(Trig(bg, "Move"));
        TestKit.Step();
        Assert.Equal(7, Live("Stone").Length);
        // Phase 1 jump attacks add whiskers.
        Ev(b, "AnimJumpAttackWhiskers");
        Assert.Single(Live("gunnerWhiskers"));

        // Death: it flies off 20 up and is gone; victory.
        VictoryOn(b);
        Kill(b);
        Assert.True(Won() && Until(() => b == null));
    }
    [Fact]
    public void AIKosakuKawajiri()
    {
        AIKosakuKawajiri b = Boss<AIKosakuKawajiri>();
        Set(b, "bossSE", Se(6));
        Set(b, "bossSpell", Se(4));
        Animator slider = Anim(b, "sliderAnim"), spell = Anim(b, "spellAnim");
        Set(b, "gunnerMoveAttack", new[] { GV(b, null, 0, "Far"), GV(b, null, 0, "Near") });
        Set(b, "gunnerStars", Enumerable.Range(0, 4).Select(i => GV(b, null, 0, "Star")).ToArray());
        Set(b, "spellP", Points(new Vector2(3, 0.8f), new Vector2(8, 0.8f)));
        var photo = Minion<AIKosakuKawajiriPhoto>("Photo", 6, true, 100);
        Set(photo, "bossSE", Se(3));
        Set(b, "aIKosakuKawajiriPhoto", photo);
        var homing = Minion<AIKosakuKawajiriBullet>("Homing", 6, true, 200);
        Hitbox(homing.gameObject, "Hit", 10);
        Set(b, "aIKosakuKawajiriBullet", homing);
        Go(b);
        Intro(b, P);
        Assert.True(Trig(b, "Intro2") && Trig(slider, "Intro") && b.DecAction);

        // 0: runs to 2 short of the player and attacks; 1: MoveAttack, the near gunner shoots.
        Decide(b);
        Assert.True(Trig(b, "Move") && Until(() => Trig(b, "Attack")) && Math.Abs(b.transform.position.x - 2) <= 0.5f);
        Decide(b);
        Assert.True(Until(() => Trig(b, "MoveAttack")));
        Assert.True(Hurts(() => Ev(b, "AnimMoveAttackFire")));

        // Below 80%: walk to 9 right of the start, hide 25 up; the photo flies, homing bullets come one at a time.
        b.CurrentHP = 790;
        Decide(b);
        Assert.True(Until(() => Trig(b, "Intro1")) && Near(b, 16, 25.8f));
        AI ph = Live("Photo")[0].GetComponent<AI>();
        Assert.True(Vector2.Distance(Get<Vector2>(ph, "initPosition"), new Vector2(-12, 4.8f)) < 0.01f);
        Assert.True(Hurts(() => Ev(b, "AnimIntro1Fire"), 4));
        AI shot = Live("Homing")[0].GetComponent<AI>();
        TestKit.Step(5);
        Assert.False(Trig(b, "Intro1"));
        Kill(shot);
        new AutoDestroy().OnStateExit(shot.GetComponent<Animator>(), default, 0);
        Assert.True(Until(() => Trig(b, "Intro1")));
        Assert.True(ph.transform.position.x > -12);
        ph.Damage(P.transform.position, 35, false, 1, false, false);
        Assert.Equal(1, ph.GetComponent<Animator>().GetFloat("State"));
        // The photo's death brings the boss back down: phase 2, Idle.
        Kill(ph);
        Assert.True(Until(() => Trig(b, "Idle")) && Near(b, 19, 0.8f) && Get<int>(b, "currentState") == 2);
        Assert.True(Until(() => ph == null));

        // Below 30% in phase 2: the spell. Stage 2 freezes the player under a star barrage; stage 4 resets both.
        b.CurrentHP = 290;
        Decide(b);
        Assert.True(Trig(b, "Spell"));
        Ev(b, "AnimSpell", 2);
        Assert.True(Near(b, 16, 25.8f) && Trig(spell, "Spell") && P.GetComponent<Animator>().speed == 0);
        TestKit.Seconds(0.5f);
        Assert.True(Live("Star").Length >= 4);
        Pc.UpdataHP(-50);
        Ev(b, "AnimSpell", 4);
        Assert.True(Near(b, 8, 0.8f) && b.CurrentHP == 1000 && Near(P.transform, 3, 0.8f) && Pc.CurrentHP == 200 && Pc.isFacingRight);
        Decide(b);
        Assert.Equal(4, Get<int>(b, "currentState"));

        VictoryOn(b);
        Kill(b);
        Assert.True(Trig(b, "Death") && Won());
    }
    [Fact]
    public void AILexnol()
    {
        AILexnol b = Boss<AILexnol>();
        Set(b, "bossAction", Se(6));
        Set(b, "gunnerMoveAttack", new[] { GV(b, null, 0, "Scalpel"), GV(b, null, 0, "Scalpel1") });
        Set(b, "intro1P", Points(new Vector2(12, 8.8f))[0]);
        GP(b, "gunnerAction3Axe");
        GV(b, "gunnerFly", 270).transform.localPosition = Vector2.zero;
        GV(b, "gunnerAction8");
        Set(b, "action6Transform", Points(new Vector2(-8, 0.8f), new Vector2(8, 0.8f)));
        // The shadow is a scene object; its scene data has it awake, as nothing in code wakes it.
        var sh = BossKit.Boss<AILexnolShadow>("Shadow", new Vector2(0, 20), 100);
        Set(sh, "moveSpeed", 6f);
        sh.sleep = false;
        sh.DecAction = true;
        GameObject sd = Hitbox(sh.gameObject, "Dash", 10).gameObject;
        sd.SetActive(false);
        Set(sh, "damagerDash", sd);
        Set(b, "aILexnolShadow", sh);
        Go(sh);
        Go(b);
        Intro(b, P);
        Assert.True(Trig(b, "Intro") && b.DecAction);

        // Far from the player: MoveAttack, aimed scalpels.
        Decide(b);
        Assert.True(Trig(b, "MoveAttack"));
        Assert.True(Hurts(() => Ev(b, "AnimMoveAttackFire", 0)));
        // Below 75% once: up to intro1P, Action3 drops mirrored axes closing in; then down onto the player.
        b.CurrentHP = 740;
        Decide(b);
        Assert.True(Trig(b, "Jump") && Until(() => Trig(b, "Action3")) && Near(b, 12, 8.8f));
        Ev(b, "AnimAction3", 1);
        GameObject[] axes = Live("gunnerAction3Axe");
        Assert.True(axes.Length == 2 && Near(axes[0].transform, 4, 1) && Near(axes[1].transform, 21, 1));
        Ev(b, "AnimAction3", 8);
        Assert.True(Trig(b, "Move1"));
        Ev(b, "AnimMove1");
        Ev(b, "AnimMove2");
        Assert.True(Near(b, 0, 8.8f) && Until(() => Trig(b, "Ground")) && Near(b, 0, 0.8f));

        // Below 50%: up to intro1P, Intro1 and State 1; then it flies over the player and fires down four times.
        b.CurrentHP = 490;
        Decide(b);
        Assert.True(Until(() => Trig(b, "Intro1")) && b.GetComponent<Animator>().GetFloat("State") == 1);
        Ev(b, "AnimIntro1Exit");
        Ev(b, "AnimMove2");
        Assert.True(Trig(b, "Fly") && Until(() => Trig(b, "FlyFire")) && Near(b, 0, 8.8f));
        Assert.True(Hurts(() => Ev(b, "AnimFlyFire")));
        for (int i = 0; i < 3; i++) Ev(b, "AnimFlyFireExit");
        Assert.True(Trig(b, "Fly"));
        Ev(b, "AnimFlyFireExit");
        Assert.True(Until(() => Trig(b, "Ground")) && Near(b, 0, 0.8f));
        // 6: it and its shadow take opposite sides and dash; on reaching the player the shadow is parked.
        Decide(b);
        Ev(b, "AnimMove1");
        Assert.True(Math.Abs(sh.transform.position.x + b.transform.position.x) < 0.01f && Trig(b, "Move2"));
        float x = sh.transform.position.x;
        Ev(b, "AnimMove2");
        TestKit.Step(3);
        Assert.True(sd.activeSelf && sh.transform.position.x != x && Trig(b, "Dash"));
        Assert.True(Until(() => Trig(b, "Jump2")) && Near(sh, 0, 20) && !sd.activeSelf);
        Assert.True(Until(() => Trig(b, "Ground")));

        // Below 20% once: the slam from intro1P with an aimed shot.
        b.CurrentHP = 190;
        Decide(b);
        Ev(b, "AnimMove1");
        Ev(b, "AnimMove2");
        Assert.True(Near(b, 12, 8.8f) && Trig(b, "JumpAttack"));
        Assert.True(Hurts(() => Ev(b, "AnimJumpAttackFire"), 3));

        VictoryOn(b);
        Kill(b);
        Assert.True(Trig(b, "Death") && Won());
    }
}

/*
 * Builds stage props, hazards and mini-game heroes by hand beside the level's player, then checks
 * what each one does on contact, on a timer or through an animation event it is sent. Level resets
 * the scene through TestKit.Level and keeps the new player in the static player field. P, Touch,
 * Vx and the builders read that field, so a test must call Level or Hero before using them.
 * Objects from Make and Box start inactive: their private fields are wired with Compose.Set, and
 * only then does On activate them, so each component wakes with its fields in place. Sand, Gunners
 * and Hero follow the same order and activate at the end. Results are read as counts of spawned
 * clones, animator triggers, engine state and how many times a sound effect played.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;
using static Compose;

/// <summary>Stage props, hazards, mini-game heroes and the web link, composed as their prefabs would be beside the level's "Player".</summary>
public class PropsTests
{
    /// <summary>
    /// The current player; every Level call replaces it, and Hero replaces it with the hero it
    /// builds.
    /// </summary>
    static GameObject player;
    static Vector2 P => player.transform.position;

    static GameObject Level(int character = 0, int stage = 0) { return player = TestKit.Level(character, stage); }

    /// <summary>An inactive object with a box collider (a trigger unless said otherwise).</summary>
    static GameObject Box(string name, Vector2 at, Vector2 size, bool trigger = true)
    {
        GameObject go = Make(name);
        go.transform.position = at;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    static GameObject On(GameObject go) { go.SetActive(true); return go; }

    /// <summary>Moves a trigger off the player and back: the player touches it again.</summary>
    static void Touch(GameObject go)
    {
        // Parking the trigger at (-100, -100) for a frame lets the exit register; moving it back
        // onto P gives a fresh enter.
        go.transform.position = new Vector2(-100, -100);
        TestKit.Step();
        go.transform.position = P;
        TestKit.Step();
    }

    /// <summary>A flying bullet prefab (kinematic body, BulletVelocity at speed 10).</summary>
    static GameObject BulletPrefab(string name)
    {
        GameObject b = Prefab(name);
        // Kinematic, so gravity does not bend the flight that Angle later reads from the velocity.
        b.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        b.AddComponent<BulletVelocity>().Speed = 10;
        return b;
    }

    static float Angle(GameObject b)
    {
        // Returns the flight direction in whole degrees from the x axis; a velocity of (5, 8.66)
        // gives 60.
        Vector2 v = b.GetComponent<Rigidbody2D>().velocity;
        return Mathf.Round(Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg);
    }

    /// <summary>
    /// Reads a trigger and clears it, so a later call only reports a trigger fired again since.
    /// </summary>
    static bool Fired(Animator a, string trigger) { bool on = a.GetBool(trigger); a.ResetTrigger(trigger); return on; }

    [Fact]
    public void TilemapTriggers_SwitchObjects_WakeTheBoss_FireTheirAllowedTimes()
    {
        Level();
        GameObject a = On(Make("A")), b = On(Make("B"));
        // The switch trigger sits on the player; both target objects start active.
        GameObject t = Box("TTSetActive", P, new Vector2(1, 2));
        TTSetActive set = t.AddComponent<TTSetActive>();
        set.go = new[] { a, b };
        On(t);
        TestKit.Step();
        Assert.False(a.activeSelf || b.activeSelf);
        a.SetActive(true);
        // By default the trigger fires only once, so a second touch leaves a active.
        Touch(t);
        Assert.True(a.activeSelf); // Once
        set.times = TilemapTrigger.Times.Everytime;
        Touch(t);
        Assert.False(a.activeSelf);

        GameObject bossGo = Make("Boss");
        bossGo.AddComponent<Animator>();
        AI boss = bossGo.AddComponent<AI>();
        boss.MaximumHP = 100;
        On(bossGo);
        // Placed away from the player so that only Touch brings it into contact.
        GameObject i = Box("TTBossIntro", new Vector2(-100, -100), new Vector2(1, 2));
        TTBossIntro intro = i.AddComponent<TTBossIntro>();
        intro.boss = boss;
        intro.dur = 1;
        On(i);
        Touch(i);
        Assert.True(bossGo.GetComponent<Animator>().GetBool("Intro"));
        TestKit.Seconds(0.8f);
        // The intro plays Intro on the boss and keeps it asleep for dur: still asleep at 0.8 s,
        // awake at 1.1 s with DecAction set.
        Assert.True(boss.sleep);
        TestKit.Seconds(0.3f);
        Assert.False(boss.sleep);
        Assert.True(boss.DecAction);
    }

    /// <summary>
    /// Reads the level's private stageCleared flag.
    /// </summary>
    static bool Cleared() { return Get<bool>(Singleton<LevelManager>.Instance, "stageCleared"); }

    [Fact]
    public void TTVictory_FiresByContact_ByUnitHp_AndWhenAllUnitsDie()
    {
        Level();
        // With the default trigger type, victory comes from touching the box.
        On(Box("Victory", P, new Vector2(1, 2)).AddComponent<TTVictory>().gameObject);
        TestKit.Step();
        Assert.True(Cleared());

        Level();
        Unit u = Make("Unit").AddComponent<Unit>();
        u.MaximumHP = 100;
        On(u.gameObject);
        GameObject h = Make("HpVictory");
        TTVictory hp = h.AddComponent<TTVictory>();
        hp.triggerType = TilemapTrigger.TriggerType.UnitHP;
        hp.unit = u;
        hp.hpLessThan = 50;
        On(h);
        // UnitHP fires once HP falls below hpLessThan. 100 - 40 = 60 is not below 50, but 60 - 20
        // = 40 is.
        u.UpdataHP(-40);
        TestKit.Step();
        Assert.False(Cleared());
        u.UpdataHP(-20);
        TestKit.Step();
        Assert.True(Cleared());

        Level();
        Unit[] us = { On(Make("U0")).AddComponent<Unit>(), On(Make("U1")).AddComponent<Unit>() };
        GameObject d = Make("DeathVictory");
        TTVictory death = d.AddComponent<TTVictory>();
        death.triggerType = TilemapTrigger.TriggerType.UnitsDeath;
        death.units = us;
        On(d);
        // UnitsDeath needs every listed unit dead. The result is checked right after each death
        // with no frame stepped: one death is not enough, two are.
        us[0].UpdataHPdeath();
        Assert.False(Cleared());
        us[1].UpdataHPdeath();
        Assert.True(Cleared());
    }

    [Fact]
    public void Cutscene_TakesControl_PlaysIntro_AndTintsThroughTheWorldColor()
    {
        Level();
        // The third Make argument tags the objects TheWorld and TheWorldAnim, the tags the
        // cutscene and time stop look for.
        SpriteRenderer sprite = On(Make("Sprite", null, "TheWorld")).AddComponent<SpriteRenderer>();
        TilemapRenderer tiles = On(Make("Tiles", null, "TheWorldAnim")).AddComponent<TilemapRenderer>();
        GameObject c = Box("TTCutscene", P, new Vector2(1, 2));
        c.AddComponent<Animator>();
        c.AddComponent<TTCutscene>();
        On(c);
        TestKit.Step();
        PlayerControl pc = player.GetComponent<PlayerControl>();
        // The player loses control as the cutscene starts.
        Assert.False(Get<bool>(pc, "control"));
        Assert.True(c.GetComponent<Animator>().GetBool("Intro"));
        TestKit.Call(c, "SetColor", 0.2f);
        // SetColor 0.2 gives each color channel 0.2 × 255 = 51, with alpha kept at 255.
        Color grey = new Color32(51, 51, 51, 255);
        Assert.Equal(grey, sprite.material.color);
        Assert.Equal(grey, tiles.material.color);
        TestKit.Seconds(3.1f);
        // Control returns after about three seconds.
        Assert.True(Get<bool>(pc, "control"));
    }

    [Fact]
    public void TimeStop_FreezesTheStage_AndTheExitGivesItBack()
    {
        Level(4); // Dio: his AnimSpell clip event stops time for 5 s
        Animator doodad = On(Make("Doodad", null, "Doodads")).AddComponent<Animator>();
        GameObject anim = Make("Anim", null, "TheWorldAnim");
        Animator worldAnim = anim.AddComponent<Animator>();
        SpriteRenderer animSprite = anim.AddComponent<SpriteRenderer>();
        On(anim);
        TilemapRenderer tiles = On(Make("Tiles", null, "TheWorld")).AddComponent<TilemapRenderer>();
        GameObject b = Make("Bullet", null, "Bullet");
        b.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        BulletVelocity bullet = b.AddComponent<BulletVelocity>();
        bullet.Speed = 10;
        On(b);
        // The bullet flies straight up before time stops.
        bullet.SetVelocity(90, true);
        Environment[] env = new Environment[3];
        env[0] = Sand(new Vector2(40, 0), out _);
        env[1] = Gunners<SnowManager>(1);
        env[2] = Gunners<StoneManager>(1);

        // AnimSpell is the clip event, called by hand instead of through the animation.
        TestKit.Call(player, "AnimSpell");
        TestKit.Step(10);
        // Ten frames in, animators stop, the bullet is held still, every environment has its
        // theWorld flag set and the tagged renderers use the Invert material.
        Assert.Equal(0, doodad.speed);
        Assert.Equal(0, worldAnim.speed);
        Assert.Equal(Vector2.zero, b.GetComponent<Rigidbody2D>().velocity);
        Assert.All(env, e => Assert.True(Get<bool>(e, "theWorld")));
        Material invert = Resources.Load<Material>("Material/Invert");
        Assert.Same(invert, tiles.sharedMaterial);
        Assert.Same(invert, animSprite.sharedMaterial);

        TestKit.Seconds(5);
        // After the 5 s stop everything resumes: speed 1, the bullet's upward 10 comes back, and
        // the Default material replaces Invert.
        Assert.Equal(1, doodad.speed);
        Assert.Equal(1, worldAnim.speed);
        Assert.Equal(10, b.GetComponent<Rigidbody2D>().velocity.y, 3);
        Assert.All(env, e => Assert.False(Get<bool>(e, "theWorld")));
        Material plain = Resources.Load<Material>("Material/Default");
        Assert.Same(plain, tiles.sharedMaterial);
        Assert.Same(plain, animSprite.sharedMaterial);
    }

    /// <summary>Sand at a point: the box on "Player1"/"Player2", its ground between edgePoint[0] (top) and edgePoint[1] 2 below, sinking at 1.</summary>
    static Sand Sand(Vector2 at, out Transform ground)
    {
        GameObject go = Make("Sand", null, "Environment");
        go.transform.position = at;
        Sand s = go.AddComponent<Sand>();
        s.size = new Vector2(4, 2);
        // A layer mask for layers 9 and 10: 512 + 1024 = 1536.
        s.Layers = (1 << 9) | (1 << 10);
        GameObject g = Child(go, "Ground");
        s.ground = g;
        // Top stays at the sand's origin and Bottom sits 2 below, the range the ground moves
        // through.
        s.edgePoint = new[] { Child(go, "Top").transform, Child(go, "Bottom", new Vector2(0, -2)).transform };
        s.moveSpeed = 1;
        // damager is private, so it is set through Compose.Set.
        Set(s, "damager", g.AddComponent<Damager>());
        On(go);
        ground = g.transform;
        return s;
    }

    /// <summary>A snow or stone manager with seven gunners of snowballs, each firing every `every` seconds.</summary>
    static T Gunners<T>(float every) where T : Environment
    {
        GameObject go = Make(typeof(T).Name, null, "Environment");
        T m = go.AddComponent<T>();
        // The seven gunners share a single ball prefab.
        GameObject ball = BulletPrefab("Ball");
        GunnerVelocity[] g = Children<GunnerVelocity>(go, "Gunner", 7);
        foreach (GunnerVelocity x in g) Set(x, "bullet", ball);
        Set(m, "gunnerVelocities", g);
        // attackSpeed holds one firing period per gunner, here seven copies of every.
        Set(m, "attackSpeed", Enumerable.Repeat(every, 7).ToArray());
        On(go);
        return m;
    }

    /// <summary>
    /// Counts live objects named name plus "(Clone)", the name Unity's Instantiate gives copies of
    /// a prefab.
    /// </summary>
    static int Count(string name) { return GameObject.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)"); }

    [Fact]
    public void Sand_SinksUnderALoad_RisesThriceAsFast_GunnersFireOnTheirTimers()
    {
        Level();
        Sand(new Vector2(40, 0), out Transform ground);
        GameObject rock = On(Box("Rock", new Vector2(40, 0.5f), Vector2.one, false));
        // A solid rock on layer 10, one of the mask's layers, rests on the sand and loads it.
        rock.layer = 10;
        TestKit.Seconds(1);
        // Sinking at 1 a second, one second takes the ground from 0 to -1.
        Assert.Equal(-1, ground.position.y, 1);
        rock.SetActive(false);
        TestKit.Seconds(0.2f);
        // Unloaded, it rises three times as fast: 0.2 s at 3 gives -1 + 0.6 = -0.4. After 0.4 s it
        // is back at 0 and stays there.
        Assert.Equal(-0.4f, ground.position.y, 1);
        TestKit.Seconds(0.2f);
        Assert.Equal(0, ground.position.y);

        SnowManager snow = Gunners<SnowManager>(1);
        TestKit.Step();
        // All seven snow gunners fire on the first frame.
        Assert.Equal(7, Count("Ball"));
        foreach (GunnerVelocity g in Get<GunnerVelocity[]>(snow, "gunnerVelocities"))
        {
            // Snow gunners sit at height 15, spread across x -5 to 29, and aim down at 255 to 284
            // degrees.
            Assert.Equal(15, g.transform.position.y);
            Assert.InRange(g.transform.position.x, -5, 29);
            Assert.InRange(g.shootAngle, 255, 284);
        }
        TestKit.Seconds(0.9f);
        Assert.Equal(7, Count("Ball"));
        TestKit.Seconds(0.2f);
        // The next volley comes between 0.9 and 1.1 s later, doubling the count to 14.
        Assert.Equal(14, Count("Ball"));
        snow.gameObject.SetActive(false);

        StoneManager stone = Gunners<StoneManager>(1);
        TestKit.Seconds(1);
        // Stone gunners stay silent until StartFire, then add a volley of seven at once.
        Assert.Equal(14, Count("Ball"));
        stone.StartFire();
        TestKit.Step();
        Assert.Equal(21, Count("Ball"));
        foreach (GunnerVelocity g in Get<GunnerVelocity[]>(stone, "gunnerVelocities"))
        {
            // Stone gunners sit at height -1, spread across x 25 to 49.
            Assert.Equal(-1, g.transform.position.y);
            Assert.InRange(g.transform.position.x, 25, 49);
        }
    }

    /// <summary>
    /// Counts how many times the clip was played on the sound manager's effect source, using that
    /// source's played list.
    /// </summary>
    static int SE(AudioClip clip) { return Get<AudioSource>(PersistentSingleton<SoundManager>.Instance, "AudioSourceSE").played.Count(c => c == clip); }

    [Fact]
    public void Gate_Jumper_RaycastPlatforms_ActOnContact()
    {
        Level();
        AudioClip se = new AudioClip { name = "gate" };
        GameObject[] gates = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Gate type 0 closes and type 1 opens when the player enters it, and each plays se.
            gates[i] = Box("Gate" + i, P, new Vector2(1, 2));
            Gate gate = gates[i].AddComponent<Gate>();
            Set(gate, "animator", gates[i].AddComponent<Animator>());
            Set(gate, "type", i);
            Set(gate, "se", se);
            On(gates[i]);
        }
        TestKit.Step();
        Assert.True(Fired(gates[0].GetComponent<Animator>(), "Close"));
        Assert.True(Fired(gates[1].GetComponent<Animator>(), "Open"));
        Assert.Equal(2, SE(se));
        Touch(gates[0]);
        // Entering gate 0 again fires no second Close and plays no sound.
        Assert.False(Fired(gates[0].GetComponent<Animator>(), "Close"));
        Assert.Equal(2, SE(se));
        gates[0].SetActive(false);
        gates[1].SetActive(false);

        GameObject j = Box("Jumper", P, new Vector2(1, 2));
        j.AddComponent<Animator>();
        j.AddComponent<Jumper>().JumpPlatformBoost = 30;
        On(j);
        float y = P.y;
        TestKit.Step();
        Assert.True(j.GetComponent<Animator>().GetBool("Jumper"));
        // The jumper sets the player's upward speed to its boost of 30, which lifts them more than
        // 3 units in 0.2 s.
        Assert.Equal(30, player.GetComponent<Rigidbody2D>().velocity.y, 1);
        TestKit.Seconds(0.2f);
        Assert.True(P.y > y + 3);

        GameObject spawn = Prefab("Spawned");
        GameObject r = Make("Falling");
        // The falling body starts at y 5.
        r.transform.position = new Vector2(30, 5);
        r.AddComponent<Rigidbody2D>();
        r.AddComponent<RaycastPlatforms>().go = spawn;
        On(r);
        TestKit.Seconds(0.5f);
        // It is still active at 0.5 s; by 1 s it has deactivated itself and spawned one copy of
        // go, which lies between y -1 and 0.3.
        Assert.True(r.activeSelf);
        Assert.Equal(0, Count("Spawned"));
        TestKit.Seconds(0.5f);
        Assert.False(r.activeSelf);
        Assert.Equal(1, Count("Spawned"));
        Transform s = GameObject.FindObjectsOfType<Transform>().First(t => t.name == "Spawned(Clone)");
        Assert.InRange(s.position.y, -1, 0.3f);
    }

    [Fact]
    public void BlinkBrick_Combustible_WamuuTile_DoTheirWork()
    {
        Level();
        GameObject brick = Make("BlinkBrick");
        Animator[] next = Children<Animator>(brick, "Brick", 2);
        brick.AddComponent<BlinkBrick>().animators = next;
        On(brick);
        // AnimNextOn is the clip event that sets on for every brick in animators.
        TestKit.Call(brick, "AnimNextOn");
        Assert.All(next, a => Assert.True(a.GetBool("on")));

        GameObject flame = Prefab("Flame");
        Combustible[] c = new Combustible[2];
        for (int i = 0; i < 2; i++)
        {
            c[i] = Make("Combustible" + i).AddComponent<Combustible>();
            c[i].transform.position = new Vector2(30 + i, 1);
            c[i].flame = flame;
            Set(c[i], "destroy", i == 1);
            On(c[i].gameObject);
            // Each ignition spawns one flame.
            c[i].Ignition();
        }
        TestKit.Step();
        Assert.Equal(2, Count("Flame"));
        // With destroy false the object is only deactivated; with destroy true it is destroyed,
        // which Unity's == then reports as null.
        Assert.False(c[0].gameObject.activeSelf);
        Assert.True(c[0] != null);
        Assert.True(c[1] == null);

        GameObject tile = Make("WamuuTile");
        Animator pole = Child(tile, "Pole").AddComponent<Animator>();
        WamuuTile w = tile.AddComponent<WamuuTile>();
        Set(w, "poleAnim", pole);
        Set(w, "poleSpeed", 2f);
        On(tile);
        TestKit.Seconds(14.9f);
        // The first Pole fires between 14.9 and 15.1 s, then again about poleSpeed 2 s later.
        Assert.False(Fired(pole, "Pole"));
        TestKit.Seconds(0.2f);
        Assert.True(Fired(pole, "Pole"));
        TestKit.Seconds(1.9f);
        Assert.False(Fired(pole, "Pole"));
        TestKit.Seconds(0.2f);
        Assert.True(Fired(pole, "Pole"));
    }

    [Fact]
    public void BossIntroArtistic_Confetti_ThrowAtTheirAngles()
    {
        Level();
        GameObject art = Box("BossIntroArtistic", P, new Vector2(1, 2));
        BossIntroArtistic bia = art.AddComponent<BossIntroArtistic>();
        Set(bia, "animator", art.AddComponent<Animator>());
        Set(bia, "shootPoint", Child(art, "ShootPoint", new Vector2(0, 2)).transform);
        Set(bia, "bulletVelocities", Enumerable.Range(0, 6).Select(i => BulletPrefab("Art" + i)).ToArray());
        On(art);
        TestKit.Step();
        // Contact with the player starts the Fire animation.
        Assert.True(art.GetComponent<Animator>().GetBool("Fire"));
        // The expected launch angle in degrees for each bullet slot.
        int[] angles = { 60, 50, 55, 50, 45, 40 };
        for (int i = 0; i < 6; i++)
        {
            TestKit.Call(art, "AnimFire", i);
            BulletVelocity b = GameObject.FindObjectsOfType<BulletVelocity>().Single(x => x.name == "Art" + i + "(Clone)");
            Assert.Equal(angles[i], Angle(b.gameObject));
            // AnimFire i launches bullet i from shootPoint, 2 above the player.
            Assert.Equal(P.y + 2, b.transform.position.y, 3);
        }
        TestKit.Call(art, "AnimDestroy");
        TestKit.Step();
        Assert.True(art == null);
        // AnimDestroy removes the prop and every bullet it launched.
        Assert.Equal(0, Enumerable.Range(0, 6).Sum(i => Count("Art" + i)));

        ConfettiManager cm = Singleton<ConfettiManager>.Instance;
        AudioClip se = Get<AudioClip>(cm, "se");
        Vector2 cam = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
        cm.Fire();
        Confetti[] left = GameObject.FindObjectsOfType<Confetti>();
        // The first throw is 15 confetti from 20 left of the camera, aimed at 30 to 59 degrees; a
        // second after, 15 more go at 120 to 149 degrees.
        Assert.Equal(15, left.Length);
        Assert.All(left, c => Assert.InRange(Angle(c.gameObject), 30, 59));
        Assert.All(left, c => Assert.Equal(cam.x - 20, c.transform.position.x, 3));
        TestKit.Seconds(1);
        Confetti[] right = GameObject.FindObjectsOfType<Confetti>().Except(left).ToArray();
        Assert.Equal(15, right.Length);
        Assert.All(right, c => Assert.InRange(Angle(c.gameObject), 120, 149));
        TestKit.Seconds(11.5f);
        // Over the 12.5 s checked, the confetti sound plays 8 times.
        Assert.Equal(8, SE(se));
    }

    [Fact]
    public void Abysm_CarriesThePlayerBack_OneLifeEachTime_ThenKills()
    {
        Level();
        Abysm pit = GameObject.FindObjectOfType<Abysm>(); // the section's pit, 6 wide at x = -6
        // The pit's edges are at x -9.5 and -2.5.
        Assert.Equal(-9.5f, Get<Transform>(pit, "left").position.x);
        Assert.Equal(-2.5f, Get<Transform>(pit, "right").position.x);
        AbysmManager am = Singleton<AbysmManager>.Instance;
        Image timesUI = Get<Image>(am, "timesUI");
        Sprite[] style = Get<Sprite[]>(am, "Style");
        Animator car = Get<GameObject>(am, "vehicles").GetComponent<Animator>();
        PlayerControl pc = player.GetComponent<PlayerControl>();
        for (int t = 3; t > 0; t--)
        {
            player.transform.position = new Vector2(-6, -3);
            TestKit.Step();
            // Each drop into the pit uses one carry. The counter goes to t - 1, the counter image
            // shows style[t], the vehicle plays iggy and the player loses control.
            Assert.Equal(t - 1, am.GetAbysmTimes());
            Assert.Same(style[t], timesUI.sprite);
            Assert.True(Fired(car, "iggy"));
            Assert.False(Get<bool>(pc, "control"));
            TestKit.Seconds(1.5f);
            // After 1.5 s the player is set down at (-2, 0.8), right of the pit, with full HP and
            // control back. The image now shows style[t - 1] and the vehicle returns to none.
            Assert.Equal(new Vector2(-2, 0.8f), P);
            Assert.Same(style[t - 1], timesUI.sprite);
            Assert.True(Fired(car, "none"));
            Assert.True(Get<bool>(pc, "control"));
            Assert.Equal(200, pc.CurrentHP);
        }
        player.transform.position = new Vector2(-6, -3);
        TestKit.Step();
        // With no carries left, a fourth fall kills.
        Assert.Equal(0, pc.CurrentHP);

        Level(4); // Dio: a pit of type 0 does not carry him
        player.transform.position = new Vector2(-6, -3);
        TestKit.Step();
        Assert.Equal(0, player.GetComponent<PlayerControl>().CurrentHP);
        // The death uses no carry, so the counter stays at 3.
        Assert.Equal(3, Singleton<AbysmManager>.Instance.GetAbysmTimes());
    }

    [Fact]
    public void CoinTriggerArrow_SpawnsItsFourCoins_ThePlayerPicksThemUp()
    {
        Level();
        GameObject arrow = Box("CoinTriggerArrow", new Vector2(-100, -100), new Vector2(1, 2));
        SpriteRenderer sr = arrow.AddComponent<SpriteRenderer>();
        Transform[] at = Enumerable.Range(0, 4).Select(i => Child(arrow, "Point" + i, new Vector2(3 + i, 0)).transform).ToArray();
        Set(arrow.AddComponent<CoinTriggerArrow>(), "points", at);
        On(arrow);
        Touch(arrow);
        // Touching the arrow drops its alpha to 100 of 255.
        Assert.Equal(100, ((Color32)sr.color).a);
        TestKit.Seconds(0.3f);
        Coin[] coins = GameObject.FindObjectsOfType<Coin>();
        // Within 0.3 s one coin stands on each point, in the points' order.
        Assert.Equal(at.Select(t => t.position), coins.Select(c => c.transform.position));
        foreach (Coin c in coins)
        {
            player.transform.position = c.transform.position;
            TestKit.Step();
        }
        // Standing on each coin in turn collects it: four points and no coins left.
        Assert.Equal(4, Get<int>(Singleton<GamePoints>.Instance, "points"));
        Assert.Empty(GameObject.FindObjectsOfType<Coin>());
    }

    /// <summary>The mini-game stage's hero replaced by a composed T ("gac"), as a player prefab is made: body, box, animator, ground checks, jump and landing gunners.</summary>
    static T Hero<T>(Action<T> wire = null) where T : PlayerControl
    {
        Level(0, 2);
        UnityEngine.Object.Destroy(player);
        // A frame is stepped because Unity's Destroy only takes effect at the end of the frame, so
        // the old hero is gone before the new one is made.
        TestKit.Step();
        // Tagged Player, on layer 9.
        GameObject go = Make(typeof(T).Name, null, "Player", 9);
        go.transform.position = new Vector2(0, 0.8f);
        go.AddComponent<Rigidbody2D>().gravityScale = 5;
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.6f);
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>();
        T pc = go.AddComponent<T>();
        // charName is set to the member with value 8 of the field's own enum type, read off the
        // field's current value.
        Set(pc, "charName", Enum.ToObject(Get<object>(pc, "charName").GetType(), 8));
        Set(pc, "moveSpeed", 8f);
        Set(pc, "groundCheck", new[] { Child(go, "G0", new Vector2(-0.3f, -0.9f)).transform, Child(go, "G1", new Vector2(0.3f, -0.9f)).transform });
        GameObject dust = Prefab("Dust");
        // Both gunner fields get a GunnerPosition child that shoots dust.
        foreach (string g in new[] { "gunnerJump", "gunnerGround" }) Set(pc, g, PlayerPrefabs.Gun<GunnerPosition>(go, g, dust));
        // wire runs before activation, so the hero's Start sees its fields.
        wire?.Invoke(pc);
        player = On(go);
        TestKit.Step();
        return pc;
    }

    static void Hold(string axis, float v, int frames) { Input.SetAxis(axis, v); TestKit.Step(frames); }
    static float Vx => player.GetComponent<Rigidbody2D>().velocity.x;
    static float Move(GameObject go) => go.GetComponent<Animator>().GetFloat("Move");

    [Fact]
    public void SnowGoPlayer_RunsOnAt8_LeftSlowsTo4_RightSpeedsTo12_OnlyJumps()
    {
        Hero<SnowGoPlayer>();
        Animator a = player.GetComponent<Animator>();
        // The hero runs on its own at 8 with Move 0.5. Holding left gives 4 and Move 0, holding
        // right gives 12 and Move 1, and letting go returns to 8 within a frame.
        Assert.Equal(8, Vx);
        Assert.Equal(0.5f, Move(player));
        Hold("Horizontal", -1, 6);
        Assert.Equal(4, Vx);
        Assert.Equal(0, Move(player));
        Hold("Horizontal", 0, 1);
        Assert.Equal(8, Vx);
        Hold("Horizontal", 1, 6);
        Assert.Equal(12, Vx);
        Assert.Equal(1, Move(player));
        Hold("Horizontal", 0, 1);
        Assert.Equal(8, Vx);

        Hold("B", 1, 1);
        Hold("B", 0, 1);
        Hold("A", 1, 1);
        // A jumps at 20; B pressed just before changes nothing.
        Assert.Equal(20, player.GetComponent<Rigidbody2D>().velocity.y);
        Hold("A", 0, 5);
        Hold("A", 1, 1);
        Hold("B", 1, 1);
        Hold("C", 1, 1);
        // Pressing A, B and C later in the air leaves the upward speed below 18, so none of them
        // restarts the 20 jump. The animator has no attack or double-jump parameters at all.
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y < 18);
        Assert.DoesNotContain(a.parameters, p => p.name == "Attack" || p.name == "JumpJump" || p.name == "JumpAttack");
    }

    [Fact]
    public void WamuuJos_RidesItsHorse_WhichFollowsAndMirrorsTheMove()
    {
        Hero<WamuuJos>(j =>
        {
            GameObject horse = Prefab("Horse");
            horse.AddComponent<Animator>();
            horse.AddComponent<WamuuHorse>();
            Set(j, "horse", horse);
            // The axis is held before activation, so the hero's first frames already see the
            // press.
            Input.SetAxis("Horizontal", -1);
        });
        GameObject h = GameObject.FindObjectOfType<WamuuHorse>().gameObject;
        TestKit.Step(); // the press is Down for its first frame; the horse it made in Start mirrors the move on the second
        Assert.Equal(-8, Vx);
        // The horse keeps 2.5 right of the player at height 4.5, whichever way the player moves.
        Assert.Equal(new Vector2(P.x + 2.5f, 4.5f), (Vector2)h.transform.position);
        // Moving left, the horse's Move is -1 while the hero's stays 1 and the hero is not
        // rotated.
        Assert.Equal(-1, Move(h));
        Assert.Equal(1, Move(player));
        Assert.Equal(Quaternion.identity, player.transform.rotation);
        Hold("Horizontal", 0, 1);
        Assert.Equal(0, Move(h));
        Hold("Horizontal", 1, 3);
        Assert.Equal(8, Vx);
        Assert.Equal(1, Move(h));
        Assert.Equal(1, Move(player));
        Assert.Equal(new Vector2(P.x + 2.5f, 4.5f), (Vector2)h.transform.position);
    }

    [Fact]
    public void OpenURL_HandsItsAddressToTheEngine()
    {
        TestKit.Fresh();
        GameObject go = Make("Link");
        go.AddComponent<OpenURL>().websiteAddress = "https://example.com/game";
        On(go);
        // Console output is captured, and finally restores it even if the call throws; the test
        // expects the call to write its address there.
        TextWriter was = Console.Out;
        StringWriter o = new StringWriter();
        Console.SetOut(o);
        try { TestKit.Call(go, "OpenURLOnClick"); }
        finally { Console.SetOut(was); }
        Assert.Contains("OpenURL https://example.com/game", o.ToString());
    }

    [Fact]
    public void LookAtCamera_FacesTheCamera_SetInitXY_SnapsToTheGrid()
    {
        Level();
        GameObject look = Make("Look");
        look.transform.position = new Vector2(5, 2);
        look.AddComponent<LookAtCamera>();
        On(look);
        TestKit.Step(2);
        Vector3 to = Camera.main.transform.position - look.transform.position;
        // After two frames the object's forward points at the camera to within 1e-3.
        Assert.True(Vector3.Distance(to.normalized, look.transform.forward) < 1e-3f);

        GameObject snap = Make("Snap");
        snap.transform.position = new Vector2(3.3f, 2.6f);
        snap.AddComponent<SetInitXY>();
        On(snap);
        // (3.3, 2.6) lands on (3.5, 3) as soon as the object is activated, before any frame is
        // stepped.
        Assert.Equal(new Vector3(3.5f, 3, 0), snap.transform.position);
    }
}

/*
 * Builds each character's player prefab in code. Body lays down the common parts: physics, the
 * controller, HP and MP bars, ground checks, dust guns and audio. A per-character builder then
 * adds a stand, hitboxes, bullets, summons, effects and pools, and writes them into the
 * controller's fields by reflection. Bullet, effect and summon prefabs are created under the same
 * root as the players, while hitboxes, guns, points and HUD bars hang under the player or its
 * stand. Each builder ends with Done, which activates the player only after all its fields are
 * written. Gun, Pool and Effect are also used by LevelComposer for its scene poolers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Compose;

/// <summary>
/// The player prefabs LevelManager spawns, one per character id (PlayerControl.CharName). A prefab is
/// an active object under an inactive root, so Instantiate gives a live clone.
/// </summary>
public static class PlayerPrefabs
{
    /// <summary>
    /// A layer mask with only bit 10 set (value 1024); it is used for every Damager,
    /// FindTargetArea, summon target mask and GunnerVelocity here, while players themselves sit on
    /// layer 9.
    /// </summary>
    const int Enemy = 1 << 10; // "Player2"

    public static GameObject Make(int id, Transform root)
    {
        // Ids without a case (5, 8 and any other) fall to Plain with charName 5; only id 8 gets
        // the distinct name Tan1.
        switch (id)
        {
            case 0: return Jotaro(root);
            case 1: return Kakyoin(root);
            case 2: return Polnareff(root);
            case 3: return Avdol(root);
            case 4: return Dio(root);
            case 6: return Jolyne(root);
            case 7: return Joestar(root);
            default: return Plain(root, id == 8 ? "Tan1" : "Tan", 5);
        }
    }

    /// <summary>
    /// The mini-game player is another plain body, with charName 8.
    /// </summary>
    public static GameObject MakeMiniGame(Transform root) { return Plain(root, "Gac", 8); }

    static GameObject Plain(Transform root, string name, int charName)
    {
        Body<PlayerControl>(root, name, charName, out GameObject go, out _);
        // One 10-damage Attack hitbox, with a clearer on the body itself so the hitbox can hit
        // again.
        Clearer(go, Hitbox(go, "Attack", 10));
        return Done(go);
    }

    static GameObject Jotaro(Transform root)
    {
        Jotaro j = Body<Jotaro>(root, "Jotaro", 0, out GameObject go, out GameObject hud);
        StandStarP st = Stand<StandStarP>(go);
        // One DamagerFloatNumber on the stand, shared by all five hitboxes through Hitboxes.
        DamagerFloatNumber fn = st.gameObject.AddComponent<DamagerFloatNumber>();
        // Attack, MoveAttack, JumpAttack, JumpJump (damage of StandStarP.SetDamage(10)), then the spell.
        Damager[] d = Hitboxes(st.gameObject, fn, 6, 24, 20, 15, 30);
        Set(st, "damager", d);
        Set(st, "damagerFloatNumber", fn);
        Set(st, "jjArt", Gun<GunnerPosition>(st.gameObject, "JJArt", Effect(root, "JotJJArt")));
        Set(j, "standStarP", st);
        // The controller also holds the last hitbox, the 30-damage spell, directly.
        Set(j, "damager", d[4]);
        Set(j, "fill", Bar(hud, "TheWorldBar", out GameObject ui));
        Set(j, "ui", ui);
        Set(j, "theWorld", Clip("theWorld"));
        return Done(go);
    }

    static GameObject Kakyoin(Transform root)
    {
        Kakyoin k = Body<Kakyoin>(root, "Kakyoin", 1, out GameObject go, out GameObject hud);
        StandHGreen st = Stand<StandHGreen>(go);
        // One 8-damage splash bullet prefab is shared by both stand guns, the emerald's gun and
        // the 20-strong bullet pool.
        GameObject splash = Bullet(root, "EmeraldSplash", 8);
        Set(st, "kakyoin", k);
        Set(st, "gunnerVelocity", new[] { Gun<GunnerVelocity>(st.gameObject, "Gun0", splash), Gun<GunnerVelocity>(st.gameObject, "Gun1", splash) });
        Set(st, "AttackTransform", Points(st.gameObject, "Shot", 2));
        KakyoinEmerald em = Summon<KakyoinEmerald>(root, "KakyoinEmerald");
        em.gunnerVelocity = Gun<GunnerVelocity>(em.gameObject, "Gun", splash);
        Set(k, "standHGreen", st);
        // The emerald is activated by Done only after its gun is set, then pooled 4 times on an
        // EmeraldPool child.
        Set(k, "pollerEmerald", Pool(go, "EmeraldPool", Done(em.gameObject), 4));
        Set(k, "pollerBullet", Pool(go, "BulletPool", splash, 20));
        Set(k, "jjArt", Gun<GunnerPosition>(go, "JJArt", Effect(root, "KakJJArt")));
        Set(k, "JJTransform", Points(go, "JJ", 2));
        Set(k, "jj1cd", Cd(go, hud));
        Set(k, "comboAudio", Blank<AudioClip>("combo", 4));
        Set(k, "findTargetArea", Finder(go));
        // SupportJos is switched off after its line is set, so it starts hidden on the prefab and
        // on its clones.
        GameObject jos = Child(go, "SupportJos");
        jos.AddComponent<Animator>();
        SupportJos sj = jos.AddComponent<SupportJos>();
        sj.line = Effect(root, "SupportLine");
        jos.SetActive(false);
        Set(k, "supportJos", sj);
        k.Web = Effect(root, "Web");
        k.Artistic = Effect(root, "Artistic");
        // Four spell points, at local (1, 1) to (4, 1).
        k.spellPoints = Points(go, "SpellPoint", 4);
        return Done(go);
    }

    static GameObject Polnareff(Transform root)
    {
        Polnareff p = Body<Polnareff>(root, "Polnareff", 2, out GameObject go, out GameObject hud);
        StandSilverC st = Stand<StandSilverC>(go);
        // Three hitboxes of 8, 12 and 10 damage, with no float number.
        Damager[] d = Hitboxes(st.gameObject, null, 8, 12, 10);
        Set(st, "damager", d);
        Clearer(st.gameObject, d[1]); // StandSilverC.AnimAttack clears only damager[0]
        Clearer(st.gameObject, d[2]);
        Set(st, "gunnerSpell", Gun<GunnerVelocity>(st.gameObject, "GunnerSpell", Bullet(root, "SilverShot", 6)));
        // The jump-jump summon gets a 10-damage Hit hitbox and is activated by Done where it is
        // stored.
        SilverChariotJumpJump jj = Summon<SilverChariotJumpJump>(root, "SilverChariotJumpJump");
        Hitbox(jj.gameObject, "Hit", 10);
        Set(p, "standSilver", st);
        Set(p, "victoryGo", Effect(root, "PolVictory"));
        Set(p, "fill", Bar(hud, "SpellBar", out GameObject ui));
        Set(p, "ui", ui);
        Set(p, "jj1cd", Cd(go, hud));
        Set(p, "jumpJumpStand", Done(jj.gameObject));
        Set(p, "gunnerAvd", Gun<GunnerPosition>(go, "GunnerAvd", Effect(root, "AvdolSupport")));
        Set(p, "gunnerFire", Gun<GunnerVelocity>(go, "GunnerFire", Bullet(root, "AvdolFire", 10)));
        return Done(go);
    }

    static GameObject Avdol(Transform root)
    {
        Avdol a = Body<Avdol>(root, "Avdol", 3, out GameObject go, out _);
        StandMRed st = Stand<StandMRed>(go);
        // Two 10-damage hitboxes; the second is widened to 4 x 2 and switched off, and the stand
        // receives both as GameObjects rather than as Damagers.
        Damager[] d = Hitboxes(st.gameObject, null, 10, 10);
        d[1].size = new Vector2(4, 2);
        d[1].gameObject.SetActive(false);
        Set(st, "damagerAttack", new[] { d[0].gameObject, d[1].gameObject });
        Clearer(st.gameObject, d[0]); // StandMRed has no clearing event of its own
        Clearer(st.gameObject, d[1]);
        // Each Burn call adds its own BuffBurning and makes a separate BurnArt prefab; this one
        // sits on the stand.
        Set(st, "attackBuff", Burn(st.gameObject, root));
        FireCandle candle = Summon<FireCandle>(root, "FireCandle");
        // The candle's 5-damage hitbox carries its own burn buff.
        Damager cd = Hitbox(candle.gameObject, "Hit", 5);
        cd.buff = Burn(candle.gameObject, root);
        Set(candle, "damager", cd);
        Set(st, "gunnerSummon", Gun<GunnerSummon>(st.gameObject, "GunnerSummon", Done(candle.gameObject)));
        Set(st, "gunnerFireCandleArtistic", Gun<GunnerPosition>(st.gameObject, "CandleArt", Effect(root, "CandleFx")));
        GameObject ankh = Bullet(root, "FireAnkh", 20);
        ankh.GetComponent<Damager>().buff = Burn(ankh, root);
        // Gun picks the field by component type: FireAnkh is neither a GunnerPosition nor a
        // GunnerSummon, so the prefab goes into its bullet field.
        Set(st, "gunnerSpell", Gun<FireAnkh>(st.gameObject, "GunnerSpell", ankh));
        Set(st, "gunnerSpell1", Gun<GunnerVelocity>(st.gameObject, "GunnerSpell1", Bullet(root, "CrossFire", 10)));
        Set(a, "standMRed", st);
        Set(a, "victoryGo", Effect(root, "AvdVictory"));
        GameObject guard = Child(go, "FlameGuard");
        AvdolFlameGuard fg = guard.AddComponent<AvdolFlameGuard>();
        Set(fg, "sprites", Children<SpriteRenderer>(guard, "Flame", 4));
        Set(fg, "se", Clip("flameGuard"));
        guard.SetActive(false);
        Set(a, "flameGuard", fg);
        return Done(go);
    }

    static GameObject Dio(Transform root)
    {
        Dio d = Body<Dio>(root, "Dio", 4, out GameObject go, out GameObject hud);
        StandTheWorld st = Stand<StandTheWorld>(go);
        // DamagerLifesteal points back at Dio as its unit; only the second hitbox, the 15-damage
        // one, is linked to it.
        DamagerLifesteal ls = st.gameObject.AddComponent<DamagerLifesteal>();
        Set(ls, "unit", d);
        Damager[] hits = Hitboxes(st.gameObject, null, 10, 15);
        Set(hits[1], "damagerLifesteal", ls);
        Set(st, "damager", hits);
        Set(st, "damagerLifesteal", ls);
        GameObject knife = Bullet(root, "Knife", 8);
        knife.AddComponent<DioKnife>();
        // Qualified because inside this class a plain Make means PlayerPrefabs.Make, which takes
        // precedence over the using static import.
        GameObject slam = Compose.Make("Slam", root);
        Damager sd = Hitbox(slam, "Hit", 15);
        Set(slam.AddComponent<UpdateDamager>(), "dmg", sd);
        Set(d, "standTheWorld", st);
        Set(d, "gunnerKnife", Gun<GunnerVelocity>(go, "GunnerKnife", knife));
        Set(d, "jumpJumpSE", Clip("jumpJump"));
        // The slam pool sits on a SlamPoint child 0.8 below Dio's centre, at the bottom of the
        // 1.6-tall collider, and holds 3 slam copies.
        GameObject slamAt = Child(go, "SlamPoint", new Vector2(0, -0.8f));
        Set(d, "slamPooler", Pool(slamAt, null, Done(slam), 3));
        Set(d, "roadRoller", Clip("roadRoller"));
        Set(d, "gunnerSlam1Effect", Gun<GunnerPosition>(go, "RoadRollerFx", Effect(root, "RoadRollerFx")));
        Set(d, "roadRollerSprite", Child(go, "RoadRoller").AddComponent<SpriteRenderer>());
        Set(d, "roadRoller1", new Sprite { name = "roadRoller1" });
        Set(d, "theWorld", Clip("theWorld"));
        Set(d, "fill", Bar(hud, "TheWorldBar", out GameObject ui));
        Set(d, "ui", ui);
        return Done(go);
    }

    static GameObject Jolyne(Transform root)
    {
        Jolyne j = Body<Jolyne>(root, "Jolyne", 6, out GameObject go, out GameObject hud);
        StandStoneFree st = Stand<StandStoneFree>(go);
        DamagerFloatNumber fn = st.gameObject.AddComponent<DamagerFloatNumber>();
        // Four hitboxes of 8, 12, 10 and 30 damage, all sharing the one DamagerFloatNumber.
        Set(st, "damager", Hitboxes(st.gameObject, fn, 8, 12, 10, 30));
        Set(st, "damagerFloatNumber", fn);
        Set(j, "standStoneFree", st);
        Set(j, "jumpJumpWet", Clip("jumpJumpWet"));
        Set(j, "gunnerLightning", Gun<GunnerPosition>(go, "GunnerLightning", Effect(root, "Lightning")));
        Set(j, "findTargetArea", Finder(go));
        Set(j, "jotJln", Blank<AudioClip>("jotJln", 6));
        Set(j, "gunnerJot", Gun<GunnerPosition>(go, "GunnerJot", Effect(root, "JotaroSupport")));
        Set(j, "gunnerWeb", Gun<GunnerPosition>(go, "GunnerWeb", Effect(root, "StringWeb")));
        Set(j, "jj1cd", Cd(go, hud));
        Set(j, "gunnerWeb1", Gun<GunnerPosition>(go, "GunnerWeb1", Effect(root, "JumpWeb")));
        return Done(go);
    }

    static GameObject Joestar(Transform root)
    {
        Joestar j = Body<Joestar>(root, "Joestar", 7, out GameObject go, out GameObject hud);
        Set(j, "uiFlag", Child(hud, "StyleFlag").AddComponent<Animator>());
        Set(j, "damagerAttack", Hitbox(go, "Attack", 10));
        // Built without velocity, so it has no BulletVelocity or BulletUnit and its Damager's
        // bulletUnit is left unset.
        GameObject cv = Bullet(root, "ClackerVolley", 10, false);
        cv.AddComponent<Animator>();
        ClackerVolley c = cv.AddComponent<ClackerVolley>();
        Set(c, "damager", cv.GetComponent<Damager>());
        // Two damage values, 10 and 15, beside the Damager's own 10.
        Set(c, "dmg", new[] { 10, 15 });
        Set(c, "gunnerPosition", Gun<GunnerPosition>(cv, "Gunner", Effect(root, "ClackerFx")));
        Set(j, "moveAttackBullet", cv);
        Set(j, "dryfire", Clip("dryfire"));
        Set(j, "gunnerVelocity", Gun<GunnerVelocity>(go, "Gun", Bullet(root, "JosBullet", 5)));
        Set(j, "gunnerGrenade", Gun<GunnerVelocity>(go, "Grenade", Bullet(root, "Grenade", 20)));
        Set(j, "jj1cd", Cd(go, hud));
        Set(j, "runawaySE", Clip("runaway"));
        Set(j, "gunnerRunaway", Gun<GunnerPosition>(go, "GunnerRunaway", Effect(root, "RunawayFx")));
        return Done(go);
    }

    // ---- parts ----

    static T Body<T>(Transform root, string name, int charName, out GameObject go, out GameObject hud) where T : PlayerControl
    {
        // Tag Player on layer 9; the object stays inactive until Done, so no component added below
        // wakes before its fields are set.
        go = Compose.Make(name, root, "Player", 9);
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Dynamic;
        body.gravityScale = 5; // a jump of 20 rises about 4 units
        // The 0.8 x 1.6 box has a half-height of 0.8, so the ground checks at y = -0.9 sit 0.1
        // below the feet, and at x = ±0.3 they fall inside the 0.4 half-width.
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.6f);
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>();
        T pc = go.AddComponent<T>();
        PlayerMP mp = go.AddComponent<PlayerMP>();
        hud = Child(go, "HUD");
        // charName is an enum field: its current value is read only to learn the enum type, and
        // the int id is then converted to that type, so 7 becomes the member whose value is 7.
        Set(pc, "charName", Enum.ToObject(Get<object>(pc, "charName").GetType(), charName));
        pc.MaximumHP = 200;
        Set(pc, "moveSpeed", 8f);
        pc.hpSlider = Slider(hud, "HP");
        Set(mp, "mpSlider", Slider(hud, "MP"));
        Set(mp, "MaximumMP", 200);
        Set(pc, "playerMP", mp);
        Set(pc, "groundCheck", new[] { Child(go, "GroundCheck0", new Vector2(-0.3f, -0.9f)).transform, Child(go, "GroundCheck1", new Vector2(0.3f, -0.9f)).transform });
        // Dust prefabs are named per character, as JotaroJumpDust and JotaroLandDust.
        Set(pc, "gunnerJump", Gun<GunnerPosition>(go, "GunnerJump", Effect(root, name + "JumpDust")));
        Set(pc, "gunnerGround", Gun<GunnerPosition>(go, "GunnerGround", Effect(root, name + "LandDust")));
        foreach (string a in new[] { "audioVictory", "audioVictoryPerfect", "audioDeath", "audioDamage", "audioDamageL", "audioAttack", "audioMoveAttack", "audioJumpAttack", "audioJumpJump" })
            Set(pc, a, Blank<AudioClip>(name + a, 1));
        // Polnareff plays audioSpell[0..3]; Dio audioSpellAir[0|1].
        Set(pc, "audioSpell", Blank<AudioClip>(name + "audioSpell", 4));
        Set(pc, "audioSpellAir", Blank<AudioClip>(name + "audioSpellAir", 2));
        return pc;
    }

    /// <summary>
    /// Activates the object while its parent stays inactive, so it is active in itself but not in
    /// the hierarchy.
    /// </summary>
    static GameObject Done(GameObject go) { go.SetActive(true); return go; }

    static T Stand<T>(GameObject player) where T : PlayerStand
    {
        // The stand sits at local (0.8, 0.3), in front of the player.
        GameObject s = Child(player, "Stand", new Vector2(0.8f, 0.3f));
        s.AddComponent<Animator>();
        s.AddComponent<SpriteRenderer>();
        T st = s.AddComponent<T>();
        // GetComponent finds the controller that Body added, since every builder's T derives from
        // PlayerControl.
        player.GetComponent<PlayerControl>().playerStand = st;
        return st;
    }

    /// <summary>A hitbox in front of its parent that hits units on "Player2".</summary>
    static Damager Hitbox(GameObject parent, string name, int damage)
    {
        // All hitboxes on one parent share local (1, 0), so Hitboxes stacks them in one spot, each
        // 2 x 2.
        Damager d = Child(parent, name, new Vector2(1, 0)).AddComponent<Damager>();
        d.size = new Vector2(2, 2);
        d.Layers = Enemy;
        d.damage = damage;
        return d;
    }

    /// <summary>The clip event AnimClearIgnoreList on go lets this hitbox hit again.</summary>
    static void Clearer(GameObject go, Damager d) { Set(go.AddComponent<DamagerClearIgnoreList>(), "damager", d); }

    static Damager[] Hitboxes(GameObject parent, DamagerFloatNumber fn, params int[] damage)
    {
        Damager[] d = new Damager[damage.Length];
        for (int i = 0; i < d.Length; i++)
        {
            d[i] = Hitbox(parent, "Hit" + i, damage[i]);
            // A null fn leaves each Damager's damagerFloatNumber unset, as for Polnareff, Avdol
            // and Dio.
            if (fn != null) Set(d[i], "damagerFloatNumber", fn);
        }
        return d;
    }

    /// <summary>A bullet prefab: tagged "Bullet" (layer 0, so no hitbox takes it for a unit), kinematic, trigger box, a Damager that ends it on a hit.</summary>
    static GameObject Bullet(Transform root, string name, int damage, bool velocity = true)
    {
        GameObject b = Compose.Make(name, root, "Bullet");
        b.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        BoxCollider2D box = b.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(0.5f, 0.5f);
        b.AddComponent<SpriteRenderer>();
        // Speed 20 and a BulletUnit are added together, and only when velocity is true.
        if (velocity) b.AddComponent<BulletVelocity>().Speed = 20;
        Damager d = b.AddComponent<Damager>();
        d.size = new Vector2(0.5f, 0.5f);
        d.Layers = Enemy;
        d.damage = damage;
        if (velocity) Set(d, "bulletUnit", b.AddComponent<BulletUnit>());
        return Done(b);
    }

    /// <summary>A plain visual prefab (dust, art, webs) that a GunnerPosition or Instantiate places.</summary>
    public static GameObject Effect(Transform root, string name)
    {
        GameObject e = Compose.Make(name, root);
        e.AddComponent<SpriteRenderer>();
        return Done(e);
    }

    static T Summon<T>(Transform root, string name) where T : PlayerSummon
    {
        // Left inactive: each caller finishes wiring it and activates it with Done, directly or
        // inside a Pool or Gun call.
        GameObject go = Compose.Make(name, root);
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>();
        T s = go.AddComponent<T>();
        s.MaximumHP = 1;
        Set(s, "moveSpeed", 6f);
        // Summons target the same layer-10 mask as the hitboxes.
        Set(s, "TargetLayerMask", (LayerMask)Enemy);
        Set(s, "RaycastList", new RaycastList { RaycastOriginOffset = Vector2.zero, InitAngle = 0, RaycastAccurate = 36, Distance = 12 });
        return s;
    }

    public static T Gun<T>(GameObject parent, string name, GameObject prefab) where T : Component
    {
        T g = Child(parent, name, new Vector2(0.8f, 0)).AddComponent<T>();
        // The field name depends on the component: a GunnerPosition takes prefab, a GunnerSummon
        // takes summon, and any other type takes bullet.
        Set(g, g is GunnerPosition ? "prefab" : g is GunnerSummon ? "summon" : "bullet", prefab);
        if (g is GunnerVelocity) Set(g, "targetLayers", (LayerMask)Enemy); // aim assist (Dio's upgrade 6)
        return g;
    }

    public static SimpleObjectPooler Pool(GameObject parent, string name, GameObject prefab, int n)
    {
        // With a null name the pooler goes on parent itself; otherwise it goes on a new child of
        // that name.
        SimpleObjectPooler p = (name == null ? parent : Child(parent, name)).AddComponent<SimpleObjectPooler>();
        Set(p, "pooledObject", prefab);
        Set(p, "pooledAmount", n);
        return p;
    }

    static Transform[] Points(GameObject parent, string name, int n)
    {
        Transform[] t = new Transform[n];
        // Points step one unit right per index at height 1, so n = 2 gives (1, 1) and (2, 1).
        for (int i = 0; i < n; i++) t[i] = Child(parent, name + i, new Vector2(1 + i, 1)).transform;
        return t;
    }

    static FindTargetArea Finder(GameObject go)
    {
        FindTargetArea f = Child(go, "TargetArea").AddComponent<FindTargetArea>();
        // A 24 x 12 search area on the enemy layer.
        Set(f, "size", new Vector2(24, 12));
        Set(f, "Layers", (LayerMask)Enemy);
        return f;
    }

    static BuffBurning Burn(GameObject go, Transform root)
    {
        BuffBurning b = go.AddComponent<BuffBurning>();
        Set(b, "art", Effect(root, "BurnArt"));
        return b;
    }

    static PlayerCD Cd(GameObject go, GameObject hud)
    {
        // The PlayerCD lives on a JJCD child of the player but shows its bar in the HUD.
        PlayerCD cd = Child(go, "JJCD").AddComponent<PlayerCD>();
        Set(cd, "fill", Bar(hud, "CDBar", out GameObject ui));
        Set(cd, "ui", ui);
        return cd;
    }

    /// <summary>A hidden countdown bar: the ui object and its fill Image.</summary>
    static Image Bar(GameObject hud, string name, out GameObject ui)
    {
        ui = Child(hud, name);
        // Hidden before Fill is added; Fill is active in itself but stays hidden with ui.
        ui.SetActive(false);
        return Child(ui, "Fill").AddComponent<Image>();
    }

    /// <summary>An HP or MP bar (UISlider type 0: background, two fills, "v/max" text, blink Animator).</summary>
    public static UISlider Slider(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        UISlider s = go.AddComponent<UISlider>();
        s.bg = Rect(go, "Bg");
        // Two fill rects beside one background.
        s.fill = new[] { Rect(go, "Fill0"), Rect(go, "Fill1") };
        s.animator = go.AddComponent<Animator>();
        // The number Text is named after the bar, as HPNum or MPNum.
        Set(s, "hpNum", Child(go, name + "Num").AddComponent<Text>());
        return s;
    }

    public static RectTransform Rect(GameObject parent, string name)
    {
        // Adding a RectTransform replaces the plain Transform that Child gave the object, and the
        // object keeps its parent.
        return Child(parent, name).AddComponent<RectTransform>();
    }

    /// <summary>
    /// A clip created with only a name, as a placeholder.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }
}

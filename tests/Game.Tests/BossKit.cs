using UnityEngine;
using static Compose;

/// <summary>
/// What a boss prefab would hold, composed for the boss-fight tests beside the host's level and
/// player: the boss object, its hitboxes, gunners with their bullet prefabs, action points; and how
/// the game wakes it and how its animator's idle state asks it for its next action.
/// </summary>
public static class BossKit
{
    public const int PlayerLayer = 9, EnemyLayer = 10;

    /// <summary>An inactive boss: tagged "AI" on layer "Player2", Animator, SpriteRenderer, BoxCollider2D; activate it after wiring.</summary>
    public static T Boss<T>(string name, Vector2 position, int hp = 1000) where T : AI
    {
        GameObject go = Make(name, null, "AI", EnemyLayer);
        go.transform.position = position;
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        T ai = go.AddComponent<T>();
        ai.MaximumHP = hp;
        return ai;
    }

    /// <summary>A hitbox child that hurts the player.</summary>
    public static Damager Hitbox(GameObject owner, string name, int damage, Vector2 size = default)
    {
        Damager d = Child(owner, name).AddComponent<Damager>();
        d.size = size == default ? new Vector2(2, 2) : size;
        d.Layers = 1 << PlayerLayer;
        d.damage = damage;
        return d;
    }

    /// <summary>A bullet prefab that flies (BulletVelocity), hurts the player and ends on a hit; on layer 0, as the player's are, so no hitbox takes it for a unit.</summary>
    public static GameObject Bullet(string name, int damage = 10, float speed = 10)
    {
        GameObject b = Prefab(name);
        b.tag = "Bullet";
        b.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        BoxCollider2D box = b.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(0.5f, 0.5f);
        b.AddComponent<SpriteRenderer>();
        b.AddComponent<BulletVelocity>().Speed = speed;
        Damager d = b.AddComponent<Damager>();
        d.size = new Vector2(0.5f, 0.5f);
        d.Layers = 1 << PlayerLayer;
        d.damage = damage;
        Set(d, "bulletUnit", b.AddComponent<BulletUnit>());
        return b;
    }

    /// <summary>A plain prefab (an effect, or a minion to wire further) parked with the others.</summary>
    public static GameObject Effect(string name) { return Prefab(name); }

    /// <summary>A GunnerVelocity, GunnerPosition or GunnerSummon child of owner with its prefab.</summary>
    public static T Gun<T>(GameObject owner, string name, GameObject prefab) where T : Component
    {
        T g = PlayerPrefabs.Gun<T>(owner, name, prefab);
        if (g is GunnerVelocity) Set(g, "targetLayers", (LayerMask)(1 << PlayerLayer));
        return g;
    }

    /// <summary>Action points at world positions.</summary>
    public static Transform[] Points(params Vector2[] at)
    {
        Transform[] t = new Transform[at.Length];
        for (int i = 0; i < at.Length; i++)
        {
            GameObject p = new GameObject("Point" + i);
            p.transform.position = at[i];
            t[i] = p.transform;
        }
        return t;
    }

    /// <summary>Wakes a boss as a map section does: a TTBossIntro box where the player stands, then BossIntro and Rebirth after dur.</summary>
    public static TTBossIntro Intro(AI boss, GameObject player, float dur = 0.5f)
    {
        GameObject box = Make("BossIntroBox");
        box.transform.position = player.transform.position;
        box.AddComponent<BoxCollider2D>().isTrigger = true;
        TTBossIntro t = box.AddComponent<TTBossIntro>();
        t.boss = boss;
        t.dur = dur;
        box.SetActive(true);
        TestKit.Seconds(dur + 0.1f);
        return t;
    }

    /// <summary>The animator back in idle: the triggers the last clips left are spent, then AIAutoDecision asks the AI for its next action.</summary>
    public static void Decide(AI ai)
    {
        ai.ResetAllTriggers();
        new AIAutoDecision().OnStateEnter(ai.GetComponent<Animator>(), default, 0);
    }

    /// <summary>A minion prefab: composed as a boss, parked with the prefabs, so its clones come out live. Where nothing in code wakes it, its prefab data has it awake.</summary>
    public static T Minion<T>(string name, float speed = 6, bool awake = false, int hp = 10) where T : AI
    {
        T ai = Boss<T>(name, Vector2.zero, hp);
        ai.transform.SetParent(Prefab(name + "Prefab").transform);
        ai.gameObject.SetActive(true);
        Set(ai, "moveSpeed", speed);
        ai.sleep = !awake;
        ai.DecAction = awake;
        return ai;
    }

    /// <summary>The stage's victory trigger on the units' deaths, as the map section registers it.</summary>
    public static void VictoryOn(params Unit[] units)
    {
        TTVictory t = Make("TTVictory").AddComponent<TTVictory>();
        t.triggerType = TilemapTrigger.TriggerType.UnitsDeath;
        t.units = units;
        t.gameObject.SetActive(true);
    }

    /// <summary>A GoAhead prompt for the boss; returns its animator.</summary>
    public static Animator GoAhead(AI boss)
    {
        GoAhead g = Make("GoAhead").AddComponent<GoAhead>();
        Set(boss, "goAhead", g);
        Animator a = g.gameObject.AddComponent<Animator>();
        Set(g, "animator", a);
        return a;
    }

    /// <summary>The map's standing wall (MapColliderV) on the boss.</summary>
    public static GameObject Wall(AI boss)
    {
        GameObject wall = Make("MapColliderV");
        wall.SetActive(true);
        Set(boss, "MapColliderV", wall);
        return wall;
    }

    /// <summary>A BossMP on the boss.</summary>
    public static BossMP MP(AI boss, int max, int regen)
    {
        BossMP mp = boss.gameObject.AddComponent<BossMP>();
        Set(mp, "MaximumMP", max);
        Set(mp, "mpRegen", regen);
        Set(boss, "bossMP", mp);
        return mp;
    }

    public static AudioClip[] Se(int n) { return Blank<AudioClip>("se", n); }
    /// <summary>The stage is won: its result is saved (a fresh save holds 3600 there). A loss ends the run too, but saves nothing.</summary>
    public static bool Won() { return ReadAllText.StageResults().stageResults[TempData.GetStageID()].ClearTime != 3600f; }
    public static bool Trig(Component c, string t) { return c.GetComponent<Animator>().GetBool(t); }
    public static string Bgm() { return Get<AudioSource>(SoundManager.Instance, "AudioSourceBGM").clip.name; }

    /// <summary>Live clones of a prefab.</summary>
    public static GameObject[] Live(string prefab)
    {
        return System.Array.FindAll(Object.FindObjectsOfType<GameObject>(), g => g.name == prefab + "(Clone)");
    }

    public static bool Near(Component c, float x, float y, float within = 0.05f)
    {
        return Vector2.Distance(c.transform.position, new Vector2(x, y)) < within;
    }
}

/*
 * Exercises smaller gameplay components in the Level scene loaded by TestKit.Level: kill-reward
 * drops, BulletItems bounces, a coin mini game, IceBroken shards, HiddenArea, damage numbers,
 * KakyoinEmerald targeting, camera shake and a moving platform. Each fact builds its objects with
 * Compose helpers and sets private fields with Set before activating them. It then advances time
 * with TestKit.Step or Seconds. WalkTo drives the player returned by TestKit.Level through the
 * Horizontal axis. Time stops are started by calling Dio's AnimSpell event directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Compose;

/// <summary>The gameplay classes of issue 4 through the game code that uses them, in the host's Level scene.</summary>
public class GameplayClassesTests
{
    /// <summary>
    /// Holds the axis toward x and steps until the player reaches or passes it, giving up after 600
    /// steps so a blocked walk still ends.
    /// </summary>
    static void WalkTo(GameObject p, float x)
    {
        float dir = x > p.transform.position.x ? 1 : -1;
        Input.SetAxis("Horizontal", dir);
        // The product stays positive only while x is still ahead; from 2 toward 8, dir is 1 and 6
        // > 0.
        for (int i = 0; i < 600 && (x - p.transform.position.x) * dir > 0; i++) TestKit.Step();
        Input.SetAxis("Horizontal", 0);
    }

    /// <summary>
    /// Degrees counterclockwise from +x, between -180 and 180; (-1, 1.732) gives 120.
    /// </summary>
    static float Angle(Vector2 v) { return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg; }

    /// <summary>A live unit on "Player2" with a collider, after its components are added.</summary>
    static GameObject Enemy(Vector2 at)
    {
        GameObject e = Make("Enemy", null, null, 10);
        e.transform.position = at;
        e.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        e.AddComponent<SpriteRenderer>();
        return e;
    }

    /// <summary>A flying prefab tagged "Bullet": kinematic body and BulletVelocity.</summary>
    static GameObject Shard(int i)
    {
        GameObject b = Prefab("Shard" + i);
        b.tag = "Bullet";
        b.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        b.AddComponent<BulletVelocity>().Speed = 10;
        return b;
    }

    [Fact]
    public void KillRewardsDropFliesOutAtItsGunnersAngleMirroredByFacing()
    {
        TestKit.Level();
        GameObject drop = Prefab("Drop");
        drop.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        drop.AddComponent<BulletItems>();
        GameObject e = Enemy(new Vector2(3, 3));
        Unit u = e.AddComponent<Unit>();
        GunnerVelocity g = PlayerPrefabs.Gun<GunnerVelocity>(e, "Drop", drop);
        // A 60 degree angle mirrored for a left-facing unit becomes 180 - 60 = 120.
        g.shootAngle = 60;
        Set(e.AddComponent<KillRewards>(), "gunnerDrop", new[] { g });
        u.isFacingRight = false;
        e.SetActive(true);
        TestKit.Step();

        u.UpdataHPdeath();
        // Only one drop exists, so Single fails if the reward fired more or fewer.
        BulletItems item = Object.FindObjectsOfType<BulletItems>().Single();
        Vector2 v = item.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(120f, Angle(v), 2);
        Assert.InRange(v.magnitude, 9.99f, 14.01f);
        Assert.Equal(g.transform.position, item.transform.position);
    }

    /// <summary>A live item tagged "Bullet", as its gunner fires one, with its velocity set.</summary>
    static BulletItems Item(Vector2 at, float ay, Vector2 v)
    {
        GameObject go = Make("Item", null, "Bullet");
        go.transform.position = at;
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        BulletItems item = go.AddComponent<BulletItems>();
        item.ay = ay;
        Set(item, "jumpOnce", true);
        go.SetActive(true);
        go.GetComponent<Rigidbody2D>().velocity = v;
        return item;
    }

    [Fact]
    public void AnItemBouncesOffAWallOnItsLeftAndOnceHaltedStaysHaltedThroughATimeStop()
    {
        GameObject dio = TestKit.Level(4);
        Set(dio.GetComponent<Dio>(), "dur", 0.5f);
        GameObject wall = Make("Wall", null, null, 8);
        wall.transform.position = new Vector2(10, 3);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 4);
        wall.SetActive(true);
        // Moving left at 6 a second from 10.4, the item meets the wall within the half second and
        // must come back right past 12.
        BulletItems flying = Item(new Vector2(10.4f, 3), 0, new Vector2(-6, 0));  // fired beside the wall, within the ray
        TestKit.Seconds(0.5f);
        Assert.True(flying.GetComponent<Rigidbody2D>().velocity.x > 0 && flying.transform.position.x > 12);

        BulletItems item = Item(new Vector2(3, 3), -0.5f, Vector2.zero);
        TestKit.Step(5);
        dio.GetComponent<PlayerMP>().UpdataMP(200);
        TestKit.Call(dio, "AnimSpell");  // stopped while falling: that velocity is saved, and given back
        TestKit.Seconds(0.6f);
        // After the 0.5 s stop the item is falling again, so its velocity was kept rather than
        // zeroed.
        Assert.True(item.GetComponent<Rigidbody2D>().velocity.y < 0);
        TestKit.Seconds(2);  // a bounce, then the second landing halts it
        Vector3 at = item.transform.position;
        Assert.Equal(Vector2.zero, item.GetComponent<Rigidbody2D>().velocity);
        dio.GetComponent<PlayerMP>().UpdataMP(200);
        TestKit.Call(dio, "AnimSpell");
        TestKit.Seconds(0.6f);
        // A halted item gains no velocity and no movement from a time stop ending.
        Assert.Equal(Vector2.zero, item.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(at, item.transform.position);
    }

    [Fact]
    public void CoinTriggerFiresCoinsThroughCoinPoolerAndThePlayerPicksThemUp()
    {
        GameObject p = TestKit.Level(0, 2); // stage 2 is the mini game with its CoinTrigger at x = 8
        WalkTo(p, 8);
        Coin[] coins = Object.FindObjectsOfType<Coin>();
        // The trigger fires exactly three coins, at x 10, 11 and 12, and walking up to them scores
        // nothing yet.
        Assert.Equal(new[] { 10f, 11f, 12f }, coins.Select(c => c.transform.position.x).OrderBy(x => x));
        Assert.Equal(0, Get<int>(Singleton<GamePoints>.Instance, "points"));

        WalkTo(p, 14);
        Assert.Equal(3, Get<int>(Singleton<GamePoints>.Instance, "points"));
        // Picked coins are deactivated for reuse by the pooler rather than destroyed.
        Assert.All(coins, c => Assert.False(c.gameObject.activeSelf));
    }

    [Fact]
    public void IceBrokenShardsFanOutStopInATimeStopAndGoOnAtTheSameVelocity()
    {
        GameObject dio = TestKit.Level(4);
        Set(dio.GetComponent<Dio>(), "dur", 0.5f); // Dio's stop (5 s) made shorter than the shards' 1 s
        GameObject ice = Make("IceBroken");
        ice.transform.position = new Vector2(3, 2);
        IceBroken ib = ice.AddComponent<IceBroken>();
        Set(ib, "bulletVelocities", Enumerable.Range(0, 5).Select(Shard).ToArray());
        ice.SetActive(true);
        TestKit.Step();
        // The spawned shards, read back from IceBroken's private array.
        GameObject[] shards = Get<GameObject[]>(ib, "go");
        Vector2[] v = shards.Select(s => s.GetComponent<Rigidbody2D>().velocity).ToArray();
        // Five shards fan from 100 down to 70 degrees, each at the Speed of 10.
        Assert.Equal(new[] { 100f, 95f, 90f, 80f, 70f }, v.Select(x => Mathf.Round(Angle(x))));
        Assert.All(v, x => Assert.Equal(10f, x.magnitude, 3));

        TestKit.Call(dio, "AnimSpell");
        Vector3[] at = shards.Select(s => s.transform.position).ToArray();
        TestKit.Seconds(0.3f);
        // The 0.5 s stop has not ended at 0.3 s, so no shard has moved.
        Assert.Equal(at, shards.Select(s => s.transform.position));
        TestKit.Seconds(0.3f);
        Assert.Equal(v, shards.Select(s => s.GetComponent<Rigidbody2D>().velocity));
        Assert.NotEqual(at, shards.Select(s => s.transform.position));

        TestKit.Seconds(0.5f);
        // Unity's overloaded == reports destroyed objects as null, so the shards and the ice
        // object must both be destroyed by now.
        Assert.All(shards, s => Assert.True(s == null));
        Assert.True(ice == null);
    }

    [Fact]
    public void HiddenAreaHidesTheForegroundWhileThePlayerIsInside()
    {
        GameObject p = TestKit.Level();
        GameObject fore = Make("ForeTilemap");
        fore.SetActive(true);
        GameObject area = Make("HiddenArea");
        area.transform.position = new Vector2(4, 1);
        HiddenArea h = area.AddComponent<HiddenArea>();
        Set(h, "size", new Vector2(2, 4));
        // A mask holding only the player's layer.
        Set(h, "Layers", (LayerMask)(1 << p.layer));
        h.foreTilemap = fore;
        area.SetActive(true);

        TestKit.Step();
        Assert.True(fore.activeSelf);
        WalkTo(p, 4);
        // Inside the 2 by 4 area at x 4 the foreground is hidden; at x 6 the player is outside it
        // again.
        Assert.False(fore.activeSelf);
        WalkTo(p, 6);
        Assert.True(fore.activeSelf);
        WalkTo(p, 4);
        Assert.False(fore.activeSelf);
    }

    [Fact]
    public void FloatImgShowsAPooledDamageNumberWhereTheUnitWasHit()
    {
        TestKit.Level();
        Unit u = Enemy(new Vector2(3, 2)).AddComponent<Unit>();
        u.MaximumHP = 100;
        u.gameObject.SetActive(true);
        Assert.Empty(Object.FindObjectsOfType<FloatNumber>());

        u.Damage(Vector2.zero, 25, false, 0, false, false);
        FloatNumber n = Object.FindObjectsOfType<FloatNumber>().Single();
        Assert.Equal(u.transform.position, n.transform.position);
        // For 25 the first image shows the sprite named for 5 and the second the one for 2, so the
        // ones digit comes first.
        Assert.Equal("style05", Get<Image[]>(n, "nums")[0].sprite.name);
        Assert.Equal("style02", Get<Image[]>(n, "nums")[1].sprite.name);
        Assert.Equal(75, u.CurrentHP);
    }

    [Fact]
    public void KakyoinEmeraldFindsAnEnemyInRangeAndFiresAtIt()
    {
        GameObject k = TestKit.Level(1);
        TestKit.Call(k, "AnimJumpJump");
        KakyoinEmerald em = Object.FindObjectsOfType<KakyoinEmerald>().First();
        GameObject e = Enemy((Vector2)em.transform.position + new Vector2(20, 3));
        e.SetActive(true);
        TestKit.Step(3);
        // At 20 units away the enemy is out of range and no target is chosen.
        Assert.Null(Get<GameObject>(em, "AlertTarget"));

        e.transform.position = em.transform.position + new Vector3(4, 3, 0);
        TestKit.Step(2);
        Assert.Same(e, Get<GameObject>(em, "AlertTarget"));
        Assert.True(em.GetComponent<Animator>().GetBool("Attack"));

        TestKit.Call(em.gameObject, "AnimFire");
        BulletVelocity b = Object.FindObjectsOfType<BulletVelocity>().Single();
        Vector3 from = em.gunnerVelocity.transform.position, to = e.transform.position;
        Assert.Equal(from, b.transform.position);
        // Both angles are rounded to whole degrees, so the bullet must head from the gunner
        // straight at the enemy.
        Assert.Equal(Angle(to - from), Angle(b.GetComponent<Rigidbody2D>().velocity), 0);
    }

    [Fact]
    public void CameraShakeMovesTheCameraAndItComesBackExactly()
    {
        GameObject dio = TestKit.Level(4);
        TestKit.Seconds(0.5f);
        Transform cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
        Vector3 at = cam.position;

        TestKit.Call(dio, "AnimSpell1Effect"); // the road roller lands: CameraShake(1, 0.2)
        bool moved = false;
        for (int i = 0; i < 30; i++)
        {
            TestKit.Step();
            moved |= cam.position != at;
            // The shake never carries the camera more than 0.3 from its rest point.
            Assert.InRange(Vector3.Distance(cam.position, at), 0f, 0.3f);
        }
        Assert.True(moved);
        TestKit.Seconds(0.6f);
        // After the shake the camera returns to exactly its starting position.
        Assert.Equal(at, cam.position);
    }

    [Fact]
    public void MovingPlatformGoesWaypointToWaypointAndATimeStopHaltsIt()
    {
        GameObject dio = TestKit.Level(4);
        GameObject plat = Make("Platform", null, "MovingPlatform", 8);
        plat.transform.position = new Vector2(-5, 4);
        plat.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.5f);
        MovingPlatform mp = plat.AddComponent<MovingPlatform>();
        Set(mp, "path", new[]
        {
            new PathMovementElement { PathElementPosition = new Vector3(4, 0, 0), Delay = 0.5f },
            new PathMovementElement { PathElementPosition = Vector3.zero, Delay = 0.5f },
        });
        Set(mp, "speed", 4f);
        plat.SetActive(true);

        TestKit.Seconds(1.2f);
        // Four units at speed 4 take 1 s, so at 1.2 s it waits at the first waypoint, (-1, 4).
        Assert.Equal(new Vector3(-1, 4, 0), plat.transform.position);
        TestKit.Seconds(0.5f);
        // It leaves at 1.5 s after the 0.5 s delay, so at 1.7 s it has gone 0.8 back, to x = -1.8.
        Assert.InRange(plat.transform.position.x, -2f, -1.1f);

        TestKit.Call(dio, "AnimSpell"); // Dio's time stop, 5 s
        Vector3 at = plat.transform.position;
        TestKit.Seconds(4.8f);
        Assert.Equal(at, plat.transform.position);
        TestKit.Seconds(1.2f);
        // The stop ends at 5 s; 3.2 units at 4 a second take 0.8 s, so by 6 s it is back at the
        // start.
        Assert.Equal(new Vector3(-5, 4, 0), plat.transform.position);
    }
}

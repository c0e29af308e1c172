/*
 * These tests drive each playable character through a loaded Level scene. Spawn resets through
 * TestKit, writes bought slot keys, stage and character into TempData, loads the scene and waits.
 * Enemy then places an AI target beside the player. Inputs go through Input.SetButton and SetAxis,
 * with a TestKit step after each change. Clip events and spell state callbacks are fired by hand,
 * so each test's order follows the clip timeline the engine would play. Health, MP, triggers and
 * spawned clones are read back after stepping.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Compose;

/// <summary>
/// Each character's B attack, air jump (A in the air) and C skill in a Level, played as the engine
/// would: the input through InputManager, then the clip's events and state callbacks by name.
/// </summary>
public class CharactersTests
{
    /// <summary>The Level with these skill slots bought (PlayerPrefs keys); returns the spawned player.</summary>
    internal static GameObject Spawn(int character, int stage = 0, params string[] bought)
    {
        TestKit.Fresh();
        // The keys are written after Fresh and before LoadScene, so they are already set when the
        // Level scene starts.
        foreach (string key in bought) PlayerPrefs.SetInt(key, 1);
        TempData.SetStageID(stage);
        TempData.SetCharacterID(character);
        TempData.LoadLevel();
        SceneManager.LoadScene("Level");
        // LoadScene finishes on a later frame, so the wait must come before the tag lookup or no
        // player would be found yet.
        TestKit.Seconds(1.2f);
        return GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>An awake enemy as a stage places one: an AI on layer 10 "Player2", tagged "AI", dx right of the player.</summary>
    internal static AI Enemy(GameObject player, float dx, int hp = 1000)
    {
        // Make comes from Compose; here it gets the name, tag "AI" and layer 10 that the summary
        // gives.
        GameObject go = Make("Enemy", null, "AI", 10);
        go.transform.position = player.transform.position + new Vector3(dx, 0);
        go.AddComponent<BoxCollider2D>().size = new Vector2(1, 4);
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>();
        AI ai = go.AddComponent<AI>();
        ai.MaximumHP = hp;
        go.SetActive(true);
        // Rebirth runs after MaximumHP is set, and the tests expect CurrentHP to start at hp: with
        // the default 1000, one 8-damage shot leaves 992.
        ai.Rebirth();
        return ai;
    }

    /// <summary>
    /// One step follows each button change, so the game's update sees the pressed state for a
    /// frame. Press is therefore two frames, down then up.
    /// </summary>
    internal static void Down(string b) { Input.SetButton(b, true); TestKit.Step(); }
    internal static void Up(string b) { Input.SetButton(b, false); TestKit.Step(); }
    internal static void Press(string b) { Down(b); Up(b); }
    /// <summary>Jumps, then presses A again in the air and holds it (a release cuts the rise).</summary>
    static void AirJump() { Down("A"); TestKit.Seconds(0.25f); Up("A"); Down("A"); }
    /// <summary>The PlayerSpell state of the spell clips: enter, then exit.</summary>
    internal static void Spell(GameObject p, bool enter)
    {
        var s = new PlayerSpell();
        // The callback is called directly with a default state info and layer 0, replaying what
        // the animator would call on entering or leaving a spell state.
        if (enter) s.OnStateEnter(p.GetComponent<Animator>(), default, 0);
        else s.OnStateExit(p.GetComponent<Animator>(), default, 0);
    }
    /// <summary>
    /// GetBool also reads trigger parameters, so a set trigger that nothing has consumed yet reads
    /// true.
    /// </summary>
    internal static bool Trig(GameObject go, string t) => go.GetComponent<Animator>().GetBool(t);
    internal static GameObject Stand(GameObject p) => p.GetComponent<PlayerControl>().playerStand.gameObject;
    /// <summary>
    /// Get reads a member by name through Compose.
    /// </summary>
    internal static int MP(GameObject p) => Get<int>(p.GetComponent<PlayerMP>(), "CurrentMP");
    /// <summary>100 of the full 200 MP spent (a regen tick of 4 may fall inside the press).</summary>
    static void Spent(GameObject p) => Assert.InRange(MP(p), 100, 104);
    static float Vy(GameObject p) => p.GetComponent<Rigidbody2D>().velocity.y;
    /// <summary>
    /// Instantiated prefabs get the "(Clone)" suffix, so Count and Find match only spawned copies
    /// and ignore scene objects of the same base name.
    /// </summary>
    static int Count(string name) => Object.FindObjectsOfType<GameObject>().Count(g => g.name == name + "(Clone)");
    static GameObject Find(string name) => Object.FindObjectsOfType<GameObject>().First(g => g.name == name + "(Clone)");
    /// <summary>After a step, B sets "Attack" on each of triggered, the clip event on clipTarget, and a step later the enemy has lost damage HP (0: some).</summary>
    internal static void AttackHits(AI enemy, GameObject clipTarget, string clipEvent, int damage, params GameObject[] triggered)
    {
        // The step comes first, so any pending change lands before the baseline HP is read.
        TestKit.Step();
        int hp = enemy.CurrentHP;
        Press("B");
        // With no objects passed in triggered, All is true, so only the damage is checked.
        Assert.True(triggered.All(t => Trig(t, "Attack")));
        TestKit.Call(clipTarget, clipEvent);
        TestKit.Step();
        // A damage of 0 means any loss passes, for attacks whose exact damage is not pinned.
        if (damage > 0) Assert.Equal(hp - damage, enemy.CurrentHP);
        else Assert.True(enemy.CurrentHP < hp);
    }
    /// <summary>Full MP, then C: 100 MP spent and the spell trigger set on the player and its stand.</summary>
    static void Cast(GameObject p, GameObject st, string trigger)
    {
        // UpdataMP adds a delta; Joestar's test uses 10 - MP to land on 10. Adding 200 fills the
        // bar, so Spent's 100 to 104 means exactly one 100 MP cost.
        p.GetComponent<PlayerMP>().UpdataMP(200);
        Press("C");
        Spent(p);
        Assert.True(Trig(p, trigger) && Trig(st, trigger));
    }

    [Fact]
    public void Jotaro_star_platinum_hits_and_the_air_spell_stops_time_for_5s()
    {
        GameObject p = Spawn(0, 0, "jotSkillUnlocked7");
        GameObject st = Stand(p);
        AI e = Enemy(p, 2.5f);
        // Both the player and its stand must carry the Attack trigger.
        AttackHits(e, st, "AnimAttackClear", 0, p, st);

        TestKit.Seconds(0.4f);
        AirJump();
        // The air jump sets the rise speed to exactly 10.
        Assert.True(Trig(st, "JumpJump") && Vy(p) == 10);
        TestKit.Call(st, "AnimJumpJumpArt");
        Assert.Equal(1, Count("JotJJArt"));

        p.GetComponent<PlayerMP>().UpdataMP(200);
        Press("C");
        Spent(p);
        // A frozen enemy shows as DecAction false and its Animator speed at 0.
        Assert.True(Trig(p, "Spell1") && !e.DecAction && e.GetComponent<Animator>().speed == 0);
        // The trigger is cleared so that a set trigger after the next press could only come from
        // that press.
        p.GetComponent<Animator>().ResetTrigger("Spell1");
        // MP is still about 100 here, enough for a cast, so the unset trigger comes from the
        // running time stop.
        Press("C"); // no second time stop while one runs
        Assert.False(Trig(p, "Spell1"));
        // The 4.8 s and 5.1 s checks bracket the 5 s stop on either side.
        TestKit.Seconds(4.8f);
        Assert.False(e.DecAction);
        TestKit.Seconds(0.3f);
        Assert.True(e.DecAction && e.GetComponent<Animator>().speed == 1);
    }

    [Fact]
    public void Kakyoin_shoots_from_the_stand_summons_emeralds_that_shoot_and_barrages()
    {
        GameObject p = Spawn(1);
        GameObject st = Stand(p);
        AI e = Enemy(p, 6);
        Press("B");
        Assert.True(Trig(st, "Attack"));
        // The event gets 0 as its argument, and the splash must appear at index 0 of
        // AttackTransform.
        TestKit.Call(st, "AnimAttack", 0);
        Assert.Equal(Get<Transform[]>(st.GetComponent<StandHGreen>(), "AttackTransform")[0].position, Find("EmeraldSplash").transform.position);
        TestKit.Seconds(0.5f);
        // One shot: 1000 - 8 = 992.
        Assert.Equal(992, e.CurrentHP);

        AirJump();
        Assert.True(Trig(p, "JumpJump"));
        TestKit.Call(p, "AnimJumpJump");
        KakyoinEmerald em = Object.FindObjectsOfType<KakyoinEmerald>().Single();
        TestKit.Seconds(0.1f);
        Assert.True(Trig(em.gameObject, "Attack"));
        TestKit.Call(em.gameObject, "AnimFire");
        TestKit.Seconds(0.5f);
        // The emerald's shot takes another 8: 992 - 8 = 984.
        Assert.Equal(984, e.CurrentHP);

        TestKit.Seconds(1.5f);
        Cast(p, st, "Spell1");
        Spell(p, true);
        TestKit.Call(st, "AnimSpell1");
        TestKit.Seconds(2);
        Spell(p, false);
        // 1000 - 16 is the HP before the spell. Over 2 s the barrage must land 20 to 32 hits of 8,
        // a loss of 160 to 256.
        Assert.InRange(1000 - 16 - e.CurrentHP, 8 * 20, 8 * 32);
    }

    [Fact]
    public void Polnareff_silver_chariot_hits_the_jump_helper_attacks_and_spell_mode_lasts_8s()
    {
        GameObject p = Spawn(2, 0, "polSkillUnlocked5");
        GameObject st = Stand(p);
        AI e = Enemy(p, 2.5f);
        // Silver Chariot's hit takes exactly 8.
        AttackHits(e, st, "AnimAttack", 8, st);

        TestKit.Seconds(0.4f);
        AirJump();
        Assert.True(Trig(p, "JumpJump") && Trig(st, "JumpJump") && Vy(p) == 10);
        SilverChariotJumpJump jj = Object.FindObjectsOfType<SilverChariotJumpJump>().Single();
        // The jump helper sets its Attack trigger within two steps of spawning.
        TestKit.Step(2);
        Assert.True(Trig(jj.gameObject, "Attack"));
        // This releases the A that AirJump left held.
        Up("A");

        TestKit.Seconds(1.5f);
        // The enemy is lifted 10 units before the spell.
        e.transform.position += new Vector3(0, 10);
        Cast(p, st, "Spell");
        Spell(p, true);
        TestKit.Call(p, "AnimSpell");
        Spell(p, false);
        TestKit.Call(st, "AnimSpellFire");
        Assert.Equal(1, Count("SilverShot"));
        // After 8.1 s a second AnimSpellFire adds no SilverShot, so the count stays 1 and spell
        // mode is over.
        TestKit.Seconds(8.1f);
        TestKit.Call(st, "AnimSpellFire");
        Assert.Equal(1, Count("SilverShot"));
    }

    [Fact]
    public void Avdol_magicians_red_hits_the_fire_candle_chases_and_the_burning_ankh()
    {
        GameObject p = Spawn(3, 0, "avdSkillUnlocked3");
        GameObject st = Stand(p);
        AI e = Enemy(p, 2.5f);
        AttackHits(e, st, "AnimClearIgnoreList", 10, st);

        // The enemy moves to 7.5 units right of the player, out of melee reach, for the candle to
        // chase.
        e.transform.position += new Vector3(5, 0);
        TestKit.Seconds(0.4f);
        AirJump();
        Assert.True(Trig(st, "JumpJump"));
        TestKit.Call(st, "AnimJumpJump");
        FireCandle c = Object.FindObjectsOfType<FireCandle>().Single();
        float x = c.transform.position.x;
        int hp = e.CurrentHP;
        // The loop runs for at most 180 steps and ends on the first HP loss.
        for (int i = 0; i < 180 && e.CurrentHP == hp; i++)
        {
            TestKit.Step();
            // On the first step, and whenever the candle's Idle trigger is set, the trigger is
            // cleared. AIAutoDecision's state entry is then replayed, as the candle's animator
            // would do on each return to idle.
            if (i == 0 || Trig(c.gameObject, "Idle"))
            {
                c.GetComponent<Animator>().ResetTrigger("Idle");
                new AIAutoDecision().OnStateEnter(c.GetComponent<Animator>(), default, 0);
            }
        }
        // The candle must have moved more than 2 units right and dealt damage.
        Assert.True(c.transform.position.x > x + 2 && e.CurrentHP < hp);

        TestKit.Seconds(1.5f);
        e.transform.position = p.transform.position + new Vector3(6, 0);
        hp = e.CurrentHP;
        Cast(p, st, "Spell");
        Spell(p, true);
        TestKit.Call(st, "AnimSpellShoot");
        Spell(p, false);
        TestKit.Seconds(0.5f);
        // The spell shot takes exactly 20 and leaves a BuffBurning on the enemy.
        Assert.Equal(hp - 20, e.CurrentHP);
        Assert.NotNull(e.GetComponent<BuffBurning>());
    }

    [Fact]
    public void Dio_throws_knives_slams_and_stops_time_after_AnimSpell_freezing_knives_and_AIs()
    {
        GameObject p = Spawn(4);
        AI e = Enemy(p, 4);
        TestKit.Step();
        int hp = e.CurrentHP;
        Press("B");
        Assert.True(Trig(p, "Attack"));
        // The three knife events fire in clip order: lock, throw, exit.
        TestKit.Call(p, "AnimKnifeLock");
        TestKit.Call(p, "AnimKnife");
        TestKit.Call(p, "AnimKnifeExit");
        TestKit.Seconds(0.3f);
        // The knife takes exactly 8.
        Assert.Equal(hp - 8, e.CurrentHP);

        TestKit.Seconds(0.4f);
        AirJump();
        Assert.True(Trig(p, "JumpJump") && Vy(p) == 10);
        Up("A");
        TestKit.Call(p, "AnimGround");
        // The slam spawns at the player's SlamPoint child.
        Assert.Equal(p.transform.Find("SlamPoint").position, Find("Slam").transform.position);
        TestKit.Call(p, "AnimGroundExit");

        TestKit.Seconds(1.5f);
        e.transform.position = p.transform.position + new Vector3(8, 0);
        p.GetComponent<PlayerMP>().UpdataMP(200);
        Press("C");
        Assert.True(Trig(p, "Spell"));
        // Pressing C sets the trigger but costs nothing yet; the 100 MP is spent between AnimSpell
        // and the state exit.
        Assert.Equal(200, MP(p));
        Spell(p, true);
        TestKit.Call(p, "AnimSpell");
        Spell(p, false);
        Spent(p);
        Assert.False(e.DecAction);
        // The object is tagged as a bullet but has no Bullet component, which the running stop has
        // to get by.
        Make("Spark", null, "Bullet").SetActive(true); // tagged as a bullet, with no Bullet on it
        // MP is refilled so that a refused second cast cannot be put down to a lack of MP.
        p.GetComponent<PlayerMP>().UpdataMP(200);
        p.GetComponent<Animator>().ResetTrigger("Spell");
        TestKit.Seconds(0.4f);
        Press("C"); // no second time stop while one runs
        Assert.False(Trig(p, "Spell"));
        Press("B");
        TestKit.Call(p, "AnimKnife");
        Rigidbody2D knife = Object.FindObjectsOfType<DioKnife>().Single().GetComponent<Rigidbody2D>();
        Vector3 at = knife.transform.position;
        TestKit.Seconds(4);
        // A knife thrown during the stop stays at the same position for 4 s.
        Assert.Equal(at, knife.transform.position);
        Assert.False(e.DecAction);
        TestKit.Seconds(1);
        // Once the stop ends, the enemy acts again, the knife moves right and the Dio "ui" object
        // is hidden.
        Assert.True(e.DecAction && knife.velocity.x > 0 && !Get<GameObject>(p.GetComponent<Dio>(), "ui").activeSelf);
    }

    [Fact]
    public void Jolyne_stone_free_hits_the_web_jump_and_the_air_spell()
    {
        GameObject p = Spawn(6, 0, "jlnSkillUnlocked5");
        GameObject st = Stand(p);
        AI e = Enemy(p, 2.5f);
        AttackHits(e, st, "AnimClearIgnoreList", 0, st);

        TestKit.Seconds(0.4f);
        AirJump();
        Assert.True(Trig(p, "JumpJump") && Trig(st, "JumpJump") && Vy(p) == 10);
        // The web spawns at the player's x.
        Assert.Equal(p.transform.position.x, Find("JumpWeb").transform.position.x);
        Up("A");

        Cast(p, st, "Spell");
        // The cast starts a camera shake.
        Assert.True(Get<float>(Camera.main.GetComponent<CameraController>(), "shakeTime") > 0);
    }

    [Fact]
    public void Joestar_switches_style_throws_the_clacker_out_and_back_and_shoots_for_1_MP()
    {
        GameObject p = Spawn(7);
        AI e = Enemy(p, 5);
        // Holding right during B turns the attack into MoveAttack.
        Input.SetAxis("Horizontal", 1);
        TestKit.Step();
        Press("B");
        Input.SetAxis("Horizontal", 0);
        Assert.True(Trig(p, "MoveAttack"));
        TestKit.Call(p, "AnimMoveAttack");
        ClackerVolley c = Object.FindObjectsOfType<ClackerVolley>().Single();
        TestKit.Seconds(1.5f);
        // The volley hits on the way out and on the way back: 1000 - 10 - 15 = 975.
        Assert.Equal(1000 - 10 - 15, e.CurrentHP);
        Assert.False(c.gameObject.activeSelf);

        // C switches style here: State becomes 1 and the style flag is set, with no MP check.
        Press("C");
        Assert.Equal(1, p.GetComponent<Animator>().GetFloat("State"));
        Assert.True(Trig(Get<Animator>(p.GetComponent<Joestar>(), "uiFlag").gameObject, "style1"));
        p.GetComponent<PlayerMP>().UpdataMP(10 - MP(p));
        Down("B");
        Assert.True(Trig(p, "Fire"));
        // Each AnimFire costs 1 MP and spawns one bullet: 10 - 3 = 7, with three JosBullet clones.
        for (int i = 0; i < 3; i++) TestKit.Call(p, "AnimFire");
        Assert.Equal(7, MP(p));
        Assert.Equal(3, Count("JosBullet"));
        Up("B");
        // Releasing B sets firing to -1.
        Assert.Equal(-1, p.GetComponent<Animator>().GetFloat("firing"));
    }

    [Fact]
    public void Character_5_attacks_and_air_jumps()
    {
        GameObject p = Spawn(5);
        AI e = Enemy(p, 1.5f);
        // The hit event fires on the player itself, for exactly 10 damage.
        AttackHits(e, p, "AnimClearIgnoreList", 10, p);
        TestKit.Seconds(0.4f);
        AirJump();
        Assert.True(Trig(p, "JumpJump") && Vy(p) == 10);
    }
}

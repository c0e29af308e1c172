/*
 * Builds the level scene in code. Each root object is created inactive with Make, given its
 * components, and has its serialized fields written by reflection through Set. The roots are
 * switched on only in the final loop, so every Awake finds its references already in place. Stage
 * sections, the mini-game section and every pooled or spawned prefab are parked under the Prefabs
 * root, which is never activated, so they get no lifecycle of their own. UI pieces hang under the
 * LevelCanvas object and wake with it; player prefabs come from PlayerPrefabs and the pause menu's
 * character screen from StageSelectComposer.
 */
using UnityEngine;
using UnityEngine.UI;
using static Compose;

/// <summary>Scene 2 "Level": managers, HUD and menus, poolers, one plain map section per stage, player prefabs.</summary>
public static class LevelComposer
{
    /// <summary>
    /// The number of sections given to TilemapManager.Tilemaps, indexed 0 to 31; each section's
    /// CheckPoint carries its index as tilemapID.
    /// </summary>
    public const int StageCount = 32;

    /// <summary>
    /// Eleven roots are created here with Make, and all eleven are in the activation loop at the
    /// end; the Prefabs root is the one object left out of it.
    /// </summary>
    public static void Compose()
    {
        // Created first, so its Update sets the frame's button states before the player reads them.
        GameObject control = Make("Control");
        control.AddComponent<InputManager>();

        // Reading PrefabRoot creates the inactive "Prefabs" root on first use; every prefab and
        // section below is parented to it.
        Transform prefabs = PrefabRoot;
        // Ten blank sprites, shared as the Style array of GameTimer, GamePoints and AbysmManager.
        Sprite[] digits = Blank<Sprite>("Digit", 10);

        // The MainCamera tag lets Camera.main resolve to this camera; at z = -10 it sits in front
        // of the z = 0 plane the scene is built on.
        GameObject cam = Make("Main Camera", null, "MainCamera");
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraController>();

        TilemapManager tm = Make("TilemapManager").AddComponent<TilemapManager>();
        tm.Tilemaps = new GameObject[StageCount];
        // Section ids match array slots: slot 3 holds Section3, whose CheckPoint has tilemapID 3.
        for (int i = 0; i < StageCount; i++) tm.Tilemaps[i] = Section(prefabs, i, false);
        // The mini-game map uses id 100, outside the 0..31 stage range, and it is the only section
        // built with a CoinTrigger.
        Set(tm, "miniGame", new[] { Section(prefabs, 100, true) });

        GameObject canvas = Make("LevelCanvas");
        // This one Animator is handed to MenuUI, LevelManager and the character panel as their
        // levelCanvas.
        Animator levelCanvas = canvas.AddComponent<Animator>();

        GameTimer timer = Child(canvas, "GameTimer").AddComponent<GameTimer>();
        Set(timer, "timerUIAnim", timer.gameObject.AddComponent<Animator>());
        Set(timer, "images", Children<Image>(timer.gameObject, "Digit", 4));
        Set(timer, "Style", digits);
        Set(timer, "countdownAudio", new AudioClip { name = "countdown" });
        // Countdown is a sibling of the timer under the canvas, with its own Animator and Image.
        GameObject countdown = Child(canvas, "Countdown");
        Set(timer, "countdownUIAnim", countdown.AddComponent<Animator>());
        Set(timer, "countdownImg", countdown.AddComponent<Image>());

        GamePoints points = Child(canvas, "GamePoints").AddComponent<GamePoints>();
        // Three digit Images; the loop below gives each one an Animator on the same object, so
        // images[i] and imgAnim[i] pair up by index.
        Image[] pointImages = Children<Image>(points.gameObject, "Digit", 3);
        Animator[] pointAnims = new Animator[3];
        for (int i = 0; i < 3; i++) pointAnims[i] = pointImages[i].gameObject.AddComponent<Animator>();
        Set(points, "images", pointImages);
        Set(points, "imgAnim", pointAnims);
        Set(points, "Style", digits);

        GameObject timeScale = Make("TimeScale");
        timeScale.AddComponent<TimeScale>();
        GameObject theWorldColor = Make("TheWorldColorS");
        theWorldColor.AddComponent<TheWorldColorS>();

        // AbysmManager sits under the canvas, so it wakes with it; it gets four blank death clips
        // and two blank vehicle sprites.
        AbysmManager abysm = Child(canvas, "AbysmManager").AddComponent<AbysmManager>();
        GameObject vehicles = Child(abysm.gameObject, "Vehicles");
        vehicles.AddComponent<Animator>();
        Set(abysm, "vehicles", vehicles);
        Set(abysm, "dieSE", Blank<AudioClip>("dieSE", 4));
        Set(abysm, "vehiclesUI", Child(abysm.gameObject, "VehiclesUI").AddComponent<Image>());
        Set(abysm, "vehiclesUIs", Blank<Sprite>("vehicle", 2));
        Set(abysm, "timesUI", Child(abysm.gameObject, "TimesUI").AddComponent<Image>());
        Set(abysm, "Style", digits);
        Set(abysm, "animUI", abysm.gameObject.AddComponent<Animator>());

        GameObject menu = Child(canvas, "Menu");
        MenuUI menuUI = menu.AddComponent<MenuUI>();
        menuUI.animator = menu.AddComponent<Animator>();
        menuUI.levelCanvas = levelCanvas;
        // The menu's Animator is passed on so CharacterUI receives it as its menuUI.
        CharacterPanel(canvas, levelCanvas, menuUI.animator);

        DialogueBox dialogue = Child(canvas, "DialogueBox").AddComponent<DialogueBox>();
        dialogue.animator = dialogue.gameObject.AddComponent<Animator>();
        Set(dialogue, "DialogueText", Child(dialogue.gameObject, "Text").AddComponent<Text>());

        FloatImg floatImg = Make("FloatImg").AddComponent<FloatImg>();
        // A null name puts the SimpleObjectPooler on FloatImg itself, holding 10 copies of the
        // FloatNumber prefab.
        Set(floatImg, "objectPooler", PlayerPrefabs.Pool(floatImg.gameObject, null, FloatNumberPrefab(prefabs), 10));

        // The coin prefab is a 0.6 x 0.6 trigger under the prefab root; CoinPooler receives it
        // only through a GunnerPosition child named Gunner.
        GameObject coin = Trigger(prefabs, "Coin", Vector2.zero, new Vector2(0.6f, 0.6f));
        coin.AddComponent<SpriteRenderer>();
        coin.AddComponent<Coin>();
        coin.SetActive(true);
        CoinPooler coins = Make("CoinPooler").AddComponent<CoinPooler>();
        Set(coins, "gunnerJump", PlayerPrefabs.Gun<GunnerPosition>(coins.gameObject, "Gunner", coin));

        GhostPooler ghosts = Make("GhostPooler").AddComponent<GhostPooler>();
        Set(ghosts, "objectPooler", PlayerPrefabs.Pool(ghosts.gameObject, null, PlayerPrefabs.Effect(prefabs, "Ghost"), 20));

        GameObject confetti = Make("Confetti", prefabs);
        confetti.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Confetti c = confetti.AddComponent<Confetti>();
        Set(c, "spriteRenderer", confetti.AddComponent<SpriteRenderer>());
        Set(c, "sprites", Blank<Sprite>("confetti", 3));
        Set(c, "bulletVelocity", confetti.AddComponent<BulletVelocity>());
        confetti.SetActive(true);
        ConfettiManager confettiManager = Make("ConfettiManager").AddComponent<ConfettiManager>();
        // 30 confetti copies are pooled on ConfettiManager itself.
        Set(confettiManager, "objectPooler", PlayerPrefabs.Pool(confettiManager.gameObject, null, confetti, 30));
        Set(confettiManager, "se", new AudioClip { name = "confetti" });

        LevelManager level = Make("LevelManager").AddComponent<LevelManager>();
        level.levelCanvas = levelCanvas;
        level.animWinUI = Child(canvas, "WinUI").AddComponent<Animator>();
        level.animLoseUI = Child(canvas, "LoseUI").AddComponent<Animator>();
        level.controlBtn = new RectTransform[5];
        for (int i = 0; i < 5; i++) level.controlBtn[i] = PlayerPrefabs.Rect(canvas, "ControlBtn" + i);
        level.playerPrefab = new GameObject[9];
        // Slot i holds the prefab for id i; ids 5 and 8 both go to PlayerPrefabs' plain builder,
        // as Tan and Tan1.
        for (int i = 0; i < 9; i++) level.playerPrefab[i] = PlayerPrefabs.Make(i, prefabs);
        // The mini-game player, Gac, is kept apart from the nine ids.
        Set(level, "miniGamePlayer", new[] { PlayerPrefabs.MakeMiniGame(prefabs) });

        // Awake in this order (singletons first); Start then runs in creation order on the first frame.
        foreach (GameObject go in new[] { control, cam, tm.gameObject, timeScale, theWorldColor, canvas, floatImg.gameObject,
            coins.gameObject, ghosts.gameObject, confettiManager.gameObject, level.gameObject })
            go.SetActive(true);
    }

    /// <summary>
    /// A map section: ground on "Platforms" with its top at y = 0 from x = -10 to 60, split round a pit from x = -9 to -3,
    /// a CheckPoint at x = 5, the victory box at x = 20.
    /// </summary>
    static GameObject Section(Transform prefabs, int id, bool miniGame)
    {
        // Made inactive under the prefab root; the section is switched on at the end, but it stays
        // inactive in the hierarchy because the root is never activated.
        GameObject s = Make("Section" + id, prefabs);
        // GroundLeft spans x = -10 to -9 and Ground spans x = -3 to 60 (centre 28.5, width 63);
        // the gap between them is the pit.
        Ground(s, "GroundLeft", -9.5f, 1);
        Ground(s, "Ground", 28.5f, 63);
        Pit(s);
        // A 1 x 2 box centred at (5, 1), so it spans y = 0 to 2 and stands on the ground.
        GameObject cp = Trigger(s.transform, "CheckPoint", new Vector2(5, 1), new Vector2(1, 2));
        CheckPoint checkPoint = cp.AddComponent<CheckPoint>();
        checkPoint.checkPointID = 1;
        checkPoint.tilemapID = id;
        Set(checkPoint, "anim", cp.AddComponent<Animator>());
        // The victory box is 1 x 4 at x = 20, spanning y = -1 to 3.
        Trigger(s.transform, "Victory", new Vector2(20, 1), new Vector2(1, 4)).AddComponent<TTVictory>().triggerType = TilemapTrigger.TriggerType.boxTrigger;
        if (miniGame)
        {
            // Coin points sit at local x 2, 3 and 4 of a trigger at (8, 1), which is section x =
            // 10, 11 and 12 at y = 1.
            GameObject ct = Trigger(s.transform, "CoinTrigger", new Vector2(8, 1), new Vector2(1, 4));
            Transform[] at = new Transform[3];
            for (int i = 0; i < 3; i++) at[i] = Child(ct, "Coin" + i, new Vector2(2 + i, 0)).transform;
            Set(ct.AddComponent<CoinTrigger>(), "points", at);
        }
        s.SetActive(true);
        return s;
    }

    static void Ground(GameObject section, string name, float x, float width)
    {
        // The collider is centred at y = -0.5 with height 1, which puts its top at y = 0.
        GameObject ground = Child(section, name, new Vector2(x, -0.5f));
        ground.layer = 8;
        ground.AddComponent<BoxCollider2D>().size = new Vector2(width, 1);
    }

    /// <summary>A pit 6 wide at x = -6, as Abysm reads it: the start point a fall carries the player back to is on the ground right of it.</summary>
    static void Pit(GameObject section)
    {
        // The trigger spans x = -9 to -3 and y = -4 to -2, below the gap in the ground.
        GameObject pit = Trigger(section.transform, "Abysm", new Vector2(-6, -3), new Vector2(6, 2));
        Abysm abysm = pit.AddComponent<Abysm>();
        // StartPoint at local (4, 3.8) lands at section (-2, 0.8): 1 unit right of the pit's edge
        // at x = -3 and 0.8 above the ground top.
        Set(abysm, "startPoint", Child(pit, "StartPoint", new Vector2(4, 3.8f)).transform);
        Set(abysm, "center", pit.GetComponent<BoxCollider2D>());
        Set(abysm, "left", Child(pit, "Left").transform);
        Set(abysm, "right", Child(pit, "Right").transform);
        // Bottom sits 1 below the pit centre, at (-6, -4), on the ground layer, with the
        // collider's default size.
        GameObject bottom = Child(pit, "Bottom", new Vector2(0, -1));
        bottom.layer = 8;
        Set(abysm, "bottom", bottom.AddComponent<BoxCollider2D>());
    }

    /// <summary>A trigger box under an inactive parent (a section or the prefab root).</summary>
    static GameObject Trigger(Transform parent, string name, Vector2 at, Vector2 size)
    {
        // Child copies the parent's layer, so each trigger takes the layer of its section or of
        // the prefab root.
        GameObject go = Child(parent.gameObject, name, at);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = size;
        return go;
    }

    static GameObject FloatNumberPrefab(Transform prefabs)
    {
        // Built inactive and switched on only after its fields are set.
        GameObject go = Make("FloatNumber", prefabs);
        FloatNumber fn = go.AddComponent<FloatNumber>();
        Set(fn, "nums", Children<Image>(go, "Num", 3));
        // Each of the five style fields, style0 to style4, gets its own ten blank sprites.
        foreach (string s in new[] { "style0", "style1", "style2", "style3", "style4" }) Set(fn, s, Blank<Sprite>(s, 10));
        Set(fn, "anim", go.AddComponent<Animator>());
        Set(fn, "body2d", go.AddComponent<Rigidbody2D>());
        go.SetActive(true);
        return go;
    }

    /// <summary>The character screen of the pause menu: the stage select's panels, CharacterUI in level mode.</summary>
    static void CharacterPanel(GameObject canvas, Animator levelCanvas, Animator menu)
    {
        // StageSelectComposer builds the three panels under the canvas; they are switched on below
        // only after CharacterUI is put in level mode and given the menu Animator.
        GameObject avatar = StageSelectComposer.Avatar(canvas.transform);
        GameObject character = StageSelectComposer.Character(levelCanvas, avatar.GetComponent<AvatarUI>(), canvas.transform);
        Set(character.GetComponent<CharacterUI>(), "level", true);
        Set(character.GetComponent<CharacterUI>(), "menuUI", menu);
        GameObject skills = StageSelectComposer.Skills(character.GetComponent<Animator>(), canvas.transform);
        foreach (GameObject go in new[] { avatar, character, skills }) go.SetActive(true);
    }
}

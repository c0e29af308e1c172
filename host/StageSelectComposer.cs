/*
 * Builds scene 1 in code: each panel is a GameObject with its script added and its fields filled
 * by name through Set, and UI children are made by the small helpers at the end. Compose creates
 * one canvas Animator and gives it to every panel that takes canvasAnim. It then builds the panels
 * in dependency order, since CharacterUI needs the AvatarUI and SkillMenu needs the Animator that
 * Character adds. The roots are activated together only at the end, once every field is wired.
 */
using UnityEngine;
using UnityEngine.UI;
using static Compose;

/// <summary>
/// Scene 1 "StageSelect": one canvas Animator shared by the panels, each panel a GameObject named
/// after its component. Activated so that Start runs in the order the scripts need (jobs-P1 F6).
/// </summary>
public static class StageSelectComposer
{
    /// <summary>
    /// Stages sizes the per-stage arrays (names, clear times, boss clips, loading sprites) and
    /// Chars the per-character ones.
    /// </summary>
    const int Stages = 32, Chars = 8;

    public static void Compose()
    {
        GameObject canvasGo = Make("Canvas");
        Animator canvas = canvasGo.AddComponent<Animator>();

        GameObject info = Make("StageInfoUI");
        StageInfoUI stageInfo = info.AddComponent<StageInfoUI>();
        Set(stageInfo, "canvasAnim", canvas);
        Set(stageInfo, "main", new[] { Text(info, "Progress"), Text(info, "TotalTime") });
        Set(stageInfo, "btnPhoto", Child(info, "BtnPhoto"));
        Set(stageInfo, "stageName", Children<Text>(info, "StageName", Stages));
        Set(stageInfo, "clearTime", Children<Text>(info, "ClearTime", Stages));

        GameObject options = Options(canvas);
        GameObject avatar = Avatar();
        GameObject character = Character(canvas, avatar.GetComponent<AvatarUI>());
        GameObject skills = Skills(character.GetComponent<Animator>());
        GameObject loading = Loading(canvas);

        GameObject select = Make("StageSelectUI");
        StageSelectUI stageSelect = select.AddComponent<StageSelectUI>();
        Set(stageSelect, "canvasAnim", canvas);
        Set(stageSelect, "optionsUI", options.GetComponent<OptionsUI>());
        Set(stageSelect, "bossAnswer", Blank<AudioClip>("bossAnswer", Stages));

        // Activation follows this array: the canvas comes first, and StageSelectUI, which refers
        // to OptionsUI, comes last.
        foreach (GameObject go in new[] { canvasGo, info, options, avatar, character, skills, loading, select })
            go.SetActive(true);
    }

    static GameObject Options(Animator canvas)
    {
        GameObject go = Make("OptionsUI");
        OptionsUI ui = go.AddComponent<OptionsUI>();
        Set(ui, "canvasAnim", canvas);
        Set(ui, "bgmSlider", Slider(go, "BgmSlider", "BgmVolumeChanged", null));
        Set(ui, "sfxSlider", Slider(go, "SfxSlider", "SfxVolumeChanged", null));
        Set(ui, "floatImg", Toggle(go, "FloatImgToggle"));
        Set(ui, "freeJump", Toggle(go, "FreeJumpToggle"));
        GameObject freeJumpInfo = Child(go, "FreeJumpInfo");
        // FreeJumpInfo starts hidden, as does ControlPreview below; the toggles and sliders stay
        // active.
        freeJumpInfo.SetActive(false);
        Set(ui, "freeJumpInfo", freeJumpInfo);
        Set(ui, "levelTimerOn", Toggle(go, "LevelTimerToggle"));
        Set(ui, "DialogueBoxToggle", Toggle(go, "DialogueBoxToggle"));
        Set(ui, "animOptions1", Child(go, "Options1").AddComponent<Animator>());
        GameObject control = Child(go, "ControlPreview");
        control.SetActive(false);
        Set(ui, "control", control);
        // Four control buttons on one row at y -150, two on the left (x -300, -200) and two
        // mirrored on the right (x 300, 200).
        Set(ui, "controlBtn", new[]
        {
            Rect(control, "ControlBtn0", new Vector2(-300, -150)), Rect(control, "ControlBtn1", new Vector2(-200, -150)),
            Rect(control, "ControlBtn2", new Vector2(300, -150)), Rect(control, "ControlBtn3", new Vector2(200, -150))
        });
        // Both control sliders call ControlBtnSlider and are told apart by the argument 0 or 1
        // given to OnChange.
        Set(ui, "controlSliders", new[] { Slider(go, "ControlSlider0", "ControlBtnSlider", 0), Slider(go, "ControlSlider1", "ControlBtnSlider", 1) });
        return go;
    }

    /// <summary>The skin chooser; the level's pause menu has one too.</summary>
    internal static GameObject Avatar(Transform parent = null)
    {
        GameObject go = Make("AvatarUI", parent);
        AvatarUI ui = go.AddComponent<AvatarUI>();
        Set(ui, "imgChar", new[] { Image(go, "ImgChar0"), Image(go, "ImgChar1") });
        GameObject skinUI = Child(go, "SkinUI");
        Set(ui, "skinUI", skinUI);
        GameObject[] btnSkin = { Rect(skinUI, "BtnSkin0", new Vector2(-60, -300)).gameObject, Rect(skinUI, "BtnSkin1", new Vector2(60, -300)).gameObject };
        // Only the skin buttons get an Image; the checkmark is a bare RectTransform.
        foreach (GameObject b in btnSkin) b.AddComponent<Image>();
        Set(ui, "btnSkin", btnSkin);
        Set(ui, "checkmark", Rect(skinUI, "Checkmark", new Vector2(0, -400)));
        Set(ui, "imgChars", Blank<Sprite>("char", Chars));
        // avatarIcon holds two icons per character, in the same character order as avatars: tan,
        // jot, kak, dio.
        Set(ui, "avatars", Named<Sprite>("tanSkin1", "jotSkin1", "kakSkin1", "dioSkin1"));
        Set(ui, "avatarIcon", Named<Sprite>("tanIcon0", "tanIcon1", "jotIcon0", "jotIcon1", "kakIcon0", "kakIcon1", "dioIcon0", "dioIcon1"));
        return go;
    }

    internal static GameObject Character(Animator canvas, AvatarUI avatar, Transform parent = null)
    {
        GameObject go = Make("CharacterUI", parent);
        CharacterUI ui = go.AddComponent<CharacterUI>();
        // level is fixed to false whatever parent is given.
        Set(ui, "level", false);
        Set(ui, "charAnswer", Blank<AudioClip>("charAnswer", Chars));
        Set(ui, "animator", go.AddComponent<Animator>());
        Set(ui, "avatarUI", avatar);
        Set(ui, "canvasAnim", canvas);
        Set(ui, "imgT0", Image(go, "ImgT0"));
        Set(ui, "imgT0s", Blank<Sprite>("portrait", Chars));
        Set(ui, "imgT1", Image(go, "ImgT1"));
        Set(ui, "imgT1s", Blank<Sprite>("profile", Chars));
        Set(ui, "btnUpgrade", Child(go, "BtnUpgrade"));
        // by unlock index (AchievementManager), not by character id
        Image[] locks = { Image(go, "LockAvdol"), Image(go, "LockKakyoin"), Image(go, "LockPolnareff"), Image(go, "LockDio") };
        Set(ui, "lockChar", locks);
        // one button per character id, its lock (if it has one) in front of it
        int[] lockOf = { -1, 1, 2, 0, 3, -1, -1, -1 };
        for (int id = 0; id < Chars; id++)
            OnClick(Child(go, "BtnChar" + id).AddComponent<Button>(), go, "BtnChar", id, lockOf[id] < 0 ? null : locks[lockOf[id]].gameObject);
        return go;
    }

    internal static GameObject Skills(Animator characterAnim, Transform parent = null)
    {
        GameObject go = Make("SkillMenu", parent);
        SkillMenu menu = go.AddComponent<SkillMenu>();
        Set(menu, "animCharacterUI", characterAnim);
        Set(menu, "skillPointCount", Text(go, "SkillPoints"));
        // Eight nodes, matching the eight icons in each character set below; each node's children
        // carry its index in their names.
        SkillNode[] nodes = Children<SkillNode>(go, "SkillNode", 8);
        for (int i = 0; i < 8; i++)
        {
            GameObject n = nodes[i].gameObject;
            GameObject bgCost = Child(n, "BgCost" + i);
            Set(nodes[i], "nodeIcon", Image(n, "NodeIcon" + i));
            Set(nodes[i], "bgCost", bgCost);
            Set(nodes[i], "nodeCost", Text(bgCost, "NodeCost" + i));
            Set(nodes[i], "nodeDescription", Text(n, "NodeDescription" + i));
            Button purchase = Child(n, "Purchase" + i).AddComponent<Button>();
            // Purchase buttons call BtnPurchase on the SkillMenu object with the node index, not
            // on the node itself.
            OnClick(purchase, go, "BtnPurchase", i);
            Set(nodes[i], "purchase", purchase);
            Set(nodes[i], "unlock", Child(n, "Unlock" + i));
        }
        Set(menu, "skillNodes", nodes);
        foreach (string c in new[] { "Jot", "Kak", "Pol", "Avd", "Dio", "Jln" })
            Set(menu, "char" + c + "Icons", Blank<Sprite>(c.ToLower() + "Skill", 8));
        return go;
    }

    static GameObject Loading(Animator canvas)
    {
        GameObject go = Make("LoadingUI");
        LoadingUI ui = go.AddComponent<LoadingUI>();
        Set(ui, "canvasAnim", canvas);
        Set(ui, "animator", go.AddComponent<Animator>());
        Set(ui, "loadingSE", new AudioClip { name = "loadingSE" });
        Set(ui, "dsChar", Image(go, "DsChar"));
        Set(ui, "dsChar3", Image(go, "DsChar3"));
        Set(ui, "dsChars", Blank<Sprite>("dsChar", Stages));
        GameObject jojo = Child(go, "JojoPanel");
        // rbGo holds the two panels, the JojoPanel first; the Radar is added inside it.
        Set(ui, "rbGo", new[] { jojo, Child(go, "DemonSlayerPanel") });
        Set(ui, "radar", Child(jojo, "Radar").AddComponent<Radar>());
        // The six grade texts follow the parameter order of Radar.SetRadar, so index i in both
        // refers to the same stat.
        Set(ui, "panelText", new[]
        {
            Text(jojo, "GradeDestructivePower"), Text(jojo, "GradeSpeed"), Text(jojo, "GradeRange"),
            Text(jojo, "GradePersistence"), Text(jojo, "GradePrecision"), Text(jojo, "GradeDevelopmentalPotential")
        });
        return go;
    }

    static Text Text(GameObject parent, string name) => Child(parent, name).AddComponent<Text>();

    static Image Image(GameObject parent, string name) => Child(parent, name).AddComponent<Image>();

    static RectTransform Rect(GameObject parent, string name, Vector2 pos)
    {
        // Adds a RectTransform to a fresh child and places it relative to the parent through
        // localPosition.
        RectTransform rt = Child(parent, name).AddComponent<RectTransform>();
        rt.localPosition = pos;
        return rt;
    }

    // A 0-10 slider whose onValueChanged calls method on the OptionsUI.
    static Slider Slider(GameObject options, string name, string method, object arg)
    {
        Slider s = Child(options, name).AddComponent<Slider>();
        // OnChange wires the slider's onValueChanged to method on the options object, with arg.
        OnChange(s, options, method, arg);
        return s;
    }

    // Every options toggle's onValueChanged plays the click (OptionsUI.PlaySE).
    static Toggle Toggle(GameObject options, string name)
    {
        Toggle t = Child(options, name).AddComponent<Toggle>();
        OnChange(t, options, "PlaySE");
        return t;
    }
}

/*
 * Builds scene 0 in code: a SoundManager with four AudioSources on named children and its clip
 * arrays, an AchievementManager with its text, animator and sound, and a StartScene with its
 * Animator. Public clip arrays are assigned directly and the others through Set. All three roots
 * are activated only after all three are wired.
 */
using UnityEngine;
using UnityEngine.UI;
using static Compose;

/// <summary>Scene 0 "Start": SoundManager, AchievementManager (both persist), StartScene.</summary>
public static class TitleComposer
{
    // jojoBgm clips named after the PlayBGM keys at their SoundManager.SNjojo index (32 is unused).
    static readonly string[] JojoBgm =
    {
        "Jail0", "Jail1", "Emperor&HangedMan0", "Emperor&HangedMan1", "PetShop0", "PetShop1", "Clinic0", "Clinic1",
        "Clinic2", "RedHot0", "RedHot1", "RedHot2", "KosakuKawajiri", "KosakuKawajiri1", "VanillaIce0", "VanillaIce1",
        "Polnareff", "Boss", "Boss1", "Boss2", "LottaFeroce", "ItsBloodyFate", "Dio", "highDio", "Awake", "Awake1",
        "diavolo", "diavolo1", "cavaliere", "Killer", "SecondBomb", "SecondBomb1", "unused", "Roundabout"
    };

    public static void Compose()
    {
        GameObject sound = Make("SoundManager");
        SoundManager sm = sound.AddComponent<SoundManager>();
        Set(sm, "AudioSourceBGM", Child(sound, "BGM").AddComponent<AudioSource>());
        Set(sm, "AudioSourceSE", Child(sound, "SE").AddComponent<AudioSource>());
        Set(sm, "AudioSourcePlayer", Child(sound, "PlayerVoice").AddComponent<AudioSource>());
        Set(sm, "AudioSourceBoss", Child(sound, "BossSE").AddComponent<AudioSource>());
        // The counts fix the array sizes: 4 system sounds here and 9 each of victory and lose
        // clips, while menuBgm and gameBgm get 2 and 3 named clips.
        sm.systemSE = Blank<AudioClip>("systemSE", 4);
        sm.menuBgm = Named<AudioClip>("start", "menu");
        // Clip i takes JojoBgm[i], so a name's position in that array is its index here.
        sm.jojoBgm = Named<AudioClip>(JojoBgm);
        Set(sm, "gameBgm", Named<AudioClip>("dsBoss", "dsBossLoop", "WesternWorldStage"));
        sm.victory = Blank<AudioClip>("victory", 9);
        sm.lose = Blank<AudioClip>("lose", 9);

        GameObject ach = Make("AchievementManager");
        AchievementManager am = ach.AddComponent<AchievementManager>();
        Set(am, "achievementText", Child(ach, "AchievementText").AddComponent<Text>());
        Set(am, "animator", ach.AddComponent<Animator>());
        Set(am, "se", new AudioClip { name = "achievementSE" });

        GameObject start = Make("StartScene");
        Set(start.AddComponent<StartScene>(), "animator", start.AddComponent<Animator>());

        // Activated in this order, the sound manager first and StartScene last.
        sound.SetActive(true);
        ach.SetActive(true);
        start.SetActive(true);
    }
}

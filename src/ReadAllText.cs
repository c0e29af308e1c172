using System.IO;
using UnityEngine;

/// <summary>
/// Reads the save files SaveData writes, creating a missing one first with its defaults, and the
/// game's own stage and skill data from Resources.
/// </summary>
public static class ReadAllText
{
    public static Options Options()
    {
        if (!File.Exists(SavePath("Options"))) SaveData.SaveNewOptions();
        return JsonUtility.FromJson<Options>(File.ReadAllText(SavePath("Options")));
    }

    public static StageResults StageResults()
    {
        if (!File.Exists(SavePath("StageResults"))) SaveData.SaveNewStageResults();
        return JsonUtility.FromJson<StageResults>(File.ReadAllText(SavePath("StageResults")));
    }

    /// <summary>
    /// SaveNewAchievements reads the stage results, which are made first if missing.
    /// </summary>
    public static Achievements Achievements()
    {
        if (!File.Exists(SavePath("Achievements"))) SaveData.SaveNewAchievements();
        return JsonUtility.FromJson<Achievements>(File.ReadAllText(SavePath("Achievements")));
    }

    public static AllStageInfo AllStageInfo()
    {
        return JsonUtility.FromJson<AllStageInfo>(Resources.Load<TextAsset>("Data/AllStageInfo").text);
    }

    public static AllSkillInfo AllSkillInfo()
    {
        return JsonUtility.FromJson<AllSkillInfo>(Resources.Load<TextAsset>("Data/AllSkillInfo").text);
    }

    private static string SavePath(string name)
    {
        return Application.persistentDataPath + "/SaveData/" + name + ".json";
    }
}

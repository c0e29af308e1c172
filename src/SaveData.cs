/*
 * Stores player data. Options, per-stage results and achievement unlocks are written as JSON files
 * under Application.persistentDataPath/SaveData through JsonUtility and CreateText. TempData keeps
 * session values such as the current stage, checkpoint and character in PlayerPrefs. The
 * serializable classes below give the shape of those files. A stage clear time of 3600 marks a
 * stage as not yet cleared. SaveNewStageResults writes 40 such entries, and SaveNewAchievements
 * treats any other time as cleared.
 */
using UnityEngine;

public static class SaveData
{
    #region saveData
    /// <summary>
    /// Every options save goes through here, so this one Options object and file path define the
    /// stored format.
    /// </summary>
    static void SaveOptions(float bgmVolume, float sfxVolume, bool floatImgEnable, bool freeJump, bool levelTimerOn, int controlSlider0, int controlSlider1)
    {
        PlayerDataCreateText(new Options(bgmVolume, sfxVolume, floatImgEnable, freeJump, levelTimerOn, controlSlider0, controlSlider1), "/SaveData/Options.json");
    }
    /// <summary>
    /// Defaults are both volumes at 0.5, float image and free jump on, level timer off, and both
    /// control sliders at 0.
    /// </summary>
    public static void SaveNewOptions() { SaveOptions(0.5f, 0.5f, true, true, false, 0, 0); }
    public static void SaveCurrentOptions(float bgmVolume, float sfxVolume, bool floatImgEnable, bool freeJump, bool levelTimerOn, int controlSlider0, int controlSlider1) { SaveOptions(bgmVolume, sfxVolume, floatImgEnable, freeJump, levelTimerOn, controlSlider0, controlSlider1); }
    /// <summary>
    /// Rewrites the whole results file from the array; there is no way to write a single entry.
    /// </summary>
    static void SaveStageResults(StageResult[] sr) { PlayerDataCreateText(new StageResults { stageResults = sr}, "/SaveData/StageResults.json"); }
    public static void SaveNewStageResults() {
        // Fixed table of 40 entries. A stage id outside the saved array's length makes StageCleard
        // throw IndexOutOfRangeException.
        StageResult[] sr = new StageResult[40];
        for (int i = 0; i < 40; i++) {
            // 3600 is the not-cleared marker. SaveNewAchievements compares against this exact
            // value.
            float clearTime = 3600f;
            bool noDamage = false;
            sr[i] = new StageResult( clearTime, noDamage );
        }
        SaveStageResults(sr);
    }
    /// <summary>
    /// Read, modify, write: loads every result through ReadAllText, replaces the entry at stageId
    /// without comparing it to the old one (so a slower time still overwrites a faster one), then
    /// writes the full array back.
    /// </summary>
    public static void StageCleard(int stageId, StageResult stageResult) {
        StageResults stageResults = ReadAllText.StageResults();
        stageResults.stageResults[stageId] = stageResult;
        SaveStageResults(stageResults.stageResults);
    }
    public static void SaveNewAchievements() {
        Achievements achievements = new Achievements { Unlocks = new int[20] };
        for (int i = 0; i < 20; i++) { achievements.Unlocks[i] = 0; }
        StageResults stages = ReadAllText.StageResults();
        // Each unlock is 1 when that stage's time differs from the 3600 marker. For example, a
        // ClearTime of 95.2 gives 1 and an untouched 3600 gives 0. Only slots 0 to 3 are derived
        // here; slots 4 to 19 stay 0.
        achievements.Unlocks[0] =(stages.stageResults[0].ClearTime == 3600f) ? 0 : 1; //ch00
        achievements.Unlocks[1] = (stages.stageResults[1].ClearTime == 3600f) ? 0 : 1; //st-01
        achievements.Unlocks[2] = (stages.stageResults[2].ClearTime == 3600f) ? 0 : 1; //old
        achievements.Unlocks[3] = (stages.stageResults[18].ClearTime == 3600f) ? 0 : 1; //st-17
        SaveAchievement(achievements);
    }
    /// <summary>
    /// Replaces the whole achievements file with the given object, so callers must pass the
    /// complete Unlocks array.
    /// </summary>
    public static void SaveAchievement(Achievements achievements) { PlayerDataCreateText(achievements, "/SaveData/Achievements.json"); }
    #endregion
    #region utility
    /// <summary>
    /// Creates the SaveData folder before each write, then serializes with JsonUtility. JsonUtility
    /// writes only public or [SerializeField] fields of [Serializable] types. path is appended
    /// directly, so it must begin with a slash.
    /// </summary>
    static void PlayerDataCreateText(object data, string path)
    {
        CreateText.CreateDirectory(Application.persistentDataPath + "/SaveData");
        string str_path = Application.persistentDataPath + path;
        string data_json = JsonUtility.ToJson(data);
        CreateText.WriteText(str_path, data_json);
    }
    #endregion
}

#region options
/// <summary>
/// JsonUtility maps field names to JSON keys, so after a field is renamed, files written earlier
/// load that field as its default.
/// </summary>
[System.Serializable]
public class Options
{
    public float BgmVolume, SfxVolume;
    public bool FloatImg;
    public bool FreeJump;
    public bool LevelTimerOn;
    public int ControlSlider0, ControlSlider1;

    public Options(float bgmVolume, float sfxVolume, bool floatImg, bool freeJump, bool levelTimerOn, int controlSlider0, int controlSlider1)
    {
        BgmVolume = bgmVolume; SfxVolume = sfxVolume;
        FloatImg = floatImg;
        FreeJump = freeJump;
        LevelTimerOn = levelTimerOn;
        ControlSlider0 = controlSlider0; ControlSlider1 = controlSlider1;
    }
}
#endregion
#region skill
/// <summary>
/// Skill entry. AllSkillInfo groups six arrays of these under the same prefixes TempData uses for
/// its skill-unlock keys.
/// </summary>
[System.Serializable]
public class SkillInfo
{
    public string Name;
    public string Description;
    public int Requirements;
    public string NotUsed;
    public int Cost;

    public SkillInfo(string name, string description, int requirements, string notUsed, int cost)
    {
        Name = name;
        Description = description;
        Requirements = requirements;
        NotUsed = notUsed;
        Cost = cost;
    }
}
[System.Serializable]
public class AllSkillInfo
{
    public SkillInfo[] jotSkillInfo, kakSkillInfo, polSkillInfo, avdSkillInfo, dioSkillInfo, jlnSkillInfo;
}
#endregion
#region stage
/// <summary>
/// Per-stage setup record. TempData.LoadLevel reads TilemapID, InitPointX and InitPointY from it by
/// stage id.
/// </summary>
[System.Serializable]
public class StageInfo
{
    public string Name;
    public int TilemapID;
    public int LoadingType;
    public float InitPointX, InitPointY;
    public string StageBGM;
    public int TimerType;
    public int Countdown;
    public int Player; //ch00 = 0, old = 1, st-01 = 2
    public int ResultsType;
    public int DestructivePower, Speed, Range, Persistence, Precision, DevelopmentalPotential;//0~4

    public StageInfo(string name, int tilemapID, float initPointX, float initPointY, string stageBgm, int loadingType, int timerType, int countdown, int player, int resultsType, int destructivePower, int speed, int range, int persistence, int precision, int developmentalPotential)
    {
    Name = name;
    TilemapID = tilemapID;
    InitPointX = initPointX;
    InitPointY = initPointY;
    StageBGM = stageBgm;
    LoadingType = loadingType;
    TimerType = timerType;
    Countdown = countdown;
    Player = player;
    ResultsType = resultsType;
    DestructivePower = destructivePower;
    Speed = speed;
    Range = range;
    Persistence = persistence;
    Precision = precision;
    DevelopmentalPotential = developmentalPotential;
    }
}
/// <summary>
/// stageInfos is indexed by the stage id stored in TempData. stageNum is a separate count and is
/// not checked against the array length here.
/// </summary>
[System.Serializable]
public class AllStageInfo
{
    public int stageNum;
    public StageInfo[] stageInfos;
}
/// <summary>
/// Result for one stage; a ClearTime of 3600 means the stage is not cleared.
/// </summary>
[System.Serializable]
public class StageResult
{
    public float ClearTime;
    public bool NoDamage;
    public StageResult(float clearTime, bool noDamage)
    {
        ClearTime = clearTime;
        NoDamage = noDamage;
    }
}
/// <summary>
/// Wrapper class, needed because JsonUtility cannot serialize a bare array at the top level.
/// </summary>
[System.Serializable]
public class StageResults
{
    public StageResult[] stageResults;
}
#endregion
#region temp
/// <summary>
/// Session values kept in PlayerPrefs. Each getter returns 0 when its key was never set, so
/// GetStageID defaults to stage 0 and GetCheckPointV2 to (0, 0).
/// </summary>
public static class TempData
{
    #region PlayerPrefs
    public static void SetStageID(int id) { PlayerPrefs.SetInt("stageID", id); }
    public static int GetStageID() { return PlayerPrefs.GetInt("stageID"); }
    public static void SetStageCompleteness(int n) { PlayerPrefs.SetInt("stageCompleteness", n); }
    public static int GetStageCompleteness() { return PlayerPrefs.GetInt("stageCompleteness"); }
    public static void SetStageNum(int n) { PlayerPrefs.SetInt("stageNum", n); }
    public static int GetStageNum() { return PlayerPrefs.GetInt("stageNum"); }
    public static void SetTilemapID(int id) { PlayerPrefs.SetInt("tilemapID", id); }
    public static int GetTilemapID() { return PlayerPrefs.GetInt("tilemapID"); }
    public static void SetCheckPointID(int i) { PlayerPrefs.SetInt("checkPointID", i); }
    public static int GetCheckPointID() { return PlayerPrefs.GetInt("checkPointID"); }
    /// <summary>
    /// Stored as two float keys because PlayerPrefs has no vector type; GetCheckPointV2 rebuilds
    /// the pair.
    /// </summary>
    public static void SetCheckPointV2(float x, float y)
    {
        PlayerPrefs.SetFloat("checkPointV2x", x);
        PlayerPrefs.SetFloat("checkPointV2y", y);
    }
    public static Vector2 GetCheckPointV2()
    {
        float x = PlayerPrefs.GetFloat("checkPointV2x");
        float y = PlayerPrefs.GetFloat("checkPointV2y");
        return new Vector2(x, y);
    }
    public static void SetTempClearTime(float time) { PlayerPrefs.SetFloat("tempClearTime", time); }
    public static float GetTempClearTime() { return PlayerPrefs.GetFloat("tempClearTime"); }
    #endregion
    /// <summary>
    /// Resets the session for the stage chosen earlier by SetStageID. The tilemap and spawn point
    /// come from that stage's StageInfo, and the checkpoint id and temporary clear time go to 0.
    /// Call SetStageID first, or the previous or default id is used.
    /// </summary>
    public static void LoadLevel()
    {
        int stageId = GetStageID();
        AllStageInfo allStage = ReadAllText.AllStageInfo();
        SetTilemapID(allStage.stageInfos[stageId].TilemapID);
        SetCheckPointID(0);
        SetCheckPointV2(allStage.stageInfos[stageId].InitPointX, allStage.stageInfos[stageId].InitPointY);
        SetTempClearTime(0f);
    }
    /// <summary>
    /// Records a reached checkpoint by overwriting the start values LoadLevel wrote, so later
    /// getter calls return these.
    /// </summary>
    public static void CheckPoint(int checkPointID, int tilemapID, float x, float y)
    {
        SetCheckPointID(checkPointID);
        SetTilemapID(tilemapID);
        SetCheckPointV2(x, y);
    }
    #region character
    public static void SetCharacterID(int id) { PlayerPrefs.SetInt("characterID", id); }
    public static int GetCharacterID() { return PlayerPrefs.GetInt("characterID"); }
    public static void SetAvatarTan(int id) { PlayerPrefs.SetInt("avatarTan", id); }
    public static int GetAvatarTan() { return PlayerPrefs.GetInt("avatarTan"); }
    public static void SetAvatarJot(int id) { PlayerPrefs.SetInt("avatarJot", id); }
    public static int GetAvatarJot() { return PlayerPrefs.GetInt("avatarJot"); }
    public static void SetAvatarKak(int id) { PlayerPrefs.SetInt("avatarKak", id); }
    public static int GetAvatarKak() { return PlayerPrefs.GetInt("avatarKak"); }
    public static void SetAvatarDio(int id) { PlayerPrefs.SetInt("avatarDio", id); }
    public static int GetAvatarDio() { return PlayerPrefs.GetInt("avatarDio"); }
    //less than ID 4
    public static void SetJotSkillUnlocked(int id, int unlocked) { PlayerPrefs.SetInt("jotSkillUnlocked" + id, unlocked); }
    /// <summary>
    /// Keys are built by appending the id, so id 2 reads "jotSkillUnlocked2". The other five
    /// prefixes follow the same pattern.
    /// </summary>
    public static int GetJotSkillUnlocked(int id) { return PlayerPrefs.GetInt("jotSkillUnlocked" + id); }
    public static void SetKakSkillUnlocked(int id, int unlocked) { PlayerPrefs.SetInt("kakSkillUnlocked" + id, unlocked); }
    public static int GetKakSkillUnlocked(int id) { return PlayerPrefs.GetInt("kakSkillUnlocked" + id); }
    public static void SetPolSkillUnlocked(int id, int unlocked) { PlayerPrefs.SetInt("polSkillUnlocked" + id, unlocked); }
    public static int GetPolSkillUnlocked(int id) { return PlayerPrefs.GetInt("polSkillUnlocked" + id); }
    public static void SetAvdSkillUnlocked(int id, int unlocked) { PlayerPrefs.SetInt("avdSkillUnlocked" + id, unlocked); }
    public static int GetAvdSkillUnlocked(int id) { return PlayerPrefs.GetInt("avdSkillUnlocked" + id); }
    public static void SetDioSkillUnlocked(int id, int unlocked) { PlayerPrefs.SetInt("dioSkillUnlocked" + id, unlocked); }
    public static int GetDioSkillUnlocked(int id) { return PlayerPrefs.GetInt("dioSkillUnlocked" + id); }
    public static void SetJlnSkillUnlocked(int id, int unlocked) { PlayerPrefs.SetInt("jlnSkillUnlocked" + id, unlocked); }
    public static int GetJlnSkillUnlocked(int id) { return PlayerPrefs.GetInt("jlnSkillUnlocked" + id); }
    #endregion
    #region dialogue
    public static void SetDialogueBox(int id) { PlayerPrefs.SetInt("dialogueBox", id); }
    public static int GetDialogueBox() { return PlayerPrefs.GetInt("dialogueBox"); }
    #endregion
}
#endregion

/*
 * Shows the eight skill nodes of one character and lets the player buy them. Refresh stores the
 * character ID, then recomputes the remaining points as the stage completeness count from TempData
 * minus the cost of every skill TempData marks unlocked, and redraws each node from that total.
 * Character IDs 0 to 4 and 6 each pick their own cost table, icon set and unlock record; purchases
 * are written to TempData and followed by a full Refresh. Tapping the title three times sets a
 * flag that shows every locked node as purchasable.
 */
using UnityEngine;
using UnityEngine.UI;

//•TransitionTo ΔΔ•
public class SkillMenu : Singleton<SkillMenu>
{
    [Header("SkillMenu")]
    [SerializeField] private Animator animCharacterUI;

    [Header("Header")]
    [SerializeField] private Text skillPointCount;
    /// <summary>
    /// Number of cleared stages as stored by the stage info screen; it is the whole point budget.
    /// </summary>
    private int stageCompleteness;
    private int skillPoint;

    [Header("Nodes")]
    [SerializeField] private SkillNode[] skillNodes; 

    [Header("Collection")]
    [SerializeField] private Sprite[] charJotIcons;
    [SerializeField] private Sprite[] charKakIcons;
    [SerializeField] private Sprite[] charPolIcons;
    [SerializeField] private Sprite[] charAvdIcons;
    [SerializeField] private Sprite[] charDioIcons;
    [SerializeField] private Sprite[] charJlnIcons;

    private AllSkillInfo allSkillInfo;

    private int characterID;

    //EasterEgg
    private int tapTitleTimes = 0;
    /// <summary>
    /// Once set by the title taps, it stays set for this object and overrides the cost check in
    /// SkillNodesSetState.
    /// </summary>
    private bool enough;

    private void Start()
    {
        allSkillInfo = ReadAllText.AllSkillInfo();
    }
 
    /// <summary>
    /// Called with the chosen character's ID; the ID is kept for later purchases.
    /// </summary>
    public void Refresh(int charID)
    {
        characterID = charID;

        // Must run before RefreshNodes, which compares costs against the skillPoint it computes.
        RefreshSkillPoint();
        RefreshNodes();
    }

    //•Refresh•
    private void RefreshSkillPoint()
    {
        stageCompleteness = TempData.GetStageCompleteness();
        // Example: 5 cleared stages with unlocked skills costing 2 and 1 leave 2 points; an ID
        // outside 0 to 4 and 6 leaves the full 5.
        skillPoint = stageCompleteness;

        for (int i = 0; i < 8; i++)
        {
            if (characterID == 0)
            {
                if (TempData.GetJotSkillUnlocked(i) == 1) skillPoint -= allSkillInfo.jotSkillInfo[i].Cost;
            }
            else if (characterID == 1)
            {
                if (TempData.GetKakSkillUnlocked(i) == 1) skillPoint -= allSkillInfo.kakSkillInfo[i].Cost;
            }
            else if (characterID == 2)
            {
                if (TempData.GetPolSkillUnlocked(i) == 1) skillPoint -= allSkillInfo.polSkillInfo[i].Cost;
            }
            else if (characterID == 3)
            {
                if (TempData.GetAvdSkillUnlocked(i) == 1) skillPoint -= allSkillInfo.avdSkillInfo[i].Cost;
            }
            else if (characterID == 4)
            {
                if (TempData.GetDioSkillUnlocked(i) == 1) skillPoint -= allSkillInfo.dioSkillInfo[i].Cost;
            }
            else if (characterID == 6)
            {
                if (TempData.GetJlnSkillUnlocked(i) == 1) skillPoint -= allSkillInfo.jlnSkillInfo[i].Cost;
            }
        }

        skillPointCount.text = "" + skillPoint;
    }

    //Nodes State
    private void RefreshNodes()
    {
        for (int i = 0; i < 8; i++)
        {
            if (characterID == 0)
            {
                skillNodes[i].SetNode(charJotIcons[i], allSkillInfo.jotSkillInfo[i].Cost, allSkillInfo.jotSkillInfo[i].Description);
                // A node counts as too costly only when its cost is greater than the remaining
                // points, so an exact match is affordable.
                SkillNodesSetState(i, TempData.GetJotSkillUnlocked(i) == 1, allSkillInfo.jotSkillInfo[i].Cost > skillPoint);
            }
            else if (characterID == 1)
            {
                skillNodes[i].SetNode(charKakIcons[i], allSkillInfo.kakSkillInfo[i].Cost, allSkillInfo.kakSkillInfo[i].Description);
                SkillNodesSetState(i, TempData.GetKakSkillUnlocked(i) == 1, allSkillInfo.kakSkillInfo[i].Cost > skillPoint);
            }
            else if (characterID == 2)
            {
                skillNodes[i].SetNode(charPolIcons[i], allSkillInfo.polSkillInfo[i].Cost, allSkillInfo.polSkillInfo[i].Description);
                SkillNodesSetState(i, TempData.GetPolSkillUnlocked(i) == 1, allSkillInfo.polSkillInfo[i].Cost > skillPoint);
            }
            else if (characterID == 3)
            {
                skillNodes[i].SetNode(charAvdIcons[i], allSkillInfo.avdSkillInfo[i].Cost, allSkillInfo.avdSkillInfo[i].Description);
                SkillNodesSetState(i, TempData.GetAvdSkillUnlocked(i) == 1, allSkillInfo.avdSkillInfo[i].Cost > skillPoint);
            }
            else if (characterID == 4)
            {
                skillNodes[i].SetNode(charDioIcons[i], allSkillInfo.dioSkillInfo[i].Cost, allSkillInfo.dioSkillInfo[i].Description);
                SkillNodesSetState(i, TempData.GetDioSkillUnlocked(i) == 1, allSkillInfo.dioSkillInfo[i].Cost > skillPoint);
            }
            else if (characterID == 6)
            {
                skillNodes[i].SetNode(charJlnIcons[i], allSkillInfo.jlnSkillInfo[i].Cost, allSkillInfo.jlnSkillInfo[i].Description);
                SkillNodesSetState(i, TempData.GetJlnSkillUnlocked(i) == 1, allSkillInfo.jlnSkillInfo[i].Cost > skillPoint);
            }
        }
    }

    private void SkillNodesSetState(int id, bool unlocked, bool notEnough)
    {
        // Unlocked wins over everything; a locked node is state 2 when enough is set or it is
        // affordable, and state 1 otherwise.
        if (unlocked) skillNodes[id].SetState(0);
        else
        {
            if (enough) skillNodes[id].SetState(2);
            else
            {
                if (notEnough) skillNodes[id].SetState(1);
                else skillNodes[id].SetState(2);
            }
        }
    }

    //•OnClick•
    public void BtnBack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        animCharacterUI.SetTrigger("upgradeBack");
    }

    //•Purchase•
    public void BtnPurchase(int id)
    {
        // No cost check happens here; SkillNode state 1 disables the node's purchase button
        // instead.
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);

        if (characterID == 0)
        {
            skillPoint -= allSkillInfo.jotSkillInfo[id].Cost;
            TempData.SetJotSkillUnlocked(id, 1);
        }
        else if (characterID == 1)
        {
            skillPoint -= allSkillInfo.kakSkillInfo[id].Cost;
            TempData.SetKakSkillUnlocked(id, 1);
        }
        else if (characterID == 2)
        {
            skillPoint -= allSkillInfo.polSkillInfo[id].Cost;
            TempData.SetPolSkillUnlocked(id, 1);
        }
        else if (characterID == 3)
        {
            skillPoint -= allSkillInfo.avdSkillInfo[id].Cost;
            TempData.SetAvdSkillUnlocked(id, 1);
        }
        else if (characterID == 4)
        {
            skillPoint -= allSkillInfo.dioSkillInfo[id].Cost;
            TempData.SetDioSkillUnlocked(id, 1);
        }
        else if (characterID == 6)
        {
            skillPoint -= allSkillInfo.jlnSkillInfo[id].Cost;
            TempData.SetJlnSkillUnlocked(id, 1);
        }

        // Refresh recomputes skillPoint from TempData, so the subtraction above is replaced by the
        // recount that includes the new unlock.
        Refresh(characterID);
    }

    //EasterEgg
    public void BtnTitleUnlock()
    {
        tapTitleTimes += 1;
        // Fires exactly on the third tap; later taps only increase the counter.
        if (tapTitleTimes == 3)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
            enough = true;
            // Only the nodes are redrawn; the point total shown stays the same.
            RefreshNodes();
        }
    }
}

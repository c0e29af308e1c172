/*
 * Adds to a running score and shows its last three digits as sprites. The tens and hundreds images
 * become opaque the first time the score reaches 10 and 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePoints : Singleton<GamePoints>
{
    private int points;
    [SerializeField] private Image[] images;
    [SerializeField] private Animator[] imgAnim;
    [SerializeField] private Sprite[] Style;
    private bool shi;
    private bool bai;
    private int p10;
    private int p100;

    public void UpdataPoints(int p)
    {
        points += p;
        if (points >= 10 && !shi)
        {
            shi = true;
            images[1].color = new Color32(255, 255, 255, 255);
        }

        if (points >= 100 && !bai)
        {
            bai = true;
            images[2].color = new Color32(255, 255, 255, 255);
        }

        UpdataNum();
    }

    public int GetBeatPoints(int stageID)
    {
        var i = ReadAllText.StageResults().stageResults[stageID].ClearTime;
        // A stored 3600, or any stored value below the score, is replaced; for example, stored 50
        // with 70 points returns 70.
        if (i == 3600 || i < points) i = points;
        return (int)i;
    }

    private void UpdataNum()
    {
        // For 237 points, p10 is 7 and p100 is 37, giving digits 7, 3 and 2. The tens and hundreds
        // animations play only when the lower digits land on 0, and scores from 1000 up wrap.
        p10 = points % 10;
        images[0].sprite = Style[p10];
        imgAnim[0].SetTrigger("Point");
        p100 = points % 100;
        images[1].sprite = Style[p100 / 10];
        if (p10 == 0) imgAnim[1].SetTrigger("Point");
        images[2].sprite = Style[points % 1000 / 100];
        if (p100 == 0) imgAnim[2].SetTrigger("Point");
    }
}

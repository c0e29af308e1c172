/*
 * Sizes bar widths by type: types 0 and 1 use half a unit of width per point, type 4 scales to 50
 * and type 5 scales to fillX. Types 0 and 5 also trail a second bar, fill[1], that waits a second
 * and then slides to the new value. UpdateMaxValue must come first, since it sets maxhp, which
 * types 4 and 5 divide by and the text shows.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UISlider : MonoBehaviour
{
    public RectTransform bg;
    public RectTransform[] fill;
    public int type;
    public float fillX = 200f;
    public Animator animator;

    [SerializeField] private Text hpNum;

    private float maxhp;
    private float t;// time
    private bool delayFill = true;
    private float fillSpeed = 2f;
    private Coroutine bufferedFillingCoroutine = null;
    private readonly WaitForSeconds waitForDelayFill = new WaitForSeconds(1f);
    private float currentFillAmount = 0f;
    private float targetFillAmount = 0f;

    /// <summary>
    /// UpdateMaxValue 1
    /// UpdateValue 2
    /// </summary>
    public void UpdateMaxValue(int maxValue)
    {
        switch (type)
        {
            case 0:
                // 因為有 bg, fill[1] float unit * 2
                bg.sizeDelta = new Vector2(Mathf.Ceil(maxValue / 2f) + 2, bg.sizeDelta.y);
                fill[1].sizeDelta = new Vector2(Mathf.Ceil(maxValue / 2f), fill[1].sizeDelta.y);
                currentFillAmount = Mathf.Ceil(maxValue / 2f);
                break;
            case 1:
                bg.sizeDelta = new Vector2(Mathf.Ceil(maxValue / 2f) + 2, bg.sizeDelta.y);
                break;
            case 5:// Boss HP
                currentFillAmount = fillX;
                break;
            case 4:
                currentFillAmount = 52f;
                break;
        }
        maxhp = maxValue;
    }
    public void UpdateValue(int value)
    {
        switch (type)
        {
            case 0:
                fill[0].sizeDelta = new Vector2(Mathf.Ceil(value / 2f), fill[0].sizeDelta.y);
                if (bufferedFillingCoroutine != null)
                {
                    currentFillAmount = fill[1].sizeDelta.x;
                    StopCoroutine(bufferedFillingCoroutine);
                }
                // Only one delayed trailing fill runs at a time; a new hit restarts it from the
                // trailing bar's current width.
                bufferedFillingCoroutine = StartCoroutine(BufferedFillingCoroutine(value));
                break;
            case 1:
                for (int i = 0; i < 2; i++)
                {
                    if (fill[i] != null)
                    {
                        fill[i].sizeDelta = new Vector2(Mathf.Ceil(value / 2f), fill[i].sizeDelta.y);
                    }
                }
                break;
            case 5:// Boss HP
                // Example: fillX 200, maxhp 400 and value 100 give a width of 50.
                fill[0].sizeDelta = new Vector2(value / maxhp * fillX, fill[0].sizeDelta.y);
                if (bufferedFillingCoroutine != null)
                {
                    // Same restart as type 0: the trail resumes from its visible width.
                    currentFillAmount = fill[1].sizeDelta.x;
                    StopCoroutine(bufferedFillingCoroutine);
                }
                bufferedFillingCoroutine = StartCoroutine(BufferedFillingCoroutine(value));
                break;
            case 4:// HP
                // Fixed scale: value 30 of maxhp 60 gives a width of 25.
                fill[0].sizeDelta = new Vector2(value / maxhp * 50f, fill[0].sizeDelta.y);
                break;
        }
        // text UI
        if (hpNum != null)
        {
            // Shows, for example, "9/15".
            hpNum.text = value + "/" + maxhp;
        }
    }

    IEnumerator BufferedFillingCoroutine(int value)
    {
        if (type == 0)
        {
            // Type 0 targets the half-unit width; the only other caller here is type 5, which
            // scales to fillX.
            targetFillAmount = Mathf.Ceil(value / 2f);
        }
        else
        {
            targetFillAmount = value / maxhp * fillX;
        }

        if (delayFill)
        {
            yield return waitForDelayFill;
        }
        // 1 變 0 亦可
        t = 0;
        // t grows by deltaTime times fillSpeed, so at a speed of 2 the slide takes about half a
        // second of scaled time, and Lerp clamps the last step onto the target.
        while (t < 1)
        {
            t += Time.deltaTime * fillSpeed;
            fill[1].sizeDelta = new Vector2(Mathf.Lerp(currentFillAmount, targetFillAmount, t), fill[1].sizeDelta.y);
            yield return null;
        }

        // Saved as the start point of the next slide.
        currentFillAmount = targetFillAmount;
    }

    public void AnimBlink()
    {
        if (animator != null)
        {
            animator.SetTrigger("Blink");
        }
    }
}

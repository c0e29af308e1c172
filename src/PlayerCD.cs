/*
 * Gates an ability behind a cooldown. Work returns false until Init enables it, then returns true
 * once and starts CD, which drains fill from 1 over cdTime seconds of scaled time (0.5 after 2.5
 * of 5) before allowing the next use.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerCD : MonoBehaviour
{
    [SerializeField] private float cdTime = 5;
    [SerializeField] private GameObject ui;
    [SerializeField] private Image fill;

    private bool enable = false;
    private bool isReady = true;

    public void Init()
    {
        ui.SetActive(true);
        enable = true;
    }

    public bool Work()
    {
        if (enable == false) { return false; }
        if (isReady)
        {
            isReady = false;
            StartCoroutine(CD());
            return true;
        }
        return false;
    }
    
    IEnumerator CD()
    {
        var cdValue = cdTime;
        while(cdValue > 0)
        {
            fill.fillAmount = cdValue / cdTime;
            // 一次0.02 倒數需要250次循環>>>50次
            cdValue = Mathf.Max(cdValue - Time.deltaTime, 0);
            yield return null;
        }
        isReady = true;
    }
}

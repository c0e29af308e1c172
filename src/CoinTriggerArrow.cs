/*
 * On its first trigger contact with a Player-tagged collider, the arrow dims and starts a
 * coroutine that asks the coin pool to place a coin at each of four points, 0.05 seconds apart.
 */
using System.Collections;
using UnityEngine;

public class CoinTriggerArrow : MonoBehaviour
{
    [SerializeField] private Transform[] points;
    private readonly WaitForSeconds waitForDelayFill = new(0.05f);
    private bool alreadyTriggered;
    private int p;


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (alreadyTriggered) return;
        alreadyTriggered = true;
        if (collision.gameObject.tag != "Player")
            return;
        GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 100);
        StartCoroutine(SetCoinEach());
    }

    private IEnumerator SetCoinEach()
    {
        // p is a field, so one run covers points[0] to points[3], and the array needs at least
        // four entries.
        while (p < 4)
        {
            Singleton<CoinPooler>.Instance.SetCoin(points[p]);
            p++;
            yield return waitForDelayFill;
        }
    }
}

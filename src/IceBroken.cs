/*
 * On start, spawns five pieces at its own position from five prefabs and launches them at 100, 95,
 * 90, 80 and 70 degrees. One second later it destroys those pieces and itself.
 */
using System.Collections;
using UnityEngine;

public class IceBroken : MonoBehaviour
{
    [SerializeField] private GameObject[] bulletVelocities;
    /// <summary>
    /// Holds the spawned pieces so the coroutine destroys exactly those five. bulletVelocities
    /// therefore needs five prefabs, each with a BulletVelocity.
    /// </summary>
    private GameObject[] go = new GameObject[5];

    private void Start()
    {
        go[0] = Instantiate(bulletVelocities[0], transform.position, Quaternion.identity);
        go[0].GetComponent<BulletVelocity>().SetVelocity(100, true);
        go[1] = Instantiate(bulletVelocities[1], transform.position, Quaternion.identity);
        go[1].GetComponent<BulletVelocity>().SetVelocity(95, true);
        go[2] = Instantiate(bulletVelocities[2], transform.position, Quaternion.identity);
        go[2].GetComponent<BulletVelocity>().SetVelocity(90, true);
        go[3] = Instantiate(bulletVelocities[3], transform.position, Quaternion.identity);
        go[3].GetComponent<BulletVelocity>().SetVelocity(80, true);
        go[4] = Instantiate(bulletVelocities[4], transform.position, Quaternion.identity);
        go[4].GetComponent<BulletVelocity>().SetVelocity(70, true);

        StartCoroutine(RunAwayExit());
    }

    private IEnumerator RunAwayExit()
    {
        yield return new WaitForSeconds(1); //這個數字要與 runAwayV2 的速度匹配後銷毀
        for (int i = 0; i < 5; i++)
        {
            Destroy(go[i]);
        }
        Destroy(gameObject);
    }
}

/*
 * Sends the player back to a start point with a vehicle attached, once per call to IggyIng.
 * IggyIng picks the sound, sprite and vehicle trigger by type, shows the times panel, decrements
 * times and parents the vehicle to the player. Update then slides the player to startPoint at 5
 * units per second. On arrival it hands the vehicle back to this object, plays the exit trigger
 * and calls Iggy(false). The two methods share only moveToStartPoint, startPoint and
 * playerControl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AbysmManager : Singleton<AbysmManager>
{
    [SerializeField]
    private int type;
    //vehicles
    [SerializeField]
    private int times = 3;
    [SerializeField]
    private GameObject vehicles;
    Animator vehiclesAnim;
    [SerializeField]
    private AudioClip[] dieSE; //音效
    [SerializeField]
    private Image vehiclesUI; //車輛UI
    [SerializeField]
    private Sprite[] vehiclesUIs;
    [SerializeField]
    private Image timesUI;
    [SerializeField]
    private Sprite[] Style; //次數UI
    [SerializeField]
    private Animator animUI;
    public int GetAbysmType()
    {
        return type;
    }
    public int GetAbysmTimes()
    {
        return times;
    }

    // Start is called before the first frame update
    void Start()
    {
        vehiclesAnim = vehicles.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (moveToStartPoint)
        {
            playerControl.transform.position = Vector2.MoveTowards(playerControl.transform.position, startPoint, Time.deltaTime * 5);
            // MoveTowards returns the target exactly once it is within one step, so this exact
            // zero test is reached.
            if (Vector2.Distance(startPoint, playerControl.transform.position) == 0)
            {
                vehicles.transform.parent = transform;
                if (type == 0)
                {
                    vehiclesAnim.SetTrigger("none");
                }
                else if (type == 1)
                {
                    vehiclesAnim.SetTrigger("popExit");
                }
                moveToStartPoint = false;
                playerControl.Iggy(false);
            }
        }
    }
    private bool moveToStartPoint;
    private Vector2 startPoint;
    PlayerControl playerControl;
    public void IggyIng(Transform point, PlayerControl pc)
    {
        // Shows the count before the decrement: with times 3 this is Style[3], and UpdataNum
        // switches to Style[2] 0.8 s later, after the panel animation has started.
        timesUI.sprite = Style[times];
        if (type == 0)
        {
            vehiclesUI.sprite = vehiclesUIs[0];
            // Type 0 picks the sound by the count before the decrement, so dieSE needs that index.
            SoundManager.Instance.PlaySE(dieSE[times], transform.position);
            vehiclesAnim.SetTrigger("iggy");
        }
        else if (type == 1)
        {
            vehiclesUI.sprite = vehiclesUIs[1];
            SoundManager.Instance.PlaySE(dieSE[0], transform.position);
            vehiclesAnim.SetTrigger("pop");
        }
        animUI.SetTrigger("on");
        times--;
        StartCoroutine(UpdataNum());
        startPoint = point.position;
        playerControl = pc;
        vehicles.transform.position = playerControl.transform.position;
        vehicles.transform.parent = playerControl.transform;
        moveToStartPoint = true;
    }
    IEnumerator UpdataNum()
    {
        yield return new WaitForSeconds(0.8f);
        timesUI.sprite = Style[times];
    }
}

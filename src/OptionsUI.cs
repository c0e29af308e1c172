/*
 * Edits the options screen. Init loads saved Options into sliders and toggles, UI callbacks apply
 * volumes live and move the on-screen control buttons, and BtnDone saves everything and leaves.
 * Volumes are kept 0 to 1 in storage and 0 to 10 on the sliders. The on flag marks the screen as
 * open and gates the click sounds.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class OptionsUI : MonoBehaviour
{
    [SerializeField] private Animator canvasAnim;

    [SerializeField] private Slider bgmSlider;
    [SerializeField] private Slider sfxSlider;
    [SerializeField] private Toggle floatImg;
    [SerializeField] private Toggle freeJump;
    [SerializeField] private GameObject freeJumpInfo;
    [SerializeField] private Toggle levelTimerOn;
    [SerializeField] private Toggle DialogueBoxToggle;

    [Header("Options1")]
    [SerializeField] private Animator animOptions1;
    [SerializeField] private GameObject control;
    [SerializeField] private RectTransform[] controlBtn;
    [SerializeField] private Slider[] controlSliders;

    private Options options;
    /// <summary>
    /// Set only between Init and BtnDone; the sound callbacks stay silent while it is false.
    /// </summary>
    private bool on = false;

    private Vector2 controlBtn0V2;
    private Vector2 controlBtn2V2;
    private Vector2 controlBtn1V2;
    private Vector2 controlBtn3V2;

    private void Start()
    {
        // Caches each button's starting local position; ControlBtnSlider offsets from these, so
        // Start must have run before Init moves the buttons.
        controlBtn0V2 = new Vector2(controlBtn[0].localPosition.x, controlBtn[0].localPosition.y);
        controlBtn2V2 = new Vector2(controlBtn[2].localPosition.x, controlBtn[2].localPosition.y);
        controlBtn1V2 = new Vector2(controlBtn[1].localPosition.x, controlBtn[1].localPosition.y);
        controlBtn3V2 = new Vector2(controlBtn[3].localPosition.x, controlBtn[3].localPosition.y);
    }

    //•Init•
    public void Init()
    {
        options = ReadAllText.Options();
        // A stored volume of 0.7 shows as 7 on the slider.
        bgmSlider.value = options.BgmVolume * 10;
        sfxSlider.value = options.SfxVolume * 10;
        floatImg.isOn = options.FloatImg;
        freeJump.isOn = options.FreeJump;
        levelTimerOn.isOn = options.LevelTimerOn;
        DialogueBoxToggle.isOn = TempData.GetDialogueBox() == 1 ? true : false;

        controlSliders[0].value = options.ControlSlider0;
        controlSliders[1].value = options.ControlSlider1;
        ControlBtnSlider(0); ControlBtnSlider(1);

        // Set last so any callbacks fired while the controls were filled play no sound.
        on = true;
    }

    //•UI Manager•
    public void BtnDone()
    {
        // Sliders are scaled back by 0.1 and the control slider values are truncated to int; the
        // dialogue box setting goes to TempData as 1 or 0 instead of the saved options.
        SaveData.SaveCurrentOptions(bgmSlider.value * 0.1f, sfxSlider.value * 0.1f, floatImg.isOn, freeJump.isOn,
                                    levelTimerOn.isOn, (int)controlSliders[0].value, (int)controlSliders[1].value);
        TempData.SetDialogueBox(DialogueBoxToggle.isOn ? 1 : 0);
        on = false;

        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(1);
        canvasAnim.SetTrigger("exitOptions");
    }

    //•Sound Manager•
    public void BgmVolumeChanged()
    {
        PersistentSingleton<SoundManager>.Instance.SetBgmVolume(bgmSlider.value * 0.1f);
    }
 
    public void SfxVolumeChanged()
    {
        PersistentSingleton<SoundManager>.Instance.SetSfxVolume(sfxSlider.value * 0.1f);

        if (on) PersistentSingleton<SoundManager>.Instance.PlaySystemSE(3);
    }

    public void PlaySE()
    {
        if (on) PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
    }

    //•Enter/Exit•
    public void FreeJumpEnter()
    {
        freeJumpInfo.SetActive(true);
    }

    public void FreeJumpExit()
    {
        freeJumpInfo.SetActive(false);
    }

    //•Option1•
    public void BtnToG1()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        animOptions1.SetTrigger("g1");
        control.SetActive(true);
    }

    public void BtnToG0()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        animOptions1.SetTrigger("g0");
        control.SetActive(false);
    }

    /// <summary>
    /// Slider 0 moves buttons 0 and 2 in opposite directions and slider 1 does the same for buttons
    /// 1 and 3: a value of 3 shifts each 12 units from its cached x.
    /// </summary>
    public void ControlBtnSlider(int i)
    {
        PlaySE();

        //控制键建只可改横坐标
        if (i == 0)
        {
            controlBtn[0].localPosition = new Vector2(controlBtn0V2.x + controlSliders[0].value * 4f, controlBtn0V2.y);
            controlBtn[2].localPosition = new Vector2(controlBtn2V2.x - controlSliders[0].value * 4f, controlBtn2V2.y);
        }
        else if (i == 1)
        {
            controlBtn[1].localPosition = new Vector2(controlBtn1V2.x + controlSliders[1].value * 4f, controlBtn1V2.y);
            controlBtn[3].localPosition = new Vector2(controlBtn3V2.x - controlSliders[1].value * 4f, controlBtn3V2.y);
        }
    }
}

/*
 * Tracks a mana pool that regains mpRegen points once per second while regening is true, clamped
 * to 0..MaximumMP and mirrored to an optional slider.
 */
using UnityEngine;

public class UnitMP : MonoBehaviour
{
    [SerializeField]
    protected UISlider mpSlider;
    [SerializeField]
    protected int MaximumMP;
    [SerializeField]
    protected int CurrentMP;
    [SerializeField]
    protected int mpRegen = 4;
    private bool regening = true;
    private float timer;
    void Start()
    {
        if (mpSlider != null)
        {
            mpSlider.UpdateMaxValue(MaximumMP);
            mpSlider.UpdateValue(CurrentMP);
        }
    }
    private void Update()
    {
        if (regening)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                // timer starts at 0, so the first regen lands on the first Update; after that one
                // lands about every second.
                timer = 1;
                UpdataMP(mpRegen);
            }
        }
    }
    public void UpdataMP(int p)
    {
        CurrentMP += p;
        CurrentMP = Mathf.Clamp(CurrentMP, 0, MaximumMP);
        if (mpSlider != null)
        {
            mpSlider.UpdateValue(CurrentMP);
        }
    }
    public void SetRegening(bool b)
    {
        regening = b;
    }
}

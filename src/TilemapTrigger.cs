/*
 * Base for level triggers whose effect is an overridden DoSomething. triggerType picks how it
 * fires: the player entering the collider, a watched unit's HP dropping to hpLessThan or below, or
 * every unit in units dying. Units in the last mode are registered in Awake and report back
 * through UnitDeath.
 */
using UnityEngine;

public class TilemapTrigger : MonoBehaviour
{
    public enum TriggerType { boxTrigger, UnitHP, UnitsDeath, Null }
    public enum Times { Once, Everytime }
    public Times times;
    public TriggerType triggerType;
    bool alreadyTriggered = false;

    [Header("UnitHP")]
    public Unit unit;
    public int hpLessThan;

    [Header("UnitsDeath")]
    public Unit[] units;
    public int num;

    protected GameObject player;

    private void Awake()
    {
        if (triggerType != TriggerType.UnitsDeath) return;
        for (int i = 0; i < units.Length; i++) { units[i].SetUnitsDeath(this); }
        // num is overwritten with the array length, so the Inspector value has no effect in this
        // mode.
        num = units.Length;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (triggerType != TriggerType.boxTrigger) return;
        if (collision.gameObject.tag != "Player") return;
        // times applies only to the box trigger.
        if (times == Times.Once && alreadyTriggered) return;
        alreadyTriggered = true;
        player = collision.gameObject;
        DoSomething();
    }

    public void Update()
    {
        if (triggerType != TriggerType.UnitHP) return;
        if (unit.CurrentHP <= hpLessThan)
        {
            DoSomething();
            // Switching to Null stops later Update checks, so UnitHP fires once whatever times
            // says.
            triggerType = TriggerType.Null;
        }
    }

    public void UnitDeath()
    {
        // Fires only when the count reaches exactly 0; further deaths push num below 0 and never
        // fire it again.
        num--;
        if (num == 0) DoSomething();
    }

    public virtual void DoSomething() { }
}

/*
 * Shows timed lines of dialogue in a UI text box whose visibility is driven by animator triggers.
 * A caller passes an id to StartDialogue, which looks up the line through ChangeText, fires the
 * "on" trigger and starts one coroutine. That coroutine either fires "off" after a delay (FadeOut)
 * or calls StartDialogue again with a follow-up id (PlayNextPart), so a speech of several lines
 * plays as a chain. Only one coroutine handle is kept, and each enabled request stops the pending
 * one before starting its own. StartDialogueCustom shows caller-supplied text the same way, and
 * all of it is skipped unless the value read from TempData in Start equals 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Keeps all dialogue state in one component: the text widget, the animator that shows and hides
/// the box, the last looked-up line, and the single pending timer. The timers are coroutines, so
/// they run only while this component's object is active.
/// </summary>
public class DialogueBox : Singleton<DialogueBox>
{
    /// <summary>
    /// UI Text that receives every line, from both the id lookup and the custom-text path. It is
    /// private but serialized, so it has to be wired in the inspector. Nothing here checks it for
    /// null, so an unwired field fails on the first line shown.
    /// </summary>
    [SerializeField]
    private Text DialogueText;
    /// <summary>
    /// Drives the box's appearance through two triggers only: "on" when a line opens the box and
    /// "off" when a timer closes it. The animator must define both trigger names, or the SetTrigger
    /// calls do nothing visible.
    /// </summary>
    public Animator animator;
    /// <summary>
    /// Last line chosen by ChangeText. It persists between calls, and ChangeText writes it to the
    /// widget even when the id matched no text case, so such an id would show the previous line
    /// again. StartDialogueCustom writes the widget directly and leaves this field unchanged.
    /// </summary>
    string text;
    /// <summary>
    /// Handle to the one coroutine currently scheduled, either a FadeOut or a PlayNextPart. Every
    /// path that schedules a timer stores the handle here, so stopping it cancels both pending hide
    /// calls and pending chain steps. It is not reset when the coroutine ends, so later calls may
    /// pass an already finished handle to StopCoroutine.
    /// </summary>
    private Coroutine bufferedFillingCoroutine;
    /// <summary>
    /// Master switch for both entry points. Being a bool field it starts false, so any call that
    /// arrives before Start has run returns without showing anything.
    /// </summary>
    bool enable;


    // Start is called before the first frame update
    void Start()
    {
        // Reads the setting once. Only the value 1 enables the box; 0, any other number and later
        // changes to the stored value have no effect until Start runs again on a new instance.
        enable = TempData.GetDialogueBox() == 1;
    }

    /// <summary>
    /// Entry point for numbered lines and for each step of a chain, since PlayNextPart calls back
    /// into it. Each handled id does up to three things in this order: replace the text, optionally
    /// fire "on", then schedule exactly one coroutine. An id with no text case, or one missing from
    /// the switch, does nothing beyond stopping the previous timer.
    /// </summary>
    public void StartDialogue(int id)
    {
        // Checked on every call, including the ones PlayNextPart makes. A chain that started while
        // enabled therefore also stops at its next step if enable has become false.
        if (!enable)
        {
            return;
        }
        // Cancelling the pending timer stops an older FadeOut from hiding a line that was just
        // shown, and stops an older chain from overwriting it with its next part. When this call
        // comes from PlayNextPart, the stored handle is the very coroutine making the call, and
        // its body ends right after this call anyway.
        if (bufferedFillingCoroutine != null)
        {
            StopCoroutine(bufferedFillingCoroutine);
        }
        // Cases take three shapes. A single line sets text, fires "on" and schedules FadeOut. A
        // chain head does the same but schedules PlayNextPart with the follow-up id. A chain step
        // after the head skips the "on" trigger because the box is already open. The float given
        // to each coroutine is the number of seconds the line stays before the next action.
        switch (id)
        {
            // Ids with an empty body: no text, no trigger, no timer. The previous timer has
            // already been stopped above, so a box that was open stays open until a later call
            // schedules an "off" trigger.
            case 13:
            case 25:
                break;
            // Single-line shape. For example, id 0 shows its text, fires "on", and 2.5 seconds
            // later FadeOut fires "off", unless another StartDialogue or StartDialogueCustom call
            // stops that timer first.
            case 0:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2.5f));
                break;
            // Head of a three-part chain traced as follows. Id 1 shows its line and fires "on".
            // After 2 s it calls StartDialogue(2), which replaces the text. After 5 more s it
            // calls StartDialogue(3), which replaces the text again and schedules "off" 1 s later,
            // so the box is visible for about 8 s in total.
            case 1:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 2));
                break;
            // Middle of the chain started by id 1. There is no "on" trigger here, so calling id 2
            // directly while the box is hidden changes the text but does not open the box.
            case 2:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 5));
                break;
            // Last step of the chain from id 1: it only swaps the text and schedules the hide,
            // relying on the "on" already fired by id 1.
            case 3:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1));
                break;
            case 4:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.8f));
                break;
            case 5:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(5.3f));
                break;
            case 6:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2f));
                break;
            case 7:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(9.5f));
                break;
            case 8:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(5.7f));
                break;
            case 9:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.6f));
                break;
            case 10:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.2f));
                break;
            case 11:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3f));
                break;
            case 12:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.9f));
                break;
            // Chain heads may name the follow-up id directly instead of using id + 1; here the
            // same value results. Trace: id 21 shows, id 22 replaces it after 5.9 s, and "off"
            // fires 3.5 s after that, for 9.4 s in all.
            case 21:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(22, 5.9f));
                break;
            case 22:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.5f));
                break;
            case 23:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.6f));
                break;

            // Two-part chain 31 then 32. Id 32 skips "on" because it is meant to run while the box
            // opened by id 31 is still showing.
            case 31:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 2));
                break;
            case 32:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.1f));
                break;
            // Starts a chain that jumps over id 172, which has an empty case: 171 waits 4 s, then
            // 173 waits 2.4 s, then id 174 schedules "off" 2.3 s later. Id 171 fires no "on"
            // trigger itself, so it only changes what an already open box shows.
            case 171:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(173, 4));
                break;
            case 173:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 2.4f));
                break;
            // The follow-up id is not numerically adjacent: id 151 shows for 1.4 s, then id 160
            // replaces it and the box hides 3.3 s later. Ids 161 to 169 are empty cases, so this
            // chain is the only route into the numbers just below 170.
            case 151:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(160, 1.4f));
                break;
            case 160:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.3f));
                break;
            // Case labels are not in numeric order; C# matches a switch by value, so the position
            // of a block has no effect. Each id may appear only once across all labels, or the
            // file does not compile.
            case 16:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2.3f));
                break;
            // Two-part chain with an explicit follow-up id: 17 for 1.9 s, then 18 for 2.5 s before
            // "off".
            case 17:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(18, 1.9f));
                break;
            case 18:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2.5f));
                break;
            case 19:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.4f));
                break;
            case 24:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4));
                break;
            case 40:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 5f));
                break;
            case 41:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3));
                break;
            case 42:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(7));
                break;
            case 26:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.3f));
                break;
            case 27:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.8f));
                break;
            // Chain written with a literal follow-up id: 28 shows for 3 s, then 29 shows for 4.3 s
            // and the box closes.
            case 28:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(29, 3f));
                break;
            case 29:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.3f));
                break;

            case 30:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(5.6f));
                break;
            case 35:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 3.4f));
                break;
            case 36:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.5f));
                break;
            // Another group of ids that deliberately show nothing. Like all empty cases, reaching
            // one still cancels whatever timer was pending.
            case 37:
            case 38:
            case 39:
                break;
            case 45:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 4));
                break;
            case 46:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.6f));
                break;
            case 47:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(5.5f));
                break;

            case 49:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.5f));
                break;

            case 50:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 4.8f));
                break;
            case 51:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1));
                break;
            case 52:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2.2f));
                break;

            case 55:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 3));
                break;
            case 56:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(0.7f));
                break;
            case 57:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.4f));
                break;

            case 60:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2.1f));
                break;
            case 61:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1));
                break;
            case 62:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.5f));
                break;
            case 63:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.5f));
                break;

            case 65:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 2.8f));
                break;
            case 66:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.6f));
                break;
            case 67:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.3f));
                break;

            case 70:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 3.5f));
                break;
            case 71:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.7f));
                break;
            case 72:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 4.4f));
                break;
            case 73:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.6f));
                break;

            // Three-part chain in which both of the later steps skip "on". Timing: id 75 for 4.4
            // s, id 76 for 2.3 s, then id 77 for 3.8 s before "off", about 10.5 s end to end.
            case 75:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 4.4f));
                break;
            case 76:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 2.3f));
                break;
            case 77:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.8f));
                break;

            case 80:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.2f));
                break;
            case 81:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 2.6f));
                break;
            case 82:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.6f));
                break;

            // Empty cases for 84 and 87 to 89. Id 83 has no label here at all and reaches default,
            // which behaves the same way.
            case 84:
            case 87:
            case 88:
            case 89:
                break;
            case 85:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.9f));
                break;
            case 86:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(5f));
                break;

            case 90:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 3.3f));
                break;
            case 91:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 2.1f));
                break;
            case 92:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.5f));
                break;

            // Four-part chain, the longest run of id + 1 steps in the table: 93 (2.5 s), 94 (3 s),
            // 95 (3.6 s), then 96 hides the box after 4.3 s, about 13.4 s in total. A call to any
            // other id in that time cancels the remaining steps.
            case 93:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 2.5f));
                break;
            case 94:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 3f));
                break;
            case 95:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 3.6f));
                break;
            case 96:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.3f));
                break;

            case 97:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 3.1f));
                break;
            case 98:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.9f));
                break;
            case 99:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(6.5f));
                break;

            case 100:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2.2f));
                break;
            case 101:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2.4f));
                break;

            case 102:
            case 103:
            case 104:
                break;
            case 105:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 3.1f));
                break;
            case 106:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 3.4f));
                break;
            case 107:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.8f));
                break;
            case 108:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.8f));
                break;

            // Empty group. Ids 110 and 111 between these labels form a normal two-part chain.
            case 109:
            case 112:
            case 113:
            case 114:
                break;
            case 110:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 3.6f));
                break;
            case 111:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(6.3f));
                break;

            case 115:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.6f));
                break;
            case 116:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(7.5f));
                break;
            case 117:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4f));
                break;

            case 118:
            case 119:
                break;
            case 120:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3f));
                break;
            case 121:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(5f));
                break;
            case 122:
            case 123:
            case 124:
                break;
            case 125:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(7f));
                break;
            case 126:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(5.6f));
                break;
            case 127:
                break;
            case 128:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.8f));
                break;

            case 129:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(6f));
                break;
            case 130:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 2.8f));
                break;
            case 131:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.9f));
                break;

            case 132:
            case 133:
            case 134:
                break;
            case 135:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 2.6f));
                break;
            case 136:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2.9f));
                break;

            case 137:
            case 138:
            case 139:
                break;
            case 140:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 5.3f));
                break;
            case 141:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2f));
                break;
            case 142:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.5f));
                break;

            case 145:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(5.2f));
                break;
            case 146:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4f));
                break;
            case 147:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.9f));
                break;
            case 148:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 4.6f));
                break;
            case 149:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.6f));
                break;
            case 143:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.6f));
                break;
            case 144:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(6.2f));
                break;

            // Id 167 is listed on its own, while the other ids from 161 to 169 share the empty
            // block below. Both blocks do the same thing.
            case 167:
                break;
            case 150:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.4f));
                break;
            case 161:
            case 162:
            case 163:
            case 164:
            case 165:
            case 166:
            case 168:
            case 169:
                break;
            case 152:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.6f));
                break;
            case 153:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(5f));
                break;
            case 154:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.7f));
                break;
            case 155:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.3f));
                break;
            case 156:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2.4f));
                break;
            case 157:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 3.4f));
                break;
            case 158:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4f));
                break;
            case 159:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4f));
                break;

            // Chain head that runs into the chain starting at 171. Trace: 170 for 2.1 s, 171 for 4
            // s, 173 for 2.4 s, then 174 hides the box after 2.3 s, about 10.8 s. Because 170
            // already fired "on", the missing trigger on 171 does not matter on this path.
            case 170:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 2.1f));
                break;
            case 172:
                break;
            case 174:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2.3f));
                break;
            case 175:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2.5f));
                break;
            case 176:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 5.5f));
                break;
            case 177:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 4.1f));
                break;
            case 178:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(6.4f));
                break;

            case 179:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 2f));
                break;
            case 180:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3f));
                break;

            case 181:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.2f));
                break;
            case 182:
            case 183:
            case 184:
            case 185:
            case 186:
            case 187:
            case 188:
            case 189:
                break;
            case 190:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.4f));
                break;

            // Three-part chain with the longest first delay: 191 stays 8.1 s, 192 stays 3.7 s, and
            // 193 schedules "off" after 4.2 s, about 16 s overall.
            case 191:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 8.1f));
                break;
            case 192:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 3.7f));
                break;
            case 193:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.2f));
                break;

            // Three-part chain: 194 for 6.8 s, 195 for 2.5 s, then 196 closes the box after 4.8 s.
            case 194:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 6.8f));
                break;
            case 195:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 2.5f));
                break;
            case 196:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.8f));
                break;

            case 197:
            case 198:
            case 199:
                break;
            case 200:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 3f));
                break;
            case 201:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.2f));
                break;

            case 202:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.4f));
                break;
            case 203:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2.3f));
                break;
            case 204:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.5f));
                break;
            case 205:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.8f));
                break;
            case 206:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.6f));
                break;
            case 207:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.1f));
                break;
            // Ids 207 and 208 use the same 1.1 s display. Each call still stops the other's
            // pending hide, so calling them back to back closes the box 1.1 s after the second
            // call.
            case 208:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.1f));
                break;
            case 209:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.5f));
                break;
            case 210:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3.8f));
                break;
            case 211:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 3.4f));
                break;
            case 212:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2.9f));
                break;

            case 213:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(5.3f));
                break;
            case 214:
            case 215:
            case 216:
            case 217:
            case 218:
            case 219:
                break;
            case 220:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(3f));
                break;
            case 221:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(5.1f));
                break;
            case 222:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(2.5f));
                break;
            case 223:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(4.1f));
                break;

            case 224:
            case 225:
            case 226:
            case 227:
            case 228:
            case 229:
                break;
            case 230:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(5f));
                break;
            case 231:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(1.6f));
                break;
            case 232:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(FadeOut(6f));
                break;
            // Last numbered chain: 233 shows for 4 s, then 234 replaces it and the box hides 5 s
            // later.
            case 233:
                ChangeText(id);
                animator.SetTrigger("on");
                bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1, 4f));
                break;
            case 234:
                ChangeText(id);
                bufferedFillingCoroutine = StartCoroutine(FadeOut(5f));
                break;
            // Any id without a label (for example 14, 15, 20, 33 or anything above 234) ends here.
            // Nothing is shown, but the stop at the top has already run, so an open box keeps its
            // current text with no hide scheduled.
            default:
                break;
        }
    }
    /// <summary>
    /// Chain step: waits, then re-enters StartDialogue with the follow-up id. That call looks up
    /// the new line and replaces the handle in bufferedFillingCoroutine, so the chain continues
    /// through the same cancellation point as a fresh request.
    /// </summary>
    private IEnumerator PlayNextPart(int id, float time)
    {
        // WaitForSeconds counts scaled game time, so a Time.timeScale of 0 holds the chain on its
        // current line until time resumes.
        yield return new WaitForSeconds(time);
        // The follow-up id goes through the full StartDialogue path, including the enable check
        // and the switch. A follow-up id with an empty or missing case therefore ends the chain
        // without hiding the box.
        StartDialogue(id);
    }
    /// <summary>
    /// Final step of every display path: waits the given seconds, then fires "off". It touches
    /// neither the text nor the stored handle, so the last line stays in the widget while the box
    /// animates out.
    /// </summary>
    private IEnumerator FadeOut(float dur)
    {
        yield return new WaitForSeconds(dur);
        // The only place that hides the box; any path that stops this coroutine without scheduling
        // another one leaves the box showing.
        animator.SetTrigger("off");
    }

    /// <summary>
    /// Shows text supplied by the caller instead of a numbered line, using the same
    /// cancel-then-schedule order as StartDialogue. It always fires "on", so it both opens a hidden
    /// box and interrupts a running chain.
    /// </summary>
    public void StartDialogueCustom(string text)
    {
        if (!enable)
        {
            return;
        }
        if (bufferedFillingCoroutine != null)
        {
            StopCoroutine(bufferedFillingCoroutine);
        }
        // Writes straight to the widget without going through the text field. ChangeText writes
        // the widget itself, so the next numbered line still replaces this text normally.
        DialogueText.text = text;
        animator.SetTrigger("on");
        // Uses a fixed 2.5 s display with no parameter for the duration. A later StartDialogue or
        // StartDialogueCustom call cancels this hide and schedules its own.
        bufferedFillingCoroutine = StartCoroutine(FadeOut(2.5f));
    }
    /// <summary>
    /// Maps an id to its line and writes it to the widget. It is called only from StartDialogue,
    /// and every id that StartDialogue passes here has its own text case. The large empty group
    /// below is not reached from those paths.
    /// </summary>
    void ChangeText(int id)
    {
        // Ids that run as a chain sit next to each other (1 to 3, 21 and 22, 151 and 160, 170 to
        // 174), so editing a speech means changing both the lines here and the delays and
        // follow-up ids in StartDialogue.
        switch (id)
        {
            case 0:
                text = "你做的很好 撑到了现在";
                break;
            case 1:
                text = "仅凭脆弱的决心";
                break;
            case 2:
                text = "无论是保护妹妹 治好妹妹 还是为家人报仇";
                break;
            case 3:
                text = "都做不到";
                break;

            case 4:
                text = "也许他们确实不一样";
                break;
            case 5:
                text = "别哭 不要绝望 现在不是做这种事的时候";
                break;

            case 6:
                text = "攻过来吧";
                break;
            case 7:
                text = "真是多谢你的关心 你居然以为能伤到我";
                break;

            case 8:
                text = "拼死练习 说到底 只有通过练习才能变强";
                break;
            case 9:
                text = "终于有点男子汉的样子了";
                break;
            case 10:
                text = "你做得很好 不要忘记刚才的感觉";
                break;
            case 11:
                text = "这个味道 是说谎的味道！";
                break;
            case 12:
                text = "你的能力真是不容小觑";
                break;
            // Ids with no line: the field keeps its previous value and the assignment below writes
            // that old line again. They mirror the empty and missing cases in StartDialogue, which
            // stop before ChangeText is ever called.
            case 13:
            case 25:
            case 33:
            case 34:
            case 37:
            case 38:
            case 39:
            case 43:
            case 44:
            case 48:
            case 53:
            case 54:
            case 58:
            case 59:
            case 64:
            case 68:
            case 69:
            case 74:
            case 78:
            case 79:
            case 83:
            case 84:
            case 87:
            case 88:
            case 89:
            case 102:
            case 103:
            case 104:
            case 109:
            case 112:
            case 113:
            case 114:
            case 118:
            case 119:
            case 122:
            case 123:
            case 124:
            case 127:
            case 132:
            case 133:
            case 134:
            case 137:
            case 138:
            case 139:
            case 161:
            case 162:
            case 163:
            case 164:
            case 165:
            case 166:
            case 167:
            case 168:
            case 169:
            case 172:
            case 182:
            case 183:
            case 184:
            case 185:
            case 186:
            case 187:
            case 188:
            case 189:
            case 197:
            case 198:
            case 199:
            case 214:
            case 215:
            case 216:
            case 217:
            case 218:
            case 219:
            case 224:
            case 225:
            case 226:
            case 227:
            case 228:
            case 229:
                break;
            // Ids 17 and 18 are consecutive parts of one chain; 16 and 19 are separate single
            // lines.
            case 16:
                text = "阿布德尔 该你出场了";
                break;
            case 17:
                text = "乔斯达先生";
                break;
            case 18:
                text = "您也看到了 我已经让他走出牢房了";
                break;
            case 19:
                text = "乔斯达先生…我不得不出绝招了";
                break;

            // Text for the chain 21 to 22. The second part appears 5.9 s after the first and
            // replaces it.
            case 21:
                text = "我会按照顺序 把你们一个接一个";
                break;
            case 22:
                text = "在我瓦尼拉·艾斯的黑暗空间挫骨扬灰";
                break;

            case 23:
                text = "去地狱里逞威风吧";
                break;
            case 24:
                text = "我也要找你算账了！波鲁纳雷夫！";
                break;
            case 26:
                text = "终于可以干掉你们了";
                break;
            case 27:
                text = "给我断成两半吧";
                break;

            case 28:
                text = "拉里荷 你们没注意到吗";
                break;
            case 29:
                text = "死神13的身体 其实是空的呦";
                break;
            // Ids 31 and 32 are listed before 30 here; as in StartDialogue, the order of cases has
            // no effect.
            case 31:
                text = "拉里…荷？";
                break;
            case 32:
                text = "拉里荷";
                break;
            case 30:
                text = "这艘船的一切都是我的替身 你们彻底的输了";
                break;
            case 35:
                text = "我的名字是 诅咒的迪波";
                break;
            case 36:
                text = "替身是恶魔之卡的暗示";
                break;
            case 40:
                text = "节制的卡牌 黄色节制";
                break;
            case 41:
                text = "这就是本大爷的帅脸";
                break;
            case 42:
                text = "又来了 摆着一张傻脸盯着我干啥 承太郎学长";
                break;
            case 45:
                text = "我是阿努比斯神 是冥府之神";
                break;
            case 46:
                text = "暗示着墓地守护神的卡牌的替身";
                break;
            case 47:
                text = "我不仅能穿透石柱 连石柱本身也能斩断啊！";
                break;
            case 49:
                text = "简·皮耶尔·波鲁纳雷夫 我来取你性命";
                break;
            case 50:
                text = "我叫花京院典明 昨天刚转学到这边";
                break;
            case 51:
                text = "多多指教";
                break;
            case 52:
                text = "何等强力的替身啊";
                break;
            case 55:
                text = "喂 是我 我是托比欧";
                break;
            case 56:
                text = "老板！";
                break;
            case 57:
                text = "这可不妙 得想想办法才行";
                break;
            case 60:
                text = "既然你不肯变成鬼 那我就杀了你";
                break;
            case 61:
                text = "真是棘手";
                break;
            case 62:
                text = "术式展开";
                break;
            case 63:
                text = "不许逃 胆小鬼 不许逃跑";
                break;
            case 65:
                text = "我的替身是拥有战车之卡的替身";
                break;
            case 66:
                text = "银色战车";
                break;
            case 67:
                text = "穆罕默德·阿布德尔 看来你想第一个被干掉啊";
                break;
            case 70:
                text = "荷尔荷斯 就是我的名字";
                break;
            case 71:
                text = "拥有皇帝之牌暗示的替身使者";
                break;
            case 72:
                text = "我的替身是手枪 剑是赢不了手枪的";
                break;
            case 73:
                text = "什么 玻璃弹子 啊哈哈哈哈";
                break;
            case 75:
                text = "欢迎欢迎";
                break;
            case 76:
                text = "你可算来了";
                break;
            case 77:
                text = "来到我暗蓝之月主宰的舞台 大海里";
                break;
            case 80:
                text = "快说出你的三个愿望";
                break;
            case 81:
                text = "不可能 他本该已经死了";
                break;
            case 82:
                text = "本该被倒吊男 J·凯尔刺穿背部而死的";
                break;
            case 85:
                text = "海底自然也是一片广阔的矿藏 这都没想到吗";
                break;
            case 86:
                text = "这牙齿的硬度能媲美钻石 绝对不会碎裂";
                break;
            case 90:
                text = "是吗是吗 波鲁纳雷夫";
                break;
            case 91:
                text = "你还是走下去了吗";
                break;
            case 92:
                text = "你还是想成为我迪奥的同伴是吧";
                break;
            case 93:
                text = "哦 还敢过来吗";
                break;
            case 94:
                text = "没有逃跑 还向我迪奥这边走来吗";
                break;
            case 95:
                text = "不走近点的话 怎么痛殴你一顿啊";
                break;
            case 96:
                text = "嚯嚯 那你就再走近点好了";
                break;
            case 97:
                text = "为了打倒迪奥的这段旅途";
                break;
            case 98:
                text = "放出你的替身吧 迪奥！";
                break;
            case 99:
                text = "我迪奥 已经彻底的超越了所有的生物和所有的替身使者";
                break;
            case 100:
                text = "这就是我的逃跑路线";
                break;
            case 101:
                text = "乔瑟夫 轮到你了";
                break;
            case 105:
                text = "如我所料 乔瑟夫的血很合适";
                break;
            case 106:
                text = "完美地融入了这副躯体";
                break;
            case 107:
                text = "力量都比以前更强了";
                break;
            case 108:
                text = "老东西 你的替身最没用了";
                break;
            case 110:
                text = "我的命运之轮";
                break;
            case 111:
                text = "会把你们都碾成肉泥 埋在这片乱石之中啦！";
                break;
            case 115:
                text = "嘻哈哈哈哈嘻嘻嘻嘻！";
                break;
            case 116:
                text = "才这点程度，怎么赢得了现在的正义！嘻嘻嘻嘻嘻";
                break;
            case 117:
                text = "没用的没用的 呀呀嘿嘿";
                break;
            case 120:
                text = "嗯 这次确实是有谁在奔跑";
                break;
            case 121:
                text = "恶人 也需要恶的救世主啊";
                break;
            case 125:
                text = "一旦被芭丝特女神的磁力捕获 是绝不可能逃脱的";
                break;
            case 126:
                text = "看来你们还没注意到 真正的猎物是你们才对";
                break;
            case 128:
                text = "能有您当我的对手，还真是光荣啊…迪奥大人";
                break;
            case 129:
                text = "慢慢享受 乔瑟夫·乔斯达";
                break;
            case 130:
                text = "我没小看你哦";
                break;
            case 131:
                text = "我只是看透了你的实力而已";
                break;
            case 135:
                text = "它的名字是佩特夏";
                break;
            case 136:
                text = "替身的暗示是天空之神荷鲁斯";
                break;
            case 140:
                text = "我的能力白色相簿能以极低温凝结空气中的水分";
                break;
            case 141:
                text = "在身体表面附上一层装甲一样的东西";
                break;
            case 142:
                text = "白色相簿 无声哭泣";
                break;
            case 145:
                text = "好吧！首先你还算是有被我瓦姆乌杀死的资格";
                break;
            case 146:
                text = "从今以后就用这角 在黑暗中仅凭感受风来观察事物";
                break;
            case 147:
                text = "看来作为一个战士 你也胜我一筹";
                break;
            case 148:
                text = "最终流法 浑楔飒";
                break;
            case 149:
                text = "最后一击";
                break;
            case 143:
                text = "我期待着你的出色表现 jojo";
                break;
            case 144:
                text = "我不后悔 发自心底的觉得能看到你的成长太好了";
                break;

            case 150:
                text = "这是一场试炼";
                break;
            case 152:
                text = "人的成长 就是战胜不成熟的过去";
                break;
            case 153:
                text = "嗯？你也是这么想的吧 简·皮耶尔·波鲁纳雷夫";
                break;
            case 154:
                text = "帝王就是我迪亚波罗 依然没有改变！";
                break;
            case 155:
                text = "绯红之王";
                break;
            case 156:
                text = "时间再次流动";
                break;
            case 157:
                text = "命运选择让我站在顶峰";
                break;
            case 158:
                text = "我迪亚波罗是无论何时都能跨越危机的帝王";
                break;
            case 159:
                text = "你的替身能力 没有衰退啊";
                break;
            // Ids 151 and 160 sit together because StartDialogue chains 151 directly to 160.
            case 151:
                text = "不要…";
                break;
            case 160:
                text = "不要靠近我啊啊啊啊！";
                break;

            // Text for the chain 170, 171, 173, 174. Id 172 has no line and is skipped by the
            // chain's explicit jump from 171 to 173.
            case 170:
                text = "杀手皇后";
                break;
            case 171:
                text = "这是我帮这家伙取的名字";
                break;
            case 173:
                text = "我要先把你解决掉";
                break;
            case 174:
                text = "这样我今晚才能安心入睡";
                break;
            case 175:
                text = "你这家伙还挺有趣的嘛";
                break;
            case 176:
                text = "你现在替身的力量非常弱";
                break;
            case 177:
                text = "就像接个高飞球一样 真是太轻松了";
                break;
            case 178:
                text = "你这么弱 难道以为能够赢过我的杀手皇后的力量吗";
                break;
            case 179:
                text = "不过 你们就消失吧";
                break;
            case 180:
                text = "用我的杀手皇后的第二炸弹";
                break;
            case 181:
                text = "我一定要完全…摆脱他们…";
                break;

            case 190:
                text = "让你瞧瞧，立于生物顶点的我毫无天敌……";
                break;
            case 191:
                text = "卡兹 我从来没有像恨你一样 发自心底憎恨过一个人";
                break;
            case 192:
                text = "憎恨？你就试着雪恨吧 jojo";
                break;
            case 193:
                text = "一对一啊 这可是你渴望已久的一对一战斗";
                break;
            case 194:
                text = "既不打算成为瓦姆乌那样的战士 也不是浪漫主义者";
                break;
            case 195:
                text = "不管用什么手段";
                break;
            case 196:
                text = "只要最终能赢就好了";
                break;

            case 200:
                text = "怀着一颗植物一样的心度过人生";
                break;
            case 201:
                text = "这样平稳的生活才是我的目标";
                break;
            case 202:
                text = "你要过来了吗 承太郎";
                break;
            case 203:
                text = "糟 糟糕了！";
                break;
            case 204:
                text = "什么！你都做了什么啊混蛋！";
                break;
            case 205:
                text = "吉影！";
                break;
            case 206:
                text = "我知道距离 距离着弹还有三米";
                break;
            case 207:
                text = "第三炸弹";
                break;
            case 208:
                text = "败者食尘";
                break;
            case 209:
                text = "成…成功了！能力发动了！";
                break;
            case 210:
                text = "你们这群渣滓啊啊啊！！！";
                break;
            case 211:
                text = "哈…哈 哈哈哈哈";
                break;
            case 212:
                text = "我回来了 它发动了";
                break;
            case 213:
                text = "我吉良吉影无法跨越的困难 是从来不曾有过的！";
                break;
            case 220:
                text = "果然还是这波纹…最合适不过啊！";
                break;
            case 221:
                text = "溶化掉 跌落无底深渊吧！";
                break;
            case 222:
                text = "庆祝这个新生";
                break;
            case 223:
                text = "后来 卡兹停止了思考";
                break;

            // Ids 230 to 232 are single lines; 233 and 234 form the final two-part chain.
            case 230:
                text = "银色战车plus阿努比斯神！二刀流！";
                break;
            case 231:
                text = "成功了 赢了";
                break;
            case 232:
                text = "我阿努比斯神已经摸清你的白金之星的身法了";
                break;
            case 233:
                text = "不要丢下我";
                break;
            case 234:
                text = "呜呜 好孤独啊";
                break;
        }
        // Runs after the switch for every id, so the widget always shows the field's current
        // value, including an id that matched no text case.
        DialogueText.text = text;
    }
}

/*
 * Tracks eight buttons through a four-state cycle of Off, ButtonDown, ButtonPressed and ButtonUp.
 * The states are fed by Unity's Input axes and named buttons and by on-screen pointer events.
 * Update reads input through GetInputButtons, then LateUpdate in the same frame moves ButtonDown
 * to ButtonPressed and ButtonUp to Off. A down or up state therefore lasts only from when it is
 * set until the next LateUpdate. PointerEnter and PointerExit drive the same properties from UI
 * buttons, so both sources share one state per button.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public ButtonStates ArrowLeft { get; protected set; }
    public ButtonStates ArrowRight { get; protected set; }
    public ButtonStates ArrowUp { get; protected set; }
    public ButtonStates ArrowDown { get; protected set; }
    public ButtonStates AButton { get; protected set; }
    public ButtonStates BButton { get; protected set; }
    public ButtonStates CButton { get; protected set; }
    public ButtonStates DButton { get; protected set; }

    /// <summary>
    /// All states start Off. A new press, from input or pointer, only moves a button to ButtonDown
    /// when it is Off.
    /// </summary>
    private void Awake()
    {
        ArrowLeft = ButtonStates.Off;
        ArrowRight = ButtonStates.Off;
        ArrowUp = ButtonStates.Off;
        ArrowDown = ButtonStates.Off;
        AButton = ButtonStates.Off;
        BButton = ButtonStates.Off;
        CButton = ButtonStates.Off;
        DButton = ButtonStates.Off;
    }

    void Update()
    {
        if (ArrowLeft == ButtonStates.ButtonPressed)
            ArrowLeft = ButtonStates.ButtonPressed; 

        if (ArrowRight == ButtonStates.ButtonPressed)
            ArrowRight = ButtonStates.ButtonPressed;

        if (ArrowUp == ButtonStates.ButtonPressed)
            ArrowUp = ButtonStates.ButtonPressed;

        if (ArrowDown == ButtonStates.ButtonPressed)
            ArrowDown = ButtonStates.ButtonPressed;

        if (AButton == ButtonStates.ButtonPressed)
            AButton = ButtonStates.ButtonPressed;

        if (BButton == ButtonStates.ButtonPressed)
            BButton = ButtonStates.ButtonPressed;

        if (CButton == ButtonStates.ButtonPressed)
            CButton = ButtonStates.ButtonPressed;

        if (DButton == ButtonStates.ButtonPressed)
            DButton = ButtonStates.ButtonPressed;

        // Input is read in Update so that LateUpdate, later in the same frame, can move on the
        // transient states it sets.
        GetInputButtons();
    }

    /// <summary>
    /// Moves transient states on: a ButtonDown becomes ButtonPressed and a ButtonUp becomes Off.
    /// </summary>
    void LateUpdate()
    {
        // The ButtonDown check runs before the ButtonUp check, so one pass takes a ButtonDown
        // button to ButtonPressed, never to Off.
        if (ArrowLeft == ButtonStates.ButtonDown)
            ArrowLeft = ButtonStates.ButtonPressed;
        if (ArrowLeft == ButtonStates.ButtonUp)
            ArrowLeft = ButtonStates.Off;

        if (ArrowRight == ButtonStates.ButtonDown)
            ArrowRight = ButtonStates.ButtonPressed;
        if (ArrowRight == ButtonStates.ButtonUp)
            ArrowRight = ButtonStates.Off;

        if (ArrowUp == ButtonStates.ButtonDown)
            ArrowUp = ButtonStates.ButtonPressed;
        if (ArrowUp == ButtonStates.ButtonUp)
            ArrowUp = ButtonStates.Off;

        if (ArrowDown == ButtonStates.ButtonDown)
            ArrowDown = ButtonStates.ButtonPressed;
        if (ArrowDown == ButtonStates.ButtonUp)
            ArrowDown = ButtonStates.Off;

        if (AButton == ButtonStates.ButtonDown)
            AButton = ButtonStates.ButtonPressed;
        if (AButton == ButtonStates.ButtonUp)
            AButton = ButtonStates.Off;

        if (BButton == ButtonStates.ButtonDown)
            BButton = ButtonStates.ButtonPressed;
        if (BButton == ButtonStates.ButtonUp)
            BButton = ButtonStates.Off;

        if (CButton == ButtonStates.ButtonDown)
            CButton = ButtonStates.ButtonPressed;
        if (CButton == ButtonStates.ButtonUp)
            CButton = ButtonStates.Off;

        if (DButton == ButtonStates.ButtonDown)
            DButton = ButtonStates.ButtonPressed;
        if (DButton == ButtonStates.ButtonUp)
            DButton = ButtonStates.Off;
    }

    /// <summary>
    /// Every return below leaves the whole method, not just its block, so the buttons checked after
    /// it are not read this frame.
    /// </summary>
    private void GetInputButtons()
    {
        // On the frame of the press the arrow goes to ButtonDown below, not straight to ButtonPressed.
        if (Input.GetButton("Horizontal") && !Input.GetButtonDown("Horizontal"))
        {
            // The axis sign picks the arrow: h of 0.6 sets ArrowRight, -0.6 sets ArrowLeft, and
            // exactly 0 sets neither.
            float h = Input.GetAxis("Horizontal");
            if (h > 0f)
                ArrowRight = ButtonStates.ButtonPressed;
            else if (h < 0)
                ArrowLeft = ButtonStates.ButtonPressed;
        }

        // A new press enters ButtonDown only from Off. LateUpdate then makes it ButtonPressed, and
        // the held branch above keeps it there on later frames.
        if (Input.GetButtonDown("Horizontal"))
        {
            float h = Input.GetAxis("Horizontal");
            if (h > 0f)
            {
                // Returning here also leaves Vertical and A to D unread for this frame.
                if (ArrowRight != ButtonStates.Off)
                    return;
                ArrowRight = ButtonStates.ButtonDown;
            }
            else if (h < 0)
            {
                if (ArrowLeft != ButtonStates.Off)
                    return;
                ArrowLeft = ButtonStates.ButtonDown;
            }
        }

        // Release marks both arrows ButtonUp whatever their state, even one that was Off or was
        // held through PointerEnter; LateUpdate then returns them to Off.
        if (Input.GetButtonUp("Horizontal"))
        {
            ArrowRight = ButtonStates.ButtonUp;
            ArrowLeft = ButtonStates.ButtonUp;
        }

        // Vertical works the same way as Horizontal, with positive values for Up and negative
        // values for Down.
        if (Input.GetButton("Vertical") && !Input.GetButtonDown("Vertical"))
        {
            float v = Input.GetAxis("Vertical");
            if (v > 0f)
                ArrowUp = ButtonStates.ButtonPressed;
            else if (v < 0)
                ArrowDown = ButtonStates.ButtonPressed;
        }

        if (Input.GetButtonDown("Vertical"))
        {
            float v = Input.GetAxis("Vertical");
            if (v > 0f)
            {
                if (ArrowUp != ButtonStates.Off)
                    return;
                ArrowUp = ButtonStates.ButtonDown;
            }
            else if (v < 0)
            {
                if (ArrowDown != ButtonStates.Off)
                    return;
                ArrowDown = ButtonStates.ButtonDown;
            }
        }
        if (Input.GetButtonUp("Vertical"))
        {
            ArrowUp = ButtonStates.ButtonUp;
            ArrowDown = ButtonStates.ButtonUp;
        }

        // Action buttons have no held branch. After ButtonDown, LateUpdate alone moves them to
        // ButtonPressed, and they stay there until a release.
        if (Input.GetButtonDown("A"))
        {
            if (AButton != ButtonStates.Off)
                return;
            AButton = ButtonStates.ButtonDown;
        }
        // A release counts only from ButtonDown or ButtonPressed, so an up with no tracked press
        // is ignored, and it also ends the method.
        if (Input.GetButtonUp("A"))
        {
            if (AButton != ButtonStates.ButtonPressed && AButton != ButtonStates.ButtonDown)
                return;
            AButton = ButtonStates.ButtonUp;
        }

        if (Input.GetButtonDown("B"))
        {
            if (BButton != ButtonStates.Off)
                return;
            BButton = ButtonStates.ButtonDown;
        }
        if (Input.GetButtonUp("B"))
        {
            if (BButton != ButtonStates.ButtonPressed && BButton != ButtonStates.ButtonDown)
                return;
            BButton = ButtonStates.ButtonUp;
        }

        if (Input.GetButtonDown("C"))
        {
            if (CButton != ButtonStates.Off)
                return;
            CButton = ButtonStates.ButtonDown;
        }
        if (Input.GetButtonUp("C"))
        {
            if (CButton != ButtonStates.ButtonPressed && CButton != ButtonStates.ButtonDown)
                return;
            CButton = ButtonStates.ButtonUp;
        }
        if (Input.GetButtonDown("D"))
        {
            if (DButton != ButtonStates.Off)
                return;
            DButton = ButtonStates.ButtonDown;
        }
        if (Input.GetButtonUp("D"))
        {
            if (DButton != ButtonStates.ButtonPressed && DButton != ButtonStates.ButtonDown)
                return;
            DButton = ButtonStates.ButtonUp;
        }
    }

    /// <summary>
    /// The btn string chooses the property, using BtnA to BtnD for the action buttons. Only an Off
    /// button moves to ButtonDown, and an unknown name does nothing.
    /// </summary>
    public void PointerEnter(string btn)
    {
        switch (btn)
        {
            case "ArrowRight":
                if (ArrowRight != ButtonStates.Off)
                    return;
                ArrowRight = ButtonStates.ButtonDown;
                break;
            case "ArrowLeft":
                if (ArrowLeft != ButtonStates.Off)
                    return;
                ArrowLeft = ButtonStates.ButtonDown;
                break;
            case "ArrowUp":
                if (ArrowUp != ButtonStates.Off)
                    return;
                ArrowUp = ButtonStates.ButtonDown;
                break;
            case "ArrowDown":
                if (ArrowDown != ButtonStates.Off)
                    return;
                ArrowDown = ButtonStates.ButtonDown;
                break;
            case "BtnA":
                if (AButton != ButtonStates.Off)
                    return;
                AButton = ButtonStates.ButtonDown;
                break;
            case "BtnB":
                if (BButton != ButtonStates.Off)
                    return;
                BButton = ButtonStates.ButtonDown;
                break;
            case "BtnC":
                if (CButton != ButtonStates.Off)
                    return;
                CButton = ButtonStates.ButtonDown;
                break;
            case "BtnD":
                if (DButton != ButtonStates.Off)
                    return;
                DButton = ButtonStates.ButtonDown;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Works the other way from PointerEnter: only a ButtonDown or ButtonPressed button becomes
    /// ButtonUp, so an exit with no matching enter has no effect.
    /// </summary>
    public void PointerExit(string btn)
    {
        switch (btn)
        {
            case "ArrowRight":
                if (ArrowRight != ButtonStates.ButtonPressed && ArrowRight != ButtonStates.ButtonDown)
                    return;
                ArrowRight = ButtonStates.ButtonUp;
                break;
            case "ArrowLeft":
                if (ArrowLeft != ButtonStates.ButtonPressed && ArrowLeft != ButtonStates.ButtonDown)
                    return;
                ArrowLeft = ButtonStates.ButtonUp;
                break;
            case "ArrowUp":
                if (ArrowUp != ButtonStates.ButtonPressed && ArrowUp != ButtonStates.ButtonDown)
                    return;
                ArrowUp = ButtonStates.ButtonUp;
                break;
            case "ArrowDown":
                if (ArrowDown != ButtonStates.ButtonPressed && ArrowDown != ButtonStates.ButtonDown)
                    return;
                ArrowDown = ButtonStates.ButtonUp;
                break;
            case "BtnA":
                if (AButton != ButtonStates.ButtonPressed && AButton != ButtonStates.ButtonDown)
                    return;
                AButton = ButtonStates.ButtonUp;
                break;
            case "BtnB":
                if (BButton != ButtonStates.ButtonPressed && BButton != ButtonStates.ButtonDown)
                    return;
                BButton = ButtonStates.ButtonUp;
                break;
            case "BtnC":
                if (CButton != ButtonStates.ButtonPressed && CButton != ButtonStates.ButtonDown)
                    return;
                CButton = ButtonStates.ButtonUp;
                break;
            case "BtnD":
                if (DButton != ButtonStates.ButtonPressed && DButton != ButtonStates.ButtonDown)
                    return;
                DButton = ButtonStates.ButtonUp;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The cycle runs Off, ButtonDown, ButtonPressed, ButtonUp and back to Off. Off is the first
    /// member, so it has the value 0.
    /// </summary>
    public enum ButtonStates
    {
        Off,
        ButtonDown,
        ButtonPressed,
        ButtonUp
    }
}

// A plain stand-in for the Unity engine: UI components hold what the screen would show; a Text
// prints each new text to the console, as that is what the player reads.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] float fill = 1f;

        public Sprite sprite;
        /// <summary>Kept within 0..1.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp(value, 0f, 1f); }
    }

    public class Text : MaskableGraphic
    {
        /// <summary>Set false to stop printing (not in Unity).</summary>
        public static bool Print = true;

        [SerializeField] string current = "";

        /// <summary>A change prints "Text &lt;GameObject name&gt;: &lt;text&gt;".</summary>
        public string text
        {
            get => current;
            set
            {
                if (value == current) return;
                current = value;
                if (Print) Console.WriteLine("Text " + gameObject.name + ": " + value);
            }
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    /// <summary>No range: the value is kept as set (the game's sliders run 0..10).</summary>
    public class Slider : Selectable
    {
        public float value;
    }
}

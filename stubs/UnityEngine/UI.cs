// A plain stand-in for the Unity engine: UI components hold what the screen would show; a Text prints each new text.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        [SerializeField] float fill = 1f;

        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp(value, 0f, 1f); }
    }

    public class Text : Graphic
    {
        [SerializeField] string current = "";

        public string text
        {
            get => current;
            set
            {
                if (value == current) return;
                current = value;
                Console.WriteLine("Text " + gameObject.name + ": " + value);
            }
        }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    /// <summary>No range: the value is kept as set (the game's sliders run 0..10).</summary>
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

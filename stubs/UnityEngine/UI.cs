// Stand-in for Unity's UI components: plain state that the scripts set and the host prints.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.black;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public Color color = Color.white;
    }

    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action a) { listeners.Add(a); }
        public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
    }

    /// <summary>
    /// There is no onClick event here, unlike Unity's Button.
    /// </summary>
    public class Button : Behaviour { }

    /// <summary>Setting value raises onValueChanged when the value changes.</summary>
    public class Slider : Behaviour
    {
        float current;
        public float minValue = 0f, maxValue = 1f;
        /// <summary>
        /// Listeners take no argument, whereas Unity's Slider passes them the new value.
        /// </summary>
        public UnityEvent onValueChanged = new UnityEvent();

        public float value
        {
            get { return current; }
            set
            {
                float v = Math.Min(maxValue, Math.Max(minValue, value));
                if (v == current) return;
                current = v;
                onValueChanged.Invoke();
            }
        }
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(300, 100);
        public Vector2 spacing = new Vector2(0, 10);
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1f;
    }
}

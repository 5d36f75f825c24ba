// Stand-in for the Unity engine's UnityEngine.UI components: they keep their values and raise their
// events (Toggle and Slider only when the value changes); nothing is drawn or laid out.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float fill = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return fill; }
            set { fill = System.Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Selectable : UIBehaviour
    {
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // Instantiate does not copy listeners added at run time.
        internal override Component CloneFor(GameObject go)
        {
            Button b = (Button)base.CloneFor(go);
            b.onClick = new ButtonClickedEvent();
            return b;
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }

        internal override Component CloneFor(GameObject go)
        {
            Toggle t = (Toggle)base.CloneFor(go);
            t.onValueChanged = new ToggleEvent();
            return t;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float current;

        // Inspector range; value is clamped into it.
        public float minValue = 0f;
        /// <summary>
        /// Changing minValue or maxValue here leaves value as it is; in Unity, setting either one
        /// clamps the current value into the new range.
        /// </summary>
        public float maxValue = 1f;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get { return current; }
            set
            {
                float v = System.Math.Clamp(value, System.Math.Min(minValue, maxValue), System.Math.Max(minValue, maxValue));
                if (current == v)
                    return;
                current = v;
                onValueChanged.Invoke(current);
            }
        }

        internal override Component CloneFor(GameObject go)
        {
            Slider s = (Slider)base.CloneFor(go);
            s.onValueChanged = new SliderEvent();
            return s;
        }
    }

    public class Dropdown : Selectable
    {
        /// <summary>
        /// A plain number here; Unity clamps it to the option list and raises onValueChanged when
        /// it changes.
        /// </summary>
        public int value { get; set; }
    }

    public class ScrollRect : UIBehaviour
    {
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }
}

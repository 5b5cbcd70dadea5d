// Stand-in for the Unity engine's UI and events: sliders, texts, the input field and UnityEvent.
// Nothing is drawn. See README.md.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        float min, max = 1, current;

        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }

        /// <summary>
        /// Kept within minValue and maxValue.
        /// </summary>
        public float value { get { return current; } set { current = Mathf.Clamp(value, min, max); } }
    }

    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }

    public class InputField : Behaviour
    {
        string current = "";

        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        /// <summary>
        /// A new text calls onValueChanged, as typing does.
        /// </summary>
        public string text
        {
            get { return current; }
            set
            {
                if (current == value)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) { calls += call; }

        public void Invoke(T0 arg0) { calls?.Invoke(arg0); }
    }
}

namespace UnityEngine.SceneManagement
{
}

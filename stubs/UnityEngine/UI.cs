// Stand-ins for Unity's UI components, written for this project so the game's scripts run
// without the engine. They are not Unity's code: they hold the values the scripts set, nothing
// is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
    }

    public class Image : Behaviour
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // Listeners added at run time are not copied to a clone, as in the engine.
        internal override Component CloneFor()
        {
            Button copy = (Button)base.CloneFor();
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = "";
    }
}

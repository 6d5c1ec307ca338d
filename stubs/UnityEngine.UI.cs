// Stand-in for the Unity engine's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems), with
// only the members that the scripts in src/ use. Nothing is drawn: each element keeps what is set on it.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on = true;

        // A new value raises onValueChanged.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public List<OptionData> options = new List<OptionData>();
        Text caption;
        int chosen;

        // The label child that shows the chosen option.
        public Text captionText
        {
            get
            {
                if (caption == null)
                {
                    GameObject label = new GameObject("Label");
                    label.transform.SetParent(transform, false);
                    caption = label.AddComponent<Text>();
                }
                return caption;
            }
        }

        public int value
        {
            get { return chosen; }
            set
            {
                if (value == chosen || options.Count == 0)
                    return;
                chosen = value < 0 ? 0 : value >= options.Count ? options.Count - 1 : value;
                captionText.text = options[chosen].text;
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            chosen = 0;
            captionText.text = "";
        }
    }

    public class InputField : Selectable
    {
        public string text = "";

        // Set by the host, as a click on the field or away from it would.
        public bool isFocused { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.EventSystems) and TextMesh Pro (TMPro)
// so the game's scripts can run without them. Nothing is drawn: Engine.ScreenText lists texts.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
        }

        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Dropdown : Behaviour
    {
        public class DropdownEvent
        {
            List<Action<int>> listeners = new List<Action<int>>();
            public void AddListener(Action<int> call) { listeners.Add(call); }
            public void Invoke(int value) { foreach (Action<int> a in listeners.ToArray()) a(value); }
        }

        /// <summary>
        /// Setting value here only stores it: it is not clamped to the options and fires no
        /// onValueChanged, unlike Unity's Dropdown, whose value setter does both.
        /// </summary>
        public int value { get; set; }
        public List<string> options { get; set; } = new List<string>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public void ClearOptions() { options.Clear(); }
        public void AddOptions(List<string> options) { this.options.AddRange(options); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16,
        SmallCaps = 32, Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512
    }

    public enum TextAlignmentOptions
    {
        TopLeft, Top, TopRight, TopJustified, Left, Center, Right, Justified,
        BottomLeft, Bottom, BottomRight, BottomJustified, Midline, Capline, Baseline
    }

    public class TMP_FontAsset
    {
        public string name;
    }

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
        public FontStyles fontStyle { get; set; }
        public float fontSizeMax { get; set; }
        public float characterSpacing { get; set; }
        public bool enableWordWrapping { get; set; } = true;
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
    }

    public class TextMeshProUGUI : TMP_Text { }
}

// Stand-in for TextMesh Pro's TMPro namespace (not the real package): only what the game's scripts call.
// Texts keep their string and colour; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private string m_text = "";
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public bool richText = true;
        public float fontSize = 36f;
        public void SetText(string sourceText) => text = sourceText;
    }

    // UI text (on a canvas).
    public class TextMeshProUGUI : TMP_Text { }

    // World-space text (e.g. on a sprite).
    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        public SubmitEvent onSubmit = new SubmitEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public TMP_Text textComponent;
        private string m_Text = "";

        // Setting a new text fires onValueChanged (and shows it in textComponent if one is set).
        public string text
        {
            get => m_Text;
            set => SetText(value, true);
        }
        private void SetText(string value, bool notify)
        {
            value ??= "";
            if (m_Text == value) return;
            m_Text = value;
            if (textComponent != null) textComponent.text = value;
            if (notify) onValueChanged.Invoke(value);
        }
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public OptionData(Sprite image) { m_Image = image; }
            public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }
            public string text { get => m_Text; set => m_Text = value; }
            public Sprite image { get => m_Image; set => m_Image = value; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        private List<OptionData> m_Options = new List<OptionData>();
        private int m_Value;
        public TMP_Text captionText;
        public DropdownEvent onValueChanged = new DropdownEvent();

        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }

        // As in Unity: ignored when equal or when there are no options; else clamped, shown and reported.
        public int value
        {
            get => m_Value;
            set => SetValue(value, true);
        }
        public void SetValueWithoutNotify(int input) => SetValue(input, false);
        private void SetValue(int input, bool notify)
        {
            if (input == m_Value || m_Options.Count == 0) return;
            m_Value = Mathf.Clamp(input, 0, m_Options.Count - 1);
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            if (captionText == null) return;
            captionText.text = m_Options.Count > 0 && m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text ?? "" : "";
        }

        // As in Unity: a click opens the list, a new child "Dropdown List" of the dropdown; picking an option closes it.
        private GameObject m_Dropdown;
        public void Show()
        {
            if (m_Dropdown != null) return;
            m_Dropdown = new GameObject("Dropdown List", typeof(RectTransform));
            m_Dropdown.transform.SetParent(transform, false);
        }
        public void Hide()
        {
            if (m_Dropdown != null) Destroy(m_Dropdown);
            m_Dropdown = null;
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
        public void AddOptions(List<OptionData> opts) { m_Options.AddRange(opts); RefreshShownValue(); }
        public void AddOptions(List<string> opts) { foreach (var s in opts) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
        public void AddOptions(List<Sprite> opts) { foreach (var s in opts) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
    }
}

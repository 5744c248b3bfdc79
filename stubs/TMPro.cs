// Stand-in for TextMeshPro (TMPro): text components and TMP_Dropdown.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;
            public Color color = Color.white;
            public OptionData(string text) { this.text = text; }
            public OptionData(string text, Sprite image, Color color) { this.text = text; this.image = image; this.color = color; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        [SerializeField] private int m_Value;
        public int value
        {
            get => m_Value;
            // As TMP: ignored while there are no options, clamped to the option range.
            set { if (value == m_Value || options.Count == 0) return; m_Value = Mathf.Clamp(value, 0, options.Count - 1); onValueChanged.Invoke(m_Value); }
        }
        public void AddOptions(List<string> texts) { foreach (var t in texts) options.Add(new OptionData(t)); }
    }
}

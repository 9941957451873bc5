// Stand-in for TextMesh Pro's dropdown: its options and selected index, firing onValueChanged on a change;
// its list is open: one button a option, "Item i: text", under the dropdown, as the real list names them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        [SerializeField]
        int m_Value;

        /// <summary>Clamped to the options; a change fires onValueChanged.</summary>
        public int value
        {
            get => m_Value;
            set
            {
                int v = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (v != m_Value)
                {
                    m_Value = v;
                    onValueChanged.Invoke(v);
                }
            }
        }

        public void AddOptions(List<string> texts)
        {
            foreach (string text in texts)
            {
                int index = options.Count;
                options.Add(new OptionData { text = text });
                var item = new GameObject(string.Format("Item {0}: {1}", index, text), typeof(RectTransform));
                item.transform.SetParent(transform, false);
                item.AddComponent<Text>().text = text;
                item.AddComponent<Button>().onClick.AddListener(() => value = index);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                if (transform.GetChild(i).name.StartsWith("Item "))
                {
                    Destroy(transform.GetChild(i).gameObject);
                }
            }
        }
    }
}

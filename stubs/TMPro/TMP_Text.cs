// Stand-in for TextMesh Pro's text components: text, alignment, size and vertex gradient as plain state.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft,
        Center
    }

    public struct VertexGradient
    {
        public Color topLeft;
        public Color topRight;
        public Color bottomLeft;
        public Color bottomRight;
    }

    public class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_Text = "";

        public TextAlignmentOptions alignment;
        public VertexGradient colorGradient;
        public float fontSize = 36f;

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        /// <summary>No font metrics: the longest line, each character half the font size wide.</summary>
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in m_Text.Split('\n'))
                {
                    longest = Mathf.Max(longest, line.Length);
                }
                return longest * fontSize * 0.5f;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

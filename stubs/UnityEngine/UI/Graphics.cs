// Stand-in for Unity UI's Graphic, MaskableGraphic, Image and Text: state only, nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        static Material defaultMaterial;

        [SerializeField]
        protected Color m_Color = Color.white;

        [SerializeField]
        protected Material m_Material;

        [SerializeField]
        bool m_RaycastTarget = true;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        public virtual bool raycastTarget
        {
            get => m_RaycastTarget;
            set => m_RaycastTarget = value;
        }

        /// <summary>The set material, else the default UI material that every graphic shares.</summary>
        public virtual Material material
        {
            get
            {
                if (m_Material != null)
                {
                    return m_Material;
                }
                if (defaultMaterial == null)
                {
                    defaultMaterial = new Material { name = "Default UI Material" };
                }
                return defaultMaterial;
            }
            set => m_Material = value;
        }

        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        Sprite m_Sprite;

        [SerializeField]
        float m_FillAmount = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public virtual void SetNativeSize()
        {
            if (m_Sprite != null && rectTransform != null)
            {
                // Only sizeDelta changes; Unity also sets anchorMax to anchorMin and divides the
                // sprite size by the image's pixelsPerUnit.
                rectTransform.sizeDelta = m_Sprite.rect.size;
            }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_Text = "";

        [SerializeField]
        Font m_Font;

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public Font font
        {
            get => m_Font;
            set => m_Font = value;
        }
    }
}

/*
 * Gives each UI group its own Canvas whose sorting order is the group depth times 1000. Forms
 * inside the group add their own hundreds to that order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using GameSlash;

namespace Game.GameFramework.Extensions.UI
{
    public class UGuiGroupHelper : UIGroupHelperBase
    {
        /// <summary>
        /// Example: depth 3 gives order 3000, which UGuiFormLogic uses as the base for that group's
        /// forms.
        /// </summary>
        public const int DepthFactor = 1000;

        private int m_Depth = 0;
        private Canvas m_CachedCanvas = null;

        public UGuiGroupHelper()
        {
        }

        /// <summary>
        /// This uses the Canvas cached in Awake.
        /// </summary>
        public override void SetDepth(int depth)
        {
            m_Depth = depth;
            m_CachedCanvas.overrideSorting = true;
            m_CachedCanvas.sortingOrder = DepthFactor * depth;
        }

        private void Awake()
        {
            m_CachedCanvas = gameObject.GetOrAddComponent<Canvas>();
            gameObject.GetOrAddComponent<GraphicRaycaster>();
        }

        private void Start()
        {
            m_CachedCanvas.overrideSorting = true;
            // Start applies the stored depth again and stretches the group to fill its parent.
            m_CachedCanvas.sortingOrder = DepthFactor * m_Depth;

            RectTransform transform = GetComponent<RectTransform>();
            transform.anchorMin = Vector2.zero;
            transform.anchorMax = Vector2.one;
            transform.anchoredPosition = Vector2.zero;
            transform.sizeDelta = Vector2.zero;
        }
    }
}

/*
 * Gives every uGUI form opened through GameEntry.UI a shared base. OnInit gives the form its own
 * sorting Canvas and records the prefab's sorting order. It also stretches the form over its
 * parent, caches all child Transforms and adds the UGuiController click-sound component. On each
 * depth change, every nested Canvas shifts by one delta, so the root ends at group depth × 1000 +
 * depth in group × 100 + its original order. Subclasses play DOTween animations on children by id
 * and raise or release the shared input mask.
 */
using DG.Tweening;
using Game.GameFramework.Extensions.UI;
using GameSlash;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using Entitas;

namespace Game.GameFramework.Extensions.UI
{
    public class UGuiFormLogic : UIFormLogic,IAnimationHandler
    {
        /// <summary>
        /// Each place in a group adds 100, a tenth of the group step. Depth 10 in group 1 therefore
        /// reaches 2000, which is group 2's base order.
        /// </summary>
        public const int DepthFactor = 100;
        /// <summary>
        /// The root Canvas order as set on the prefab, read once in OnInit before any depth change
        /// and added back into every later target order.
        /// </summary>
        public int OriginalDepth { get; private set; }

        public int Depth
        {
            get
            {
                return m_CachedCanvas.sortingOrder;
            }
        }

        private Canvas m_CachedCanvas = null;
        private static Font s_MainFont = null;
        private CanvasGroup m_CanvasGroup = null;
        /// <summary>
        /// A snapshot of the root and all its descendants, inactive ones included. It is taken once
        /// in OnInit, and GetChildComponent searches only this snapshot.
        /// </summary>
        private Transform[] m_Transforms;

        public void Close()
        {
            GameEntry.UI.CloseUIForm(GetComponent<UIForm>().SerialId);
        }

        public static void SetMainFont(Font mainFont)
        {
            if (mainFont == null)
            {
                global::GameFramework.Log.Error("Main font is invalid.");
                return;
            }

            s_MainFont = mainFont;

            GameObject go = new GameObject();
            Text text = go.AddComponent<Text>();
            text.font = mainFont;
            Destroy(go);
        }

        protected internal override void OnInit(object userData)
        {
            base.OnInit(userData);

            m_CachedCanvas = gameObject.GetOrAddComponent<Canvas>();
            // Override sorting lets this Canvas keep its own order instead of inheriting the group
            // Canvas's order.
            m_CachedCanvas.overrideSorting = true;
            OriginalDepth = m_CachedCanvas.sortingOrder;

            gameObject.GetOrAddComponent<GraphicRaycaster>();

            RectTransform transform = GetComponent<RectTransform>();
            transform.anchoredPosition = Vector2.zero;
            transform.anchorMin = Vector2.zero;
            transform.anchorMax = Vector2.one;
            transform.anchoredPosition = Vector2.zero;
            transform.sizeDelta = Vector2.zero;
            m_Transforms = transform.GetComponentsInChildren<Transform>(true);
            gameObject.GetOrAddComponent<UGuiController>();
        }

        protected internal void UnloadPreviewUIForm()
        {
            GameEntry.Base.ResetNormalGameSpeed();
        }

        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
        }

        protected internal override void OnPause()
        {
            base.OnPause();
        }

        protected internal override void OnResume()
        {
            base.OnResume();
        }

        protected internal override void OnCover()
        {
            base.OnCover();
        }

        protected internal override void OnReveal()
        {
            base.OnReveal();
        }

        protected internal override void OnRefocus(object userData)
        {
            base.OnRefocus(userData);
        }

        protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
        }

        protected internal override void OnDepthChanged(int uiGroupDepth, int depthInUIGroup)
        {
            // This is read before base runs because the canvases are shifted relative to where
            // they are now, not set to absolute values.
            int oldDepth = Depth;
            base.OnDepthChanged(uiGroupDepth, depthInUIGroup);
            // Example: OriginalDepth 5, group depth 2, depth in group 3 and a current order of 5
            // give 2000 + 300 - 5 + 5 = 2300. The root lands on 2305 and a nested Canvas at 8 on
            // 2308. A later move to depth 4 gives a delta of 100.
            int deltaDepth = UGuiGroupHelper.DepthFactor * uiGroupDepth + DepthFactor * depthInUIGroup - oldDepth + OriginalDepth;
            // This includes the root and inactive nested canvases, so all of them keep their
            // offsets from one another.
            Canvas[] canvases = GetComponentsInChildren<Canvas>(true);
            for (int i = 0; i < canvases.Length; i++)
            {
                canvases[i].sortingOrder += deltaDepth;
            }
        }

        protected internal virtual void OnClosePreviewUI(object data)
        {

        }

        public T GetChildComponent<T>(string name)
        {
            // Returns T from the first Transform in hierarchy order whose name matches, or default
            // when no name matches.
            for (int i = 0; i < m_Transforms.Length; i++)
            {
                if (name == m_Transforms[i].name)
                {
                    return m_Transforms[i].GetComponent<T>();
                }
            }

            return default(T);
        }

        protected void DoPlay(string id)
        {
            // The tweens are looked up again on every call, inactive children included.
            DOTweenAnimation[] handlers = this.GetComponentsInChildren<DOTweenAnimation>(true);
            for (int i = 0; i < handlers.Length; i++)
            {
                handlers[i].DOPlayById(id);
            }
        }

        protected void DoRestartById(string id)
        {
            DOTweenAnimation[] handlers = this.GetComponentsInChildren<DOTweenAnimation>(true);
            for (int i = 0; i < handlers.Length; i++)
            {
                handlers[i].DORestartById(id);
            }
        }

        protected void RewindAnimation()
        {
            DOTweenAnimation[] handlers = this.GetComponentsInChildren<DOTweenAnimation>(true);
            for (int i = 0; i < handlers.Length; i++)
            {
                handlers[i].DORewind();
            }
        }
        protected void PauseAnimationById(string id)
        {
            DOTweenAnimation[] handlers = this.GetComponentsInChildren<DOTweenAnimation>(true);
            for (int i = 0; i < handlers.Length; i++)
            {
                handlers[i].DOPauseAllById(id);
            }
        }

        public void EnterMaskHandler()
        {
            // ShowMask opens the mask form on first use and afterwards only makes it block
            // raycasts again. QuitMaskHandler's CloseMask releases the hold.
            MaskUIController.Instance.ShowMask();
        }

        public void QuitMaskHandler()
        {
            MaskUIController.Instance.CloseMask();
        }
    }
}

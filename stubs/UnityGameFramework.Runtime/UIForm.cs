// Stand-in for UnityGameFramework's UI form types: the form, its logic hooks, its group and the group helper.
using System.Collections.Generic;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>Marks an open form instance; its logic is the UIFormLogic on the same object.</summary>
    public sealed class UIForm : MonoBehaviour
    {
        public int SerialId { get; private set; }
        public string UIFormAssetName { get; private set; }
        public UIGroup UIGroup { get; private set; }
        public UIFormLogic Logic { get; private set; }

        internal bool Covered;

        internal void Init(int serialId, string uiFormAssetName, UIGroup uiGroup)
        {
            SerialId = serialId;
            UIFormAssetName = uiFormAssetName;
            UIGroup = uiGroup;
            Logic = GetComponent<UIFormLogic>();
        }
    }

    /// <summary>A form's behaviour; UIComponent calls the hooks as the form opens, stacks, updates and closes.</summary>
    public abstract class UIFormLogic : MonoBehaviour
    {
        public UIForm UIForm
        {
            get { return GetComponent<UIForm>(); }
        }

        public string Name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public bool Available { get; private set; }

        public bool Visible
        {
            get { return Available && gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public Transform CachedTransform { get; private set; }

        protected internal virtual void OnInit(object userData)
        {
            CachedTransform = transform;
        }

        protected internal virtual void OnOpen(object userData)
        {
            Available = true;
            Visible = true;
        }

        protected internal virtual void OnClose(object userData)
        {
            Visible = false;
            Available = false;
        }

        protected internal virtual void OnPause() { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnCover() { }
        protected internal virtual void OnReveal() { }
        protected internal virtual void OnRefocus(object userData) { }
        protected internal virtual void OnUpdate(float elapseSeconds, float realElapseSeconds) { }
        protected internal virtual void OnDepthChanged(int uiGroupDepth, int depthInUIGroup) { }
    }

    /// <summary>The object under the UI instance root that a group's forms are placed in.</summary>
    public abstract class UIGroupHelperBase : MonoBehaviour
    {
        public abstract void SetDepth(int depth);
    }

    /// <summary>A named layer of forms; Forms runs from the bottom form to the top one.</summary>
    public sealed class UIGroup
    {
        internal readonly List<UIForm> Forms = new List<UIForm>();

        internal UIGroup(string name, int depth, UIGroupHelperBase helper)
        {
            Name = name;
            Depth = depth;
            Helper = helper;
        }

        public string Name { get; }
        public int Depth { get; }
        public UIGroupHelperBase Helper { get; }
    }

    /// <summary>One group as the scene sets it on UIComponent.</summary>
    [System.Serializable]
    public sealed class UIGroupInfo
    {
        public string Name;
        public int Depth;
    }
}

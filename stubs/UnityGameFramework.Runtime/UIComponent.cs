// Stand-in for UnityGameFramework's UIComponent: UI groups, and forms opened from prefabs, stacked and closed.
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Resource;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class UIComponent : GameFrameworkComponent
    {
        /// <summary>Parent of the group objects; made under this component when the scene sets none.</summary>
        [SerializeField]
        private Transform m_InstanceRoot = null;

        /// <summary>Full type name of the UIGroupHelperBase each group object gets.</summary>
        [SerializeField]
        private string m_UIGroupHelperTypeName = null;

        [SerializeField]
        private UIGroupInfo[] m_UIGroups = null;

        private readonly Dictionary<string, UIGroup> m_Groups = new Dictionary<string, UIGroup>();
        private readonly HashSet<int> m_Loading = new HashSet<int>();
        /// <summary>Serial ids are never reused in the process, so an id the game's window managers kept from a scene that was reset closes nothing.</summary>
        private static int s_Serial;

        public Transform UIInstanceRoot
        {
            get
            {
                if (m_InstanceRoot == null)
                {
                    m_InstanceRoot = new GameObject("UI Form Instances").transform;
                    m_InstanceRoot.SetParent(transform);
                }

                return m_InstanceRoot;
            }
        }

        private void Start()
        {
            Type helperType = Type.GetType(m_UIGroupHelperTypeName, true);
            foreach (UIGroupInfo info in m_UIGroups)
            {
                GameObject groupObject = new GameObject("UI Group - " + info.Name, typeof(RectTransform), helperType);
                groupObject.transform.SetParent(UIInstanceRoot);
                UIGroupHelperBase helper = (UIGroupHelperBase)groupObject.GetComponent(helperType);
                helper.SetDepth(info.Depth);
                m_Groups.Add(info.Name, new UIGroup(info.Name, info.Depth, helper));
            }
        }

        /// <summary>Loads the form prefab and opens an instance on top of its group; returns the new serial id at once.</summary>
        public int OpenUIForm(string uiFormAssetName, string uiGroupName, object userData = null)
        {
            int serialId = ++s_Serial;
            m_Loading.Add(serialId);
            GameFrameworkEntry.GetComponent<ResourceComponent>().LoadAsset(uiFormAssetName, new LoadAssetCallbacks(
                (assetName, asset, duration, data) =>
                {
                    // Closed while loading: the form is not opened.
                    if (m_Loading.Remove(serialId))
                    {
                        Open(serialId, uiFormAssetName, m_Groups[uiGroupName], (GameObject)asset, userData);
                    }
                },
                (assetName, status, errorMessage, data) =>
                {
                    m_Loading.Remove(serialId);
                    Log.Warning("Open UI form '{0}' failed: {1}", uiFormAssetName, errorMessage);
                    Fire(new OpenUIFormFailureEventArgs(serialId, uiFormAssetName, errorMessage, userData));
                }));
            return serialId;
        }

        public bool HasUIForm(int serialId)
        {
            return GetUIForm(serialId) != null;
        }

        public void CloseUIForm(int serialId, object userData = null)
        {
            if (m_Loading.Remove(serialId))
            {
                return;
            }

            UIForm uiForm = GetUIForm(serialId);
            if (uiForm != null)
            {
                CloseUIForm(uiForm, userData);
            }
        }

        /// <summary>Calls OnClose, restacks the group, then destroys the form.</summary>
        public void CloseUIForm(UIForm uiForm, object userData = null)
        {
            UIGroup group = uiForm.UIGroup;
            if (!group.Forms.Remove(uiForm))
            {
                return;
            }

            uiForm.Logic.OnClose(userData);
            Refresh(group);
            Fire(new CloseUIFormCompleteEventArgs(uiForm.SerialId, uiForm.UIFormAssetName, userData));
            Destroy(uiForm.gameObject);
        }

        private void Open(int serialId, string uiFormAssetName, UIGroup group, GameObject asset, object userData)
        {
            GameObject instance = Instantiate(asset, group.Helper.transform);
            UIForm uiForm = instance.GetOrAddComponent<UIForm>();
            uiForm.Init(serialId, uiFormAssetName, group);
            uiForm.Logic.OnInit(userData);
            group.Forms.Add(uiForm);
            uiForm.Logic.OnOpen(userData);
            Refresh(group);
            Fire(new OpenUIFormSuccessEventArgs(uiForm, userData));
        }

        /// <summary>Gives each form its depth in the group (0 at the bottom); every form under the top one is covered.</summary>
        private static void Refresh(UIGroup group)
        {
            UIForm[] forms = group.Forms.ToArray();
            for (int i = forms.Length - 1; i >= 0; i--)
            {
                UIForm uiForm = forms[i];
                bool cover = i < forms.Length - 1;
                uiForm.Logic.OnDepthChanged(group.Depth, i);
                if (cover && !uiForm.Covered)
                {
                    uiForm.Covered = true;
                    uiForm.Logic.OnCover();
                }

                if (!cover && uiForm.Covered)
                {
                    uiForm.Covered = false;
                    uiForm.Logic.OnReveal();
                }
            }
        }

        private UIForm GetUIForm(int serialId)
        {
            foreach (UIGroup group in m_Groups.Values)
            {
                UIForm uiForm = group.Forms.Find(f => f.SerialId == serialId);
                if (uiForm != null)
                {
                    return uiForm;
                }
            }

            return null;
        }

        private void Fire(GameFramework.Event.GameEventArgs e)
        {
            GameFrameworkEntry.GetComponent<EventComponent>().Fire(this, e);
        }

        /// <summary>Runs OnUpdate of every open form.</summary>
        private void Update()
        {
            foreach (UIGroup group in m_Groups.Values)
            {
                foreach (UIForm uiForm in group.Forms.ToArray())
                {
                    if (group.Forms.Contains(uiForm))
                    {
                        uiForm.Logic.OnUpdate(Time.deltaTime, Time.unscaledDeltaTime);
                    }
                }
            }
        }
    }
}

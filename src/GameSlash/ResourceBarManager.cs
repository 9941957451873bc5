/*
 * Keeps a single resource bar form, opens it on first request and afterwards reuses it by showing
 * or hiding it. Opening is asynchronous: the manager watches every successful form open, picks the
 * one that carries its ResourceBarData, and then applies whatever data was last requested while
 * the form was loading.
 */
using Game.GameFramework.Extensions.UI;
using SlashUIFramework;
using UnityGameFramework.Runtime;
using GameFramework.Event;
using UnityEngine;

namespace GameSlash
{
    public class ResourceBarData
    {
        public ResourceBarBackEnum BackEnum;
        public bool HasGold;
        public bool HasStar;
        /// <summary>
        /// Only the Pop back action uses Manager, so it must be set when BackEnum is Pop.
        /// </summary>
        public WindowManager Manager;

        public ResourceBarData(WindowManager manager = null,ResourceBarBackEnum back = ResourceBarBackEnum.Pop,bool isGold = false,bool isStar = false)
        {
            this.Manager = manager;
            this.BackEnum = back;
            this.HasGold = isGold;
            this.HasStar = isStar;
        }
    }

    public class ResourceBarManager
    {
        private static ResourceBarManager instance;

        private ResourceBarManager()
        {
            // The subscription is made once, when Instance is first read, and it sees the success
            // event of every form.
            GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId,OnOpenResourceBarSuccess);
        }

        private ResourceBarUIForm mResourcebarUI;
        private ResourceBarData mOpeningData;

        public static ResourceBarManager Instance
        {
            get
            {
                if(instance == null)
                {
                    instance = new ResourceBarManager();
                }

                return instance;
            }
        }

        public void ShowResourceBar(ResourceBarData data)
        {
            // The first call opens the form, which applies data in its OnInit. Calls made while it
            // opens only replace the data it shows once open; later calls reuse the same form.
            if (mResourcebarUI == null)
            {
                if (mOpeningData == null)
                    GameEntry.UI.OpenUIForm(Utility.Asset.GetUIFormAsset(UINameConst.ResourceBarUI),"resourceBar",data);
                mOpeningData = data;
            }else
            {
                mResourcebarUI.ShowResourcebar(data);
            }
            
        }

        public void CloseResourceBar()
        {
            // Hiding only deactivates the form. A close requested while the form is still opening
            // does nothing, so the bar still appears once it opens.
            if (mResourcebarUI != null)
            {
                mResourcebarUI.HideResourcebar();
            }
        }


        private void OnOpenResourceBarSuccess(object sender, GameFramework.Event.GameEventArgs e)
        {
            OpenUIFormSuccessEventArgs ne = (OpenUIFormSuccessEventArgs)e;
            if (ne == null)
            {
                return;
            }

            ResourceBarData res = ne.UserData as ResourceBarData;
            // Only user data whose type is exactly ResourceBarData marks the bar form, so
            // subclasses are ignored.
            if (res == null || res.GetType() != typeof(ResourceBarData))
            {
                return;
            }

            mResourcebarUI = (ResourceBarUIForm)ne.UIForm.Logic;
            // If another ShowResourceBar call replaced the data during loading, the newest data is
            // shown. The form's own OnInit already applied the first data.
            if (mOpeningData != res)
                mResourcebarUI.ShowResourcebar(mOpeningData);
            mOpeningData = null;
        }
        
    }
}

// Stand-in for UnityGameFramework's ResourceComponent: loads assets from the Assets folder, answering a frame later.
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Resource;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class ResourceComponent : GameFrameworkComponent
    {
        private readonly Queue<Action> m_Pending = new Queue<Action>();

        public void InitResources(InitResourcesCompleteCallback initResourcesCompleteCallback)
        {
            m_Pending.Enqueue(() => initResourcesCompleteCallback());
        }

        public void LoadAsset(string assetName, LoadAssetCallbacks loadAssetCallbacks, object userData = null)
        {
            m_Pending.Enqueue(() =>
            {
                UnityEngine.Object asset = AssetLoader.Load(assetName);
                if (asset != null)
                {
                    // The duration is always 0 in this stub, while the framework reports how long
                    // the load took.
                    loadAssetCallbacks.LoadAssetSuccessCallback(assetName, asset, 0f, userData);
                    return;
                }

                string errorMessage = "Asset '" + assetName + "' does not exist.";
                if (loadAssetCallbacks.LoadAssetFailureCallback != null)
                {
                    loadAssetCallbacks.LoadAssetFailureCallback(assetName, LoadResourceStatus.NotExist, errorMessage, userData);
                }
                else
                {
                    Log.Error(errorMessage);
                }
            });
        }

        /// <summary>Answers the requests made before this frame; those made meanwhile wait for the next.</summary>
        private void Update()
        {
            for (int count = m_Pending.Count; count > 0; count--)
            {
                m_Pending.Dequeue()();
            }
        }
    }
}

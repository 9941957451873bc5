// Stand-in for UniRx's MainThreadDispatcher and disable trigger: the per-frame runner of UniRx's work.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    // A hidden object whose Update runs the registered jobs; a job added in a frame first runs in
    // the next frame and stays until it returns false.
    internal sealed class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher runner;
        private static readonly List<KeyValuePair<int, Func<bool>>> jobs = new List<KeyValuePair<int, Func<bool>>>();

        public static void Add(Func<bool> job)
        {
            if (runner == null)
            {
                // Gone after Engine.Reset: the old scene's jobs go with it.
                jobs.Clear();
                var go = new GameObject("MainThreadDispatcher");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<MainThreadDispatcher>();
            }
            jobs.Add(new KeyValuePair<int, Func<bool>>(Time.frameCount, job));
        }

        private void Update()
        {
            int frame = Time.frameCount;
            try
            {
                for (int i = 0, n = jobs.Count; i < n; i++)
                {
                    var job = jobs[i];
                    if (job.Value != null && job.Key != frame && !job.Value())
                        jobs[i] = default;
                }
            }
            finally
            {
                jobs.RemoveAll(j => j.Value == null);
            }
        }
    }
}

namespace UniRx.Triggers
{
    // Added to an object watched by TakeUntilDisable; fires when the object is disabled or destroyed.
    internal sealed class ObservableDisableTrigger : MonoBehaviour
    {
        public event Action Disabled;

        private void OnDisable()
        {
            Disabled?.Invoke();
        }

        private void OnDestroy()
        {
            Disabled?.Invoke();
        }
    }
}

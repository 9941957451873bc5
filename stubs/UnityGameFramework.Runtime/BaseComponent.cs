// Stand-in for UnityGameFramework's BaseComponent: resource mode, game speed reset, and the log's output.
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class BaseComponent : GameFrameworkComponent
    {
        [SerializeField]
        private bool m_EditorResourceMode = false;

        public bool EditorResourceMode
        {
            get { return m_EditorResourceMode; }
        }

        public void ResetNormalGameSpeed()
        {
            Time.timeScale = 1f;
        }

        protected override void Awake()
        {
            base.Awake();
            GameFramework.Log.Helper = message => Debug.Log(message);
        }
    }
}

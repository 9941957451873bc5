// Stand-in for UnityGameFramework's VarObject and WWWFormInfo: values carried for the game.
using GameFramework;

namespace UnityGameFramework.Runtime
{
    public sealed class VarObject : Variable
    {
        private readonly object m_Value;

        public VarObject(object value)
        {
            m_Value = value;
        }

        public override object GetValue()
        {
            return m_Value;
        }
    }

    /// <summary>A web request's form data with the caller's own data.</summary>
    internal sealed class WWWFormInfo
    {
        public WWWFormInfo(object userData)
        {
            UserData = userData;
        }

        public object UserData { get; }
    }
}

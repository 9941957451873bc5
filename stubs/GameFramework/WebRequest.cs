// Stand-in for GameFramework's web request events, as the game's UnityGameFramework wrappers read them.
using System;

namespace GameFramework.WebRequest
{
    /// <summary>
    /// GameFramework derives these from GameFrameworkEventArgs, with a Clear, and builds them
    /// through a pooled Create; this stub uses plain constructors over EventArgs.
    /// </summary>
    public sealed class WebRequestStartEventArgs : EventArgs
    {
        public WebRequestStartEventArgs(int serialId, string webRequestUri, object userData)
        {
            SerialId = serialId;
            WebRequestUri = webRequestUri;
            UserData = userData;
        }

        public int SerialId { get; }
        public string WebRequestUri { get; }
        public object UserData { get; }
    }

    public sealed class WebRequestSuccessEventArgs : EventArgs
    {
        private readonly byte[] m_WebResponseBytes;

        public WebRequestSuccessEventArgs(int serialId, string webRequestUri, byte[] webResponseBytes, object userData)
        {
            SerialId = serialId;
            WebRequestUri = webRequestUri;
            m_WebResponseBytes = webResponseBytes;
            UserData = userData;
        }

        public int SerialId { get; }
        public string WebRequestUri { get; }
        public object UserData { get; }

        public byte[] GetWebResponseBytes()
        {
            return m_WebResponseBytes;
        }
    }

    public sealed class WebRequestFailureEventArgs : EventArgs
    {
        public WebRequestFailureEventArgs(int serialId, string webRequestUri, string errorMessage, object userData)
        {
            SerialId = serialId;
            WebRequestUri = webRequestUri;
            ErrorMessage = errorMessage;
            UserData = userData;
        }

        public int SerialId { get; }
        public string WebRequestUri { get; }
        public string ErrorMessage { get; }
        public object UserData { get; }
    }
}

/*
 * Reusable event args for a successful web request, carrying the serial ID, URI, user data and
 * response bytes from the framework's internal success event. Fill copies them in and returns this
 * instance; Clear nulls them, including the byte array, so reuse starts empty. Id returns the
 * static EventId shared by every instance, derived from the type's hash code. Listeners read the
 * body through GetWebResponseBytes.
 */
using GameFramework;
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// 请求二进制流成功事件。
    /// </summary>
    public sealed class WebRequestSuccessEventArgs : GameEventArgs
    {
        /// <summary>
        /// Set only by Fill and reset to null by Clear; it is not a property.
        /// </summary>
        private byte[] m_WebResponseBytes;

        /// <summary>
        /// 初始化请求二进制流成功事件的新实例。
        /// </summary>
        public WebRequestSuccessEventArgs()
        {
        }

        /// <summary>
        /// 获取请求二进制流成功事件编号。
        /// </summary>
        public static readonly int EventId = typeof(WebRequestSuccessEventArgs).GetHashCode();

        /// <summary>
        /// 获取事件编号。
        /// </summary>
        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        /// <summary>
        /// 获取序列编号。
        /// </summary>
        public int SerialId
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取请求二进制流资源的地址。
        /// </summary>
        public string WebRequestUri
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取用户自定义数据。
        /// </summary>
        public object UserData
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取请求的资源返回的二进制流。
        /// </summary>
        /// <returns>请求的资源返回的二进制流。</returns>
        public byte[] GetWebResponseBytes()
        {
            // Returns the stored array itself, so changes to its contents are seen by later
            // readers; null after Clear.
            return m_WebResponseBytes;
        }

        /// <summary>
        /// 清理请求二进制流成功事件。
        /// </summary>
        public override void Clear()
        {
            SerialId = 0;
            WebRequestUri = null;
            m_WebResponseBytes = null;
            UserData = null;
        }

        /// <summary>
        /// 填充请求二进制流成功事件。
        /// </summary>
        /// <param name="e">内部事件。</param>
        /// <returns>填充后的请求二进制流成功事件。</returns>
        public WebRequestSuccessEventArgs Fill(GameFramework.WebRequest.WebRequestSuccessEventArgs e)
        {
            // The inner UserData must be a WWWFormInfo, otherwise the cast or the read of its
            // UserData throws; listeners receive only the wrapped UserData.
            WWWFormInfo webRequestInfo = (WWWFormInfo)e.UserData;
            SerialId = e.SerialId;
            WebRequestUri = e.WebRequestUri;
            m_WebResponseBytes = e.GetWebResponseBytes();
            UserData = webRequestInfo.UserData;

            return this;
        }
    }
}

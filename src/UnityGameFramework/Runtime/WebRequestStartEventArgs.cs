/*
 * Reusable event args for the start of a web request, copying the serial ID, URI and user data
 * from the framework's internal start event. Fill fills them and returns this instance, Clear
 * resets them for reuse, and every instance reports the same static EventId, derived from the
 * type's hash code.
 */
using GameFramework;
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// 请求二进制流开始事件。
    /// </summary>
    public sealed class WebRequestStartEventArgs : GameEventArgs
    {
        /// <summary>
        /// 初始化请求二进制流开始事件的新实例。
        /// </summary>
        public WebRequestStartEventArgs()
        {
        }

        /// <summary>
        /// 获取请求二进制流开始事件编号。
        /// </summary>
        public static readonly int EventId = typeof(WebRequestStartEventArgs).GetHashCode();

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
        /// 获取请求网络资源地址。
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
        /// 清理请求二进制流开始事件。
        /// </summary>
        public override void Clear()
        {
            // Clears all three values so a reused instance carries nothing from its previous
            // request.
            SerialId = 0;
            WebRequestUri = null;
            UserData = null;
        }

        /// <summary>
        /// 填充请求二进制流开始事件。
        /// </summary>
        /// <param name="e">内部事件。</param>
        /// <returns>填充后的请求二进制流开始事件。</returns>
        public WebRequestStartEventArgs Fill(GameFramework.WebRequest.WebRequestStartEventArgs e)
        {
            // Requires the inner UserData to be a WWWFormInfo; any other type fails the cast, null
            // fails when its UserData is read, and only the wrapped UserData is exposed.
            WWWFormInfo webRequestInfo = (WWWFormInfo)e.UserData;
            SerialId = e.SerialId;
            WebRequestUri = e.WebRequestUri;
            UserData = webRequestInfo.UserData;

            return this;
        }
    }
}

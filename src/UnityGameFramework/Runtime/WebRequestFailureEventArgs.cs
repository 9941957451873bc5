/*
 * Reusable event args for a failed web request, carrying the serial ID, URI, error message and
 * user data out of the framework's internal failure event. Fill copies those values from the inner
 * event and returns this instance for chaining; Clear resets them so a reused instance starts
 * empty. Id returns a static EventId taken from the type's hash code, so every instance shares one
 * ID for subscribing and firing.
 */
using GameFramework;
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// 请求二进制流失败事件。
    /// </summary>
    public sealed class WebRequestFailureEventArgs : GameEventArgs
    {
        /// <summary>
        /// 初始化请求二进制流失败事件的新实例。
        /// </summary>
        public WebRequestFailureEventArgs()
        {
        }

        /// <summary>
        /// 获取请求二进制流失败事件编号。
        /// </summary>
        public static readonly int EventId = typeof(WebRequestFailureEventArgs).GetHashCode();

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
        /// 获取错误信息。
        /// </summary>
        public string ErrorMessage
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
        /// 清理请求二进制流失败事件。
        /// </summary>
        public override void Clear()
        {
            // Resets every field to its default so no value from a previous request survives into
            // the next Fill.
            SerialId = 0;
            WebRequestUri = null;
            ErrorMessage = null;
            UserData = null;
        }

        /// <summary>
        /// 填充请求二进制流失败事件。
        /// </summary>
        /// <param name="e">内部事件。</param>
        /// <returns>填充后的请求二进制流失败事件。</returns>
        public WebRequestFailureEventArgs Fill(GameFramework.WebRequest.WebRequestFailureEventArgs e)
        {
            // The inner UserData must be a WWWFormInfo: another type throws InvalidCastException,
            // and null casts to null and then throws NullReferenceException on the next read.
            // Listeners receive the caller's own UserData unwrapped from it.
            WWWFormInfo webRequestInfo = (WWWFormInfo)e.UserData;
            SerialId = e.SerialId;
            WebRequestUri = e.WebRequestUri;
            ErrorMessage = e.ErrorMessage;
            UserData = webRequestInfo.UserData;

            return this;
        }
    }
}

// Stand-in for UnityGameFramework's data table and UI form events, as the game reads them.
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    public sealed class LoadDataTableSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LoadDataTableSuccessEventArgs).GetHashCode();

        /// <summary>
        /// This event carries no duration, unlike the framework's event, which also reports the
        /// load time.
        /// </summary>
        public LoadDataTableSuccessEventArgs(string dataTableName, string dataTableAssetName, object userData)
        {
            DataTableName = dataTableName;
            DataTableAssetName = dataTableAssetName;
            UserData = userData;
        }

        public override int Id => EventId;

        public string DataTableName { get; private set; }
        public string DataTableAssetName { get; private set; }
        public object UserData { get; private set; }

        public override void Clear()
        {
            DataTableName = null;
            DataTableAssetName = null;
            UserData = null;
        }
    }

    public sealed class LoadDataTableFailureEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LoadDataTableFailureEventArgs).GetHashCode();

        public LoadDataTableFailureEventArgs(string dataTableName, string dataTableAssetName, string errorMessage, object userData)
        {
            DataTableName = dataTableName;
            DataTableAssetName = dataTableAssetName;
            ErrorMessage = errorMessage;
            UserData = userData;
        }

        public override int Id => EventId;

        public string DataTableName { get; private set; }
        public string DataTableAssetName { get; private set; }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }

        public override void Clear()
        {
            DataTableName = null;
            DataTableAssetName = null;
            ErrorMessage = null;
            UserData = null;
        }
    }

    public sealed class OpenUIFormSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(OpenUIFormSuccessEventArgs).GetHashCode();

        /// <summary>
        /// This event carries no duration, unlike the framework's event, which also reports how
        /// long the form took to load.
        /// </summary>
        public OpenUIFormSuccessEventArgs(UIForm uiForm, object userData)
        {
            UIForm = uiForm;
            UserData = userData;
        }

        public override int Id => EventId;

        public UIForm UIForm { get; private set; }
        public object UserData { get; private set; }

        public override void Clear()
        {
            UIForm = null;
            UserData = null;
        }
    }

    public sealed class OpenUIFormFailureEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(OpenUIFormFailureEventArgs).GetHashCode();

        public OpenUIFormFailureEventArgs(int serialId, string uiFormAssetName, string errorMessage, object userData)
        {
            SerialId = serialId;
            UIFormAssetName = uiFormAssetName;
            ErrorMessage = errorMessage;
            UserData = userData;
        }

        public override int Id => EventId;

        public int SerialId { get; private set; }
        public string UIFormAssetName { get; private set; }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }

        public override void Clear()
        {
            SerialId = 0;
            UIFormAssetName = null;
            ErrorMessage = null;
            UserData = null;
        }
    }

    public sealed class CloseUIFormCompleteEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(CloseUIFormCompleteEventArgs).GetHashCode();

        public CloseUIFormCompleteEventArgs(int serialId, string uiFormAssetName, object userData)
        {
            SerialId = serialId;
            UIFormAssetName = uiFormAssetName;
            UserData = userData;
        }

        public override int Id => EventId;

        public int SerialId { get; private set; }
        public string UIFormAssetName { get; private set; }
        public object UserData { get; private set; }

        public override void Clear()
        {
            SerialId = 0;
            UIFormAssetName = null;
            UserData = null;
        }
    }
}

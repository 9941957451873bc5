/*
 * Declares the calls the game makes into the device SDK, split into ad, payment and analytics
 * interfaces that ISdkService joins and extends with a debug check and notification switches.
 */
namespace GameSlash
{
    /// <summary>
    /// The device SDK: ads, payments and analytics, plus notifications (implemented by
    /// CustomSdkService).
    /// </summary>
    public interface ISdkService : IAdSdkService, IPaySdkService, IAnalyticsSdkService
    {
        bool isDebugModel();
        void EnableNotification();
        void DisEnableNotification();
    }

    public interface IAdSdkService
    {
        void ShowInterstitialAD();
        void ShowRewardVideo();
        bool IsInterstitialReady();
        bool IsRewardVideoReady();
    }

    public interface IPaySdkService
    {
        void RequestProducts(string[] list, string[] subsList);
        void PayForProduct(string pInfo, bool subs);
        int IsSubProduct(string pid);
        void SubProduct(string pid);
    }

    public interface IAnalyticsSdkService
    {
        void SetUserProperty(string key, string value);
        /// <summary>
        /// Event data goes over as one JSON text rather than as separate parameters.
        /// </summary>
        void SendEvent(string key, string json);
    }
}

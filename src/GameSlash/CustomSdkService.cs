/*
 * Bridges the game's SDK interfaces for ads, payments and analytics to an Android Java activity,
 * forwarding each call as a named Java method call. The constructor fetches the current activity
 * from Unity's player class and keeps it in sdkController. It then registers the given
 * GameObject's name with the Java side as its listener. Most methods do nothing when sdkController
 * is null, and readiness checks then report false. The product list and interstitial completion
 * are pushed back through GameEntry.Sdk rather than returned.
 */
using GameFramework;
using UnityEngine;
using static GameSlash.Logic;
using LitJson;

namespace GameSlash
{
    public class CustomSdkService : ISdkService, IAdSdkService, IPaySdkService ,IAnalyticsSdkService
    {
        /// <summary>
        /// The Java activity that every forwarding call goes through; when it is null, calls
        /// guarded by a null check become no-ops.
        /// </summary>
        AndroidJavaObject sdkController;

        public CustomSdkService( GameObject gameObject)
        {
            Log.Info("初始化SDK............................");
            AndroidJavaClass unityActPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // currentActivity is the static field on UnityPlayer holding the running activity, so
            // every Java method name called later must exist on that activity.
            sdkController = unityActPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            SetListenerGameObject(gameObject.name);
        }

        public void SetListenerGameObject(string gameobject)
        {
            if (sdkController != null)
            {
                sdkController.Call("setListenerObject", gameobject);
            }
        }

        public void ShowInterstitialAD()
        {
            if (sdkController != null)
            {
                sdkController.Call("showAD");
            }
            // Completion is reported straight after the show request, without waiting on the Java
            // side and even when sdkController is null, so listeners of onInterstitialCompleted
            // run within this call.
            GameEntry.Sdk.onInterstitialCompleted();
        }

        public void ShowRewardVideo()
        {
            if (sdkController != null)
            {
                sdkController.Call("showRewardAd");
            }
        }

        public void UseTestServer()
        {
            if (sdkController != null)
            {
                sdkController.Call("useTestServer");
            }
        }

        public void AddTestDevice(string deviceId)
        {
        }

        public bool IsInterstitialReady()
        {
            if (sdkController != null)
            {
                return sdkController.Call<bool>("isRewardInterstitial");
            }
            else
            {
                return false;
            }
        }

        public bool IsRewardVideoReady()
        {
            if (sdkController != null)
            {
                return sdkController.Call<bool>("isRewardVideo");
            }
            else
            {
                return false;
            }
        }

        public void ShowBottomADBannar(string pos)
        {

        }

        public void HiddenBottomADBannar()
        {

        }

        public void ShowNativeADBannar(string pos)
        {

        }

        public void HiddenNativeADBannar()
        {

        }

        public void ShowInGameAD(string param)
        {

        }

        public void HiddenInGameAD()
        {

        }

        public void HideAllADs()
        {

        }

        public string GetPayConfig()
        {
            // This and the subscription calls below use the controller without a null check, so
            // sdkController must be set before they are used.
            string config = sdkController.Call<string>("getPayConfig");
            return config;
        }

        public void RequestProducts(string[] list, string[] subsList)
        {
            // Builds the product list locally from every row of the DRShop data table, which must
            // already be loaded.
            var table = GameEntry.DataTable.GetDataTable<DRShop>();
            var shops = table.GetAllDataRows();
            JsonData arrProductInfo = new JsonData();
            for (int i = 0;i < shops.Length;i++)
            {
                var shop = shops[i];
                var product = new JsonData();
                product["productId"] = shop.WebItemID;
                // Price is sent as text; e.g. a RmbPrice of 6 becomes "6".
                product["price"] = shop.RmbPrice.ToString();
                product["localizedTitle"] = shop.Name;
                arrProductInfo.Add(product);
            }
            // The array is serialized to one JSON string of objects with productId, price and
            // localizedTitle, and handed to onRequestProducts within this call.
            GameEntry.Sdk.onRequestProducts(arrProductInfo.ToJson());
        }

        public void QuerySubsProducts(string[] list)
        {

        }

        public void SupportSubs()
        {
           
        }

        public void PayForProduct(string pInfo, bool subs)
        {

        }

        public int IsSubProduct(string pid)
        {
            return sdkController.Call<int>("isSubProduct", pid);
        }

        public void SubProduct(string pid)
        {
            sdkController.Call("subscript", pid);
        }

        public void ConsumePurchase(string purchaseData, bool subs)
        {

        }

        public void SetUserId(string id)
        {
            if (sdkController != null)
            {
                sdkController.Call("setUser", id);
            }
        }

        public void SetUserProperty(string key, string value)
        {
            if (sdkController != null)
            {
                sdkController.Call("setUserProperty", key, value);
            }
        }

        public void SendEvent(string key, string json)
        {
            if (sdkController != null)
            {
                sdkController.Call("sendEvent", key, json);
            }
        }

        public void SendPurchaseEvent(double price, string currencyCode, string json)
        {

        }

        private string CreateUserId()
        {
            string ret = string.Empty;
            // Prefers a user id already saved under Constant.SaveData.UserId and falls back to
            // Unity's device identifier; nothing is written back here.
            if (Utility.SaveData.instance.KeyExists(Constant.SaveData.UserId))
            {
                ret = Utility.SaveData.instance.Load<string>(Constant.SaveData.UserId);
            }
            else
            {
                ret = SystemInfo.deviceUniqueIdentifier;
            }
            return ret;
        }

        public void EnableNotification()
        {
            if (sdkController != null)
            {
                sdkController.Call("openNotify");
            }
        }

        public void DisEnableNotification()
        {
            if (sdkController != null)
            {
                sdkController.Call("closeNotify");
            }
        }

        public bool isDebugModel()
        {
            if (sdkController != null)
            {
                // Debug mode is decided on the Java side by hasDebugFile; without a controller it
                // is off.
                return sdkController.Call<bool>("hasDebugFile");
            }
            return false;
        }
    }
}

/*
 * A framework component that wraps an ISdkService created in Awake around this GameObject, giving
 * the game ad, analytics, payment, subscription and notification calls. Outgoing analytics calls
 * pack key/value pairs into a dictionary, add progress statistics and send it as one JSON string.
 * Incoming results arrive through the public on… callback methods, which fire GameFramework events
 * for ads, payments and subscriptions, or rebuild shop data and the no-ads state. Only the
 * ad-readiness, ad-show, subscription-query and debug wrappers check for a missing service; the
 * others call it directly, so they need Awake to have run.
 */
using GameFramework;
using GameFramework.Event;
using GameFramework.Resource;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;
using static GameSlash.Logic;
using LitJson;
using System.Linq;

namespace GameSlash
{
    public class SdkComponent : GameFrameworkComponent
    {
        EventComponent mEventComponent;

        /// <summary>
        /// Null until Awake; the guarded wrappers then become no-ops or return false or -1.
        /// </summary>
        ISdkService sdkService = null;

        protected override void Awake()
        {
            base.Awake();

            // Built once per component, before Start and before any wrapper can reach the service.
            sdkService = new CustomSdkService(this.gameObject);
        }

        private void Start()
        {
            mEventComponent = GameEntry.Event;
        }

        public void UseTestServer()
        {
        }

        #region 封装调用

        /// <summary>
        /// 显示插屏广告
        /// </summary>
        public void ShowInterstitialAD()
        {
            if (sdkService != null)
            {
                sdkService.ShowInterstitialAD();
            }
        }

        
        /// <summary>
        /// 显示激励视频广告
        /// </summary>
        public void ShowRewardAD()
        {
            if (sdkService != null)
            {
                sdkService.ShowRewardVideo();
            }
            // Incremented on every call, outside the null check, whether or not a video was
            // actually requested.
            Ad.instance.VideoCounteractInterstitial++;
        }


        /// <summary>
        /// 插屏广告是否准备完成
        /// </summary>
        public bool IsInterstitialReady()
        {
            // A missing service reports not ready, so callers treat an absent SDK like an unloaded
            // ad.
            if (sdkService != null)
            {
                return sdkService.IsInterstitialReady();
            }
            return false;
        }

        /// <summary>
        /// 激励视频是否准备完成
        /// </summary>
        public bool IsRewardVideoReady()
        {
            if (sdkService != null)
            {
                return sdkService.IsRewardVideoReady();
            }
            return false;
        }


        /// <summary>
        /// Returns the service's integer status for the product ID, or -1 when no service exists.
        /// </summary>
        public int IsSubscript(string id)
        {
            if (sdkService != null)
            {
                DateTime dateTimeOld = DateTime.Now;
                int isRes = sdkService.IsSubProduct(id);
                DateTime dateTimeNew = DateTime.Now;
                return isRes;
            }
            return -1;
        }

        public bool IsDebugModel()
        {
            if (sdkService != null)
            {
                return sdkService.isDebugModel();
            }
            return false;
        }
        
        /// <summary>
        /// 设置参数
        /// </summary>
        public void SetUserProperty(string key, string value)
        {
            // No null check here: calling before Awake throws NullReferenceException.
            sdkService.SetUserProperty(key, value);
        }

        /// <summary>
        /// 埋点接口
        /// </summary>
        /// <param name="eventName">点位变量名</param>
        public void SendEvent(string eventName, string key, string value)
        {
            // Each convenience overload builds a fresh dictionary and delegates to the dictionary
            // overload; a repeated key throws ArgumentException from Dictionary.Add before any
            // sending starts.
            var dic = new Dictionary<string, string>();
            dic.Add(key, value);
            SendEvent(eventName, dic);
        }

        public void SendEvent(string eventName, string key, string value, string key1, string value1)
        {
            var dic = new Dictionary<string, string>();
            dic.Add(key, value);
            dic.Add(key1, value1);
            SendEvent(eventName, dic);
        }

        public void SendEvent(string eventName, string key, string value, string key1, string value1, string key2,
            string value2)
        {
            var dic = new Dictionary<string, string>();
            dic.Add(key, value);
            dic.Add(key1, value1);
            dic.Add(key2, value2);
            SendEvent(eventName, dic);
        }

        public void SendEvent(string eventName, string key, string value, string key1, string value1, string key2,
            string value2,
            string key3, string value3)
        {
            var dic = new Dictionary<string, string>();
            dic.Add(key, value);
            dic.Add(key1, value1);
            dic.Add(key2, value2);
            dic.Add(key3, value3);
            SendEvent(eventName, dic);
        }
        
        public void SendEvent(string eventName, string key, string value, string key1, string value1, string key2,
            string value2,
            string key3, string value3,string key4, string value4)
        {
            var dic = new Dictionary<string, string>();
            dic.Add(key, value);
            dic.Add(key1, value1);
            dic.Add(key2, value2);
            dic.Add(key3, value3);
            dic.Add(key4, value4);
            SendEvent(eventName, dic);
        }
        
        public void SendEvent(string eventName, Dictionary<string,string> param)
        {
            try
            {
                // The caller's dictionary is modified in place. Max level uses DefaultIfEmpty(1):
                // level keys 1, 2 and 5 give "5", no levels gives "1". A caller key that already
                // matches one of these names makes Add throw, and the catch below drops the event.
                param.Add("max_level", Logic.Data.Levels.Keys.DefaultIfEmpty(1).Max().ToString());
                // Sums maxStarCount across all stored levels; no levels gives "0".
                param.Add("sum_star", Logic.Data.Levels.Values.ToArray().Sum(level => level.maxStarCount).ToString());
                param.Add("max_stage", GameLevel.CurrBattlePhaseID().ToString());
                param.Add("palyday", GameCommon.StatisticsPlayDay());
                param.Add("playtime", GameCommon.StatisticsPlayTime());
                // LitJson turns the dictionary into one flat JSON object string, which is what the
                // service receives.
                string res = JsonMapper.ToJson(param);
                sdkService.SendEvent(eventName, res);
            }
            catch(Exception e)
            {
                // Any failure while gathering stats or sending is logged as a warning and the
                // event is lost.
                Log.Warning("send log error, game already quit..",e.GetBaseException().StackTrace);
            }
        }
        

        /// <summary>
        /// 支付
        /// </summary>
        public void pay(string id, string name)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();

            dic.Add("productId", id);
            // DateTime.Now.Second is only the second within the minute, 0 to 59, not a full
            // timestamp.
            dic.Add("time", System.DateTime.Now.Second.ToString());
            //productName
            dic.Add("name", name);
            //productGroupIndex
            dic.Add("groupIndex", "0");
            dic.Add("xx", "xxxxxxxxxxxxx");
            sdkService.PayForProduct(JsonMapper.ToJson(dic), false);
        }

        /// <summary>
        /// 订阅
        /// </summary>
        public void subscript(string id)
        {
            sdkService.SubProduct(id);
        }

        #endregion



        #region 核心回调

        /// <summary>
        /// Fires a successful GameADCompleteEvent for the current UI form and ad type; the fourth
        /// argument is false here, while both reward-video callbacks pass true.
        /// </summary>
        public void onInterstitialCompleted()
        {
            Log.Info("---------------------[----][插屏广告]播放成功，类型：{0}---------------------", GameAD.CurrPlayAdType);
            GameEntry.Event.Fire(this, new GameADCompleteEvent(GameAD.UIFormID, true, GameAD.CurrPlayAdType, false,
                false));
        }
        
        public void onRewardVideoReady()
        {
        }

        public void onRewardVideoCompleted()
        {
            Log.Info("---------------------[----][激励广告]播放成功，类型：{0}---------------------", GameAD.CurrPlayAdType);
            GameEntry.Event.Fire(this, new GameADCompleteEvent(GameAD.UIFormID, true, GameAD.CurrPlayAdType, true,
                false));
        }

        /// <summary>
        /// Same event as the reward completion but with the success flag false.
        /// </summary>
        public void onRewardVideoFailed()
        {
            Log.Info("---------------------[----][激励广告]播放失败，类型：{0}---------------------", Ad.instance.Type);
            GameEntry.Event.Fire(this, new GameADCompleteEvent(GameAD.UIFormID, false, GameAD.CurrPlayAdType, true,
                false));
        }

        public void onBannerLoaded()
        {
        }
        
        public void onConfigCompleted()
        {

        }

        /// <summary>
        /// Parses the SDK payload with LitJson and broadcasts a successful Pay event carrying it.
        /// </summary>
        public void onPaySucces(string json)
        {
            var jsonData = JsonMapper.ToObject(json);
            GameEntry.Event.Fire(this, new PayEventArgs(true, PayType.Pay, jsonData));
        }

        public void onPayonPayFailed(string json)
        {
        }

        public void onPayCancel()
        {
        }


        /// <summary>
        /// Expects an object whose inAppProductInfo is an array of items with a string payId;
        /// [{"payId":"a"},{"payId":"b"}] requests ["a","b"] with an empty second array. A non-array
        /// value returns without requesting anything.
        /// </summary>
        public void onConfigData(string json)
        {
            var jsonDic = JsonMapper.ToObject(json);
            var inAppProductInfo = jsonDic["inAppProductInfo"];
            if (!inAppProductInfo.IsArray)
            {
                return;
            }

            var count = inAppProductInfo.Count;
            string[] prooductId = new string[count];
            for (int i = 0; i < count; i++)
            {
                var item = inAppProductInfo[i];
                string payId = (string)item["payId"];
                prooductId[i] = payId;
            }

            sdkService.RequestProducts(prooductId, new string[] { });
        }

        /// <summary>
        /// Rebuilds the shop list: clears it, then adds one ShopData per array element, passing
        /// productId, localizedTitle and price in that order.
        /// </summary>
        public void onRequestProducts(string json)
        {
            Log.Info("--------------------> RequestProducts : {0} <--------------------", json);
            var productsArray = JsonMapper.ToObject(json);
            Shop.ClearShopData();
            var length = productsArray.Count;
            for (int i = 0; i < length; i++)
            {
                var item = productsArray[i];
                string id = (string)item["productId"];
                string price = (string)item["price"];
                string title = (string)item["localizedTitle"];
                Shop.AddShopData(new ShopData(id, title, price));
            }
        }

        public void onQuerySubsProducts(string json)
        {
        }

        public void onQuerySubsProducts()
        {
        }

        public void onOrderUploadedFailed()
        {
        }

        /// <summary>
        /// The cast uses LitJson's implicit string conversion, so the event carries the raw JSON as
        /// a string value, not parsed data; an analytics click_iap event with is_success true
        /// follows.
        /// </summary>
        public void onSubscriptSuccess(string json)
        {
            GameEntry.Event.Fire(this, new PayEventArgs(true, PayType.Sub, (JsonData)json));
            SendEvent("click_iap", "from", "main", "is_success", "true", "iap_type", "ad099");
        }

        /// <summary>
        /// Mirror of the success path, with false in both the event and the analytics value.
        /// </summary>
        public void onSubscriptFailed(string json)
        {
            GameEntry.Event.Fire(this, new PayEventArgs(false, PayType.Sub, (JsonData)json));
            SendEvent("click_iap", "from", "main", "is_success", "false", "iap_type", "ad099");
        }

        public void onQuerySubComplete(string json)
        {
            // "2" turns no-ads off, "0" turns it on, any other value such as "1" leaves Data.NoADs
            // unchanged. The same string is then parsed into QueryNoAdState, so a missing or
            // non-numeric value throws before the user property is updated.
            var jsonDic = JsonMapper.ToObject<JsonData>(json);
            string val = (string)jsonDic["happy.slicego.coins.0.99"];
            if (val == "2")
            {
                Data.NoADs = false;
            }
            else if (val == "0")
            {
                Data.NoADs = true;
            }

            GameCommon.QueryNoAdState = int.Parse(val);
            // Reports the flag to the SDK as the is_noAds property, using bool.ToString, so "True"
            // or "False".
            GameEntry.Sdk.SetUserProperty("is_noAds", Data.NoADs.ToString());
            Log.Info("--------------------> QuerySubComplete:{0} <--------------------", val);
        }

        #endregion


        //推送功能
        public void EnableNotification()
        {
            // Both notification toggles log, then forward to the service without a null check.
            Log.Info("--------------------> EnableNotification <--------------------");
            sdkService.EnableNotification();
        }

        public void DisEnableNotification()
        {
            Log.Info("--------------------> DisEnableNotification <--------------------");
            sdkService.DisEnableNotification();
        }

    }
}

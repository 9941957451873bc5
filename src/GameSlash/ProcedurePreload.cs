/*
 * Loads everything the game needs before the main menu and reports progress while doing so.
 * OnEnter starts loading at once in editor resource mode, or otherwise after resources are
 * initialized. _PreLoadResources then starts the save data load, the data tables, two atlases and
 * the battle level XML. Each registers a false entry in _LoadedResoucrse that its completion
 * handler turns true. OnUpdate counts the true entries to drive the loading bar and, once all are
 * true, fires LoadingToGameEvent; its handler initializes ads, the player and items, then switches
 * to ProcedureMain.
 */
using System.Xml;
using GameFramework;
using GameFramework.DataTable;
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Localization;
using GameFramework.Procedure;
using Game.GameFramework.Extensions.Resource;
using GameFramework.Resource;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityGameFramework.Runtime;
using static GameSlash.Logic;
using UniRx;
using Unit = UniRx.Unit;
using I2.Loc;

namespace GameSlash
{
    public class ProcedurePreload : ProcedureBase
    {
        const string _LanguageKey = "Language.File";
        const string _InitDataKey = "Resource.File";
        const string _XMLResourcesKey = "BattleXML.File";
        
        /// <summary>
        /// Set only after every entry is registered, so OnUpdate never judges completion from a
        /// partial dictionary, and cleared once completion fires so it fires only once.
        /// </summary>
        bool _IsLoading = false;
        /// <summary>
        /// Maps a key such as "DataTable.Levels" or "Atlas.CommonUI" to whether that resource has
        /// finished loading; its size is the total used for progress.
        /// </summary>
        readonly Dictionary<string, bool> _LoadedResoucrse = new Dictionary<string, bool>(10);
        IFsm<IProcedureManager> _owner;
        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);

            // Data table events are subscribed before any table is requested, so no success event
            // is missed.
            _SubEvent();
            
            GameEntry.SetLoadingPercent(0.2f);
            
            _owner = procedureOwner;

            GameEntry.Event.Subscribe(LoadingToGameEvent.EventId, OnChangeToMainState);

            _IsLoading = false;

            // Outside editor resource mode, loading starts only once InitResources calls back.
            if (Application.isEditor && GameEntry.Base.EditorResourceMode)
            {
                _PreLoadResources();
            }
            else
            {
                GameEntry.Resource.InitResources(() =>
                {
                    _PreLoadResources();
                });
            }
        }

        // 正式加载各种资源
        void _PreLoadResources()
        {
            _LoadData();
            _LoadDataTables("Levels");
            _LoadDataTables("Shapes");
            _LoadDataTables("Darts");
            _LoadDataTables("Items");
            _LoadDataTables("Shop");
            _LoadDataTables("Obstacle");
            _LoadDataTables("PhaseUnlock");
            _LoadDataTables("Param");
            _LoadDataTables("Feedback");
            _LoadDataTables("Hints");
            _LoadDataTables("SliceEffect");
            _LoadDataTables("Ads");
            
            _LoadAtlas("CommonUI");
            _LoadAtlas("Scene001");

            _LoadBattleXML("Levels");

            // With 12 tables, 2 atlases, the XML and the save data there are 16 entries, and
            // progress counting starts only from this point.
            _IsLoading = true;
        }

        private void _InitGameSetting()
        {
            // Applies the saved language, notification choice and mute flags to localization, the
            // SDK and sound.
            LocalizationManager.CurrentLanguage = Data.Setting.SelectLanguage;

            if (Data.Setting.isOpenNotification)
            {
                GameEntry.Sdk.EnableNotification();
            }
            else
            {
                GameEntry.Sdk.DisEnableNotification();
            }

            GameEntry.Sound.Mute("Music", Data.Setting.isMuteMusic);
            GameEntry.Sound.Mute("UISound", Data.Setting.isMuteSound);
        }

        // 加载图集
        void _LoadAtlas(string atlasName)
        {
            // Add throws ArgumentException if the same atlas is requested twice, and this key must
            // match the one set in the success callback.
            _LoadedResoucrse.Add(string.Format("Atlas.{0}", atlasName), false);
            GameEntry.Resource.LoadAsset(Utility.Asset.GetAtlasAsset(atlasName), new LoadAssetCallbacks(
                (assetName, asset, duration, userData) =>
                {
                    _LoadedResoucrse[string.Format("Atlas.{0}", atlasName)] = true;
                    GameAtalasResource.Instance.AddAtlas(assetName, (SpriteSheetPack)asset);
                    Log.Info("Load atlas '{0}' OK.", atlasName);
                },

                (assetName, status, errorMessage, userData) =>
                {
                    // On failure only an error is logged and the entry stays false, so the count
                    // never reaches the total and LoadingToGameEvent is not fired.
                    Log.Error("Can not load Atlas '{0}' from '{1}' with error message '{2}'.", atlasName, assetName, errorMessage);
                }
                ));
        }

        void _LoadDataTables(string assetName)
        {
            // The key uses the table name passed in; _EventDataTableLoadSuccess rebuilds it from
            // the reported DataTableName.
            _LoadedResoucrse.Add(string.Format("DataTable.{0}", assetName), false);
            GameEntry.DataTable.LoadDataTable(assetName, this);
        }

        void _LoadBattleXML(string assetName)
        {
            _LoadedResoucrse[_XMLResourcesKey] = false;
            GameEntry.Resource.LoadAsset(Utility.Asset.GetBattleLevelDataAsset(assetName), new LoadAssetCallbacks(
                (fileName, asset, duration, userData) =>
                {
                    GameBattleXmlController bxc = new GameBattleXmlController();
                    TextAsset textAsset = (TextAsset)asset;
                    XmlTextReader xmlTextReader = new XmlTextReader(new StringReader(textAsset.text));
                    // With no resolver, the reader does not fetch external resources referenced by
                    // the XML.
                    xmlTextReader.XmlResolver = null;
                    List<GameBattleXmlData.GameLevelXmlData> xmlData = bxc.ReadAllGameLevelXmlData(xmlTextReader);
                    // The parsed level list is handed to Logic.Common before the entry is marked
                    // loaded.
                    Logic.Common.InitXmlData(xmlData);
                    _LoadedResoucrse[_XMLResourcesKey] = true;
                    Log.Info("Load battle xml '{0}' OK: {1} levels.", assetName, xmlData.Count);
                },
                (fileName, status, errorMessage, userData) =>
                {
                    Log.Error("Can not load xml '{0}' from '{1}' with error message '{2}'.", assetName, fileName, errorMessage);
                }
                ));
        }
        void _LoadData()
        {
            _LoadedResoucrse[_InitDataKey] = false;
            // CreateSafe runs this body when it is subscribed below; ObserveOnMainThread then
            // delivers OnNext on Unity's main thread, where the flag is set.
            Observable.CreateSafe<Unit>(ob =>
            {
                Data.CheckDataUpdate();
                Data.Load();
                // Reads the settings that Data.Load just loaded, so it must stay after that call.
                _InitGameSetting();
                ob.OnNext(Unit.Default);
                return null;
            }).ObserveOnMainThread().Subscribe(_ =>
            {
                _LoadedResoucrse[_InitDataKey] = true;
            });

        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
            
            if (!_IsLoading)
                return;

            var total = _LoadedResoucrse.Count;
            int count = _LoadedResoucrse.Values.ToList().FindAll((b) =>
            {
                return b;
            }).Count;

            // Progress runs from 0.2 to 1.0; e.g. 8 of 16 entries loaded gives 0.2 + 0.8 × 0.5 =
            // 0.6.
            GameEntry.SetLoadingPercent(0.2f + 0.8f * ((float)count / total));
            if (total == count)
            {
                _LoadingComplete();
                _IsLoading = false;
            }
        }

        void _LoadingComplete()
        {
            // Fired with a null sender; this procedure's own OnChangeToMainState handles it.
            GameEntry.Event.Fire(null, new LoadingToGameEvent());
        }

        private void OnChangeToMainState(object sender, GameEventArgs e)
        {
            // These calls happen after every tracked resource has loaded and before the switch to
            // ProcedureMain.
            GameAD.Init();
            Common.InitPlayer();
            Items.InitSaveItemData();
            ChangeState<ProcedureMain>(_owner);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            // Removes all three subscriptions, so later data table loads or LoadingToGameEvent no
            // longer reach this procedure.
            GameEntry.Event.Unsubscribe(LoadingToGameEvent.EventId, OnChangeToMainState);
            _UnSubEvent();
            base.OnLeave(procedureOwner, isShutdown);
        }

        void _SubEvent()
        {
            GameEntry.Event.Subscribe(LoadDataTableSuccessEventArgs.EventId, _EventDataTableLoadSuccess);
            GameEntry.Event.Subscribe(LoadDataTableFailureEventArgs.EventId, _EventDataTableLoadFailed);
        }

        void _UnSubEvent()
        {
            GameEntry.Event.Unsubscribe(LoadDataTableSuccessEventArgs.EventId, _EventDataTableLoadSuccess);
            GameEntry.Event.Unsubscribe(LoadDataTableFailureEventArgs.EventId, _EventDataTableLoadFailed);
        }

        void _EventDataTableLoadFailed(object sender, GameEventArgs e)
        {
            LoadDataTableFailureEventArgs ne = (LoadDataTableFailureEventArgs)e;
            Log.Error("Can not load data table '{0}' from '{1}' with error message '{2}'.", ne.DataTableName, ne.DataTableAssetName, ne.ErrorMessage);
        }

        void _EventDataTableLoadSuccess(object sender, GameEventArgs e)
        {
            LoadDataTableSuccessEventArgs ne = (LoadDataTableSuccessEventArgs)e;
            // If the reported name differs from the one passed to _LoadDataTables, the indexer
            // adds a new true entry and the original entry stays false.
            _LoadedResoucrse[string.Format("DataTable.{0}", ne.DataTableName)] = true;
            Log.Info("Load data table '{0}' OK.", ne.DataTableName);
        }
    }
}

/*
 * Drives the loading screen by starting every asset and data load the game needs and waiting for
 * all of them to finish. OnOpen resets the progress slider, subscribes to data-table events, then
 * starts the loads: game data and settings, twelve data tables, two atlases and the battle level
 * XML. Each load adds its key to _LoadedResoucrse as false before it starts, and its success
 * callback or event sets the key to true. Once _IsLoading is set, OnUpdate counts the true entries
 * each frame, shows that count on the slider, and fires LoadingToGameEvent when every key is true.
 * Failure handlers only log and leave their key false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Game.GameFramework.Extensions.Resource;
using Game.GameFramework.Extensions.UI;

using I2.Loc;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using GameFramework;
using GameFramework.DataTable;
using GameFramework.Event;
using GameFramework.Resource;


namespace GameSlash
{
	public class GameLoadingUIForm : UGuiFormLogic
	{
		private const string _LanguageKey = "Language.File";
		/// <summary>
		/// Progress key for the game data load and settings setup.
		/// </summary>
		private const string _InitDataKey = "Resource.File";
		/// <summary>
		/// Progress key for the battle level XML load.
		/// </summary>
		private const string _XMLResourcesKey = "BattleXML.File";
		private float _BeginTime;
		/// <summary>
		/// Keeps OnUpdate idle until _PreLoadResources has added every key, so a partly built
		/// dictionary can never match its own true count.
		/// </summary>
		private bool _IsLoading;
		public Image[] ImageBackgrounds;
		public Slider SliderProgress;

		/// <summary>
		/// Load key to finished flag; the key count becomes the slider maximum and the count of
		/// true values becomes its value.
		/// </summary>
		private readonly Dictionary<string, bool> _LoadedResoucrse = new Dictionary<string, bool>(10);

		public GameLoadingUIForm()
		{
		}

		protected internal override void OnOpen(object userData)
		{
			base.OnOpen(userData);

			_InitUI();

			// Subscribing before the loads start means no data-table success event can arrive
			// unheard.
			_SubEvent();

			_IsLoading = false;
			if (Application.isEditor && GameEntry.Base.EditorResourceMode)
			{
				_PreLoadResources();
			}
			else
			{
				_PreLoadResources();
			}
		}

		private void _InitUI()
		{
			DoPlay("loading");

			SliderProgress.value = 0;
		}

		protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
		{
			base.OnUpdate(elapseSeconds, realElapseSeconds);

			if (!_IsLoading)
			{
				return;
			}
			// Example: 16 keys (data, 12 tables, 2 atlases, XML) with 10 done sets the slider to
			// 10 of 16.
			int  count = _LoadedResoucrse.Count;

			int  loadedCount = _LoadedResoucrse.Values.ToList().FindAll(_ => _).Count;
			SliderProgress.value = loadedCount;
			if (count == loadedCount)
			{
				_LoadingComplete();
				// Clearing the flag after firing means the completion event goes out only once.
				_IsLoading = false;
			}
		}

		private void _LoadingComplete()
		{
			GameEntry.Event.Fire(null, new LoadingToGameEvent());
		}

		private void _PreLoadResources()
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


			// Set last, after all keys exist; the count here (16) becomes the slider maximum and
			// wholeNumbers moves it one load per step.
			_IsLoading = true;
			_BeginTime = Time.realtimeSinceStartup;
			SliderProgress.maxValue = _LoadedResoucrse.Count;
			SliderProgress.wholeNumbers = true;
		}

		private void _LoadData()
		{
			_LoadedResoucrse[_InitDataKey] = false;

			// ObserveOnMainThread delivers the finished flag on the main thread, where OnUpdate
			// reads the dictionary; TakeUntilDisable drops it if this component is disabled first.
			Observable.CreateSafe<Unit>(ob =>
			{
				// The update check runs before Load, and _InitGameSetting runs after it because it
				// reads Logic.Data.Setting.
				Logic.Data.CheckDataUpdate();

				Logic.Data.Load();
				_InitGameSetting();

				ob.OnNext(Unit.Default);


				return null;
			}).TakeUntilDisable(this).ObserveOnMainThread().Subscribe(_ => { _LoadedResoucrse[_InitDataKey] = true; });
		}

		private void _InitGameSetting()
		{
			// Applies the saved language, notification choice and music and UI sound mute flags to
			// the live systems.
			LocalizationManager.CurrentLanguage = Logic.Data.Setting.SelectLanguage;
			if (Logic.Data.Setting.isOpenNotification)
			{
				GameEntry.Sdk.EnableNotification();
			}
			else
			{
				GameEntry.Sdk.DisEnableNotification();
			}

			GameEntry.Sound.Mute("Music", Logic.Data.Setting.isMuteMusic);
			GameEntry.Sound.Mute("UISound", Logic.Data.Setting.isMuteSound);
		}

		private void _LoadAtlas(string atlasName)
		{
			// Dictionary.Add throws if the same atlas name is requested twice.
			_LoadedResoucrse.Add(string.Format("Atlas.{0}", atlasName), false);

			GameEntry.Resource.LoadAsset(Utility.Asset.GetAtlasAsset(atlasName),
				new LoadAssetCallbacks(
					(assetName, asset, duration, userData) =>
					{
						// The key is rebuilt from the captured atlasName so it matches the one
						// added above.
						_LoadedResoucrse[string.Format("Atlas.{0}", atlasName)] = true;
						GameAtalasResource.Instance.AddAtlas(assetName, (SpriteSheetPack) asset);
					},
					(assetName, status, errorMessage, userData) =>
					{
						Log.Error("Can not load Atlas '{0}' from '{1}' with error message '{2}'.", atlasName, assetName,
							errorMessage);
					}));
		}

		private void _LoadDataTables(string assetName)
		{
			_LoadedResoucrse.Add(string.Format("DataTable.{0}", assetName), false);

			// Passing this as user data; completion comes back through the LoadDataTableSuccess
			// event, whose DataTableName must rebuild the same key.
			GameEntry.DataTable.LoadDataTable(assetName,
				this);
		}

		private void _LoadBattleXML(string assetName)
		{
			_LoadedResoucrse[_XMLResourcesKey] = false;

			GameEntry.Resource.LoadAsset(Utility.Asset.GetBattleLevelDataAsset(assetName),
				new LoadAssetCallbacks((fileName, asset, duration, userData) =>
				{
					var xmlController = new GameBattleXmlController();
					TextAsset textAsset = (TextAsset) asset;
					XmlTextReader reader = new XmlTextReader(new StringReader(textAsset.text));
					// A null resolver stops the reader from fetching external DTDs or entities.
					reader.XmlResolver = null;
					List<GameBattleXmlData.GameLevelXmlData> levelXmlData = xmlController.ReadAllGameLevelXmlData(reader);
					Logic.Common.InitXmlData(levelXmlData);
					// Marked done only after parsing and handing the level data to Logic.Common,
					// so the game never starts with it unset.
					_LoadedResoucrse[_XMLResourcesKey] = true;
				}, (fileName, status, errorMessage, userData) =>
				{
					Log.Error("Can not load xml '{0}' from '{1}' with error message '{2}'.", assetName, fileName,
						errorMessage);
				}));
		}


		protected internal override void OnClose(object userData)
		{
			base.OnClose(userData);

			// Drops the data-table handlers so a closed form no longer writes to its dictionary.
			_UnSubEvent();
		}

		private void _SubEvent()
		{
			GameEntry.Event.Subscribe(LoadDataTableSuccessEventArgs.EventId, _EventDataTableLoadSuccess);
			GameEntry.Event.Subscribe(LoadDataTableFailureEventArgs.EventId, _EventDataTableLoadFailed);
		}

		private void _UnSubEvent()
		{
			GameEntry.Event.Unsubscribe(LoadDataTableSuccessEventArgs.EventId, _EventDataTableLoadSuccess);
			GameEntry.Event.Unsubscribe(LoadDataTableFailureEventArgs.EventId, _EventDataTableLoadFailed);
		}

		private void _EventDataTableLoadFailed(object sender, GameEventArgs e)
		{
			LoadDataTableFailureEventArgs args = (LoadDataTableFailureEventArgs) e;
			Log.Error("Can not load data table '{0}' from '{1}' with error message '{2}'.", args.DataTableName,
				args.DataTableAssetName, args.ErrorMessage);
		}

		private void _EventDataTableLoadSuccess(object sender, GameEventArgs e)
		{
			LoadDataTableSuccessEventArgs args = (LoadDataTableSuccessEventArgs) e;
			// Builds the key with the same "DataTable.{0}" format as _LoadDataTables.
			_LoadedResoucrse[string.Format("DataTable.{0}", args.DataTableName)] = true;
			Log.Info("Load data table '{0}' OK.", args.DataTableName);
		}
	}
}

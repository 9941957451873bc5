/*
 * Runs the loading screen: LoadingUIContext pairs the loading UI name with the loading form
 * format, and LoadingUIForm steps through a small state machine on each frame. Once the open
 * animation has run about 0.7 seconds, the form clears the UI managers. What happens next depends
 * on the LoadingType passed in. A battle load queues every asset the level needs and waits for the
 * preload callbacks. A main or stage load unloads battle assets and fires its event at once.
 * Preload progress drives the slider, and success leads to battle initialisation and scene
 * loading.
 */
using System;
using static GameSlash.Logic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SlashUIFramework;
using static GameSlash.GameData;
using GameFramework.Event;
using Game.GameFramework.Extensions.UI;
using UnityGameFramework.Runtime;
using GameFramework.Localization;

namespace GameSlash
{
    /// <summary>
    /// Carries the load request; for LoadingType.Battle, userData must be a boxed int level ID,
    /// because OnOpen casts it directly, while other types leave it unread here.
    /// </summary>
    public class LoadingParam
    {
        public LoadingType type;
        public System.Object userData;

        public LoadingParam(LoadingType loadType, System.Object userData)
        {
            this.type = loadType;
            this.userData = userData;
        }
    }

    public class LoadingUIContext : UIContext
    {
        public LoadingUIContext() : base(UINameConst.LoadUI, UIFormat.Loading_Form)
        {
        }
    }

    public class LoadingUIForm : UGuiFormLogic
    {
        /// <summary>
        /// The form moves from Animation to Progress on a timer, and from Progress to Complete only
        /// through the preload success callback; Loading_None is the idle end state.
        /// </summary>
        private enum LoadingState
        {
            Loading_None,
            Loading_Animation,
            Loading_Progress,
            Loading_Complete,
        }

        [SerializeField]
        private Slider mProgressSlider;
        [SerializeField]
        private Image[] backgrounds;

        LoadingParam mloadingParam;
        LoadingState loadingState;
        int levelID;

        /// <summary>
        /// Shared battle prefabs, queued as level-common assets on every battle load whatever the
        /// level.
        /// </summary>
        readonly string[] LevelPrefabAsset = {
        "GameInfoManager",
        "Node_Game",
        "MainShape1",
        "P_RemoveShape",
        "P_Electric",
        "P_ElectricPod",
        "P_ClickEdgeEffect",
        "P_DeathDart",
        "P_MoveEffect",
        "P_MoveEffect_Fire",
        "P_DartSplitEffect",
        "P_SlashRay",
        "P_SlashRay_Fire",
        "P_Trail",
        "P_Obstacle",
        "P_ObstacleWithAnchor",
        "P_DropItem",
        "P_Cleavable_Dart",
        "P_SplitDart_Brust",
        "P_Transform",
        "P_GoldNum",
        "P_Track_Normal_Dart",
        "P_Track_Cleavable_Dart",
        "P_Explosion",
        "P_RedFork",
        "P_Reward",
        "P_Frozen"
    };

        readonly string[] LevelBattleItemEffectAsset = {
        "Bomb",
        "Deformation",
        "Hourglass",
        "Power_Blade",
        "Shield",
        "Coin"
    };


        readonly string[] LevelCommonMaterialAsset = new string[]
        {
        "M_Background",
        "M_Shape",
        "M_RemoveShape",
        "M_ShapeInside",
        "M_DotLine",
        "M_RedLine",
        "M_WhiteLine",
        "M_Iron",
        "M_OutIron",
        "M_Electric"
    };


        readonly string[] LevelTutorialAsset = new string[]
        {
        "P_TutorialHand",
        "P_TutorialRedLineHand",
    };

        readonly string[] LevelItemEffects = new string[]{
        "Item_Shield",
        "Item_Hourglass",
        "Item_Shield_Effect",
        "Item_Power_Blade"
    };

        readonly string[] BattleShaders = new string[]{
        "GlowComposite",
        "GlowCmdShader",
        "Blur"
    };


        /// <summary>
        /// Remaining seconds of the intro animation; OnUpdate counts it down and leaves the
        /// Animation state once it reaches 0.3 or below.
        /// </summary>
        float animationTime = 1.0f;

        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            animationTime = 1.0f;
            // userData must be a LoadWindowData wrapping a LoadingParam; any other shape throws an
            // InvalidCastException here.
            LoadWindowData loadingData = (LoadWindowData)userData;
            mloadingParam = (LoadingParam)loadingData.UserData;

            if (mloadingParam.type == LoadingType.Battle)
            {
                // Only battle loads read a level ID and tint the background from that level's
                // phase.
                levelID = (int)mloadingParam.userData;
                SetBackgroundColor();
            }
            MeshCreatorHelper.Init();
            ShapeUtils.Init();
            DoPlay("loading");
            loadingState = LoadingState.Loading_Animation;
        }

        protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            // Covers frames before OnOpen has assigned the parameter.
            if (mloadingParam == null)
            {
                return;
            }
            switch (this.loadingState)
            {
                case LoadingState.Loading_Animation:
                    {
                        // Scaled frame time is subtracted, so starting from 1.0 the state advances
                        // after about 0.7 seconds, roughly 42 frames at 60 fps.
                        this.animationTime = this.animationTime - elapseSeconds;
                        if (this.animationTime > 0.3f)
                        {
                            return;
                        }
                        // The managers and the resource bar are cleared once, just before the
                        // state leaves Animation.
                        CleanManager();
                        this.loadingState = LoadingState.Loading_Progress;
                        break;
                    }
                case LoadingState.Loading_Progress:
                    {
                        // Battle queues assets and starts an asynchronous preload; Main and Stage
                        // release battle assets and fire their event at once, with no Complete
                        // step.
                        if (mloadingParam.type == LoadingType.Battle)
                        {
                            PreloadLevel();
                        }
                        else if (mloadingParam.type == LoadingType.Main)
                        {
                            //回到主菜单时释放加载的资源
                            UnloadAsset();
                            GameEntry.Event.Fire(this, new LoadingToGameEvent());
                        }
                        else if (mloadingParam.type == LoadingType.Stage)
                        {
                            UnloadAsset();
                            GameEntry.Event.Fire(this, new LoadingToStageEvent(Logic.Battle.LevelStaticData.Id));
                        }
                        // Resetting the type turns this case into a no-op on later frames, so the
                        // preload or unload runs only once; a battle load leaves this state only
                        // when LoadingSuccess sets Loading_Complete.
                        mloadingParam.type = LoadingType.None;
                        break;
                    }
                case LoadingState.Loading_Complete:
                    {
                        LoadingComplete();
                        this.loadingState = LoadingState.Loading_None;
                        break;
                    }
            }
        }

        /// <summary>
        /// Hides the background, clears the login, base and battle window stacks, and closes the
        /// resource bar before the scene content changes.
        /// </summary>
        private void CleanManager()
        {
            UIBackgroundController.Instance.HideBackground();
            LoginWindowManager.Instance.Clear();
            BaseWindowMananger.Instance.Clear();
            BattleWindowManager.Instance.Clear();
            ResourceBarManager.Instance.CloseResourceBar();
        }

        /// <summary>
        /// Builds two preload lists and then starts the load: dart prefabs of this level go through
        /// AddCurrentLevelPreloadAsset, and the fixed asset tables plus the level icon go through
        /// AddLevelCommonPreloadAsset, each via the Utility.Asset path helper for its kind.
        /// </summary>
        private void PreloadLevel()
        {
            //获取该关卡的配置列表
            GameBattleXmlData.GameLevelXmlData levelData = Logic.Common.GetLevelXmlData(levelID);
            //加载该关卡飞镖的资源
            for (int i = 0; i < levelData.Darts.Count; ++i)
            {
                // Each dart listed in the level config is looked up in DRDarts by its Id to get
                // the prefab image name.
                GameBattleXmlData.DartXmlData data = levelData.Darts[i];
                DRDarts rowdata = GameEntry.DataTable.GetDataTable<DRDarts>().GetDataRow(data.Id);
                GameBattleResource.BattleResource.AddCurrentLevelPreloadAsset(Utility.Asset.GetBattlePrefabAsset(rowdata.Image));
            }
            //加载共用资源
            DRDarts[] rowDarts = GameEntry.DataTable.GetDataTable<DRDarts>().GetAllDataRows();
            for (int i = 0; i < rowDarts.Length; ++i)
            {
                // Every DRDarts row with a Type above 5 is queued on every battle load, whether or
                // not the level lists it.
                if (rowDarts[i].Type > 5)
                {
                    GameBattleResource.BattleResource.AddCurrentLevelPreloadAsset(Utility.Asset.GetBattlePrefabAsset(rowDarts[i].Image));
                }
            }

            for (int i = 0; i < LevelPrefabAsset.Length; ++i)
            {
                GameBattleResource.BattleResource.AddLevelCommonPreloadAsset(Utility.Asset.GetBattlePrefabAsset(LevelPrefabAsset[i]));
            }

            for (int i = 0; i < LevelBattleItemEffectAsset.Length; ++i)
            {
                GameBattleResource.BattleResource.AddLevelCommonPreloadAsset(Utility.Asset.GetBattleItemEffectsAsset(LevelBattleItemEffectAsset[i]));
            }

            for (int i = 0; i < LevelCommonMaterialAsset.Length; ++i)
            {
                GameBattleResource.BattleResource.AddLevelCommonPreloadAsset(Utility.Asset.GetBattleMaterialAsset(LevelCommonMaterialAsset[i]));
            }

            for (int i = 0; i < LevelTutorialAsset.Length; ++i)
            {
                GameBattleResource.BattleResource.AddLevelCommonPreloadAsset(Utility.Asset.GetBattleTutorialAsset(LevelTutorialAsset[i]));
            }

            for (int i = 0; i < LevelItemEffects.Length; ++i)
            {
                GameBattleResource.BattleResource.AddLevelCommonPreloadAsset(Utility.Asset.GetItemEffectsAsset(LevelItemEffects[i]));
            }

            for (int i = 0; i < BattleShaders.Length; ++i)
            {
                GameBattleResource.BattleResource.AddLevelCommonPreloadAsset(Utility.Asset.GetBattleShaderAsset(BattleShaders[i]));
            }

            DRLevels levelRowData = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelID);
            GameBattleResource.BattleResource.AddLevelCommonPreloadAsset(Utility.Asset.GetBattleDartIcon(levelRowData.icon));

            // The state machine waits in Progress until LoadingSuccess is called.
            GameBattleResource.BattleResource.StartPreLoadAsset(LoadingProgress, LoadingSuccess);
        }

        /// <summary>
        /// Used by the Main and Stage paths: drops all loaded level assets, fills the slider and
        /// exits the battle.
        /// </summary>
        private void UnloadAsset()
        {
            GameBattleResource.BattleResource.UnloadAllLevel();
            mProgressSlider.value = 1;
            Battle.ExitBattle();
        }

        private void LoadingProgress(float progress)
        {
            // The progress value is passed straight to the slider, so its scale must match the
            // slider's range.
            mProgressSlider.value = progress;
        }

        private void LoadingSuccess()
        {
            mProgressSlider.value = 1;
            // The next OnUpdate sees this state and calls LoadingComplete.
            loadingState = LoadingState.Loading_Complete;
        }

        /// <summary>
        /// Initialises the battle for levelID before its scene loads, then announces the transition
        /// with the same ID.
        /// </summary>
        private void LoadingComplete()
        {
            Battle.Init(levelID);
            Battle.LoadBattleScene();
            GameEntry.Event.Fire(this, new LoadingToBattleEvent(levelID));
        }

        /// <summary>
        /// Every background image gets the colour that GameLevelPhase derives from the level's
        /// Phase column.
        /// </summary>
        private void SetBackgroundColor()
        {
            DRLevels levelColorRow = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelID);

            for (int i = 0; i < backgrounds.Length; ++i)
            {
                backgrounds[i].color = GameLevelPhase.GetPhaseBKColor(levelColorRow.Phase);
            }
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
            animationTime = 0.6f;
            // Resets the bar so the next opening starts from empty.
            mProgressSlider.value = 0;
            RewindAnimation();
        }
    }
}

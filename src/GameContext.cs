public partial class GameContext {

    /// <summary>
    /// Finds the one entity that carries CommonSpeedRatio. GetSingleEntity returns null when there
    /// is none and throws when there is more than one, so the Set and Replace methods below keep
    /// the count at one at most.
    /// </summary>
    public GameEntity commonSpeedRatioEntity { get { return GetGroup(GameMatcher.CommonSpeedRatio).GetSingleEntity(); } }
    /// <summary>
    /// float
    /// </summary>
    public CommonSpeedRatioComponent commonSpeedRatio { get { return commonSpeedRatioEntity.commonSpeedRatio; } }
    /// <summary>
    /// Presence is judged by whether the group holds an entity. Read commonSpeedRatio only when
    /// this is true, because it dereferences that entity.
    /// </summary>
    public bool hasCommonSpeedRatio { get { return commonSpeedRatioEntity != null; } }

    /// <summary>
    /// Creates a new entity solely to hold the ratio. It throws if one already exists, which keeps
    /// the group to a single entity.
    /// </summary>
    public GameEntity SetCommonSpeedRatio(float newRatio) {
        if (hasCommonSpeedRatio) {
            throw new Entitas.EntitasException("Could not set CommonSpeedRatio!\n" + this + " already has an entity with CommonSpeedRatioComponent!",
                "You should check if the context already has a commonSpeedRatioEntity before setting it or use context.ReplaceCommonSpeedRatio().");
        }
        var entity = CreateEntity();
        entity.AddCommonSpeedRatio(newRatio);
        return entity;
    }

    /// <summary>
    /// Callers need no has-check: when no entity exists it creates one through SetCommonSpeedRatio,
    /// and otherwise it replaces the value on the existing one. Example: a first call with 1.5
    /// creates the entity, and a later call with 2 updates that same entity.
    /// </summary>
    public void ReplaceCommonSpeedRatio(float newRatio) {
        var entity = commonSpeedRatioEntity;
        if (entity == null) {
            entity = SetCommonSpeedRatio(newRatio);
        } else {
            entity.ReplaceCommonSpeedRatio(newRatio);
        }
    }

    /// <summary>
    /// Destroys the whole holder entity, not just the component, so anything else attached to it is
    /// lost as well. The entity must exist.
    /// </summary>
    public void RemoveCommonSpeedRatio() {
        commonSpeedRatioEntity.Destroy();
    }

    public GameEntity itemPowerBladeEntity { get { return GetGroup(GameMatcher.ItemPowerBlade).GetSingleEntity(); } }
    /// <summary>
    /// Flag form of the single-entity pattern. True creates a fresh entity marked with the flag,
    /// false destroys the existing one, and the comparison makes setting the current value a no-op.
    /// </summary>
    public bool isItemPowerBlade {
        get { return itemPowerBladeEntity != null; }
        set {
            var entity = itemPowerBladeEntity;
            if (value != (entity != null)) {
                if (value) {
                    CreateEntity().isItemPowerBlade = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    /// <summary>
    /// Single holder for the BaseController value, using the same lookup and null rules as
    /// commonSpeedRatioEntity.
    /// </summary>
    public GameEntity mainContrllerEntity { get { return GetGroup(GameMatcher.MainContrller).GetSingleEntity(); } }
    /// <summary>
    /// BaseController
    /// </summary>
    public MainContrllerComponent mainContrller { get { return mainContrllerEntity.mainContrller; } }
    public bool hasMainContrller { get { return mainContrllerEntity != null; } }

    /// <summary>
    /// Throws if a holder already exists; ReplaceMainContrller avoids that by creating or updating
    /// as needed.
    /// </summary>
    public GameEntity SetMainContrller(BaseController newController) {
        if (hasMainContrller) {
            throw new Entitas.EntitasException("Could not set MainContrller!\n" + this + " already has an entity with MainContrllerComponent!",
                "You should check if the context already has a mainContrllerEntity before setting it or use context.ReplaceMainContrller().");
        }
        var entity = CreateEntity();
        entity.AddMainContrller(newController);
        return entity;
    }

    public void ReplaceMainContrller(BaseController newController) {
        var entity = mainContrllerEntity;
        if (entity == null) {
            entity = SetMainContrller(newController);
        } else {
            entity.ReplaceMainContrller(newController);
        }
    }

    public void RemoveMainContrller() {
        mainContrllerEntity.Destroy();
    }

    /// <summary>
    /// Single holder for a value of the nested type RewardStatusComponent.RewardStatus.
    /// </summary>
    public GameEntity rewardStatusEntity { get { return GetGroup(GameMatcher.RewardStatus).GetSingleEntity(); } }
    /// <summary>
    /// RewardStatus
    /// </summary>
    public RewardStatusComponent rewardStatus { get { return rewardStatusEntity.rewardStatus; } }
    public bool hasRewardStatus { get { return rewardStatusEntity != null; } }

    public GameEntity SetRewardStatus(RewardStatusComponent.RewardStatus newStatus) {
        if (hasRewardStatus) {
            throw new Entitas.EntitasException("Could not set RewardStatus!\n" + this + " already has an entity with RewardStatusComponent!",
                "You should check if the context already has a rewardStatusEntity before setting it or use context.ReplaceRewardStatus().");
        }
        var entity = CreateEntity();
        entity.AddRewardStatus(newStatus);
        return entity;
    }

    /// <summary>
    /// Creates the holder when it is missing and replaces the value otherwise, so it is the safe
    /// call whether or not a status was set before.
    /// </summary>
    public void ReplaceRewardStatus(RewardStatusComponent.RewardStatus newStatus) {
        var entity = rewardStatusEntity;
        if (entity == null) {
            entity = SetRewardStatus(newStatus);
        } else {
            entity.ReplaceRewardStatus(newStatus);
        }
    }

    public void RemoveRewardStatus() {
        rewardStatusEntity.Destroy();
    }

    /// <summary>
    /// Single holder for slash data; the status and the first intersection time always travel
    /// together.
    /// </summary>
    public GameEntity slashInfoEntity { get { return GetGroup(GameMatcher.SlashInfo).GetSingleEntity(); } }
    public SlashInfoComponent slashInfo { get { return slashInfoEntity.slashInfo; } }
    public bool hasSlashInfo { get { return slashInfoEntity != null; } }

    public GameEntity SetSlashInfo(SlashStatus newStatus, float newFirstIntersectionTime) {
        if (hasSlashInfo) {
            throw new Entitas.EntitasException("Could not set SlashInfo!\n" + this + " already has an entity with SlashInfoComponent!",
                "You should check if the context already has a slashInfoEntity before setting it or use context.ReplaceSlashInfo().");
        }
        var entity = CreateEntity();
        entity.AddSlashInfo(newStatus, newFirstIntersectionTime);
        return entity;
    }

    /// <summary>
    /// Both values are written in one replacement, so no caller can see one new and one old.
    /// </summary>
    public void ReplaceSlashInfo(SlashStatus newStatus, float newFirstIntersectionTime) {
        var entity = slashInfoEntity;
        if (entity == null) {
            entity = SetSlashInfo(newStatus, newFirstIntersectionTime);
        } else {
            entity.ReplaceSlashInfo(newStatus, newFirstIntersectionTime);
        }
    }

    public void RemoveSlashInfo() {
        slashInfoEntity.Destroy();
    }

    /// <summary>
    /// Single holder for tutorial progress: a level ID, an index and a list of TutorialInfo.
    /// </summary>
    public GameEntity tutorialEntity { get { return GetGroup(GameMatcher.Tutorial).GetSingleEntity(); } }
    /// <summary>
    /// int : new LevelID//int : new TutorialIndex  List: List<TutorialInfo> : new TutorialLists
    /// </summary>
    public TutorialComponent tutorial { get { return tutorialEntity.tutorial; } }
    public bool hasTutorial { get { return tutorialEntity != null; } }

    /// <summary>
    /// Throws if a tutorial holder already exists. All three values are set together on the new
    /// entity.
    /// </summary>
    public GameEntity SetTutorial(int newLevelID, int newTutorialIndex, System.Collections.Generic.List<TutorialInfo> newTutorialLists) {
        if (hasTutorial) {
            throw new Entitas.EntitasException("Could not set Tutorial!\n" + this + " already has an entity with TutorialComponent!",
                "You should check if the context already has a tutorialEntity before setting it or use context.ReplaceTutorial().");
        }
        var entity = CreateEntity();
        entity.AddTutorial(newLevelID, newTutorialIndex, newTutorialLists);
        return entity;
    }

    /// <summary>
    /// Replaces all three values at once. There is no way here to update only the index.
    /// </summary>
    public void ReplaceTutorial(int newLevelID, int newTutorialIndex, System.Collections.Generic.List<TutorialInfo> newTutorialLists) {
        var entity = tutorialEntity;
        if (entity == null) {
            entity = SetTutorial(newLevelID, newTutorialIndex, newTutorialLists);
        } else {
            entity.ReplaceTutorial(newLevelID, newTutorialIndex, newTutorialLists);
        }
    }

    /// <summary>
    /// Destroys the tutorial holder entity. It must exist, and afterwards hasTutorial is false
    /// until the next Set or Replace.
    /// </summary>
    public void RemoveTutorial() {
        tutorialEntity.Destroy();
    }
}

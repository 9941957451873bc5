/// <summary>
/// Maps each Game context component to a fixed integer index and holds two parallel arrays, names
/// and types, ordered by those same indices. GameContext passes TotalComponents and both arrays
/// into its ContextInfo, and the generated accessors use the constants to reach component slots. A
/// constant, its name entry and its type entry must therefore all sit at the same position. Adding
/// or removing a component means shifting every later constant, raising or lowering TotalComponents
/// and editing both arrays in step.
/// </summary>
public static class GameComponentsLookup {

    /// <summary>
    /// Indices run densely from 0 with no gaps, because the context sizes each entity's component
    /// storage from TotalComponents and uses each constant directly as a slot number.
    /// </summary>
    public const int Asset = 0;
    public const int Color = 1;
    public const int CommonSpeedRatio = 2;
    public const int CutInfo = 3;
    public const int CutInfoListener = 4;
    /// <summary>
    /// The name is used exactly as spelled here, and it is a separate slot from ToBamboo at 56. The
    /// string at position 5 of componentNames and the type at position 5 of componentTypes must
    /// carry the same spelling.
    /// </summary>
    public const int DardToBamboo = 5;
    public const int DartColor = 6;
    public const int DartColorListener = 7;
    public const int DartDoom = 8;
    public const int DartDragonChild = 9;
    public const int DartDragon = 10;
    public const int DartEffect = 11;
    public const int DartEffectListener = 12;
    public const int DartFissionChild = 13;
    public const int DartFission = 14;
    public const int DartFissionRecovery = 15;
    public const int DartFrozen = 16;
    public const int DartFrozenListener = 17;
    /// <summary>
    /// The listener entries from 28 to 32 are ordinary slots, counted in TotalComponents like any
    /// data component. Renumbering anything before them shifts them as well.
    /// </summary>
    public const int DartIgnoreObstacle = 18;
    public const int DartInfo = 19;
    public const int DartMove = 20;
    public const int DartSlash = 21;
    public const int Destroyed = 22;
    /// <summary>
    /// Index 33 is the ID component. It is distinct from the context's own creation index, which
    /// the entity keeps apart from its components.
    /// </summary>
    public const int DestroyFrame = 23;
    public const int EffectStatus = 24;
    public const int Electric = 25;
    public const int ElectricPod = 26;
    public const int FaceInfo = 27;
    public const int GameColorListener = 28;
    public const int GameDestroyedListener = 29;
    public const int GameEffectStatusListener = 30;
    public const int GamePositionListener = 31;
    public const int GameTeardownListener = 32;
    public const int ID = 33;
    public const int IgnoreObstruct = 34;
    public const int ItemBonus = 35;
    public const int ItemInfo = 36;
    public const int ItemPowerBlade = 37;
    /// <summary>
    /// The name is used exactly as spelled here. GameContext.mainContrllerEntity reaches this slot
    /// through GameMatcher.MainContrller.
    /// </summary>
    public const int MainContrller = 38;
    public const int MainInfo = 39;
    public const int MainShape = 40;
    public const int ObstacleInfo = 41;
    public const int PathInfo = 42;
    public const int PathMove = 43;
    public const int Position = 44;
    public const int RewardInfo = 45;
    public const int RewardInfoListener = 46;
    public const int RewardStatus = 47;
    public const int Rotate = 48;
    public const int RotateListener = 49;
    public const int ScoreInfo = 50;
    public const int Settings = 51;
    public const int ShapeHurt = 52;
    public const int ShapeInfo = 53;
    public const int SlashInfo = 54;
    public const int Teardown = 55;
    public const int ToBamboo = 56;
    public const int Tutorial = 57;
    public const int TutorialNext = 58;
    public const int TutorialStep = 59;
    public const int Velocity = 60;
    public const int VelocityListener = 61;

    /// <summary>
    /// Equals the number of constants above (0 through 61 gives 62) and the length of each array
    /// below. If these counts disagree, name or type lookups by index no longer line up with the
    /// context's slot count.
    /// </summary>
    public const int TotalComponents = 62;

    /// <summary>
    /// Entry i is the display name for index i. For example, componentNames[Position] is
    /// "Position", at 44. ContextInfo carries these strings for the context, so the order must
    /// match the constants exactly.
    /// </summary>
    public static readonly string[] componentNames = {
        "Asset",
        "Color",
        "CommonSpeedRatio",
        "CutInfo",
        "CutInfoListener",
        "DardToBamboo",
        "DartColor",
        "DartColorListener",
        "DartDoom",
        "DartDragonChild",
        "DartDragon",
        "DartEffect",
        "DartEffectListener",
        "DartFissionChild",
        "DartFission",
        "DartFissionRecovery",
        "DartFrozen",
        "DartFrozenListener",
        "DartIgnoreObstacle",
        "DartInfo",
        "DartMove",
        "DartSlash",
        "Destroyed",
        "DestroyFrame",
        "EffectStatus",
        "Electric",
        "ElectricPod",
        "FaceInfo",
        "GameColorListener",
        "GameDestroyedListener",
        "GameEffectStatusListener",
        "GamePositionListener",
        "GameTeardownListener",
        "ID",
        "IgnoreObstruct",
        "ItemBonus",
        "ItemInfo",
        "ItemPowerBlade",
        "MainContrller",
        "MainInfo",
        "MainShape",
        "ObstacleInfo",
        "PathInfo",
        "PathMove",
        "Position",
        "RewardInfo",
        "RewardInfoListener",
        "RewardStatus",
        "Rotate",
        "RotateListener",
        "ScoreInfo",
        "Settings",
        "ShapeHurt",
        "ShapeInfo",
        "SlashInfo",
        "Teardown",
        "ToBamboo",
        "Tutorial",
        "TutorialNext",
        "TutorialStep",
        "Velocity",
        "VelocityListener"
    };

    /// <summary>
    /// Entry i is the component class for index i, reached through ContextInfo together with the
    /// names. A type placed at the wrong position would pair that class with another component's
    /// index and name.
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(AssetComponent),
        typeof(ColorComponent),
        typeof(CommonSpeedRatioComponent),
        typeof(CutInfoComponent),
        typeof(CutInfoListenerComponent),
        typeof(DardToBambooComponent),
        typeof(DartColorComponent),
        typeof(DartColorListenerComponent),
        typeof(DartDoomComponent),
        typeof(DartDragonChildComponent),
        typeof(DartDragonComponent),
        typeof(DartEffectComponent),
        typeof(DartEffectListenerComponent),
        typeof(DartFissionChildComponent),
        typeof(DartFissionComponent),
        typeof(DartFissionRecoveryComponent),
        typeof(DartFrozenComponent),
        typeof(DartFrozenListenerComponent),
        typeof(DartIgnoreObstacleComponent),
        typeof(DartInfoComponent),
        typeof(DartMoveComponent),
        typeof(DartSlashComponent),
        typeof(DestroyedComponent),
        typeof(DestroyFrameComponent),
        typeof(EffectStatusComponent),
        typeof(ElectricComponent),
        typeof(ElectricPodComponent),
        typeof(FaceInfoComponent),
        typeof(GameColorListenerComponent),
        typeof(GameDestroyedListenerComponent),
        typeof(GameEffectStatusListenerComponent),
        typeof(GamePositionListenerComponent),
        typeof(GameTeardownListenerComponent),
        typeof(IDComponent),
        typeof(IgnoreObstructComponent),
        typeof(ItemBonusComponent),
        typeof(ItemInfoComponent),
        typeof(ItemPowerBladeComponent),
        typeof(MainContrllerComponent),
        typeof(MainInfoComponent),
        typeof(MainShapeComponent),
        typeof(ObstacleInfoComponent),
        typeof(PathInfoComponent),
        typeof(PathMoveComponent),
        typeof(PositionComponent),
        typeof(RewardInfoComponent),
        typeof(RewardInfoListenerComponent),
        typeof(RewardStatusComponent),
        typeof(RotateComponent),
        typeof(RotateListenerComponent),
        typeof(ScoreInfoComponent),
        typeof(SettingsComponent),
        typeof(ShapeHurtComponent),
        typeof(ShapeInfoComponent),
        typeof(SlashInfoComponent),
        typeof(TeardownComponent),
        typeof(ToBambooComponent),
        typeof(TutorialComponent),
        typeof(TutorialNextComponent),
        typeof(TutorialStepComponent),
        typeof(VelocityComponent),
        typeof(VelocityListenerComponent)
    };
}

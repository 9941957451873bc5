/*
 * Builds a battle's starting state from level data in one Initialize call: shared game flags, the
 * trail and game-info entities, obstacles, electric barriers, the main shape, iron and fire edge
 * strips along it, and optional darts and rewards. Every entity meant to be seen gets an Asset,
 * and LoadAssetSystem reacts to that by loading its view. Obstacles and edges keep local vertices
 * in MainShape and world vertices in ShapeInfo.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using GameSlash;
using GameSlash.GameBattleXmlData;
using iSlash;
using UnityEngine;

public class GameInitSystem : IInitializeSystem
{
    private readonly Contexts _contexts;
    private readonly BaseController controller;

    private readonly ITimeService _timeService;
    private readonly IRandomService _randomService;
    private readonly IResourceService _resourceService;
    private readonly ILevelDataService _levelDataService;
    private readonly IGameService _gameService;

    public GameInitSystem(Contexts contexts, BaseController controller)
    {
        _contexts = contexts;
        this.controller = controller;
        _gameService = Services.Singleton.GameService;
        _timeService = Services.Singleton.TimeService;
        _randomService = Services.Singleton.RandomService;
        _resourceService = Services.Singleton.ResourceService;
        _levelDataService = Services.Singleton.LevelDataService;
    }

    public void Initialize()
    {
        // The main controller must be set first, because ItemHandleSystem.Initialize runs after
        // this one in GameSystems and reads it from the context.
        _contexts.game.SetMainContrller(controller);
        _contexts.game.ReplaceCommonSpeedRatio(1f);
        _contexts.game.ReplaceRewardStatus(RewardStatusComponent.RewardStatus.SliceArea);
        RenderEntity trailEntity = _contexts.render.CreateEntity();
        trailEntity.AddPosition(new Vector2(0, 0));
        trailEntity.AddAsset("P_Trail");
        GameInfoEntity gameInfoEntity = _contexts.gameInfo.CreateEntity();
        gameInfoEntity.AddSliceInfo(0, 0);
        gameInfoEntity.AddStateInfo(BattleState.Battle_Init);
        gameInfoEntity.AddAsset("GameInfoManager");
        _contexts.game.SetSlashInfo(SlashStatus.Normal, 0);
        _contexts.input.SetIntersection(new List<IntersectionPoint>(), default);
        GameLevelXmlData levelXmlData = _levelDataService.GetLevelXmlData();
        // Both background arguments get the level's main shape color, while the main shape below
        // is drawn white.
        controller.ChangeBackgroundColor(levelXmlData.levelColorData.BackgroundMainShapeColor, 
            levelXmlData.levelColorData.BackgroundMainShapeColor);
        CreateObstacle(_levelDataService, levelXmlData);
        CreateElectricObs(levelXmlData.Electrics);
        var mainShapePointXmlData = levelXmlData.MainShape;
        CreateMainShape(Color.white, mainShapePointXmlData);
        ShapePoint[] shapePoints = (ShapePoint[]) mainShapePointXmlData.ShapePoints.ToArray().Clone();
        CreateEdgeInfo(shapePoints, mainShapePointXmlData.HurtDelayTime, mainShapePointXmlData.HurtIntervalTime);

        if (levelXmlData.Darts != null)
        {
            CreateDarts(_levelDataService, levelXmlData.Darts);
        }

        if (levelXmlData.Rewards != null)
        {
            CreateRewards(_levelDataService, levelXmlData.Rewards);
        }
        
    }

    /// <summary>
    /// Creates one game entity per reward with the reward prefab, the level position, and the item
    /// ID and radius; a null or empty list creates nothing, and levelDataService is not read.
    /// </summary>
    private void CreateRewards(ILevelDataService levelDataService, List<RewardXMLData> levelDataRewards)
    {
        if (levelDataRewards == null)
            return;
        if (levelDataRewards.Count == 0)
            return;
        for (int i = 0; i < levelDataRewards.Count; i++)
        {
            RewardXMLData rewardXmlData = levelDataRewards[i];

            GameEntity rewardEntity = _contexts.game.CreateEntity();
            rewardEntity.AddAsset(BattleConst.Prefeb_Reward);
            rewardEntity.AddPosition(rewardXmlData.Position);
            rewardEntity.AddRewardInfo(rewardXmlData.itemID,rewardXmlData.Radius);
        }
    }

    /// <summary>
    /// For each electric barrier, creates two pod entities and one line entity that links them by
    /// ID; a null list creates nothing.
    /// </summary>
    private void CreateElectricObs(List<ElectricObstacleXmlData> electrics)
    {
        if (electrics==null)
            return;
        for (int i = 0; i < electrics.Count; i++)
        {
            ElectricObstacleXmlData electric = electrics[i];
            GameEntity head1 = _contexts.game.CreateEntity();
            // The ID is the entity's creationIndex, which the line entity below stores to refer to
            // this pod.
            head1.AddID(head1.creationIndex);
            head1.AddAsset(electric.Head1.AssetName);
            // The pod starts at the point of its path chosen by PathIndex, which must be a valid
            // index into that path.
            head1.AddPosition(electric.PathsHead1[electric.Head1.PathIndex]);
            // The ElectricPod radius is the collision radius PathMoveSystem tests against the main
            // shape, unless IgnoreObstruct is set.
            head1.AddElectricPod(electric.Head1.Radius);
            head1.isIgnoreObstruct = electric.Head1.IgnoreObstruct == 1;
            // PathMove is added only for paths of two or more points, passing PathIndex and the
            // head's Status.
            if (electric.PathsHead1.Length>1)
                head1.AddPathMove(electric.Head1.Speed, electric.PathsHead1.ToList(), electric.Head1.PathIndex, electric.Head1.Status );

            GameEntity head2 = _contexts.game.CreateEntity();
            head2.AddID(head2.creationIndex);
            head2.AddAsset(electric.Head2.AssetName);
            head2.AddPosition(electric.PathsHead2[electric.Head2.PathIndex]);
            head2.AddElectricPod(electric.Head2.Radius);
            head2.isIgnoreObstruct = electric.Head2.IgnoreObstruct == 1;
            if (electric.PathsHead2.Length>1)
                head2.AddPathMove(electric.Head2.Speed, electric.PathsHead2.ToList(), electric.Head2.PathIndex, electric.Head2.Status);

            GameEntity electricLine = _contexts.game.CreateEntity();
            electricLine.AddShapeInfo(new ShapePoint[0], new ShapePoint[0], 0, 0);
            electricLine.AddElectric(head1.iD.ID,head2.iD.ID);
            electricLine.AddMainShape(new ShapePoint[0]);
            electricLine.AddAsset("P_Electric");
        }
    }

    /// <summary>
    /// Creates one rotating obstacle per level obstacle, combining per-instance level data with
    /// table data looked up by Id for rotation speed and anchor.
    /// </summary>
    private void CreateObstacle(ILevelDataService levelDataService, GameLevelXmlData levelData)
    {
        for (int i = 0; i < levelData.Obstacles.Count; i++)
        {
            GameEntity obstacle = _contexts.game.CreateEntity();
            ObstacleXmlData obstacleXmlData = levelData.Obstacles[i];
            obstacle.AddRotate(obstacleXmlData.Angle);

            DRObstacle dRObstacle = levelDataService.GetObstacle(obstacleXmlData.Id);
            // PathInfo makes ShapeRotateSystem pick the obstacle up every frame; the rotation type
            // from the level decides whether it spins.
            obstacle.AddPathInfo(10, dRObstacle.GetFloatParam("RotationSpeed"), obstacleXmlData.type);

            obstacle.AddPosition(obstacleXmlData.Position);
            obstacle.AddSettings(0.2f, 0f, 0f, 0f, 0f, 0f);
            var obstacleShapePoints = obstacleXmlData.ShapePoints.ToArray();
            // MainShape must be added before the loop below, which reads the local vertices back
            // from it.
            obstacle.AddMainShape((ShapePoint[]) obstacleShapePoints.Clone());
            // Area from the local points equals the world area, since rotating and moving a
            // polygon keep its area.
            float originArea = SlashMath.PolyArea(obstacleShapePoints);
            ShapePoint[] pointArray = new ShapePoint[obstacleShapePoints.Length];
            // This is the same rotate-then-offset formula ShapeRotateSystem uses each frame, so
            // the world points are right before the first tick.
            for (int k = 0; k < obstacleShapePoints.Length; k++)
            {
                pointArray[k] = ShapePoint.Rotate( 
                    obstacle.mainShape.OriginVetices[k],
                    obstacle.rotate.Value) + obstacle.position.Position;
            }
            obstacle.AddShapeInfo(pointArray, null, originArea, originArea);
            // Hurt cycling is added only for a positive delay; ShapeHurtSystem then runs it from
            // the current time, starting in Normal.
            if (obstacleXmlData.HurtDelayTime > 0)
            {
                obstacle.AddShapeHurt
                (Services.Singleton.TimeService.CurTime(),
                    obstacleXmlData.HurtDelayTime,
                    obstacleXmlData.HurtIntervalTime, ObstacleStatus.Normal);
            }

            var unbind = obstacleXmlData.UnBind == 0;

            obstacle.AddObstacleInfo(new ObstacleInfo(ObstacleType.Obstacle,unbind));

            // The table's Anchor value picks the prefab: any value other than the string "0" uses
            // the anchored one.
            if (dRObstacle.Anchor != "0")
            {
                obstacle.AddAsset("P_ObstacleWithAnchor");
            }
            else
            {
                obstacle.AddAsset("P_Obstacle");
            }
        }
    }

    /// <summary>
    /// Creates the single MainInfo entity at the origin; PathMoveSystem fetches it as the single
    /// entity of that group in its Initialize.
    /// </summary>
    private void CreateMainShape(Color backgroundMainShapeColor, MainShapePointXmlData mainShapeData)
    {
        ShapePoint[] shapePoints = (ShapePoint[]) mainShapeData.ShapePoints.ToArray().Clone();
        GameEntity mainShape = _contexts.game.CreateEntity();
        // The same array is passed to MainShape and as both arrays of ShapeInfo, and the area as
        // both area values.
        float area = SlashMath.PolyArea(shapePoints);
        mainShape.isMainInfo = true;
        mainShape.AddPosition(new Vector2(0, 0));
        mainShape.AddSettings(0.2f, 0f, 0f, 0f, 0f, 0f);
        mainShape.AddMainShape(shapePoints);
        mainShape.AddColor(backgroundMainShapeColor);
        mainShape.AddShapeInfo(shapePoints, shapePoints, area, area);
        mainShape.AddAsset("MainShape1");
    }

    private void CreateDarts(ILevelDataService levelService, List<DartXmlData> datas)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            GameEntity gameEntity = DartCreatorUtility.CreateStandardDart(datas[i].Id, datas[i]);
            gameEntity.ReplacePosition(datas[i].Position);
        }
    }

    /// <summary>
    /// For each Iron or Fire vertex, builds a thin rectangular obstacle lying along the edge from
    /// that vertex to the next one. Each strip gets local corners in MainShape and rotated world
    /// corners in ShapeInfo, like other obstacles, but no PathInfo, so ShapeRotateSystem leaves it
    /// in place.
    /// </summary>
    private void CreateEdgeInfo(ShapePoint[] pointArray, float hurtDelayTime, float hurtIntervalTime)
    {
        foreach (ShapePoint point in pointArray)
        {
            if (point.type == ShapePointType.Iron ||
                point.type == ShapePointType.Fire)
            {
                var length = pointArray.Length;
                // The point's own index is used to find neighbours, so it must match its position
                // in pointArray; neighbours wrap around, e.g. with 4 points index 0 has last 3,
                // next 1 and next-next 2.
                var nowPointIndex = point.index;
                var lastPointIndex = nowPointIndex - 1;
                if (lastPointIndex < 0)
                {
                    lastPointIndex += length;
                }

                var nextPointIndex = (nowPointIndex + 1) % length;
                var originPointIndex = (nowPointIndex + 2) % length;
                var lastPoint = pointArray[lastPointIndex];
                var nextPoint = pointArray[nextPointIndex];
                var lastOriginPoint = lastPoint.ToVector2();
                var originPoint = pointArray[nowPointIndex].ToVector2();
                var nextOriginPoint = nextPoint.ToVector2();
                var nextNextOriginPoint = pointArray[originPointIndex].ToVector2();

                MeshCreatorSettings meshCreatorSettings =
                    new MeshCreatorSettings(0, 0f, 0f, 0f, 0f, 0f);

                MeshCreatorSettings meshCreatorSettings2 =
                    new MeshCreatorSettings(0.2f, 0, 0, 0, 0, 0);
                float edgeThickness = 0.12f;
                float angle;
                angle = 180f - (SlashMath.AngleBetweenTwoLines(lastOriginPoint, originPoint, nextOriginPoint) * 0.5f);
                float angle2 = SlashMath.AngleBetweenTwoLines(originPoint, nextOriginPoint, nextNextOriginPoint) * 0.5f;

                if (angle < 0)
                {
                    angle = 180 + angle;
                }

                if (angle2 < 0)
                {
                    angle2 = 180 + angle2;
                }

                float angleRad = angle * Mathf.Deg2Rad;
                float angle2Rad = angle2 * Mathf.Deg2Rad;

                float x = nextOriginPoint.x - originPoint.x;
                float y = nextOriginPoint.y - originPoint.y;
                // rotate is the edge direction in degrees, e.g. 0 for (0,0) to (2,0), and
                // magnitude below is the edge length, 2.
                float rotate = Mathf.Atan2(y, x) * 180 / Mathf.PI;

                
                float magnitude = Mathf.Sqrt(x * x + y * y);

                float meshDepth = meshCreatorSettings.upperHeight + meshCreatorSettings.bevelHeight + meshCreatorSettings.baseHeight;
                // The corners form a rectangle centred on the local origin, magnitude long and
                // edgeThickness tall: for length 2 they are (-1,0.06), (1,0.06), (1,-0.06),
                // (-1,-0.06).
                Vector3 v = new Vector3(-magnitude * 0.5f, edgeThickness * 0.5f, meshDepth * 0.5f);
                Vector3[] corners = new Vector3[]
                {
                    v,
                    new Vector3(v.x + magnitude, v.y, v.z),
                    new Vector3(v.x + magnitude, v.y - edgeThickness, v.z),
                    new Vector3(v.x, v.y - edgeThickness, v.z)
                };


                float normalAngle = (rotate + 90f) * Mathf.Deg2Rad;
                // The centre is the edge midpoint moved half the thickness against the left
                // normal, so one long side lies on the edge and the strip sits to its right: for
                // (0,0) to (2,0) the centre is (1,-0.06) and y spans 0 to -0.12.
                Vector2 center = new Vector2((originPoint.x + nextOriginPoint.x) * 0.5f - Mathf.Cos(normalAngle) * edgeThickness * 0.5f, (originPoint.y + nextOriginPoint.y) * 0.5f - Mathf.Sin(normalAngle) * edgeThickness * 0.5f);
                GameEntity edgeEntity = _contexts.game.CreateEntity();
                edgeEntity.AddSettings(0f, 0f, 0f, 0f, 0f, 0f);
                ShapePoint[] pts = new ShapePoint[corners.Length];
                for (int j = 0; j < corners.Length; j++)
                {
                    pts[j] = new ShapePoint(corners[j].x, corners[j].y, ShapePointType.Normal, j);
                }

                ShapePoint[] shapePoints = new ShapePoint[corners.Length];
                for (int j = 0; j < pts.Length; j++)
                {
                    // World corners rotate the local rectangle by the edge direction and move it
                    // to the centre, matching the Position and Rotate stored below.
                    shapePoints[j] =
                        ShapePoint.Rotate(pts[j], rotate) + center;
                }
                float area = SlashMath.PolyArea(pts);
                edgeEntity.AddMainShape(pts);
                edgeEntity.AddShapeInfo(shapePoints, null, area, area);
                edgeEntity.AddPosition(center);
                edgeEntity.AddRotate(rotate);
                edgeEntity.AddObstacleInfo(new ObstacleInfo(ObstacleType.IronEdge, true));
                // Only Fire edges cycle hurt, and a delay of 0 also counts here; Iron edges get no
                // ShapeHurt.
                if (hurtDelayTime >= 0 && point.type == ShapePointType.Fire)
                {
                    edgeEntity.AddShapeHurt(_timeService.CurTime(), hurtDelayTime, hurtIntervalTime, ObstacleStatus.Normal);
                }
                edgeEntity.AddAsset("P_Obstacle");
            }
        }
    }
}

/*
 * Turns the pointer's path across the main shape into cuts, once per frame while the slash status
 * is Slashing. Execute moves the trail, then CheckIntersection adds this frame's edge crossings to
 * the crossing list held on the input context's intersection entity. CheckSlice then takes
 * consecutive crossings as a cut line and runs it past darts, obstacles, the tutorial and area
 * limits; a cut that passes writes the new shape, cut info and tips onto the main and game-info
 * entities. The Handle methods then act on rewards, obstacles, electric links and darts in the
 * piece passed as the second array. CheckSliceCancel runs every frame and drops the crossings once
 * the pointer leaves the shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using GameFramework;
using iSlash;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;
using Scheduler = UniRx.Scheduler;

public class CheckIntersectionSystem : IInitializeSystem, IExecuteSystem {
    private readonly Contexts _contexts;
    private readonly IInputService _service;
    /// <summary>
    /// Crossings of the segment from the last to the current pointer position, refilled on every
    /// frame the pointer moves and emptied again once copied into the crossing list.
    /// </summary>
    private List<IntersectionPoint> _tempList;
    /// <summary>
    /// Crossings of the segment from the previous frame's last crossing to the current position,
    /// used only while such a crossing is pending.
    /// </summary>
    private List<IntersectionPoint> _tempInnerList;
    private readonly ITimeService _timeService;
    private readonly IGameService _gameService;

    /// <summary>
    /// Unfrozen, slashable darts whose shrunken circle the current cut line touches; filled in
    /// CheckSlice and consumed by HandleSlashDart.
    /// </summary>
    private List<GameEntity> _tmpSliceDart;
    /// <summary>
    /// Rewards whose circle the cut line touches; HandleSlashReward collects these even when they
    /// lie outside the cut-away piece.
    /// </summary>
    private List<GameEntity> _tmpSliceReward;
    private GameInfoEntity _gameInfo;
    private IGroup<GameEntity> _tutorialEntity;
    private IGroup<GameEntity> _darts;
    private IGroup<GameEntity> _rewards;
    private IGroup<GameEntity> _electrics;
    private IGroup<GameEntity> _obstacles;
    /// <summary>
    /// Input-context singleton whose intersection component holds the crossing list (IntList) and
    /// the last crossing (LastPoint) across frames; a LastPoint at (0,0) counts as no pending
    /// crossing.
    /// </summary>
    private InputEntity _cross;
    private RenderEntity _trail;
    /// <summary>
    /// Main shape entity, looked up again in each Execute because the matching entity can change
    /// between frames.
    /// </summary>
    private GameEntity _main;
    
    
    //每个刀光的首次划过时间
    private float _firstIntervalTime;
    /// <summary>
    /// Read for Status in Execute and CheckSliceCancel.
    /// </summary>
    private SlashInfoComponent slashInfoComponent;

    //基础的切割力度
    public float minSlicePower = 0.2f;

    //100的速度将获得完整力度
    public float slicePowerUnitSpeed = 100f;

    /// <summary>
    /// The sound service is taken but not stored.
    /// </summary>
    public CheckIntersectionSystem(Contexts contexts, IInputService inputService, ISoundService soundService, ITimeService timeService)
    {
        _contexts = contexts;
        _service = inputService;
        _timeService = timeService;
        // Read from the service locator here, so Services.Singleton.Initialize must have run
        // before this system is built.
        _gameService = Services.Singleton.GameService;
        _tempList = new List<IntersectionPoint>(5);
        _tempInnerList = new List<IntersectionPoint>(10);
        _tmpSliceDart = new List<GameEntity>(10);
        _tmpSliceReward = new List<GameEntity>(1);
    }

    /// <summary>
    /// Caches singletons and groups; Entitas groups stay current as entities gain or lose the
    /// matched components, so only _main is looked up again per frame.
    /// </summary>
    public void Initialize() {
        _gameInfo = _contexts.gameInfo.GetGroup(GameInfoMatcher.SliceInfo).GetSingleEntity();
        _cross = _contexts.input.intersectionEntity;
        _main = _contexts.game.GetGroup(GameMatcher.MainInfo).GetSingleEntity();
        _trail = _contexts.render.GetGroup(RenderMatcher.Position).GetSingleEntity();
        _darts = _contexts.game.GetGroup(GameMatcher.DartInfo);
        _rewards = _contexts.game.GetGroup(GameMatcher.RewardInfo);
        _electrics = _contexts.game.GetGroup(GameMatcher.Electric);
        _tutorialEntity = _contexts.game.GetGroup(GameMatcher.Tutorial);
        _obstacles = _contexts.game.GetGroup(GameMatcher.ObstacleInfo);
        slashInfoComponent = _contexts.game.slashInfo;
    }

    public void Execute() {
        _main = _contexts.game.GetGroup(GameMatcher.MainInfo).GetSingleEntity();
        if (slashInfoComponent.Status == SlashStatus.Slashing)
        {
            // Start each slashing frame with an empty crossing buffer, even when CheckIntersection
            // returns early.
            _tempList.Clear();
            MoveTrail();
            CheckIntersection();
            CheckSlice();   
        }
        CheckSliceCancel();
    }

    private void CheckSliceCancel()
    {
        if (slashInfoComponent.Status == SlashStatus.Slashing)
        {
            // Pointer outside the shape: forget all crossings and reset LastPoint to the zero
            // sentinel, so re-entering starts a new stroke and CheckIntersection can restamp the
            // start time.
            if (!iSlash.SlashMath.PointInPolygon(_service.CurPos, _main.shapeInfo.shapes))
            {
                _cross.intersection.IntList.Clear();
                _cross.intersection.LastPoint = IntersectionPoint.zero;
            } 
        }
        
    }

    private void MoveTrail() {
        // The threshold is a squared distance: 0.1 means the trail only moves once the pointer is
        // more than about 0.32 units away, so tiny jitters do not replace the component.
        if ((_trail.position.Position - _service.CurPos).sqrMagnitude > 0.1) {
            _trail.ReplacePosition(_service.CurPos);
        }
    }

    private void CheckIntersection() {
        // No movement since the last sample: the list from the previous frame stays in place and
        // CheckSlice examines it again.
        if (_service.LastPos.x - _service.CurPos.x == 0 && _service.LastPos.y - _service.CurPos.y == 0) {
            return;
        }
        // The list is rebuilt on every moving frame; earlier crossings survive only through
        // LastPoint, which is re-added below.
        _cross.intersection.IntList.Clear();
        ShapeUtils.GetIntersections(_main.shapeInfo.shapes, _service.LastPos, _service.CurPos, ref _tempList);
        int listCount = _tempList.Count;
        // A crossing from an earlier frame is pending, so crossings on the straight segment from
        // it to the current position are collected as well.
        if (_cross.intersection.LastPoint.x != 0 || _cross.intersection.LastPoint.y != 0) {
            ShapeUtils.GetIntersections(_main.shapeInfo.shapes, new Vector2(_cross.intersection.LastPoint.x, _cross.intersection.LastPoint.y), _service.CurPos, ref _tempInnerList);
            int tempInListCount = _tempInnerList.Count;
            if (tempInListCount > 0) {
                IntersectionPoint lastIntersectionPoint = (listCount <= 0) ? IntersectionPoint.zero : _tempList[listCount - 1];
                for (int i = 0; i < tempInListCount; i++) {
                    IntersectionPoint point = _tempInnerList[i];
                    // Skip points on the same edge as LastPoint or as this frame's last crossing,
                    // and any point whose x or y coordinate is zero.
                    if (point.index == _cross.intersection.LastPoint.index || lastIntersectionPoint.index == point.index || point.x == 0 || point.y == 0) {
                        continue;
                    }
                   
                    _cross.intersection.IntList.Add(point);
                }
                _tempInnerList.Clear();
            }
            // The pending crossing goes after the inner points and before this frame's crossings,
            // so it pairs with the next crossing in CheckSlice. Example: LastPoint A, no inner
            // points and frame crossing B give [A, B], one candidate cut A–B.
            _cross.intersection.IntList.Add(_cross.intersection.LastPoint);
        } else if (_tempList.Count == 1) {
            // First crossing of a fresh stroke: this entry time is the start for both slashTime
            // and SlicePower.
            _firstIntervalTime = _timeService.RealtimeSinceStartup();
        }
        if (_tempList.Count > 0) {
            foreach (IntersectionPoint iPoint in _tempList) {
                _cross.intersection.IntList.Add(iPoint);

            }
            _tempList.Clear();
        }
        if (_cross.intersection.IntList.Count > 0) {
            // The newest crossing becomes the pending point for the next frame.
            _cross.intersection.LastPoint = _cross.intersection.IntList[_cross.intersection.IntList.Count - 1];
        }
    }

    /// <summary>
    /// Tries each pair of consecutive crossings as a cut line; any failed check returns at once,
    /// and the first cut that passes also returns, so at most one cut is applied per frame.
    /// </summary>
    private void CheckSlice() {
        List<IntersectionPoint> intersections = _cross.intersection.IntList;
        
        for (int i = 0; i < intersections.Count - 1; i++) {
            // The midpoint must lie inside the shape, so a pair whose connecting line runs outside
            // it, such as across a concave notch, stops the whole check.
            Vector2 centerPoint = new Vector2((intersections[i].x + intersections[i + 1].x) / 2.0f, (intersections[i].y + intersections[i + 1].y) / 2.0f);
            
            if(!SlashMath.PointInPolygon(centerPoint,_main.shapeInfo.shapes))
            {
                return;
            }
            
            ShapePoint[] removeShapesPoints, remainShapesPoints;
            bool boarderSlice = false;
            bool canSlice = false;
            // Splits the current shape along the pair into two point arrays; the boolean output is
            // passed on to DoesAllowCut and the cut info.
            if (!ShapeUtils.CanPolySlice(intersections[i], intersections[i + 1],_main.shapeInfo.shapes, out removeShapesPoints, out remainShapesPoints,out boarderSlice))
            {
                return;
            }

           

            Vector2 r = new Vector2(intersections[i].x, intersections[i].y);
            Vector2 l = new Vector2(intersections[i + 1].x, intersections[i + 1].y);

            //是否有飞镖在上面
            Vector2 tmpPoint;
            var leftHit = false;
            var rightHit = false;
            _tmpSliceDart.Clear();

            // Sorts each unfrozen dart: if slashable and touching the line within 70% of its
            // radius it is cut; otherwise it marks its side, with inside the first array setting
            // leftHit and anywhere else setting rightHit.
            foreach (GameEntity gameEntity in _darts.GetEntities()) {
                if (gameEntity.isDartFrozen)
                {
                    continue;
                }
                //切到飞镖
                if (gameEntity.dartSlash.CanSlash &&
                    SlashMath.CircleCollidesSegment(gameEntity.position.Position,
                        gameEntity.dartInfo.Radius * 0.7f, r, l, out tmpPoint)) {
                    _tmpSliceDart.Add(gameEntity);
                } else if(SlashMath.PointInPolygon(gameEntity.position.Position,removeShapesPoints))
                {
                    leftHit = true;
                    canSlice = true;
                }
                else {
                    rightHit = true;
                }
            }

             

            _tmpSliceReward.Clear();

            // Rewards touching the line at full radius are collected, however the pieces end up.
            foreach (GameEntity gameEntity in _rewards.GetEntities()) {
                if (SlashMath.CircleCollidesSegment(gameEntity.position.Position,
                    gameEntity.rewardInfo.Radius, r, l, out tmpPoint)) {
                    _tmpSliceReward.Add(gameEntity);
                }
            }

            // Without the power blade, any obstacle other than the main shape or electric ones
            // that the cut line meets cancels the cut.
            if (!_contexts.game.isItemPowerBlade) {
                tmpIntersection.Clear();
                foreach (GameEntity gameEntity in _obstacles.GetEntities()) {
                    if (gameEntity.isMainInfo || gameEntity.hasElectric) {
                        continue;
                    }

                    if (ShapeUtils.IsIntersected(gameEntity.shapeInfo.shapes, r, l)) {
                        return;
                    }
                }
            }
            // Darts on both sides refuse the cut with the fail sound and a warning line tip along
            // r–l.
            if (rightHit && leftHit)
            {
                Services.Singleton.SoundService.PlaySound(BattleConst.Sound_Effect_Battle_SliceUnsuccess);
                _gameInfo.ReplaceGameTips(new TipsInfo(r,l, TipsType.Waringline));
                return;
            }
            if (!ShapeUtils.IsValidPolygon(removeShapesPoints)
                || !ShapeUtils.IsValidPolygon(remainShapesPoints)) {
                return;
            }
            // No darts: the larger piece is treated as the dart side. Example: first array area 30
            // and second 70 give canSlice false, so rightHit is set and the swap below puts the 70
            // piece first.
            if (!leftHit && !rightHit)
            {
                canSlice = SlashMath.PolyArea(remainShapesPoints) <= SlashMath.PolyArea(removeShapesPoints);
                rightHit = !canSlice;
                leftHit = canSlice;
            }
            if (!ShapeUtils.DoesAllowCut(_main,r,l,leftHit,boarderSlice))
            {
                return;
            }
            // After this swap the first array is the side holding darts, or the larger piece, and
            // is passed first to ReplaceShapeInfo; the second array is what the Handle methods
            // receive as the cut-away region.
            if (rightHit && !leftHit) {
                SlashMath.SwapArray(ref removeShapesPoints,ref remainShapesPoints);
            }
            Rect bounds = SlashMath.GetBound(remainShapesPoints);
   
            // Limits on the first piece: it may not exceed the current whole area and must be at
            // least 3% of the original area, so with originArea 1000 anything under 30 is refused.
            float area = SlashMath.PolyArea(removeShapesPoints);
            if (area > SlashMath.PolyArea(_main.shapeInfo.shapes) ||
                area < _main.shapeInfo.originArea * 0.03) {
                return;
            }

            // While a tutorial entity exists, only cuts matching the tutorial's line are accepted,
            // and an accepted one sends the SLASH tutorial event.
            if (_tutorialEntity.GetSingleEntity() != null)
            {
                if (IsCorrectSlice(r, l))
                {
                    Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.SLASH);
                }
                else
                {
                    return;
                }
            }
            if (_contexts.game.isItemPowerBlade) {
                Contexts.sharedInstance.gameInfo.CreateEntity().AddVibrate(VibreateTime.LightVibrateTime,
                    Impact.Medium);
            }

            // Time from the stroke's first entry into the shape to this cut.
            float slashTime = _timeService.RealtimeSinceStartup() - _firstIntervalTime;
            _main.ReplaceCutInfo(removeShapesPoints, remainShapesPoints, r, l, leftHit,boarderSlice,slashTime, SlicePower());
            _main.ReplaceShapeInfo(removeShapesPoints, remainShapesPoints, _main.shapeInfo.originArea, area);
            _gameInfo.ReplaceSliceInfo(SlashMath.PolyArea(removeShapesPoints), 0);
            _gameInfo.ReplaceGameTips(_contexts.game.isItemPowerBlade? new TipsInfo(r,l,TipsType.SlashRay_Power):new TipsInfo(r,l,TipsType.SlashRay));
            
            // Every outcome handler gets the second array, the piece treated as cut away.
            HandleBonus(r, l, remainShapesPoints);
            HandleObstacles(r, l, remainShapesPoints);
            HandleSlashDart(r, l, remainShapesPoints);
            HandleSlashReward(r, l, remainShapesPoints);
            return;
        }
    }

    //根据刀光的速度，返回结果在0~1之间
    private float SlicePower() {
        // Speed is the straight distance between the first and last listed crossings divided by
        // the time since the stroke entered; the list must be non-empty, which every shown caller
        // ensures after a cut. With defaults 0.2 and 100: 20 units in 0.5 s is speed 40, so power
        // 0.2 + 0.4 × 0.8 = 0.52; speed 100 or more gives 1, and zero elapsed time uses speed 1,
        // giving 0.208.
        float timeDelta = _timeService.RealtimeSinceStartup() - _firstIntervalTime;
        List<IntersectionPoint> intersections = _cross.intersection.IntList;
        float speed = timeDelta == 0 ? 1 : Vector2.Distance(intersections[0].ToVector2(), intersections.Last().ToVector2()) / timeDelta;

        return minSlicePower + Mathf.Clamp(speed / slicePowerUnitSpeed, 0, 1) * (1 - minSlicePower);
    }
    
    /// <summary>
    /// Every reward touched by the line or lying inside the cut-away piece becomes a bonus and is
    /// marked destroyed.
    /// </summary>
    private void HandleSlashReward(Vector2 point1T, Vector2 point2T, ShapePoint[] removeShapes) {
        foreach (GameEntity gameEntity in _rewards.GetEntities()) {
            if (_tmpSliceReward.Contains(gameEntity) || SlashMath.PointInPolygon(gameEntity.position.Position, removeShapes)) {
                int id = _gameService.CreateBonus(gameEntity.rewardInfo.ItemID);
                if (!gameEntity.hasDestroyed) {
                    gameEntity.AddDestroyed(DestroyType.BombDestroy);
                }
                //放入背包中了，不需要再做什么了
                if (id == -1) {
                    continue;
                }

                // Power and position are captured now, because the crossing list and start time
                // may change before the delayed callback runs.
                float slicePower = SlicePower();
                Vector2 itemInitPosition = gameEntity.position.Position;
                // Fires once after 600 ms on the main thread using unscaled time, so a slowed or
                // paused time scale does not hold back the drop.
                Observable.Interval(TimeSpan.FromMilliseconds(600), Scheduler.MainThreadIgnoreTimeScale)
                    .Take(1)
                    .Subscribe(_ => { ShowRewardEntity(id, point1T, point2T, removeShapes, itemInitPosition, slicePower); });
            }
        }
    }

    private void ShowRewardEntity(int itemID, Vector2 point1T, Vector2 point2T, ShapePoint[] removeShapes, Vector2 initPosition)
    {
        ShowRewardEntity(itemID, point1T, point2T, removeShapes, BattleConst.Vector2Const, SlicePower());
    }
    private void ShowRewardEntity(int itemID, Vector2 point1T, Vector2 point2T, ShapePoint[] removeShapes) {
        ShowRewardEntity(itemID, point1T, point2T, removeShapes, BattleConst.Vector2Const);
    }

    /// <summary>
    /// Spawns a drop entity carrying the bonus item, the cut line, the cut-away piece, the start
    /// position and the power.
    /// </summary>
    private void ShowRewardEntity(int itemID, Vector2 point1T, Vector2 point2T, ShapePoint[] removeShapes, Vector2 initPosition, float slicePower) {
        GameEntity droppedEntity = _contexts.game.CreateEntity();
        droppedEntity.AddAsset("P_DropItem");
        droppedEntity.AddItemBonus(itemID, slicePower, point1T, point2T, removeShapes, initPosition);
    }
    
    private void HandleBonus(Vector2 point1T, Vector2 point2T, ShapePoint[] removeShapes) {
        
    }

    /// <summary>
    /// Cut darts get cut info with only the line (no shapes, zero time and power) and are
    /// destroyed; frozen darts, which CheckSlice skips, are destroyed here only when they sit
    /// inside the cut-away piece.
    /// </summary>
    private void HandleSlashDart(Vector2 point1T, Vector2 point2T, ShapePoint[] removeShapes) {
        foreach (GameEntity gameEntity in _tmpSliceDart) {
            gameEntity.ReplaceCutInfo(null, null, point1T, point2T, false,false,0,0);
            gameEntity.AddDestroyed(DestroyType.NormalDestroy);
        }

        foreach (GameEntity gameEntity in _darts.GetEntities())
        {
            if (gameEntity.isDartFrozen)
            {
                if (SlashMath.PointInPolygon(gameEntity.position.Position, removeShapes))
                {
                    gameEntity.AddDestroyed(DestroyType.NormalDestroy);
                }
            }
        }
    }

    /// <summary>
    /// Only HAND tutorials with a tolerance parameter are checked; both endpoints must each be
    /// within tolerance of the tutorial's from and to points, in either order.
    /// </summary>
    public bool IsCorrectSlice(Vector2 slicePoint1, Vector2 slicePoint2)
    {
        TutorialInfo tutorialInfo = _contexts.game.tutorial.GetInfo();

        //只用到了滑动类型的新手引导，其余情况下都会返回正确
        if (tutorialInfo.type != TutorialType.HAND)
        {
            return true;
        }
        if (!tutorialInfo.HasParam("tolerance"))
        {
            return true;
        }
        Vector2 fromPoint = new Vector2(tutorialInfo.GetFloatParam("fromX"),tutorialInfo.GetFloatParam("fromY"));
        Vector2 toPoint = new Vector2(tutorialInfo.GetFloatParam("toX"), tutorialInfo.GetFloatParam("toY"));
        float tolerance = tutorialInfo.GetFloatParam("tolerance");
        return (SlashMath.IsTwoPointNearest(slicePoint1, fromPoint, tolerance) &&
                SlashMath.IsTwoPointNearest(slicePoint2, toPoint, tolerance)) ||
               (SlashMath.IsTwoPointNearest(slicePoint1, toPoint, tolerance) &&
                SlashMath.IsTwoPointNearest(slicePoint2, fromPoint, tolerance));
    }

    /// <summary>
    /// Scratch list shared by HandleBindObstacle and cleared before each use; CheckSlice also
    /// clears it.
    /// </summary>
    List<IntersectionPoint> tmpIntersection = new List<IntersectionPoint>();

    //处理可击破的障碍物
    private void HandleBindObstacle(Vector2 from, Vector2 to, GameEntity obstacle, ShapePoint[] removePoints)
    {
        // Crossings of the extended cut line with this obstacle; at least two are needed to split
        // it, and only the first two are used.
        tmpIntersection.Clear();
        ShapeUtils.GetIntersections(obstacle.shapeInfo.shapes,from,to,ref tmpIntersection);
        var sliced = false;
        if (tmpIntersection.Count > 1)
        {
            ShapePoint[] removePolygon = null;
            ShapePoint[] remainPolygon = null;
            var boardSlice = false;
            var left = true;
            sliced = ShapeUtils.CanPolySlice(tmpIntersection[0], tmpIntersection[1],obstacle.shapeInfo.shapes, out removePolygon, out remainPolygon, out boardSlice);

            if (sliced)
            {
                //保证removePolygon一定在区域内部，最终删除的是内部区域
                if (!SlashMath.PointInPolygon(SlashMath.GetShapeCenter(removePolygon), _main.shapeInfo.shapes))
                {
                    SlashMath.SwapArray(ref removePolygon,ref remainPolygon);
                    left = false;
                }

                // An inside piece under 10% of the obstacle's original area destroys the whole
                // obstacle, for example anything below 5 when originArea is 50.
                if (SlashMath.PolyArea(removePolygon) < 0.1f * obstacle.shapeInfo.originArea)
                {
                    obstacle.AddDestroyed(DestroyType.NormalDestroy);
                    return;
                }

                // Moving obstacles, those with a path other than SelfPath, are also destroyed when
                // their position lies in the main cut-away piece, and processing continues
                // afterwards.
                if (obstacle.hasPathInfo && obstacle.pathInfo.Type != MovePathType.SelfPath)
                {
                    if (SlashMath.PointInPolygon(obstacle.position.Position, removePoints))
                    {
                        obstacle.AddDestroyed(DestroyType.NormalDestroy);
                    }
                }
                int tmpLength = removePolygon.Length;
                // The vertex array is reallocated only when the vertex count changes; otherwise it
                // is overwritten in place.
                if (tmpLength != obstacle.mainShape.OriginVetices.Length)
                {
                    obstacle.ReplaceMainShape(new ShapePoint[tmpLength]);
                }
                
                
                // The pieces and the line are converted into the obstacle's local frame by
                // subtracting its position and then rotating by minus its rotation.
                Vector2 oCenterPoint = obstacle.position.Position;
                float oRotate = obstacle.rotate.Value;
                //将切割后的形状加入到主形状当中
                for (int i = 0; i < removePolygon.Length; i++)
                {
                    obstacle.mainShape.OriginVetices[i] =
                        ShapePoint.Rotate(removePolygon[i] - oCenterPoint, -oRotate);
                }
                for (int i = 0; i < remainPolygon.Length; i++) {
                    remainPolygon[i] = ShapePoint.Rotate(remainPolygon[i]-oCenterPoint, -oRotate);
                }
                Vector2 point1 = SlashMath.RotateVector(from - oCenterPoint, -oRotate);
                Vector2 point2 = SlashMath.RotateVector(to - oCenterPoint, -oRotate);
                // Shape info keeps the world-space inside piece, while cut info gets the
                // local-space vertices and line.
                obstacle.ReplaceShapeInfo(removePolygon, null, obstacle.shapeInfo.originArea,SlashMath.PolyArea(removePolygon));
                obstacle.ReplaceCutInfo(obstacle.mainShape.OriginVetices, remainPolygon, point1, point2, left, boardSlice, 0, 0);

            }
        }

        // Not split: fall back to containment in the main cut-away piece, tested by position for
        // moving obstacles and by shape center for the others.
        if (!sliced)
        {
            //注意！障碍物在存在路线的情况下使用最简单的方法来做碰撞检测
            if (obstacle.hasPathInfo && obstacle.pathInfo.Type != MovePathType.SelfPath)
            {
                if (SlashMath.PointInPolygon(obstacle.position.Position, removePoints))
                {
                    obstacle.AddDestroyed(DestroyType.NormalDestroy);
                }
            }
            else
            {
                if (SlashMath.PointInPolygon(SlashMath.GetShapeCenter(obstacle.shapeInfo.shapes), removePoints))
                {
                    obstacle.AddDestroyed(DestroyType.NormalDestroy);
                }
            }  
        }
        tmpIntersection.Clear();
    }

    //切割障碍物
    private void HandleObstacles(Vector2 from, Vector2 to, ShapePoint[] removePoints) {
        // Extends the line by 0.1 at each end so crossings right at its ends still count; for
        // example (0,0)–(10,0) becomes (-0.1,0)–(10.1,0).
        Vector2 lineDir = (to - from).normalized*0.1f;
        from -= lineDir;
        to += lineDir;
        //障碍物
        foreach (GameEntity gameEntity in _obstacles.GetEntities())
        {
            //可击破的障碍物
            if (!gameEntity.obstacleInfo.Info.Bind)
            {
                continue;
            }
            HandleBindObstacle(from,to,gameEntity,removePoints);

        }

        // An electric link is destroyed together with both pods only when both pod positions lie
        // in the cut-away piece; one pod inside is not enough.
        foreach (GameEntity gameEntity in _electrics.GetEntities()) {
            GameEntity superConductor1 = _contexts.game.GetEntityWithID(gameEntity.electric.PodComponentID1);
            GameEntity superConductor2 = _contexts.game.GetEntityWithID(gameEntity.electric.PodComponentID2);

            //切割直接让两个端点的障碍物消失
            if (SlashMath.PointInPolygon(superConductor1.position.Position, removePoints) && SlashMath.PointInPolygon(superConductor2.position.Position, removePoints)) {
                gameEntity.AddDestroyed(DestroyType.NormalDestroy);
                superConductor1.AddDestroyed(DestroyType.NormalDestroy);
                superConductor2.AddDestroyed(DestroyType.NormalDestroy);
            }
        }
    }
}

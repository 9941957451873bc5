/*
 * Spawns dart entities from table data looked up by ID, with optional level XML data that
 * overrides the position and angle and supplies a path. CreateStandardDart sets the common
 * components: position, a velocity built from an angle and the table speed, dart info, asset,
 * slash and movement flags, and an ID equal to the entity's creation index. It then adds
 * components for the dart's type. Dragon darts call CreateDartChild to build a chain of child
 * darts. CreateDartChild calls CreateStandardDart for the child's table row, then overwrites the
 * child's hierarchy and position with values taken from its mother.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using static GameSlash.Logic;
using UnityEngine;
using GameSlash.GameBattleXmlData;

public static class DartCreatorUtility
{
    public static GameEntity CreateStandardDart(int tableID, DartXmlData dartXmlData = null)
    {
        GameSlash.levelDartData data = Sharpes.GetDardData(tableID);
        GameEntity entity = Contexts.sharedInstance.game.CreateEntity();
        if(dartXmlData != null)
        {
            entity.AddPosition(dartXmlData.Position);
        }
        else
        {
            entity.AddPosition(data.DartPosition);
        }

        IRandomService randomService = Services.Singleton.RandomService;
        float dirAngle = 0f;
        // Only a positive XML angle is used. A zero or negative angle, or no XML data, gives a
        // random angle between 0 and 360 degrees.
        if(dartXmlData != null && dartXmlData.Angle > dirAngle)
        {
            dirAngle = dartXmlData.Angle;
        }
        else
        {
            dirAngle = randomService.GetFloat(0f, 360f);
        }
        float radianAngle = dirAngle * Mathf.Deg2Rad;

        // The direction is the unit vector of the angle. For example, 90° gives (0, 1), and with
        // speed 4 the velocity is (0, 4). Cos and sin already give length 1, so Normalize keeps
        // that length.
        Vector2 dir = Vector2.zero;
        dir.x = Mathf.Cos(radianAngle);
        dir.y = Mathf.Sin(radianAngle);
        dir.Normalize();

        float dartSpeed = data.DartSpeed;
        entity.AddVelocity(dir * dartSpeed);

        //初始阶段
        entity.AddDartInfo(data.Id, dartSpeed, data.DartRadius, 1);
        entity.AddAsset(data.DartIcon);
        entity.isDartMove = true;
        entity.isDartFrozen = false;
        entity.AddDartSlash(data.CanSlash);
        entity.isDartIgnoreObstacle = data.IgnoreObstacle;
        // Child darts store this ID to refer to their mother.
        entity.AddID(entity.creationIndex);

        switch ((DartType)data.DartType)
        {
            case DartType.Doom:
                float time = Services.Singleton.TimeService.CurTime();
                // The explosion time is absolute: the current time plus the table's ExplodeTime.
                entity.AddDartDoom(time + data.GetFloatParam("ExplodeTime"), data.GetFloatParam("ElapsedExplodeTime"), DoomDartStatus.Normal);
                break;
            case DartType.Dragon:
                // Builds a two-link chain. The first child (hierarchy 2) is linked to this dart,
                // and the second (hierarchy 3) is linked to the first child.
                var child = CreateDartChild(entity, data.GetIntParam("ChildTableID"), 2);
                CreateDartChild(child, data.GetIntParam("ChildTableID2"), 3);
                break;
            case DartType.Path:
                if(dartXmlData == null)
                {
                    throw new Exception("表没配置路径");
                }
                List<Vector2> path = new List<Vector2>();
                // Param holds points as "x,y" pairs separated by ';' and parsed with the invariant
                // culture. For example, "1.5,2;3,-1" gives (1.5, 2) and (3, -1). A segment without
                // two numbers makes the parse throw.
                string[] paths = dartXmlData.Param.Split(';');
                for(int i = 0; i < paths.Length; i++)
                {
                    string[] singlePointStr = paths[i].Split(',');
                    float x = float.Parse(singlePointStr[0], CultureInfo.InvariantCulture);
                    float y = float.Parse(singlePointStr[1], CultureInfo.InvariantCulture);
                    path.Add(new Vector2(x, y));
                }
                // Free movement is switched off, and the dart-info speed and the points go to the
                // PathMove component instead.
                entity.isDartMove = false;
                entity.AddPathMove(entity.dartInfo.Speed, path, 1, MoveFromToStatus.From);
                break;
            case DartType.Fession:
                // The first fission is due FissionTime after now. The child array has ChildCount
                // slots, all starting at zero.
                entity.AddDartFission(
                Services.Singleton.TimeService.CurTime() + data.GetFloatParam("FissionTime"),
                data.GetFloatParam("FissionTime"),
                data.GetFloatParam("RecoveryTime"),
                0,
                0,
                data.GetFloatParam("FissionIntervalTime"),
                data.GetFloatParam("RecoveryIntervalTime"),
                new int[data.GetIntParam("ChildCount")],
                FissionDartStatus.Normal);
                break;
            default:
                break;
        }

        return entity;
    }

    /// <summary>
    /// Creates a child dart from a row of a child type; any other type throws
    /// ArgumentOutOfRangeException. CreateStandardDart first gives the child the table position and
    /// a random velocity, and each case then replaces what it needs from the mother.
    /// </summary>
    public static GameEntity CreateDartChild(GameEntity motherEntity, int tableID, int hierarchy)
    {
        GameSlash.levelDartData data = Sharpes.GetDardData(tableID);
        GameEntity entity = null;
        switch ((DartType)data.DartType)
        {
            case DartType.DoomChild:
                entity = CreateStandardDart(data.Id);
                entity.dartInfo.Hierarchy = hierarchy;
                entity.ReplacePosition(motherEntity.position.Position);
                break;
            case DartType.DragonChild:
                entity = CreateStandardDart(data.Id);
                entity.dartInfo.Hierarchy = hierarchy;
                entity.ReplaceVelocity(motherEntity.velocity.Value);
                entity.ReplacePosition(motherEntity.position.Position);

                // The link distance is the sum of both radii. For example, 0.5 and 0.3 give 0.8.
                float radius = motherEntity.dartInfo.Radius + entity.dartInfo.Radius;
                entity.AddDartDragonChild(motherEntity.iD.ID, radius);
                break;
            case DartType.FessionChild:
                entity = CreateStandardDart(data.Id);
                entity.dartInfo.Hierarchy = hierarchy;
                entity.ReplacePosition(motherEntity.position.Position);
                entity.AddDartFissionChild(data.GetFloatParam("Speed"), motherEntity.iD.ID);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return entity;
    }
}

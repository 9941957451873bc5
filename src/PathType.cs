// RotateType and MovePathType name this same enum: all three are compared with PathInfoComponent.Type.
global using RotateType = PathType;
global using MovePathType = PathType;

/// <summary>
/// How an obstacle moves: not at all, turning clockwise or counterclockwise, or along its own path.
/// </summary>
public enum PathType
{
    None,
    RotateCW,
    RotateCCW,
    SelfPath
}

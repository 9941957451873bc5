/*
 * Holds fission timing (calculation, fission and recovery times and intervals), child counts, the
 * child component ID array, and a FissionDartStatus state.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// 分裂飞镖组件
/// </summary>
[Game]
public class DartFissionComponent : IComponent
{
    public float CalcTime;
    public float FissionTime;
    public float RecoveryTime;
    public int FissionChildCount;
    public int RecoveryChildCount;
    
    public float FissionIntervalTime;
    public float RecoveryIntervalTime;
    public int[] FissionChildComponentIDs;
    
    public FissionDartStatus Status;
}

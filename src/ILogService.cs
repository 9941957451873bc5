/// <summary>
/// The battle's log (implemented by LogService).
/// </summary>
public interface ILogService
{
}

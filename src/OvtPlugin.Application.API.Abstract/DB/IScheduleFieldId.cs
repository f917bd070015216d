namespace OvtPlugin.Application.API.Abstract.DB;

/// <summary>
/// The host's identifier of a field in a schedule; only passed back to the schedule definition.
/// </summary>
public interface IScheduleFieldId
{
}

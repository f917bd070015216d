/*
 * A schedule placed on a sheet, pointing back to its schedule by id.
 */
namespace OvtPlugin.Application.API.Abstract.DB
{
    public interface IScheduleSheetInstance : IElement
    {
        int ScheduleId { get; }
    }
}

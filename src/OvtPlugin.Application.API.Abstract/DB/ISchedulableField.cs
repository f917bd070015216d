/*
 * A field a schedule can use, identified by type and parameter id.
 */
namespace OvtPlugin.Application.API.Abstract.DB
{
    public interface ISchedulableField
    {
        ScheduleFieldType FieldType { get; }
        int ParameterId { get; }
    }
}

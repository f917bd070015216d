/*
 * A schedule's field layout for one category, where each placed field is addressed through an
 * IScheduleFieldId handle.
 */
namespace OvtPlugin.Application.API.Abstract.DB
{
    public interface IScheduleDefinition
    {
        int CategoryId { get; }
        bool IsKeySchedule { get; }

        /// <summary>
        /// GetField and RemoveField take the same id type that GetFieldOrder returns.
        /// </summary>
        IScheduleField GetField(IScheduleFieldId fieldId);
        IList<IScheduleFieldId> GetFieldOrder();
        IEnumerable<ISchedulableField> GetSchedulableFields();
        void RemoveField(IScheduleFieldId fieldId);
        void SetFieldOrder(List<IScheduleFieldId> newOrder);
    }
}

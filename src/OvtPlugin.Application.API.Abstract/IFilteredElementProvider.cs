/*
 * Runs element queries on a document: the doors category id, schedules filtered by a caller's
 * predicate, schedule placements on sheets, elements by integer id, and storage entities and
 * elements found by schema.
 */
using OvtPlugin.Application.API.Abstract.DB;
using OvtPlugin.Application.API.Abstract.DB.PersistantDataStorage;

namespace OvtPlugin.Application.API.Abstract
{
    public interface IFilteredElementProvider
    {
        int GetDoorsCategoryId();
        IEnumerable<IViewSchedule> GetViewSchedules(Func<IViewSchedule, bool> predicate);
        IEnumerable<IScheduleSheetInstance> GetScheduleSheetInstances();
        IElement GetElement(int elementId);
        IEntity GetEntity(Guid guid, SchemaModel schema);
        IDataStorage GetDataStorage(SchemaModel schema);
    }
}

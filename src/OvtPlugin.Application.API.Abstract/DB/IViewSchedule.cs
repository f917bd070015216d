/*
 * A schedule view whose field layout lives in a settable Definition, with display settings and
 * text styles held as integer type ids.
 */
namespace OvtPlugin.Application.API.Abstract.DB
{
    public interface IViewSchedule : IView
    {
        IScheduleDefinition Definition { get; set; }
        bool IsHeaderFrozen { get; set; }
        int TitleTextTypeId { get; set; }
        bool IsTitleblockRevisionSchedule { get; }
        bool UseStripedRowsOnSheets { get; set; }
        bool HasStripedRows { get; set; }
        double ImageRowHeight { get; set; }
        string KeyScheduleParameterName { get; set; }
        bool IsInternalKeynoteSchedule { get; }
        int HeaderTextTypeId { get; set; }
        int BodyTextTypeId { get; set; }
        /// <summary>
        /// The read-only flags, IsTemplate among them, cannot be changed through this interface.
        /// </summary>
        bool IsTemplate { get; }
    }
}

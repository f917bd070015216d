/*
 * A placed schedule column with a settable heading and visibility, and a fixed type, parameter and
 * field id.
 */
namespace OvtPlugin.Application.API.Abstract.DB;

public interface IScheduleField
{
    bool IsHidden { get; set; }
    int ParameterId { get; }
    string ColumnHeading { get; set; }
    ScheduleFieldType FieldType { get; }
    IScheduleFieldId FieldId { get; }

    /// <summary>
    /// Needs the document to resolve the name.
    /// </summary>
    string GetName(IDocument document);
}

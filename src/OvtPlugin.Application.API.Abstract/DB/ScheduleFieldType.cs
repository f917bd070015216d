/*
 * Kinds of schedule field, each with an explicit integer value. No member has the value 3, so the
 * values are not contiguous and do not work as array indices.
 */
namespace OvtPlugin.Application.API.Abstract.DB;

public enum ScheduleFieldType
{
    Instance = 0,
    ElementType = 1,
    Count = 2,
    ViewBased = 4,
    Formula = 5,
    Percentage = 6,
    Room = 7,
    FromRoom = 8,
    ToRoom = 9,
    ProjectInfo = 10,
    Material = 11,
    MaterialQuantity = 12,
    RevitLinkInstance = 13,
    RevitLinkType = 14,
    StructuralMaterial = 15,
    Space = 16,
    Analytical = 17,
    PhysicalType = 18,
    PhysicalInstance = 19,
    CombinedParameter = 20,
}

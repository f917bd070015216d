/*
 * A parameter definition with an integer Id and Name, where only VariesAcrossGroups and
 * BuiltInParameter are settable.
 */
namespace OvtPlugin.Application.API.Abstract.DB
{
    public interface IDefinition
    {
        int Id { get; }
        string Name { get; }
        bool VariesAcrossGroups { get; set; }
        BuiltInParameter BuiltInParameter { get; set; }
        IForgeTypeId GetDataType();
    }
}

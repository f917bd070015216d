/*
 * Shared shape of a model element: an integer Id, a string UniqueId and a VersionGuid, plus state
 * flags. Only Name, the phase ids and Pinned are settable.
 */
namespace OvtPlugin.Application.API.Abstract.DB
{
    public interface IElement
    {
        string Name { get; set; }
        bool IsValidObject { get; }
        /// <summary>
        /// Related phases, views, levels, groups and assemblies are held as integer element ids,
        /// not object references.
        /// </summary>
        int DemolishedPhaseId { get; set; }
        int CreatedPhaseId { get; set; }
        int OwnerViewId { get; }
        bool ViewSpecific { get; }
        int AssemblyInstanceId { get; }
        int LevelId { get; }
        bool IsTransient { get; }
        string UniqueId { get; }
        int GroupId { get; }
        Guid VersionGuid { get; }
        bool Pinned { get; set; }
        int Id { get; }
    }
}

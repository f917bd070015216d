/*
 * A definition file exposes its groups, each holding parameter definitions.
 */
namespace OvtPlugin.Application.API.Abstract.DB
{
    public interface IDefinitionFile
    {
        IEnumerable<IDefinitionGroup> Groups { get; }
    }
}

/*
 * A definition group that enumerates the IDefinition entries it contains.
 */
namespace OvtPlugin.Application.API.Abstract.DB
{
    public interface IDefinitionGroup
    {
        IEnumerable<IDefinition> Definitions { get; }
    }
}

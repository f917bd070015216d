/*
 * An element standing for a parameter, able to return its IDefinition.
 */
namespace OvtPlugin.Application.API.Abstract.DB
{
    public interface IParameterElement : IElement
    {
        IDefinition GetDefinition();
    }
}
